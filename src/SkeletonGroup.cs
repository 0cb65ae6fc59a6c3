using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Groups nodes and items that belong together, with at most one main node and its flag.
    /// </summary>
    public class SkeletonGroup
    {
        public SkeletonGroup()
        {
        }

        public IEnumerable<SkeletonConnection> MethodA()
        {
            return items.Keys;
        }

        public void MethodA(SkeletonConnection item)
        {
            items[item] = true;
        }

        public void MethodA(Profile node)
        {
            nodes[node] = true;
        }

        /// <summary>
        /// Merges another group into this one and marks it absorbed; each moved item is pointed
        /// back at this group.
        /// </summary>
        public void MethodA(SkeletonGroup other)
        {
            // Only one of the two groups may own a main node; two main nodes throw.
            if (mainNode == null)
            {
                mainNode = other.mainNode;
                mainFlag = other.mainFlag;
            }
            else if (other.mainNode != null)
            {
                throw new CustomException(StringLookup.bj(21684575));
            }
            foreach (var current in other.MethodB())
            {
                MethodA(current);
            }
            foreach (var current2 in other.MethodA())
            {
                MethodA(current2);
                current2.MethodA(this);
            }
            other.absorbed = true;
        }

        /// <summary>
        /// Setting the same main node again only updates the flag; a different node throws.
        /// </summary>
        public void MethodA(Profile node, bool flag)
        {
            if (mainNode != null && !ReferenceEquals(mainNode, node))
            {
                throw new CustomException(StringLookup.bj(21684593));
            }
            mainNode = node;
            mainFlag = flag;
        }

        public IEnumerable<Profile> MethodB()
        {
            return nodes.Keys;
        }

        public Profile MethodC()
        {
            return mainNode;
        }

        public bool MethodD()
        {
            return absorbed;
        }

        public bool Method()
        {
            return mainFlag;
        }

        private Profile mainNode;

        private bool mainFlag;

        private Dictionary<Profile, bool> nodes = new Dictionary<Profile, bool>();

        private Dictionary<SkeletonConnection, bool> items = new Dictionary<SkeletonConnection, bool>();

        private bool absorbed;
    }
}
