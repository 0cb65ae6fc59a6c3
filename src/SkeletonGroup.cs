using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Groups profiles and skeleton connections that belong together, with at most one main profile
    /// and its flag.
    /// </summary>
    public class SkeletonGroup
    {
        public SkeletonGroup()
        {
        }

        public IEnumerable<SkeletonConnection> GetConnections()
        {
            return connections.Keys;
        }

        public void AddConnection(SkeletonConnection connection)
        {
            connections[connection] = true;
        }

        public void AddProfile(Profile profile)
        {
            profiles[profile] = true;
        }

        /// <summary>
        /// Merges another group into this one and marks it absorbed; each moved connection is pointed
        /// back at this group.
        /// </summary>
        public void Absorb(SkeletonGroup other)
        {
            // Only one of the two groups may own a main profile; two main profiles throw.
            if (mainProfile == null)
            {
                mainProfile = other.mainProfile;
                mainFlag = other.mainFlag;
            }
            else if (other.mainProfile != null)
            {
                throw new CustomException(StringLookup.bj(21684575));
            }
            foreach (var profile in other.GetProfiles())
            {
                AddProfile(profile);
            }
            foreach (var connection in other.GetConnections())
            {
                AddConnection(connection);
                connection.SetGroup(this);
            }
            other.absorbed = true;
        }

        /// <summary>
        /// Sets the main profile and its flag. Setting the same main profile again only updates the
        /// flag; a different profile throws.
        /// </summary>
        public void SetMainProfile(Profile profile, bool flag)
        {
            if (mainProfile != null && !ReferenceEquals(mainProfile, profile))
            {
                throw new CustomException(StringLookup.bj(21684593));
            }
            mainProfile = profile;
            mainFlag = flag;
        }

        public IEnumerable<Profile> GetProfiles()
        {
            return profiles.Keys;
        }

        public Profile GetMainProfile()
        {
            return mainProfile;
        }

        public bool IsAbsorbed()
        {
            return absorbed;
        }

        public bool GetMainFlag()
        {
            return mainFlag;
        }

        private Profile mainProfile;

        private bool mainFlag;

        private Dictionary<Profile, bool> profiles = new Dictionary<Profile, bool>();

        private Dictionary<SkeletonConnection, bool> connections = new Dictionary<SkeletonConnection, bool>();

        private bool absorbed;
    }
}
