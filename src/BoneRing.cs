namespace OffsetPath
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Contorno chiuso di ossa dello scheletro, collegate ad anello.
    /// </summary>
    public class BoneRing
    {
        #region Attributi privati

        /// <summary>
        /// Chiave di accesso al nodo di lista associato a ogni osso.
        /// </summary>
        private static SkeletonBone.SlotKey nodeKey = new SkeletonBone.SlotKey();

        /// <summary>
        /// Scheletro che contiene il contorno.
        /// </summary>
        private Skeleton parent;

        /// <summary>
        /// Vero se la linea di riferimento è invertita.
        /// </summary>
        private bool isReversed;

        /// <summary>
        /// Lista di ossa.
        /// </summary>
        private LinkedList<SkeletonBone> bones = new LinkedList<SkeletonBone>();

        #endregion

        #region Costruttori

        /// <summary>
        /// Crea un nuovo contorno a partire da una collezione di <paramref name="sides" /> lati e dal flag <paramref name="reversed" />.
        /// </summary>
        /// <param name="sides">Lati.</param>
        /// <param name="reversed">Vero se la linea di riferimento è invertita.</param>
        public BoneRing(IEnumerable<SkeletonBone> sides, bool reversed)
        {
            // The flag is stored before SetBones runs, so it is already set when bones are
            // linked to this contour.
            this.isReversed = reversed;
            this.SetBones(sides);
        }

        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Propaga il flag delle ossa lungo il contorno a partire dal primo osso senza flag; se tutte hanno il flag, lo imposta su tutte.
        /// </summary>
        public void PropagateFlags()
        {
            // Finds the first bone whose flag is false; the propagation loop below needs such
            // an anchor to stop on.
            SkeletonBone first = null;
            LinkedListNode<SkeletonBone> node;
            for (node = this.bones.First; node != null; node = node.Next)
            {
                var bone = node.Value;
                if (!bone.GetFlag())
                {
                    first = bone;
                    break;
                }
            }

            // Every bone already carries the flag, so there is no anchor; the flag is set again
            // on all of them.
            if (first == null)
            {
                foreach (var bone in this.bones)
                {
                    bone.SetFlag(true);
                }
            }
            else
            {
                // Walks the ring once through the next links, starting after the anchor and
                // stopping when it comes back to it. A broken ring would make this loop run
                // forever.
                for (var current = first.GetNext(); !object.ReferenceEquals(current, first); current = current.GetNext())
                {
                    // Only flagged bones are recomputed. Each takes its value from the previous
                    // bone's GetOutgoingFlag(), negated when its own IsBridge() is true.
                    if (current.GetFlag())
                    {
                        if (current.IsBridge())
                        {
                            current.SetFlag(!current.GetPrevious().GetOutgoingFlag());
                        }
                        else
                        {
                            current.SetFlag(current.GetPrevious().GetOutgoingFlag());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sostituisce tutte le ossa del contorno con il solo osso indicato, registrato come loro sostituto.
        /// </summary>
        /// <param name="bone">Osso che resta nel contorno.</param>
        public void CollapseTo(SkeletonBone bone)
        {
            // Only contours with at most three bones may collapse into one bone; larger ones
            // throw.
            if (this.GetBoneCount() > 3)
            {
                throw new InvalidOperationException();
            }

            // The dictionary gathers each skeleton segment once, so AddReplacementBone is called one
            // time per distinct segment even when neighbouring bones share it.
            var segments = new Dictionary<SkeletonLine, bool>();
            foreach (var oldBone in this.bones)
            {
                // Each old bone is detached from this contour and its node key is cleared
                // before the list is emptied, so no old bone keeps a stale list node.
                oldBone.SetRing(null);
                oldBone.SetReplacement(bone);
                oldBone.SetSlot(nodeKey, null);
                segments[oldBone.GetStartSegment()] = true;
                segments[oldBone.GetEndSegment()] = true;
            }

            foreach (var pair in segments)
            {
                pair.Key.AddReplacementBone(bone);
            }

            this.bones.Clear();
            // The single remaining bone is linked to itself as both next and previous,
            // which keeps the ring invariant with a count of one.
            LinkedListNode<SkeletonBone> node = this.bones.AddLast(bone);
            bone.SetSlot(nodeKey, node);
            bone.SetPrevious(bone);
            bone.SetNext(bone);
            bone.SetRing(this);
        }

        /// <summary>
        /// Imposta lo scheletro <paramref name="owner" /> che contiene il contorno (null lo stacca).
        /// </summary>
        /// <param name="owner">Scheletro.</param>
        public void SetSkeleton(Skeleton owner)
        {
            this.parent = owner;
        }

        /// <summary>
        /// Inserisce l'osso <paramref name="added" /> immediatamente dopo <paramref name="reference" />.
        /// </summary>
        /// <param name="reference">Osso di riferimento.</param>
        /// <param name="added">Osso da inserire.</param>
        public void InsertAfter(SkeletonBone reference, SkeletonBone added)
        {
            // The added bone must be a different bone not in any contour, and the reference must
            // belong to this contour; otherwise the linked list and the ring links would disagree.
            if (reference == null || added == null || ReferenceEquals(added, reference) || added.GetRing() != null || !ReferenceEquals(reference.GetRing(), this))
            {
                throw new ArgumentException();
            }

            // The list node is kept on the bone under nodeKey. Without it, the insertion
            // position cannot be found in constant time.
            var referenceNode = reference.GetSlot(nodeKey) as LinkedListNode<SkeletonBone>;
            if (referenceNode == null)
            {
                throw new ArgumentException();
            }

            // The linked list is updated first, then the ring links in the order reference, added,
            // old next. This keeps the list order and the ring order identical.
            var node = this.bones.AddAfter(referenceNode, added);
            added.SetSlot(nodeKey, node);
            var next = reference.GetNext();
            reference.SetNext(added);
            added.SetNext(next);
            next.SetPrevious(added);
            added.SetPrevious(reference);
            added.SetRing(this);
        }

        /// <summary>
        /// Unisce questo contorno con quello di <paramref name="target" />, collegandoli con le nuove ossa <paramref name="firstSide" /> e <paramref name="secondSide" /> al posto di <paramref name="start" />.
        /// </summary>
        /// <param name="start">Osso di questo contorno, tolto dal contorno.</param>
        /// <param name="target">Osso di arrivo, nell'altro contorno.</param>
        /// <param name="firstSide">Primo lato di collegamento creato.</param>
        /// <param name="secondSide">Secondo lato di collegamento creato.</param>
        /// <returns>Sempre <c>true</c>.</returns>
        public bool Join(SkeletonBone start, SkeletonBone target, out SkeletonBone firstSide, out SkeletonBone secondSide)
        {
            if (start == null || target == null)
            {
                throw new ArgumentException();
            }

            // The bone returned by start.GetBoneAhead(0) (start itself) must belong to this contour.
            // It is the one replaced by the two new connecting sides.
            var removed = start.GetBoneAhead(0);
            if (!ReferenceEquals(removed.GetRing(), this))
            {
                throw new InvalidOperationException();
            }

            var owner = this.GetSkeleton();
            var otherContour = target.GetRing();
            // The two new sides form a bridge between the contours: first from start's end to
            // target's start, second from target's start back to start's start.
            firstSide = new SkeletonBone(start.GetSkeleton(), start.GetEndSegment(), target.GetStartSegment(), true);
            secondSide = new SkeletonBone(start.GetSkeleton(), target.GetStartSegment(), start.GetStartSegment(), true);
            // The value from GetEventOffset() is copied onto the new sides only when start reports IsBridge().
            if (start.IsBridge())
            {
                firstSide.SetEventOffset(start.GetEventOffset());
            }

            if (start.IsBridge())
            {
                secondSide.SetEventOffset(start.GetEventOffset());
            }

            // A new side whose GetOutgoingFlag() is false gets its flag set to true.
            if (!firstSide.GetOutgoingFlag())
            {
                firstSide.SetFlag(true);
            }

            if (!secondSide.GetOutgoingFlag())
            {
                secondSide.SetFlag(true);
            }

            // After the join, the other contour is removed from the owner and the owner runs
            // UpdateHasReversedRing. The removed bone is then fully unlinked so it does not point
            // into the merged ring.
            this.JoinWith(removed, firstSide, secondSide, otherContour, target);
            owner.RemoveRing(otherContour);
            owner.UpdateHasReversedRing();
            removed.SetRing(null);
            removed.SetPrevious(null);
            removed.SetNext(null);
            return true;
        }

        /// <summary>
        /// Divide il contorno in due contorni collegando <paramref name="start" /> e <paramref name="target" /> con due nuove ossa al posto di <paramref name="start" />.
        /// </summary>
        /// <param name="start">Osso di questo contorno, tolto dal contorno.</param>
        /// <param name="target">Osso di arrivo, nello stesso contorno.</param>
        /// <param name="firstSide">Primo lato di collegamento creato.</param>
        /// <param name="secondSide">Secondo lato di collegamento creato.</param>
        /// <param name="firstContour">Primo contorno generato.</param>
        /// <param name="secondContour">Secondo contorno generato.</param>
        /// <returns>Sempre <c>true</c>.</returns>
        /// <exception cref="ArgumentException"><paramref name="start" /> o <paramref name="target" /> è null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="start" /> non appartiene a questo contorno, o il contorno non è nel suo scheletro.</exception>
        public bool Split(SkeletonBone start, SkeletonBone target, out SkeletonBone firstSide, out SkeletonBone secondSide, out BoneRing firstContour, out BoneRing secondContour)
        {
            if (start == null || target == null)
            {
                throw new ArgumentException();
            }

            // This has the same preconditions as Join, but target lies in this same
            // contour. The contour is cut in two rather than merged.
            var removed = start.GetBoneAhead(0);
            if (!ReferenceEquals(removed.GetRing(), this))
            {
                throw new InvalidOperationException();
            }

            var owner = this.GetSkeleton();
            // These are the same bridge sides as in the join: each new contour gets one of them as
            // its closing edge.
            firstSide = new SkeletonBone(start.GetSkeleton(), start.GetEndSegment(), target.GetStartSegment(), true);
            secondSide = new SkeletonBone(start.GetSkeleton(), target.GetStartSegment(), start.GetStartSegment(), true);
            if (start.IsBridge())
            {
                firstSide.SetEventOffset(start.GetEventOffset());
            }

            if (start.IsBridge())
            {
                secondSide.SetEventOffset(start.GetEventOffset());
            }

            if (!firstSide.GetOutgoingFlag())
            {
                firstSide.SetFlag(true);
            }

            if (!secondSide.GetOutgoingFlag())
            {
                secondSide.SetFlag(true);
            }

            // The owner drops this contour and gains the two new ones. This contour is left out of
            // the owner after the split.
            this.SplitInto(removed, firstSide, secondSide, target, out firstContour, out secondContour);
            owner.RemoveRing(this);
            owner.AddRing(firstContour);
            owner.AddRing(secondContour);
            removed.SetRing(null);
            removed.SetPrevious(null);
            removed.SetNext(null);
            return true;
        }

        /// <summary>
        /// Indica se la linea di riferimento del contorno è invertita.
        /// </summary>
        /// <returns>
        ///   <c>true</c> se la linea di riferimento è invertita, <c>false</c> altrimenti.
        /// </returns>
        public bool IsReversed()
        {
            return this.isReversed;
        }

        /// <summary>
        /// Rimuove l'osso dal contorno.
        /// </summary>
        /// <param name="bone">Osso da rimuovere.</param>
        public void RemoveBone(SkeletonBone bone)
        {
            // Only a bone owned by this contour can be removed; anything else throws before the
            // list changes.
            if (bone == null || !ReferenceEquals(bone.GetRing(), this))
            {
                throw new ArgumentException();
            }

            // The ring is closed around the gap (previous to next) before the bone's own links
            // are cleared. Clearing first would lose the neighbours.
            LinkedListNode<SkeletonBone> node = bone.GetSlot(nodeKey) as LinkedListNode<SkeletonBone>;
            this.bones.Remove(node);
            bone.SetSlot(nodeKey, null);
            var previous = bone.GetPrevious();
            var next = bone.GetNext();
            previous.SetNext(next);
            next.SetPrevious(previous);
            bone.SetRing(null);
            bone.SetPrevious(null);
            bone.SetNext(null);
            bone.Detach();
        }

        /// <summary>
        /// Aggiunge l'osso <paramref name="added" /> immediatamente prima di <paramref name="reference" />.
        /// </summary>
        /// <param name="reference">Osso di riferimento.</param>
        /// <param name="added">Osso da aggiungere.</param>
        public void InsertBefore(SkeletonBone reference, SkeletonBone added)
        {
            // These checks mirror the insert-after case; the added bone must not already belong
            // to any contour.
            if (reference == null || added == null || ReferenceEquals(reference, added) || added.GetRing() != null || !ReferenceEquals(reference.GetRing(), this))
            {
                throw new ArgumentException();
            }

            var referenceNode = reference.GetSlot(nodeKey) as LinkedListNode<SkeletonBone>;
            if (referenceNode == null)
            {
                throw new ArgumentException();
            }

            // The list node is added before the reference, and the ring links are updated to
            // match: previous, added, reference.
            var node = this.bones.AddBefore(referenceNode, added);
            added.SetSlot(nodeKey, node);
            var previous = reference.GetPrevious();
            reference.SetPrevious(added);
            added.SetPrevious(previous);
            previous.SetNext(added);
            added.SetNext(reference);
            added.SetRing(this);
        }

        /// <summary>
        /// Restituisce la lista delle ossa.
        /// </summary>
        /// <returns>Ossa.</returns>
        public IEnumerable<SkeletonBone> GetBones()
        {
            // The live linked list is returned, so callers see later changes. Changing the contour
            // while enumerating it throws.
            return this.bones;
        }

        /// <summary>
        /// Restituisce il numero di ossa.
        /// </summary>
        /// <returns>Numero di ossa.</returns>
        public int GetBoneCount()
        {
            return this.bones.Count;
        }
        #endregion

        #region Metodi privati

        /// <summary>
        /// Sostituisce le ossa del contorno con <paramref name="sides" />, collegandole ad anello.
        /// </summary>
        /// <param name="sides">Nuove ossa.</param>
        private void SetBones(IEnumerable<SkeletonBone> sides)
        {
            // Old bones lose their node key and their ring before the list is cleared, so they
            // cannot reach this contour's list any more.
            foreach (var oldBone in this.bones)
            {
                oldBone.SetSlot(nodeKey, null);
                oldBone.SetRing(null);
            }

            this.bones.Clear();
            foreach (var side in sides)
            {
                var node = this.bones.AddLast(side);
                side.SetSlot(nodeKey, node);
            }

            // Each bone is linked to its predecessor. The first wraps to the last, closing the
            // ring; a single bone becomes its own neighbour.
            if (this.bones.Count != 0)
            {
                for (var current = this.bones.First; current != null; current = current.Next)
                {
                    var bone = current.Value;
                    var previousNode = current.Previous;
                    if (previousNode == null)
                    {
                        previousNode = this.bones.Last;
                    }

                    var previous = previousNode.Value;
                    previous.SetNext(bone);
                    bone.SetPrevious(previous);
                    bone.SetRing(this);
                }
            }
        }

        /// <summary>
        /// Unisce le ossa di questo contorno e di <paramref name="other" /> in un unico anello.
        /// </summary>
        /// <param name="removed">Osso rimosso da questo contorno.</param>
        /// <param name="firstSide">Primo lato di collegamento.</param>
        /// <param name="secondSide">Secondo lato di collegamento.</param>
        /// <param name="other">Altro contorno.</param>
        /// <param name="target">Osso di arrivo nell'altro contorno.</param>
        /// <exception cref="CustomException">Numero di ossa incoerente.</exception>
        private void JoinWith(SkeletonBone removed, SkeletonBone firstSide, SkeletonBone secondSide, BoneRing other, SkeletonBone target)
        {
            // The merged ring is firstSide, then the other contour from after target round to
            // target, then secondSide, then this contour from after removed. removed itself is
            // left out.
            var joined = new List<SkeletonBone>
            {
                firstSide
            };
            for (var current = target.GetNext(); !ReferenceEquals(current, target); current = current.GetNext())
            {
                joined.Add(current);
                // This guard stops the walk when the other ring never returns to target, instead
                // of looping forever.
                if (joined.Count >= this.GetBoneCount() + other.GetBoneCount())
                {
                    throw new CustomException(StringLookup.bj(21684542));
                }
            }

            joined.Add(target);
            joined.Add(secondSide);
            for (var current = removed.GetNext(); !ReferenceEquals(current, removed); current = current.GetNext())
            {
                joined.Add(current);
                if (joined.Count > this.GetBoneCount() + other.GetBoneCount() + 1)
                {
                    throw new CustomException(StringLookup.bj(21684542));
                }
            }

            // The merged count must be both counts plus one: two new sides added, one removed
            // bone dropped. For example, 4 and 5 bones give 10.
            if (joined.Count != this.GetBoneCount() + other.GetBoneCount() + 1)
            {
                throw new CustomException(StringLookup.bj(21684695));
            }

            // The merged contour keeps the reversed flag only if both contours had it.
            if (!other.IsReversed())
            {
                this.isReversed = false;
            }

            this.SetBones(joined);
        }

        /// <summary>
        /// Divide le ossa del contorno in due nuovi contorni.
        /// </summary>
        /// <param name="removed">Osso rimosso dal contorno.</param>
        /// <param name="firstSide">Osso di chiusura del primo contorno.</param>
        /// <param name="secondSide">Osso di chiusura del secondo contorno.</param>
        /// <param name="target">Osso di arrivo.</param>
        /// <param name="firstContour">Primo contorno generato.</param>
        /// <param name="secondContour">Secondo contorno generato.</param>
        /// <exception cref="CustomException">Numero di ossa incoerente.</exception>
        private void SplitInto(SkeletonBone removed, SkeletonBone firstSide, SkeletonBone secondSide, SkeletonBone target, out BoneRing firstContour, out BoneRing secondContour)
        {
            var firstList = new List<SkeletonBone>();
            // The first part runs from after target up to (not including) removed, then is closed
            // by firstSide. The second starts with secondSide and runs from after removed up to and
            // including target.
            for (var current = target.GetNext(); !ReferenceEquals(current, removed); current = current.GetNext())
            {
                firstList.Add(current);
                if (firstList.Count >= this.GetBoneCount())
                {
                    throw new CustomException(StringLookup.bj(21684712));
                }
            }

            firstList.Add(firstSide);
            var secondList = new List<SkeletonBone> { secondSide };
            for (var current = removed.GetNext(); !ReferenceEquals(current, target); current = current.GetNext())
            {
                secondList.Add(current);
                if (secondList.Count >= this.GetBoneCount())
                {
                    throw new CustomException(StringLookup.bj(21684712));
                }
            }

            secondList.Add(target);
            // The two parts together must hold the original count plus one: two new sides added,
            // removed dropped. For example, 6 bones give parts totalling 7.
            if (firstList.Count + secondList.Count != this.GetBoneCount() + 1)
            {
                throw new CustomException(StringLookup.bj(21684695));
            }

            // Both new contours inherit this contour's reversed flag.
            firstContour = new BoneRing(firstList, this.IsReversed());
            secondContour = new BoneRing(secondList, this.IsReversed());
        }

        #endregion
        /// <summary>
        /// Restituisce lo scheletro che contiene il contorno.
        /// </summary>
        /// <returns>Scheletro.</returns>
        public Skeleton GetSkeleton()
        {
            return this.parent;
        }
    }
}
