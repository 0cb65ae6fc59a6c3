using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public class SkeletonLine : Linea
    {
        /// <summary>
        /// Stays null until the first BoneAttachment is added, so GetAttachments can return null.
        /// </summary>
        private LinkedList<BoneAttachment> attachments;
        /// <summary>
        /// Holds bones added through MethodC, which requires MethodS() to be set. MethodB removes a
        /// bone only once MethodS() is null again; removing a bone not in the list does nothing.
        /// </summary>
        private List<SkeletonBone> ownedBones;
        private int? hashCode;
        private SkeletonLine nextSegment;
        private SkeletonLine previousSegment;
        /// <summary>
        /// Separate from ownedBones; filled through MethodD(bone) and read through MethodA(int) and
        /// MethodJ.
        /// </summary>
        private List<SkeletonBone> bones;
        private Linea baseLine;
        private SkeletonConnection connection;
        private SkeletonBone secondBone;
        private SkeletonBone firstBone;

        public SkeletonLine(Linea classA0)
            : base(classA0)
        {
            ownedBones = new List<SkeletonBone>();
            hashCode = null;
            bones = new List<SkeletonBone>();
        }

        public SkeletonLine(PuntoDueD A_0, PuntoDueD A_1)
            : base(A_0, A_1)
        {
            ownedBones = new List<SkeletonBone>();
            hashCode = null;
            bones = new List<SkeletonBone>();
        }

        public void MethodA(Linea classA0)
        {
            baseLine = classA0;
        }

        public void MethodA(SkeletonBone A_0)
        {
            firstBone = A_0;
        }

        public void MethodA(SkeletonConnection A_0)
        {
            // The connection can be set once; setting the same instance again is allowed, while
            // any other value, including null, throws.
            if (connection != null && !object.ReferenceEquals(connection, A_0))
            {
                throw new InvalidOperationException();
            }
            connection = A_0;
        }

        public void MethodA(SkeletonLine A_0)
        {
            previousSegment = A_0;
        }

        public void MethodA(BoneAttachment A_0)
        {
            // An attachment must point back at this segment through MethodA().
            if (A_0 == null || A_0.MethodA() != this)
            {

                throw new ArgumentException();
            }
            if (attachments == null)
                attachments = new LinkedList<BoneAttachment>();
            attachments.AddLast(A_0);
        }

        public SkeletonBone MethodA(int A_0)
        {
            return bones[A_0];
        }

        public SkeletonBone MethodB()
        {
            return secondBone;
        }

        public void MethodB(SkeletonBone A_0)
        {
            if (A_0.MethodS() != null)
            {

                throw new InvalidOperationException();
            }
            ownedBones.Remove(A_0);
        }

        public void MethodB(SkeletonLine A_0)
        {
            nextSegment = A_0;
        }

        public SkeletonBone MethodB(int A_0)
        {
            return ownedBones[A_0];
        }

        public SkeletonConnection MethodC()
        {
            return connection;
        }

        public void MethodC(SkeletonBone A_0)
        {
            if (A_0.MethodS() == null)
            {
                throw new InvalidOperationException();
            }
            ownedBones.Add(A_0);
        }

        /// <summary>
        /// Enumerates ownedBones, not the list filled by MethodD(bone).
        /// </summary>
        public IEnumerable<SkeletonBone> MethodD()
        {
            return ownedBones;
        }

        public void MethodD(SkeletonBone A_0)
        {
            bones.Add(A_0);
        }

        public SkeletonBone MethodE()
        {
            return firstBone;
        }

        public void MethodE(SkeletonBone A_0)
        {
            secondBone = A_0;
        }

        public SkeletonLine MethodF()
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
                hashCode = new int?(Guid.NewGuid().GetHashCode());
            }
            return hashCode.Value;
        }

        public int MethodJ()
        {
            return bones.Count;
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
