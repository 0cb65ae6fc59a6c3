using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Scheletro: contorni di ossa, ossa da elaborare ordinate per offset dell'evento, ossa in attesa
    /// di aggiornamento e connessioni.
    /// </summary>
    public class Skeleton
    {
        /// <summary>
        /// Vero se le ossa vanno riordinate alla prossima chiamata di RiordinaOssa.
        /// </summary>
        private bool needsSort;
        /// <summary>
        /// Vero se almeno un contorno ha la linea di riferimento invertita (calcolato da UpdateHasReversedRing).
        /// </summary>
        private bool hasReversedRing;
        /// <summary>
        /// Contorni dello scheletro.
        /// </summary>
        private List<BoneRing> rings = new List<BoneRing>();
        /// <summary>
        /// Ossa da elaborare, ordinate con CompareBones: la prossima è l'ultima.
        /// </summary>
        private List<SkeletonBone> bones = new List<SkeletonBone>();
        /// <summary>
        /// Ossa in attesa di aggiornamento
        /// </summary>
        private LinkedList<SkeletonBone> pendingBones = new LinkedList<SkeletonBone>();
        /// <summary>
        /// Riquadro di ingombro.
        /// </summary>
        private BoundingBox boundingBox = new BoundingBox(double.MinValue, double.MaxValue,
            double.MaxValue, double.MinValue);
        /// <summary>
        /// Offset corrente: l'ultimo passato a UpdateEvents.
        /// </summary>
        private double currentOffset = double.MinValue;
        /// <summary>
        /// Connessioni dello scheletro.
        /// </summary>
        private List<SkeletonConnection> connections = new List<SkeletonConnection>();

        /// <summary>
        /// Crea uno scheletro vuoto.
        /// </summary>
        public Skeleton() { }

        /// <summary>
        /// Shared slot key under which each bone stores its node in pendingBones; a non-null slot
        /// means the bone is already queued.
        /// </summary>
        private static SkeletonBone.SlotKey pendingKey = new SkeletonBone.SlotKey();
        /// <summary>
        /// Restituisce l'offset corrente una volta elaborate tutte le ossa.
        /// </summary>
        /// <returns>Offset corrente, double.MinValue finché resta qualche osso.</returns>
        public double GetCompletedOffset()
        {
            // While any bone is still in bones this reports double.MinValue; the offset last
            // passed to UpdateEvents(double) is returned only once bones is empty.
            if (bones.Count > 0)
            {
                return double.MinValue;
            }
            return currentOffset;
        }

        private void EnqueueBone(SkeletonBone bone)
        {
            // Queue a bone only when IsActive() holds and its slot is empty, so a bone touched by
            // several updates appears at most once in pendingBones.
            if (bone.IsActive() && bone.GetSlot(pendingKey) == null)
            {
                LinkedListNode<SkeletonBone> node = this.pendingBones.AddLast(bone);
                // Store the node on the bone so the slot check above sees it as queued until
                // UpdateEvents(double) or Reset clears it.
                bone.SetSlot(pendingKey, node);
            }
        }
        /// <summary>
        /// Copia i limiti di <paramref name="bounds" /> nel riquadro di ingombro.
        /// </summary>
        /// <param name="bounds">Riquadro da copiare.</param>
        public void SetBounds(BoundingBox bounds)
        {
            // Copies values into the existing box, so a reference obtained earlier from GetBounds
            // sees the new bounds.
            this.boundingBox.CopyFrom(bounds);
        }

        /// <summary>
        /// Aggiunge il contorno <paramref name="ring" /> e lo collega a questo scheletro.
        /// </summary>
        /// <param name="ring">Contorno.</param>
        public void AddRing(BoneRing ring)
        {
            this.rings.Add(ring);
            // The ring gets this instance as its owner; RemoveRing(BoneRing) passes null to detach it.
            ring.SetSkeleton(this);
        }
        /// <summary>
        /// Aggiunge una connessione.
        /// </summary>
        /// <param name="connection">Connessione.</param>
        public void AddConnection(SkeletonConnection connection)
        {
            this.connections.Add(connection);
        }

        /// <summary>
        /// Imposta l'offset corrente; se ci sono ossa in attesa, ne ricalcola l'evento, svuota la coda
        /// e riordina le ossa se serve.
        /// </summary>
        /// <param name="offset">Offset corrente.</param>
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
        /// Restituisce la connessione di indice <paramref name="index" />.
        /// </summary>
        /// <param name="index">Indice.</param>
        /// <returns>Connessione.</returns>
        public SkeletonConnection GetConnection(int index)
        {
            return this.connections[index];
        }

        /// <summary>
        /// Confronta due ossa per l'ordinamento: prima quelle senza evento (offset NaN o infinito),
        /// poi per offset dell'evento decrescente; a pari offset vanno dopo gli eventi da aggancio e
        /// i lati di collegamento, prima gli eventi dall'incrocio dei segmenti dell'osso.
        /// </summary>
        /// <param name="a">Primo osso.</param>
        /// <param name="b">Secondo osso.</param>
        /// <returns>Negativo se <paramref name="a" /> va prima, positivo se va dopo, 0 se equivalenti.</returns>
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
                bool aHasNoEvent = double.IsNaN(a.GetEventOffset()) || double.IsInfinity(a.GetEventOffset());
                bool bHasNoEvent = double.IsNaN(b.GetEventOffset()) || double.IsInfinity(b.GetEventOffset());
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
                // Differences up to OffsetGeometry.GetNumericTolerance() count as a tie and fall
                // through to the flag tie-breaks below. An IsEventFromAttachment() or IsBridge()
                // true sorts later; an IsEventFromSegments() true sorts earlier.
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
        /// Aggiorna il segmento iniziale di <paramref name="bone" /> e dei suoi vicini nel contorno.
        /// </summary>
        /// <param name="bone">Osso.</param>
        /// <param name="offset">Offset corrente.</param>
        public void UpdateNeighbours(SkeletonBone bone, double offset)
        {
            // Each bone from bone.GetAffectedBones() has its start segment refreshed, which also
            // queues every bone that segment owns.
            foreach (SkeletonBone neighbour in bone.GetAffectedBones())
            {
                this.UpdateSegment(neighbour.GetStartSegment(), offset, true);
            }
        }
        /// <summary>
        /// Ricalcola l'evento delle ossa agganciate al segmento <paramref name="segment" /> e mette in coda
        /// quelle il cui evento cambia; con <paramref name="queueOwnedBones" /> mette in coda anche le
        /// ossa del segmento.
        /// </summary>
        /// <param name="segment">Segmento di scheletro.</param>
        /// <param name="offset">Offset corrente.</param>
        /// <param name="queueOwnedBones">Vero per mettere in coda anche le ossa del segmento.</param>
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
        /// Aggiorna il segmento iniziale di <paramref name="bone" /> ed entrambi i segmenti dei lati
        /// <paramref name="firstSide" /> e <paramref name="secondSide" />, poi mette in coda i vicini dei due lati.
        /// </summary>
        /// <param name="bone">Osso.</param>
        /// <param name="firstSide">Primo lato di collegamento.</param>
        /// <param name="secondSide">Secondo lato di collegamento.</param>
        /// <param name="offset">Offset corrente.</param>
        public void UpdateSides(SkeletonBone bone, SkeletonBone firstSide, SkeletonBone secondSide, double offset)
        {
            // Refreshes the start segment of bone and both segments of firstSide and secondSide. It
            // then queues the previous and next neighbours of firstSide and secondSide.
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
        /// Come l'overload a quattro argomenti; <paramref name="firstRing" /> e <paramref name="secondRing" /> non sono letti.
        /// </summary>
        /// <param name="bone">Osso.</param>
        /// <param name="firstSide">Primo lato di collegamento.</param>
        /// <param name="secondSide">Secondo lato di collegamento.</param>
        /// <param name="firstRing">Primo contorno (non letto).</param>
        /// <param name="secondRing">Secondo contorno (non letto).</param>
        /// <param name="offset">Offset corrente.</param>
        public void UpdateSides(SkeletonBone bone, SkeletonBone firstSide, SkeletonBone secondSide, BoneRing firstRing, BoneRing secondRing, double offset)
        {
            // Same updates as the four-argument overload; firstRing and secondRing are not read here.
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
        /// Restituisce il numero di ossa da elaborare.
        /// </summary>
        /// <returns>Numero di ossa.</returns>
        public int GetBoneCount()
        {
            return this.bones.Count;
        }

        /// <summary>
        /// Aggiunge un osso da elaborare e segna le ossa da riordinare.
        /// </summary>
        /// <param name="bone">Osso.</param>
        public void AddBone(SkeletonBone bone)
        {
            this.bones.Add(bone);
            // A new bone may break the order, so the next RiordinaOssa call sorts.
            this.needsSort = true;
        }

        /// <summary>
        /// Rimuove il contorno <paramref name="ring" /> e lo stacca da questo scheletro.
        /// </summary>
        /// <param name="ring">Contorno.</param>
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
            ring.SetSkeleton(null);
        }

        /// <summary>
        /// Restituisce l'osso da elaborare di indice <paramref name="index" />.
        /// </summary>
        /// <param name="index">Indice.</param>
        /// <returns>Osso.</returns>
        public SkeletonBone GetBone(int index)
        {
            return this.bones[index];
        }
        /// <summary>
        /// Ricalcola l'evento delle ossa agganciate al segmento iniziale di <paramref name="bone" />.
        /// </summary>
        /// <param name="bone">Osso.</param>
        /// <param name="offset">Offset corrente.</param>
        public void UpdateAttachments(SkeletonBone bone, double offset)
        {
            // With queueOwnedBones false the owned bones are not queued; only the bones of
            // attachments whose update returns true are.
            this.UpdateSegment(bone.GetStartSegment(), offset, false);
        }

        /// <summary>
        /// Aggiorna i segmenti attorno a <paramref name="bone" /> e i segmenti iniziali di <paramref name="first" />
        /// e <paramref name="second" />, poi mette in coda i due vicini di <paramref name="bone" />.
        /// </summary>
        /// <param name="bone">Osso centrale.</param>
        /// <param name="first">Primo altro osso.</param>
        /// <param name="second">Secondo altro osso.</param>
        /// <param name="offset">Offset corrente.</param>
        public void UpdateAroundBone(SkeletonBone bone, SkeletonBone first, SkeletonBone second, double offset)
        {
            // Refreshes the start segments of first and second, both segments of bone, and the
            // facing segments of bone's two neighbours. It then queues those neighbours.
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
        /// Ricalcola se almeno un contorno ha la linea di riferimento invertita.
        /// </summary>
        public void UpdateHasReversedRing()
        {
            // hasReversedRing is cached here; HasReversedRing() returns only the cached value, so
            // call this after rings change.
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
        /// Restituisce il numero di connessioni.
        /// </summary>
        /// <returns>Numero di connessioni.</returns>
        public int GetConnectionCount()
        {
            return this.connections.Count;
        }

        /// <summary>
        /// Restituisce il riquadro di ingombro (lo stesso oggetto aggiornato da SetBounds).
        /// </summary>
        /// <returns>Riquadro di ingombro.</returns>
        public BoundingBox GetBounds()
        {
            return this.boundingBox;
        }

        /// <summary>
        /// Restituisce i contorni dello scheletro.
        /// </summary>
        /// <returns>Contorni.</returns>
        public IEnumerable<BoneRing> GetRings()
        {
            return this.rings;
        }

        /// <summary>
        /// Aggiunge alle ossa da elaborare le ossa che sostituiscono quelle dei contorni, poi le riordina.
        /// </summary>
        public void AddReplacementBones()
        {
            foreach (BoneRing ring in this.rings)
            {
                foreach (SkeletonBone bone in ring.GetBones())
                {
                    // For each ring bone with a GetReplacement() successor, the successor's start inherits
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
        /// Toglie dalle ossa da elaborare e restituisce la prossima, cioè l'ultima nell'ordine di CompareBones.
        /// </summary>
        /// <returns>Osso, null se non ne restano.</returns>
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
        /// Svuota lo scheletro: contorni, ossa, coda di attesa e connessioni.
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
        /// Indica se almeno un contorno ha la linea di riferimento invertita, come calcolato dall'ultimo UpdateHasReversedRing.
        /// </summary>
        /// <returns><c>true</c> in tal caso.</returns>
        public bool HasReversedRing()
        {
            return this.hasReversedRing;
        }

        /// <summary>
        /// Riordina le ossa da elaborare con CompareBones, se qualcosa le ha segnate da riordinare.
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
