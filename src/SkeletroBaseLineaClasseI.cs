using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public class SkeletroBaseLineaClasseI : ForseLineaClassA
    {
        /// <summary>
        /// Stays null until the first ClassL is added, so GetAttachments can return null.
        /// </summary>
        private LinkedList<ClassL> attachments;
        /// <summary>
        /// Holds bones added through MethodC, which requires MethodS() to be set. MethodB removes a
        /// bone only once MethodS() is null again; removing a bone not in the list does nothing.
        /// </summary>
        private List<ClassAa_OssaSkeletro> ownedBones;
        private int? hashCode;
        private SkeletroBaseLineaClasseI nextSegment;
        private SkeletroBaseLineaClasseI previousSegment;
        /// <summary>
        /// Separate from ownedBones; filled through MethodD(bone) and read through MethodA(int) and
        /// MethodJ.
        /// </summary>
        private List<ClassAa_OssaSkeletro> bones;
        private ForseLineaClassA baseLine;
        private ClassF connection;
        private ClassAa_OssaSkeletro secondBone;
        private ClassAa_OssaSkeletro firstBone;

        public SkeletroBaseLineaClasseI(ForseLineaClassA classA0)
            : base(classA0)
        {
            ownedBones = new List<ClassAa_OssaSkeletro>();
            hashCode = null;
            bones = new List<ClassAa_OssaSkeletro>();
        }

        public SkeletroBaseLineaClasseI(PuntoDueD A_0, PuntoDueD A_1)
            : base(A_0, A_1)
        {
            ownedBones = new List<ClassAa_OssaSkeletro>();
            hashCode = null;
            bones = new List<ClassAa_OssaSkeletro>();
        }

        public void MethodA(ForseLineaClassA classA0)
        {
            baseLine = classA0;
        }

        public void MethodA(ClassAa_OssaSkeletro A_0)
        {
            firstBone = A_0;
        }

        public void MethodA(ClassF A_0)
        {
            // The connection can be set once; setting the same instance again is allowed, while
            // any other value, including null, throws.
            if (connection != null && !object.ReferenceEquals(connection, A_0))
            {
                throw new InvalidOperationException();
            }
            connection = A_0;
        }

        public void MethodA(SkeletroBaseLineaClasseI A_0)
        {
            previousSegment = A_0;
        }

        public void MethodA(ClassL A_0)
        {
            // An attachment must point back at this segment through MethodA().
            if (A_0 == null || A_0.MethodA() != this)
            {

                throw new ArgumentException();
            }
            if (attachments == null)
                attachments = new LinkedList<ClassL>();
            attachments.AddLast(A_0);
        }

        public ClassAa_OssaSkeletro MethodA(int A_0)
        {
            return bones[A_0];
        }

        public ClassAa_OssaSkeletro MethodB()
        {
            return secondBone;
        }

        public void MethodB(ClassAa_OssaSkeletro A_0)
        {
            if (A_0.MethodS() != null)
            {

                throw new InvalidOperationException();
            }
            ownedBones.Remove(A_0);
        }

        public void MethodB(SkeletroBaseLineaClasseI A_0)
        {
            nextSegment = A_0;
        }

        public ClassAa_OssaSkeletro MethodB(int A_0)
        {
            return ownedBones[A_0];
        }

        public ClassF MethodC()
        {
            return connection;
        }

        public void MethodC(ClassAa_OssaSkeletro A_0)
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
        public IEnumerable<ClassAa_OssaSkeletro> MethodD()
        {
            return ownedBones;
        }

        public void MethodD(ClassAa_OssaSkeletro A_0)
        {
            bones.Add(A_0);
        }

        public ClassAa_OssaSkeletro MethodE()
        {
            return firstBone;
        }

        public void MethodE(ClassAa_OssaSkeletro A_0)
        {
            secondBone = A_0;
        }

        public SkeletroBaseLineaClasseI MethodF()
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

        public SkeletroBaseLineaClasseI GetNextSegment()
        {
            return nextSegment;
        }

        public int GetOwnedBoneCount()
        {
            return ownedBones.Count;
        }

        public ForseLineaClassA GetBaseLine()
        {
            return baseLine;
        }

        public IEnumerable<ClassL> GetAttachments()
        {
            return attachments;
        }
    }
}
