using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Groups nodes and items that belong together, with at most one main node and its flag.
    /// </summary>
    public class ClassZ
    {
        public ClassZ()
        {
        }

        public IEnumerable<ClassF> MethodA()
        {
            return items.Keys;
        }

        public void MethodA(ClassF item)
        {
            items[item] = true;
        }

        public void MethodA(ClassN node)
        {
            nodes[node] = true;
        }

        /// <summary>
        /// Merges another group into this one and marks it absorbed; each moved item is pointed
        /// back at this group.
        /// </summary>
        public void MethodA(ClassZ other)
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
        public void MethodA(ClassN node, bool flag)
        {
            if (mainNode != null && !ReferenceEquals(mainNode, node))
            {
                throw new CustomException(StringLookup.bj(21684593));
            }
            mainNode = node;
            mainFlag = flag;
        }

        public IEnumerable<ClassN> MethodB()
        {
            return nodes.Keys;
        }

        public ClassN MethodC()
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

        private ClassN mainNode;

        private bool mainFlag;

        private Dictionary<ClassN, bool> nodes = new Dictionary<ClassN, bool>();

        private Dictionary<ClassF, bool> items = new Dictionary<ClassF, bool>();

        private bool absorbed;
    }
}
