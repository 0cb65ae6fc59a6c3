namespace OffsetPath
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Classe BoneRing : rappresenta il contorno .
    /// </summary>
    public class BoneRing
    {
        #region Attributi privati

        /// <summary>
        /// Chiave di accesso al nodo di lista associato a ogni segmento.
        /// </summary>
        private static SkeletonBone.SubClassA nodeKey = new SkeletonBone.SubClassA();

        /// <summary>
        /// Parent.
        /// </summary>
        private Skeleton parent;

        /// <summary>
        /// Vero se la linea di riferimento è invertita.
        /// </summary>
        private bool isReversed;

        /// <summary>
        /// Lista di ossa.
        /// </summary>
        private LinkedList<SkeletonBone> segments = new LinkedList<SkeletonBone>();

        #endregion

        #region Costruttori

        /// <summary>
        /// Crea un nuovo contorno a partire da una collezione di <paramref name="sides" /> lati e dal flag <paramref name="reversed" />.
        /// </summary>
        /// <param name="sides">Lati.</param>
        /// <param name="reversed">Vero se la linea di riferimento è invertita.</param>
        public BoneRing(IEnumerable<SkeletonBone> sides, bool reversed)
        {
            // The flag is stored before SetSegments runs, so it is already set when segments are
            // linked to this contour.
            this.isReversed = reversed;
            this.SetSegments(sides);
        }

        #endregion

        #region Metodi pubblici

        /// <summary>
        /// Propaga il flag dei segmenti lungo il contorno a partire dal primo segmento senza flag; se tutti hanno il flag, lo imposta su tutti.
        /// </summary>
        public void MethodA()
        {
            // Finds the first segment whose flag is false; the propagation loop below needs such
            // an anchor to stop on.
            SkeletonBone first = null;
            LinkedListNode<SkeletonBone> node;
            for (node = this.segments.First; node != null; node = node.Next)
            {
                var segment = node.Value;
                if (!segment.MethodE())
                {
                    first = segment;
                    break;
                }
            }

            // Every segment already carries the flag, so there is no anchor; the flag is set again
            // on all of them.
            if (first == null)
            {
                foreach (var item in this.segments)
                {
                    item.MethodE(true);
                }
            }
            else
            {
                // Walks the ring once through the next links, starting after the anchor and
                // stopping when it comes back to it. A broken ring would make this loop run
                // forever.
                for (var current = first.Method(); !object.ReferenceEquals(current, first); current = current.Method())
                {
                    // Only flagged segments are recomputed. Each takes its value from the previous
                    // segment's MethodF, negated when MethodT is true.
                    if (current.MethodE())
                    {
                        if (current.MethodT())
                        {
                            current.MethodE(!current.MethodN().MethodF());
                        }
                        else
                        {
                            current.MethodE(current.MethodN().MethodF());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sostituisce tutti i segmenti del contorno con il solo segmento indicato.
        /// </summary>
        /// <param name="segment">Segmento da aggiungere.</param>
        public void MethodA(SkeletonBone segment)
        {
            // Only contours with at most three segments may collapse into one segment; larger ones
            // throw.
            if (this.MethodD() > 3)
            {
                throw new InvalidOperationException();
            }

            // The dictionary gathers each endpoint object once, so MethodD is called one time per
            // distinct endpoint even when neighbours share it.
            var vertices = new Dictionary<SkeletonLine, bool>();
            foreach (var item in this.segments)
            {
                // Each old segment is detached from this contour and its node key is cleared
                // before the list is emptied, so no old segment keeps a stale list node.
                item.MethodB((BoneRing)null);
                item.MethodC(segment);
                item.MethodA(nodeKey, null);
                vertices[item.MethodW()] = true;
                vertices[item.MethodC()] = true;
            }

            foreach (var pair in vertices)
            {
                pair.Key.MethodD(segment);
            }

            this.segments.Clear();
            {
                // The single remaining segment is linked to itself as both next and previous,
                // which keeps the ring invariant with a count of one.
                LinkedListNode<SkeletonBone> node = this.segments.AddLast(segment);
                segment.MethodA(nodeKey, node);
                segment.MethodB(segment);
                segment.MethodA(segment);
                segment.MethodB(this);
            }
        }

        /// <summary>
        /// Imposta l'oggetto <paramref name="owner" /> come parent di questo oggetto.
        /// </summary>
        /// <param name="owner">Parent.</param>
        public void MethodA(Skeleton owner)
        {
            this.parent = owner;
        }

        /// <summary>
        /// Inserisce un segmento immediatamente dopo <paramref name="reference" />.
        /// </summary>
        /// <param name="reference">Segmento di riferimento.</param>
        /// <param name="added">Segmento da inserire.</param>
        public void MethodA(SkeletonBone reference, SkeletonBone added)
        {
            // The added segment must be a different, unowned segment, and the reference must
            // belong to this contour; otherwise the linked list and the ring links would disagree.
            if (reference == null || added == null || ReferenceEquals(added, reference) || added.MethodS() != null || !ReferenceEquals(reference.MethodS(), this))
            {
                throw new ArgumentException();
            }

            // The list node is kept on the segment under nodeKey. Without it, the insertion
            // position cannot be found in constant time.
            var referenceNode = reference.MethodA(nodeKey) as LinkedListNode<SkeletonBone>;
            if (referenceNode == null)
            {
                throw new ArgumentException();
            }

            // The linked list is updated first, then the ring links in the order reference, added,
            // old next. This keeps the list order and the ring order identical.
            var node = this.segments.AddAfter(referenceNode, added);
            added.MethodA(nodeKey, node);
            var next = reference.Method();
            reference.MethodA(added);
            added.MethodA(next);
            next.MethodB(added);
            added.MethodB(reference);
            added.MethodB(this);
        }

        /// <summary>
        /// Unisce questo contorno con quello di <paramref name="target" />, collegandoli con i nuovi segmenti <paramref name="firstSide" /> e <paramref name="secondSide" />.
        /// </summary>
        /// <param name="start">Segmento di inizio.</param>
        /// <param name="target">Segmento di fine.</param>
        /// <param name="firstSide">Segmento di collegamento 1.</param>
        /// <param name="secondSide">Segmento di collegamento 2.</param>
        /// <returns>Esito operazione.</returns>
        public bool MethodA(SkeletonBone start, SkeletonBone target, out SkeletonBone firstSide, out SkeletonBone secondSide)
        {
            if (start == null || target == null)
            {
                throw new ArgumentException();
            }

            // The segment returned by start.MethodA(0) must belong to this contour. It is the one
            // replaced by the two new connecting sides.
            var removed = start.MethodA(0);
            if (!ReferenceEquals(removed.MethodS(), this))
            {
                throw new InvalidOperationException();
            }

            firstSide = null;
            secondSide = null;
            var owner = this.MethodE();
            var end = target;
            var otherContour = end.MethodS();
            // The two new sides form a bridge between the contours: first from start's end to
            // target's start, second from target's start back to start's start.
            firstSide = new SkeletonBone(start.MethodJ(), start.MethodC(), end.MethodW(), true);
            secondSide = new SkeletonBone(start.MethodJ(), end.MethodW(), start.MethodW(), true);
            // The value from MethodH is copied onto the new sides only when start reports MethodT.
            if (start.MethodT())
            {
                firstSide.MethodD(start.MethodH());
            }

            if (start.MethodT())
            {
                secondSide.MethodD(start.MethodH());
            }

            // A new side whose MethodF is false gets its MethodE flag set to true.
            if (!firstSide.MethodF())
            {
                firstSide.MethodE(true);
            }

            if (!secondSide.MethodF())
            {
                secondSide.MethodE(true);
            }

            // After the join, the other contour is removed from the owner and the owner runs
            // MethodC. The removed segment is then fully unlinked so it does not point into the
            // merged ring.
            this.JoinWith(removed, firstSide, secondSide, otherContour, end);
            owner.MethodB(otherContour);
            owner.MethodC();
            removed.MethodB((BoneRing)null);
            removed.MethodB((SkeletonBone)null);
            removed.MethodA((SkeletonBone)null);
            return true;
        }

        /// <summary>
        /// Divide il contorno in due contorni collegando <paramref name="start" /> e <paramref name="target" /> con due nuovi segmenti.
        /// </summary>
        /// <param name="start">Segmento di inizio.</param>
        /// <param name="target">Segmento di fine.</param>
        /// <param name="firstSide">Segmento di collegamento 1.</param>
        /// <param name="secondSide">Segmento di collegamento 2.</param>
        /// <param name="firstContour">Primo contorno generato.</param>
        /// <param name="secondContour">Secondo contorno generato.</param>
        /// <returns>
        /// The <see cref="bool" />.
        /// </returns>
        /// <exception cref="ArgumentException">Argomento errato.</exception>
        /// <exception cref="InvalidOperationException">Operazione errata.</exception>
        public bool MethodA(SkeletonBone start, SkeletonBone target, out SkeletonBone firstSide, out SkeletonBone secondSide, out BoneRing firstContour, out BoneRing secondContour)
        {
            if (start == null || target == null)
            {
                throw new ArgumentException();
            }

            // This has the same preconditions as the join overload, but target lies in this same
            // contour. The contour is cut in two rather than merged.
            var removed = start.MethodA(0);
            if (!ReferenceEquals(removed.MethodS(), this))
            {
                throw new InvalidOperationException();
            }

            firstSide = null;
            secondSide = null;
            firstContour = null;
            secondContour = null;
            var owner = this.MethodE();
            var end = target;
            // These are the same bridge sides as in the join: each new contour gets one of them as
            // its closing edge.
            firstSide = new SkeletonBone(start.MethodJ(), start.MethodC(), end.MethodW(), true);
            secondSide = new SkeletonBone(start.MethodJ(), end.MethodW(), start.MethodW(), true);
            if (start.MethodT())
            {
                firstSide.MethodD(start.MethodH());
            }

            if (start.MethodT())
            {
                secondSide.MethodD(start.MethodH());
            }

            if (!firstSide.MethodF())
            {
                firstSide.MethodE(true);
            }

            if (!secondSide.MethodF())
            {
                secondSide.MethodE(true);
            }

            // The owner drops this contour and gains the two new ones. This contour is left out of
            // the owner after the split.
            this.SplitInto(removed, firstSide, secondSide, end, out firstContour, out secondContour);
            owner.MethodB(this);
            owner.MethodA(firstContour);
            owner.MethodA(secondContour);
            removed.MethodB((BoneRing)null);
            removed.MethodB((SkeletonBone)null);
            removed.MethodA((SkeletonBone)null);
            return true;
        }

        /// <summary>
        /// Indica se la linea di riferimento del contorno è invertita.
        /// </summary>
        /// <returns>
        ///   <c>true</c> se la linea di riferimento è invertita, <c>false</c> altrimenti.
        /// </returns>
        public bool MethodB()
        {
            return this.isReversed;
        }

        /// <summary>
        /// Rimuove il segmento dal contorno.
        /// </summary>
        /// <param name="segment">Segmento da rimuovere.</param>
        public void MethodB(SkeletonBone segment)
        {
            // Only a segment owned by this contour can be removed; anything else throws before the
            // list changes.
            if (segment == null || !ReferenceEquals(segment.MethodS(), this))
            {
                throw new ArgumentException();
            }

            // The ring is closed around the gap (previous to next) before the segment's own links
            // are cleared. Clearing first would lose the neighbours.
            LinkedListNode<SkeletonBone> node = segment.MethodA(nodeKey) as LinkedListNode<SkeletonBone>;
            this.segments.Remove(node);
            segment.MethodA(nodeKey, null);
            var previous = segment.MethodN();
            var next = segment.Method();
            previous.MethodA(next);
            next.MethodB(previous);
            segment.MethodB((BoneRing)null);
            segment.MethodB((SkeletonBone)null);
            segment.MethodA((SkeletonBone)null);
            segment.MethodV();
        }

        /// <summary>
        /// Aggiunge il segmento <paramref name="added" /> immediatamente prima di <paramref name="reference" />.
        /// </summary>
        /// <param name="reference">Segmento di riferimento.</param>
        /// <param name="added">Segmento da aggiungere.</param>
        public void MethodB(SkeletonBone reference, SkeletonBone added)
        {
            // These checks mirror the insert-after case; the added segment must not already belong
            // to any contour.
            if (reference == null || added == null || ReferenceEquals(reference, added) || added.MethodS() != null || !ReferenceEquals(reference.MethodS(), this))
            {
                throw new ArgumentException();
            }

            var referenceNode = reference.MethodA(nodeKey) as LinkedListNode<SkeletonBone>;
            if (referenceNode == null)
            {
                throw new ArgumentException();
            }

            // The list node is added before the reference, and the ring links are updated to
            // match: previous, added, reference.
            var node = this.segments.AddBefore(referenceNode, added);
            added.MethodA(nodeKey, node);
            var previous = reference.MethodN();
            reference.MethodB(added);
            added.MethodB(previous);
            previous.MethodA(added);
            added.MethodA(reference);
            added.MethodB(this);
        }

        /// <summary>
        /// Recupera la lista dei segmenti.
        /// </summary>
        /// <returns>Segmenti.</returns>
        public IEnumerable<SkeletonBone> MethodC()
        {
            // The live linked list is returned, so callers see later changes. Changing the contour
            // while enumerating it throws.
            return this.segments;
        }

        /// <summary>
        /// Get del numero di segmenti.
        /// </summary>
        /// <returns>Numero di segmenti.</returns>
        public int MethodD()
        {
            return this.segments.Count;
        }
        #endregion

        #region Metodi privati

        /// <summary>
        /// Sostituisce i segmenti del contorno con <paramref name="sides" />, collegandoli ad anello.
        /// </summary>
        /// <param name="sides">Nuovi segmenti.</param>
        private void SetSegments(IEnumerable<SkeletonBone> sides)
        {
            // Old segments lose their node key and their owner before the list is cleared, so they
            // cannot reach this contour's list any more.
            foreach (var item in this.segments)
            {
                item.MethodA(nodeKey, null);
                item.MethodB((BoneRing)null);
            }

            this.segments.Clear();
            foreach (var side in sides)
            {
                var added = this.segments.AddLast(side);
                side.MethodA(nodeKey, added);
            }

            // Each segment is linked to its predecessor. The first wraps to the last, closing the
            // ring; a single segment becomes its own neighbour.
            if (this.segments.Count != 0)
            {
                for (var current = this.segments.First; current != null; current = current.Next)
                {
                    var segment = current.Value;
                    var previousNode = current.Previous;
                    if (previousNode == null)
                    {
                        previousNode = this.segments.Last;
                    }

                    var previous = previousNode.Value;
                    previous.MethodA(segment);
                    segment.MethodB(previous);
                    segment.MethodB(this);
                }
            }
        }

        /// <summary>
        /// Unisce i segmenti di questo contorno e di <paramref name="other" /> in un unico anello.
        /// </summary>
        /// <param name="removed">Segmento rimosso da questo contorno.</param>
        /// <param name="firstSide">Primo segmento di collegamento.</param>
        /// <param name="secondSide">Secondo segmento di collegamento.</param>
        /// <param name="other">Altro contorno.</param>
        /// <param name="target">Segmento di arrivo nell'altro contorno.</param>
        /// <exception cref="CustomException">Numero di segmenti incoerente.</exception>
        private void JoinWith(SkeletonBone removed, SkeletonBone firstSide, SkeletonBone secondSide, BoneRing other, SkeletonBone target)
        {
            // The merged ring is firstSide, then the other contour from after target round to
            // target, then secondSide, then this contour from after removed. removed itself is
            // left out.
            var joined = new List<SkeletonBone>
            {
                firstSide
            };
            for (var current = target.Method(); !ReferenceEquals(current, target); current = current.Method())
            {
                joined.Add(current);
                // This guard stops the walk when the other ring never returns to target, instead
                // of looping forever.
                if (joined.Count >= this.MethodD() + other.MethodD())
                {
                    throw new CustomException(StringLookup.bj(21684542));
                }
            }

            joined.Add(target);
            joined.Add(secondSide);
            for (var current = removed.Method(); !ReferenceEquals(current, removed); current = current.Method())
            {
                joined.Add(current);
                if (joined.Count > this.MethodD() + other.MethodD() + 1)
                {
                    throw new CustomException(StringLookup.bj(21684542));
                }
            }

            // The merged count must be both counts plus one: two new sides added, one removed
            // segment dropped. For example, 4 and 5 segments give 10.
            if (joined.Count != this.MethodD() + other.MethodD() + 1)
            {
                throw new CustomException(StringLookup.bj(21684695));
            }

            // The merged contour keeps the reversed flag only if both contours had it.
            if (!other.MethodB())
            {
                this.isReversed = false;
            }

            this.SetSegments(joined);
        }

        /// <summary>
        /// Divide i segmenti del contorno in due nuovi contorni.
        /// </summary>
        /// <param name="removed">Segmento rimosso dal contorno.</param>
        /// <param name="firstSide">Segmento di chiusura del primo contorno.</param>
        /// <param name="secondSide">Segmento di chiusura del secondo contorno.</param>
        /// <param name="target">Segmento di arrivo.</param>
        /// <param name="firstContour">Primo contorno generato.</param>
        /// <param name="secondContour">Secondo contorno generato.</param>
        /// <exception cref="CustomException">Numero di segmenti incoerente.</exception>
        private void SplitInto(SkeletonBone removed, SkeletonBone firstSide, SkeletonBone secondSide, SkeletonBone target, out BoneRing firstContour, out BoneRing secondContour)
        {
            firstContour = null;
            secondContour = null;
            var firstList = new List<SkeletonBone>();
            // The first part runs from after target up to removed, then is closed by firstSide.
            // The second runs from after removed up to target, starting with secondSide.
            for (var current = target.Method(); !ReferenceEquals(current, removed); current = current.Method())
            {
                firstList.Add(current);
                if (firstList.Count >= this.MethodD())
                {
                    throw new CustomException(StringLookup.bj(21684712));
                }
            }

            firstList.Add(firstSide);
            var secondList = new List<SkeletonBone> { secondSide };
            for (var current = removed.Method(); !ReferenceEquals(current, target); current = current.Method())
            {
                secondList.Add(current);
                if (secondList.Count >= this.MethodD())
                {
                    throw new CustomException(StringLookup.bj(21684712));
                }
            }

            secondList.Add(target);
            // The two parts together must hold the original count plus one: two new sides added,
            // removed dropped. For example, 6 segments give parts totalling 7.
            if (firstList.Count + secondList.Count != this.MethodD() + 1)
            {
                throw new CustomException(StringLookup.bj(21684695));
            }

            // Both new contours inherit this contour's reversed flag.
            firstContour = new BoneRing(firstList, this.MethodB());
            secondContour = new BoneRing(secondList, this.MethodB());
        }

        #endregion
        /// <summary>
        /// Restituisce il riferimento al parent di questa classe.
        /// </summary>
        /// <returns>Parent.</returns>
        public Skeleton MethodE()
        {
            return this.parent;
        }
    }
}
