using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace OffsetPath
{
    /// <summary>
    /// Classe di scopo
    /// </summary>
    public class Skeleton
    {
        /// <summary>
        /// valore flag
        /// </summary>
        private bool needsSort;
        /// <summary>
        /// valore flag
        /// </summary>
        private bool hasActiveRing;
        /// <summary>
        /// collection of ring
        /// </summary>
        private List<BoneRing> rings = new List<BoneRing>();
        /// <summary>
        /// Presunto skeletro
        /// </summary>
        private List<SkeletonBone> bones = new List<SkeletonBone>();
        /// <summary>
        /// Ossa in attesa di aggiornamento
        /// </summary>
        private LinkedList<SkeletonBone> pendingBones = new LinkedList<SkeletonBone>();
        /// <summary>
        /// bbox
        /// </summary>
        private BoundingBox boundingBox = new BoundingBox(double.MinValue, double.MaxValue,
            double.MaxValue, double.MinValue);
        /// <summary>
        /// valore di copertura massima
        /// </summary>
        private double currentOffset = double.MinValue;
        /// <summary>
        /// connessioni ritorto presunto
        /// </summary>
        private List<SkeletonConnection> connections = new List<SkeletonConnection>();

        /// <summary>
        /// Inizializza una nuova istanza della <see cref="Skeleton"/> class.
        /// </summary>
        public Skeleton() { }

        /// <summary>
        /// Shared slot key under which each bone stores its node in pendingBones; a non-null slot
        /// means the bone is already queued.
        /// </summary>
        private static SkeletonBone.SubClassA pendingKey = new SkeletonBone.SubClassA();
        /// <summary>
        /// Metodo () restituisce 
        /// </summary>
        /// <returns>valore</returns>
        public double MethodA()
        {
            // While any bone is still in bones this reports double.MinValue; the offset last
            // passed to MethodA(double) is returned only once bones is empty.
            if (bones.Count > 0)
            {
                return double.MinValue;
            }
            return currentOffset;
        }

        private void EnqueueBone(SkeletonBone a)
        {
            // Queue a bone only when MethodAa holds and its slot is empty, so a bone touched by
            // several updates appears at most once in pendingBones.
            if (a.MethodAa() && (a.MethodA(pendingKey) == null))
            {
                LinkedListNode<SkeletonBone> node = this.pendingBones.AddLast(a);
                // Store the node on the bone so the slot check above sees it as queued until
                // MethodA(double) or MethodI clears it.
                a.MethodA(pendingKey, node);
            }
        }
        /// <summary>
        /// Metodo (ab) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro bbox</param>
        public void MethodA(BoundingBox A_0)
        {
            // Copies values into the existing box, so a reference obtained earlier from MethodE
            // sees the new bounds.
            this.boundingBox.CopyFrom(A_0);
        }

        /// <summary>
        /// Metodo (ar) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        public void MethodA(BoneRing A_0)
        {
            this.rings.Add(A_0);
            // The ring gets this instance as its owner; MethodB(BoneRing) passes null to detach it.
            A_0.MethodA(this);
        }
        /// <summary>
        /// metodo non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        public void MethodA(SkeletonConnection A_0)
        {
            this.connections.Add(A_0);
        }

        /// <summary>
        /// Metodo (double) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        public void MethodA(double A_0)
        {
            // The new offset is stored before the queued bones are recomputed against it.
            this.currentOffset = A_0;
            if (this.pendingBones.Count != 0)
            {
                foreach (SkeletonBone structa in this.pendingBones)
                {
                    if (structa.MethodAa())
                    {
                        // A true result from a bone's recompute marks bones for a re-sort.
                        if (structa.MethodA(A_0))
                        {
                            this.needsSort = true;
                        }
                        // Clearing the slot lets later updates queue this bone again.
                        structa.MethodA(pendingKey, null);
                    }
                }
                // Cleared only after the loop, because a LinkedList cannot be changed while
                // foreach enumerates it.
                this.pendingBones.Clear();
                this.RiordinaOssa();
            }
        }

        /// <summary>
        /// Metodo (int) restituisce SkeletonConnection
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <returns>valore</returns>
        public SkeletonConnection MethodA(int A_0)
        {
            return this.connections[A_0];
        }

        /// <summary>
        /// Metodo compare restituisce int
        /// </summary>
        /// <param name="a">compara a </param>
        /// <param name="b">compare b</param>
        /// <returns>valore</returns>
        private static int CompareBones(SkeletonBone a, SkeletonBone b)
        {
            // The same reference always compares equal.
            if (!object.ReferenceEquals(a, b))
            {
                if (!a.MethodI() && !b.MethodI())
                {
                    return 0;
                }
                if (!a.MethodI() && b.MethodI())
                {
                    return -1;
                }
                if (a.MethodI() && !b.MethodI())
                {
                    return 1;
                }
                bool flag = (double.IsNaN(a.MethodH()) || double.IsInfinity(a.MethodH()));
                bool flag2 = (double.IsNaN(b.MethodH()) || double.IsInfinity(b.MethodH()));
                if (flag && flag2)
                {
                    return 0;
                }
                if (flag)
                {
                    return -1;
                }
                if (flag2)
                {
                    return 1;
                }
                // Differences up to OffsetGeometry.MethodB() count as a tie and fall through to the
                // flag tie-breaks below. A MethodG or MethodT true sorts later; a MethodD true
                // sorts earlier.
                if (Math.Abs(a.MethodH() - b.MethodH()) > OffsetGeometry.MethodB())
                {
                    if (a.MethodH() > b.MethodH())
                    {
                        return -1;
                    }
                    if (a.MethodH() < b.MethodH())
                    {
                        return 1;
                    }
                }
                if (a.MethodG() && !b.MethodG())
                {
                    return 1;
                }
                if (!a.MethodG() && b.MethodG())
                {
                    return -1;
                }
                if (a.MethodT() && !b.MethodT())
                {
                    return 1;
                }
                if (!a.MethodT() && b.MethodT())
                {
                    return -1;
                }
                if (a.MethodD() && !b.MethodD())
                {
                    return -1;
                }
                if (!a.MethodD() && b.MethodD())
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Metodo (double) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <param name="A_1">parametro double</param>
        public void MethodA(SkeletonBone A_0, double A_1)
        {
            // Each bone from A_0.methodY() has its W segment refreshed, which also queues every
            // bone that segment owns.
            foreach (SkeletonBone structa in A_0.methodY())
            {
                this.UpdateSegment(structa.MethodW(), A_1, true);
            }
        }
        /// <summary>
        /// Metodo (skelbaselineai) non restituisce nulla
        /// </summary>
        /// <param name="a">parametro</param>
        /// <param name="b">parametro double</param>
        /// <param name="c">parametro bool</param>
        private void UpdateSegment(SkeletonLine a, double b, bool c)
        {
            if (c)
            {
                foreach (SkeletonBone structa in a.MethodD())
                {
                    this.EnqueueBone(structa);
                }
            }
            IEnumerable<BoneAttachment> enumerable = a.GetAttachments();
            // A segment has no attachment list until its first BoneAttachment is added, so null is normal
            // here.
            if (enumerable != null)
            {
                foreach (BoneAttachment structf in enumerable)
                {
                    SkeletonBone e = structf.MethodE();
                    if (e.MethodAa() && e.MethodA(structf, b))
                    {
                        this.EnqueueBone(e);
                    }
                }
            }
        }

        /// <summary>
        /// Metodo (ossaskel) non restituisce nulla
        /// </summary>
        /// <param name="A_0">agomento principale</param>
        /// <param name="A_1">agomento inizio</param>
        /// <param name="A_2">agomento fine</param>
        /// <param name="A_3">parametro</param>
        public void MethodA(SkeletonBone A_0, SkeletonBone A_1, SkeletonBone A_2, double A_3)
        {
            // Refreshes the W segment of A_0 and both segments of A_1 and A_2. It then queues the
            // MethodN and Method neighbours of A_1 and A_2.
            this.UpdateSegment(A_0.MethodW(), A_3, true);
            this.UpdateSegment(A_1.MethodC(), A_3, true);
            this.UpdateSegment(A_1.MethodW(), A_3, true);
            this.UpdateSegment(A_2.MethodC(), A_3, true);
            this.UpdateSegment(A_2.MethodW(), A_3, true);
            this.EnqueueBone(A_1.MethodN());
            this.EnqueueBone(A_1.Method());
            this.EnqueueBone(A_2.MethodN());
            this.EnqueueBone(A_2.Method());
        }

        /// <summary>
        /// Metodo (ossaskel, ossaskel, ossaskel, BoneRing, BoneRing, double) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <param name="A_1">parametro</param>
        /// <param name="A_2">parametro</param>
        /// <param name="A_3">parametro</param>
        /// <param name="A_4">parametro</param>
        /// <param name="A_5">parametro</param>
        public void MethodA(SkeletonBone A_0, SkeletonBone A_1, SkeletonBone A_2, BoneRing A_3, BoneRing A_4, double A_5)
        {
            // Same updates as the four-argument overload; A_3 and A_4 are not read here.
            this.UpdateSegment(A_0.MethodW(), A_5, true);
            this.UpdateSegment(A_1.MethodC(), A_5, true);
            this.UpdateSegment(A_1.MethodW(), A_5, true);
            this.UpdateSegment(A_2.MethodC(), A_5, true);
            this.UpdateSegment(A_2.MethodW(), A_5, true);
            this.EnqueueBone(A_1.MethodN());
            this.EnqueueBone(A_1.Method());
            this.EnqueueBone(A_2.MethodN());
            this.EnqueueBone(A_2.Method());
        }

        /// <summary>
        /// Metodo () restituisce int
        /// </summary>
        /// <returns>valore</returns>
        public int MethodB()
        {
            return this.bones.Count;
        }

        /// <summary>
        /// metodo (ossasckel) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        public void MethodB(SkeletonBone A_0)
        {
            this.bones.Add(A_0);
            // A new bone may break the order, so the next RiordinaOssa call sorts.
            this.needsSort = true;
        }

        /// <summary>
        /// metodo (BoneRing) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        public void MethodB(BoneRing A_0)
        {
            // A null ring throws ArgumentNullException, and a ring not held here throws
            // InvalidOperationException. The ring's owner is cleared only after a successful
            // removal.
            if (A_0 == null)
            {
                throw new ArgumentNullException();
            }
            if (!this.rings.Remove(A_0))
            {
                throw new InvalidOperationException();
            }
            A_0.MethodA((Skeleton)null);
        }

        /// <summary>
        /// metodo (int) restituisce SkeletonBone
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <returns>valore</returns>
        public SkeletonBone MethodB(int A_0)
        {
            return this.bones[A_0];
        }
        /// <summary>
        /// Metodo (ossaskel, double) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <param name="A_1">parametro</param>
        public void MethodB(SkeletonBone A_0, double A_1)
        {
            // With c false the owned bones are not queued; only attachments whose update returns
            // true are.
            this.UpdateSegment(A_0.MethodW(), A_1, false);
        }

        /// <summary>
        /// Metodo (ossaskel, ossaskel, ossaskel, double) non restituisce nulla
        /// </summary>
        /// <param name="A_0">parametro</param>
        /// <param name="A_1">parametro</param>
        /// <param name="A_2">parametro</param>
        /// <param name="A_3">parametro</param>
        public void MethodB(SkeletonBone A_0, SkeletonBone A_1, SkeletonBone A_2, double A_3)
        {
            // Refreshes the W segments of A_1 and A_2, both segments of A_0, and the facing
            // segments of A_0's two neighbours. It then queues those neighbours.
            this.UpdateSegment(A_1.MethodW(), A_3, true);
            this.UpdateSegment(A_2.MethodW(), A_3, true);
            this.UpdateSegment(A_0.MethodC(), A_3, true);
            this.UpdateSegment(A_0.MethodW(), A_3, true);
            this.UpdateSegment(A_0.MethodN().MethodC(), A_3, true);
            this.UpdateSegment(A_0.Method().MethodW(), A_3, true);
            this.EnqueueBone(A_0.MethodN());
            this.EnqueueBone(A_0.Method());
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void MethodC()
        {
            // hasActiveRing is cached here; MethodJ returns only the cached value, so call this
            // after rings change.
            foreach (BoneRing structar in this.rings)
            {
                if (structar.MethodB())
                {
                    this.hasActiveRing = true;
                    return;
                }
            }
            this.hasActiveRing = false;
        }

        /// <summary>
        /// Metodo () restituisce int
        /// </summary>
        /// <returns>valore</returns>
        public int MethodD()
        {
            return this.connections.Count;
        }

        /// <summary>
        /// Metodo () restituisce ab
        /// </summary>
        /// <returns>valore</returns>
        public BoundingBox MethodE()
        {
            return this.boundingBox;
        }

        /// <summary>
        /// metodo () restituisce ritorto
        /// </summary>
        /// <returns>valore</returns>
        public IEnumerable<BoneRing> MethodF()
        {
            return this.rings;
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void MethodG()
        {
            foreach (BoneRing structar in this.rings)
            {
                foreach (SkeletonBone structa in structar.MethodC())
                {
                    // For each ring bone with a MethodK successor, the successor's start inherits
                    // the AngleStart flag and the successor joins bones. A null successor is
                    // skipped.
                    SkeletonBone item = structa.MethodK();
                    if (item != null)
                    {
                        item.GetLineaImp().Start.AngleStart = structa.GetLineaImp().Start.AngleStart;
                        this.bones.Add(item);
                    }
                }
            }
            this.needsSort = true;
            // needsSort is forced so the added bones are ordered at once.
            this.RiordinaOssa();
        }

        /// <summary>
        /// Metodo () restituisce ossaskel
        /// </summary>
        /// <returns>valore</returns>
        public SkeletonBone MethodH()
        {
            // Returns null when no bones remain; otherwise removes and returns the last element,
            // which is the next bone in CompareBones order.
            if (this.bones.Count == 0)
            {
                return null;
            }
            SkeletonBone structa = this.bones[this.bones.Count - 1];
            this.bones.RemoveAt(this.bones.Count - 1);
            return structa;
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void MethodI()
        {
            this.rings.Clear();
            this.needsSort = false;
            this.bones.Clear();
            // Pending slots are cleared before the list, so the bones can be queued again after
            // the reset.
            foreach (SkeletonBone structa in this.pendingBones)
                structa.MethodA(pendingKey, null);
            this.pendingBones.Clear();
            this.hasActiveRing = false;
            this.connections.Clear();
        }

        /// <summary>
        /// Metodo () restituisce bool
        /// </summary>
        /// <returns>valore</returns>
        public bool MethodJ()
        {
            return this.hasActiveRing;
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void RiordinaOssa()
        {
            if (this.needsSort)
            {
                // List.Sort is not stable, so bones that compare as 0 may change relative order
                // between sorts.
                this.bones.Sort(new Comparison<SkeletonBone>(Skeleton.CompareBones));
                this.needsSort = false;
            }
        }
    }
}
