using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Skeleton segment: a line that also records the bones it holds, the bones that replaced them,
    /// the attachments on it, its neighbouring segments and its connection.
    /// </summary>
    public class SkeletonLine : Linea
    {
        /// <summary>
        /// Stays null until the first BoneAttachment is added, so GetAttachments can return null.
        /// </summary>
        private LinkedList<BoneAttachment> attachments;
        /// <summary>
        /// Holds bones added through AddOwnedBone, which requires the bone's GetRing() to be set.
        /// RemoveOwnedBone removes a bone only once its GetRing() is null again; removing a bone not
        /// in the list does nothing.
        /// </summary>
        private List<SkeletonBone> ownedBones;
        private int? hashCode;
        private SkeletonLine nextSegment;
        private SkeletonLine previousSegment;
        /// <summary>
        /// Separate from ownedBones; filled through AddReplacementBone(bone) and read through
        /// GetReplacementBone(int) and GetReplacementBoneCount.
        /// </summary>
        private List<SkeletonBone> replacementBones;
        private Linea baseLine;
        private SkeletonConnection connection;
        private SkeletonBone secondBone;
        private SkeletonBone firstBone;

        public SkeletonLine(Linea line)
            : base(line)
        {
            ownedBones = new List<SkeletonBone>();
            replacementBones = new List<SkeletonBone>();
        }

        public SkeletonLine(PuntoDueD start, PuntoDueD end)
            : base(start, end)
        {
            ownedBones = new List<SkeletonBone>();
            replacementBones = new List<SkeletonBone>();
        }

        public void SetBaseLine(Linea line)
        {
            baseLine = line;
        }

        public void SetFirstBone(SkeletonBone bone)
        {
            firstBone = bone;
        }

        public void SetConnection(SkeletonConnection value)
        {
            // The connection can be set once; setting the same instance again is allowed, while
            // any other value, including null, throws.
            if (connection != null && !object.ReferenceEquals(connection, value))
            {
                throw new InvalidOperationException();
            }
            connection = value;
        }

        public void SetPreviousSegment(SkeletonLine segment)
        {
            previousSegment = segment;
        }

        public void AddAttachment(BoneAttachment attachment)
        {
            // An attachment must point back at this segment through GetSegment().
            if (attachment == null || attachment.GetSegment() != this)
            {

                throw new ArgumentException();
            }
            if (attachments == null)
                attachments = new LinkedList<BoneAttachment>();
            attachments.AddLast(attachment);
        }

        public SkeletonBone GetReplacementBone(int index)
        {
            return replacementBones[index];
        }

        public SkeletonBone GetSecondBone()
        {
            return secondBone;
        }

        public void RemoveOwnedBone(SkeletonBone bone)
        {
            if (bone.GetRing() != null)
            {

                throw new InvalidOperationException();
            }
            ownedBones.Remove(bone);
        }

        public void SetNextSegment(SkeletonLine segment)
        {
            nextSegment = segment;
        }

        public SkeletonBone GetOwnedBone(int index)
        {
            return ownedBones[index];
        }

        public SkeletonConnection GetConnection()
        {
            return connection;
        }

        public void AddOwnedBone(SkeletonBone bone)
        {
            if (bone.GetRing() == null)
            {
                throw new InvalidOperationException();
            }
            ownedBones.Add(bone);
        }

        /// <summary>
        /// Enumerates ownedBones, not the list filled by AddReplacementBone(bone).
        /// </summary>
        public IEnumerable<SkeletonBone> GetOwnedBones()
        {
            return ownedBones;
        }

        public void AddReplacementBone(SkeletonBone bone)
        {
            replacementBones.Add(bone);
        }

        public SkeletonBone GetFirstBone()
        {
            return firstBone;
        }

        public void SetSecondBone(SkeletonBone bone)
        {
            secondBone = bone;
        }

        public SkeletonLine GetPreviousSegment()
        {
            return previousSegment;
        }

        public override int GetHashCode()
        {
            // A random value is drawn on first use and then kept, so the hash stays fixed for the
            // object's lifetime. It differs between runs, so the order of hashed collections can
            // vary from run to run.
            if (!hashCode.HasValue)
            {
                hashCode = Guid.NewGuid().GetHashCode();
            }
            return hashCode.Value;
        }

        public int GetReplacementBoneCount()
        {
            return replacementBones.Count;
        }

        public SkeletonLine GetNextSegment()
        {
            return nextSegment;
        }

        public int GetOwnedBoneCount()
        {
            return ownedBones.Count;
        }

        public Linea GetBaseLine()
        {
            return baseLine;
        }

        public IEnumerable<BoneAttachment> GetAttachments()
        {
            return attachments;
        }
    }
}
