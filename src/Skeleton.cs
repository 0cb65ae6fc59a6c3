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
        private bool hasReversedRing;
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
        private static SkeletonBone.SlotKey pendingKey = new SkeletonBone.SlotKey();
        /// <summary>
        /// Metodo () restituisce 
        /// </summary>
        /// <returns>valore</returns>
        public double GetCompletedOffset()
        {
            // While any bone is still in bones this reports double.MinValue; the offset last
            // passed to MethodA(double) is returned only once bones is empty.
            if (bones.Count > 0)
            {
                return double.MinValue;
            }
            return currentOffset;
        }

        private void EnqueueBone(SkeletonBone bone)
        {
            // Queue a bone only when MethodAa holds and its slot is empty, so a bone touched by
            // several updates appears at most once in pendingBones.
            if (bone.IsActive() && (bone.GetSlot(pendingKey) == null))
            {
                LinkedListNode<SkeletonBone> node = this.pendingBones.AddLast(bone);
                // Store the node on the bone so the slot check above sees it as queued until
                // MethodA(double) or MethodI clears it.
                bone.SetSlot(pendingKey, node);
            }
        }
        /// <summary>
        /// Metodo (ab) non restituisce nulla
        /// </summary>
        /// <param name="bounds">parametro bbox</param>
        public void SetBounds(BoundingBox bounds)
        {
            // Copies values into the existing box, so a reference obtained earlier from MethodE
            // sees the new bounds.
            this.boundingBox.CopyFrom(bounds);
        }

        /// <summary>
        /// Metodo (ar) non restituisce nulla
        /// </summary>
        /// <param name="ring">parametro</param>
        public void AddRing(BoneRing ring)
        {
            this.rings.Add(ring);
            // The ring gets this instance as its owner; MethodB(BoneRing) passes null to detach it.
            ring.SetSkeleton(this);
        }
        /// <summary>
        /// metodo non restituisce nulla
        /// </summary>
        /// <param name="connection">parametro</param>
        public void AddConnection(SkeletonConnection connection)
        {
            this.connections.Add(connection);
        }

        /// <summary>
        /// Metodo (double) non restituisce nulla
        /// </summary>
        /// <param name="offset">parametro</param>
        public void UpdateEvents(double offset)
        {
            // The new offset is stored before the queued bones are recomputed against it.
            this.currentOffset = offset;
            if (this.pendingBones.Count != 0)
            {
                foreach (SkeletonBone bone in this.pendingBones)
                {
                    if (bone.IsActive())
                    {
                        // A true result from a bone's recompute marks bones for a re-sort.
                        if (bone.UpdateEvent(offset))
                        {
                            this.needsSort = true;
                        }
                        // Clearing the slot lets later updates queue this bone again.
                        bone.SetSlot(pendingKey, null);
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
        /// <param name="index">parametro</param>
        /// <returns>valore</returns>
        public SkeletonConnection GetConnection(int index)
        {
            return this.connections[index];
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
                if (!a.HasEventOffset() && !b.HasEventOffset())
                {
                    return 0;
                }
                if (!a.HasEventOffset() && b.HasEventOffset())
                {
                    return -1;
                }
                if (a.HasEventOffset() && !b.HasEventOffset())
                {
                    return 1;
                }
                bool aHasNoEvent = (double.IsNaN(a.GetEventOffset()) || double.IsInfinity(a.GetEventOffset()));
                bool bHasNoEvent = (double.IsNaN(b.GetEventOffset()) || double.IsInfinity(b.GetEventOffset()));
                if (aHasNoEvent && bHasNoEvent)
                {
                    return 0;
                }
                if (aHasNoEvent)
                {
                    return -1;
                }
                if (bHasNoEvent)
                {
                    return 1;
                }
                // Differences up to OffsetGeometry.MethodB() count as a tie and fall through to the
                // flag tie-breaks below. A MethodG or MethodT true sorts later; a MethodD true
                // sorts earlier.
                if (Math.Abs(a.GetEventOffset() - b.GetEventOffset()) > OffsetGeometry.GetNumericTolerance())
                {
                    if (a.GetEventOffset() > b.GetEventOffset())
                    {
                        return -1;
                    }
                    if (a.GetEventOffset() < b.GetEventOffset())
                    {
                        return 1;
                    }
                }
                if (a.IsEventFromAttachment() && !b.IsEventFromAttachment())
                {
                    return 1;
                }
                if (!a.IsEventFromAttachment() && b.IsEventFromAttachment())
                {
                    return -1;
                }
                if (a.IsBridge() && !b.IsBridge())
                {
                    return 1;
                }
                if (!a.IsBridge() && b.IsBridge())
                {
                    return -1;
                }
                if (a.IsEventFromSegments() && !b.IsEventFromSegments())
                {
                    return -1;
                }
                if (!a.IsEventFromSegments() && b.IsEventFromSegments())
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Metodo (double) non restituisce nulla
        /// </summary>
        /// <param name="bone">parametro</param>
        /// <param name="offset">parametro double</param>
        public void UpdateNeighbours(SkeletonBone bone, double offset)
        {
            // Each bone from A_0.methodY() has its W segment refreshed, which also queues every
            // bone that segment owns.
            foreach (SkeletonBone neighbour in bone.GetAffectedBones())
            {
                this.UpdateSegment(neighbour.GetStartSegment(), offset, true);
            }
        }
        /// <summary>
        /// Metodo (skelbaselineai) non restituisce nulla
        /// </summary>
        /// <param name="segment">parametro</param>
        /// <param name="offset">parametro double</param>
        /// <param name="queueOwnedBones">parametro bool</param>
        private void UpdateSegment(SkeletonLine segment, double offset, bool queueOwnedBones)
        {
            if (queueOwnedBones)
            {
                foreach (SkeletonBone bone in segment.GetOwnedBones())
                {
                    this.EnqueueBone(bone);
                }
            }
            IEnumerable<BoneAttachment> attachments = segment.GetAttachments();
            // A segment has no attachment list until its first BoneAttachment is added, so null is normal
            // here.
            if (attachments != null)
            {
                foreach (BoneAttachment attachment in attachments)
                {
                    SkeletonBone attachedBone = attachment.GetBone();
                    if (attachedBone.IsActive() && attachedBone.UpdateEventFromAttachment(attachment, offset))
                    {
                        this.EnqueueBone(attachedBone);
                    }
                }
            }
        }

        /// <summary>
        /// Metodo (ossaskel) non restituisce nulla
        /// </summary>
        /// <param name="bone">agomento principale</param>
        /// <param name="firstSide">agomento inizio</param>
        /// <param name="secondSide">agomento fine</param>
        /// <param name="offset">parametro</param>
        public void UpdateSides(SkeletonBone bone, SkeletonBone firstSide, SkeletonBone secondSide, double offset)
        {
            // Refreshes the W segment of A_0 and both segments of A_1 and A_2. It then queues the
            // MethodN and Method neighbours of A_1 and A_2.
            this.UpdateSegment(bone.GetStartSegment(), offset, true);
            this.UpdateSegment(firstSide.GetEndSegment(), offset, true);
            this.UpdateSegment(firstSide.GetStartSegment(), offset, true);
            this.UpdateSegment(secondSide.GetEndSegment(), offset, true);
            this.UpdateSegment(secondSide.GetStartSegment(), offset, true);
            this.EnqueueBone(firstSide.GetPrevious());
            this.EnqueueBone(firstSide.GetNext());
            this.EnqueueBone(secondSide.GetPrevious());
            this.EnqueueBone(secondSide.GetNext());
        }

        /// <summary>
        /// Metodo (ossaskel, ossaskel, ossaskel, BoneRing, BoneRing, double) non restituisce nulla
        /// </summary>
        /// <param name="bone">parametro</param>
        /// <param name="firstSide">parametro</param>
        /// <param name="secondSide">parametro</param>
        /// <param name="firstRing">parametro</param>
        /// <param name="secondRing">parametro</param>
        /// <param name="offset">parametro</param>
        public void UpdateSides(SkeletonBone bone, SkeletonBone firstSide, SkeletonBone secondSide, BoneRing firstRing, BoneRing secondRing, double offset)
        {
            // Same updates as the four-argument overload; A_3 and A_4 are not read here.
            this.UpdateSegment(bone.GetStartSegment(), offset, true);
            this.UpdateSegment(firstSide.GetEndSegment(), offset, true);
            this.UpdateSegment(firstSide.GetStartSegment(), offset, true);
            this.UpdateSegment(secondSide.GetEndSegment(), offset, true);
            this.UpdateSegment(secondSide.GetStartSegment(), offset, true);
            this.EnqueueBone(firstSide.GetPrevious());
            this.EnqueueBone(firstSide.GetNext());
            this.EnqueueBone(secondSide.GetPrevious());
            this.EnqueueBone(secondSide.GetNext());
        }

        /// <summary>
        /// Metodo () restituisce int
        /// </summary>
        /// <returns>valore</returns>
        public int GetBoneCount()
        {
            return this.bones.Count;
        }

        /// <summary>
        /// metodo (ossasckel) non restituisce nulla
        /// </summary>
        /// <param name="bone">parametro</param>
        public void AddBone(SkeletonBone bone)
        {
            this.bones.Add(bone);
            // A new bone may break the order, so the next RiordinaOssa call sorts.
            this.needsSort = true;
        }

        /// <summary>
        /// metodo (BoneRing) non restituisce nulla
        /// </summary>
        /// <param name="ring">parametro</param>
        public void RemoveRing(BoneRing ring)
        {
            // A null ring throws ArgumentNullException, and a ring not held here throws
            // InvalidOperationException. The ring's owner is cleared only after a successful
            // removal.
            if (ring == null)
            {
                throw new ArgumentNullException();
            }
            if (!this.rings.Remove(ring))
            {
                throw new InvalidOperationException();
            }
            ring.SetSkeleton((Skeleton)null);
        }

        /// <summary>
        /// metodo (int) restituisce SkeletonBone
        /// </summary>
        /// <param name="index">parametro</param>
        /// <returns>valore</returns>
        public SkeletonBone GetBone(int index)
        {
            return this.bones[index];
        }
        /// <summary>
        /// Metodo (ossaskel, double) non restituisce nulla
        /// </summary>
        /// <param name="bone">parametro</param>
        /// <param name="offset">parametro</param>
        public void UpdateAttachments(SkeletonBone bone, double offset)
        {
            // With c false the owned bones are not queued; only attachments whose update returns
            // true are.
            this.UpdateSegment(bone.GetStartSegment(), offset, false);
        }

        /// <summary>
        /// Metodo (ossaskel, ossaskel, ossaskel, double) non restituisce nulla
        /// </summary>
        /// <param name="bone">parametro</param>
        /// <param name="first">parametro</param>
        /// <param name="second">parametro</param>
        /// <param name="offset">parametro</param>
        public void UpdateAroundBone(SkeletonBone bone, SkeletonBone first, SkeletonBone second, double offset)
        {
            // Refreshes the W segments of A_1 and A_2, both segments of A_0, and the facing
            // segments of A_0's two neighbours. It then queues those neighbours.
            this.UpdateSegment(first.GetStartSegment(), offset, true);
            this.UpdateSegment(second.GetStartSegment(), offset, true);
            this.UpdateSegment(bone.GetEndSegment(), offset, true);
            this.UpdateSegment(bone.GetStartSegment(), offset, true);
            this.UpdateSegment(bone.GetPrevious().GetEndSegment(), offset, true);
            this.UpdateSegment(bone.GetNext().GetStartSegment(), offset, true);
            this.EnqueueBone(bone.GetPrevious());
            this.EnqueueBone(bone.GetNext());
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void UpdateHasReversedRing()
        {
            // hasActiveRing is cached here; MethodJ returns only the cached value, so call this
            // after rings change.
            foreach (BoneRing ring in this.rings)
            {
                if (ring.IsReversed())
                {
                    this.hasReversedRing = true;
                    return;
                }
            }
            this.hasReversedRing = false;
        }

        /// <summary>
        /// Metodo () restituisce int
        /// </summary>
        /// <returns>valore</returns>
        public int GetConnectionCount()
        {
            return this.connections.Count;
        }

        /// <summary>
        /// Metodo () restituisce ab
        /// </summary>
        /// <returns>valore</returns>
        public BoundingBox GetBounds()
        {
            return this.boundingBox;
        }

        /// <summary>
        /// metodo () restituisce ritorto
        /// </summary>
        /// <returns>valore</returns>
        public IEnumerable<BoneRing> GetRings()
        {
            return this.rings;
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void AddReplacementBones()
        {
            foreach (BoneRing ring in this.rings)
            {
                foreach (SkeletonBone bone in ring.GetBones())
                {
                    // For each ring bone with a MethodK successor, the successor's start inherits
                    // the AngleStart flag and the successor joins bones. A null successor is
                    // skipped.
                    SkeletonBone replacement = bone.GetReplacement();
                    if (replacement != null)
                    {
                        replacement.GetLine().Start.AngleStart = bone.GetLine().Start.AngleStart;
                        this.bones.Add(replacement);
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
        public SkeletonBone TakeNextBone()
        {
            // Returns null when no bones remain; otherwise removes and returns the last element,
            // which is the next bone in CompareBones order.
            if (this.bones.Count == 0)
            {
                return null;
            }
            SkeletonBone bone = this.bones[this.bones.Count - 1];
            this.bones.RemoveAt(this.bones.Count - 1);
            return bone;
        }

        /// <summary>
        /// Metodo () non restituisce nulla
        /// </summary>
        public void Reset()
        {
            this.rings.Clear();
            this.needsSort = false;
            this.bones.Clear();
            // Pending slots are cleared before the list, so the bones can be queued again after
            // the reset.
            foreach (SkeletonBone bone in this.pendingBones)
                bone.SetSlot(pendingKey, null);
            this.pendingBones.Clear();
            this.hasReversedRing = false;
            this.connections.Clear();
        }

        /// <summary>
        /// Metodo () restituisce bool
        /// </summary>
        /// <returns>valore</returns>
        public bool HasReversedRing()
        {
            return this.hasReversedRing;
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
