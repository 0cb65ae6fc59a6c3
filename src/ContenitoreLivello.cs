/*
 * Keeps a list of polygonal shapes and merges overlapping ones by pairwise union. A shape is taken
 * off the end of the list and unioned with the remaining shapes. When a union yields exactly one
 * shape, that shape takes the partner's place; shapes that merge with nothing are collected and
 * appended back at the end. ResolveOverlapsInRounds does the same in rounds under a growing
 * segment limit, deferring large shapes and the shapes near them. Profiles can be wrapped into new
 * shapes or attached as holes, and most methods empty the list they take items from.
 */
using System.Collections.Generic;

namespace OffsetPath
{
    public class ContenitoreLivello : List<PolygonalShape>
    {
        public ContenitoreLivello()
        {
        }

        /// <summary>
        /// Each shape popped from the end is unioned with the remaining shapes from index 0 upward,
        /// and the first union that yields exactly one shape replaces that partner in place. The
        /// merged shape is tried again when it is popped later, and a fresh default Precision is
        /// used for every attempt.
        /// </summary>
        public void ResolveOverlaps()
        {
            ContenitoreLivello unmerged = new ContenitoreLivello();
            ContenitoreLivello mergeResult = new ContenitoreLivello();
            while (Count > 0)
            {
                PolygonalShape current = this[Count - 1];
                RemoveAt(Count - 1);
                bool wasMerged = false;
                int i = 0;
                while (i < Count && !wasMerged)
                {
                    Precision settings = new Precision();
                    this[i].UnionShape(current, mergeResult, settings);
                    // Only a single result counts as a merge; zero or several result shapes are
                    // discarded and the next partner is tried.
                    if (mergeResult.Count == 1)
                    {
                        this[i] = mergeResult[0];
                        mergeResult.Clear();
                        wasMerged = true;
                    }
                    else
                    {
                        mergeResult.Clear();
                        i++;
                    }
                }
                if (!wasMerged)
                {
                    unmerged.Add(current);
                }
            }
            // The loop empties the list, so afterwards it holds exactly the shapes that merged
            // with nothing.
            AddRange(unmerged);
        }

        /// <summary>
        /// Level1 nudges every shape and then runs as Level0, and Level3 snaps every shape to the
        /// grid and then runs as Level4. The caller's mode is restored at the end, but the counter
        /// on settings may have been incremented.
        /// </summary>
        public void ResolveOverlapsInRounds(Precision settings)
        {
            Precision.Strategy savedMode = settings.Mode;
            if (settings.Mode == Precision.Strategy.Level1)
            {
                for (int i = 0; i < Count; i++)
                {
                    this[i].NudgeFromBounds();
                }
                settings.Mode = Precision.Strategy.Level0;
            }
            else if (settings.Mode == Precision.Strategy.Level3)
            {
                for (int j = 0; j < Count; j++)
                {
                    this[j].SnapToGrid(settings);
                }
                settings.Mode = Precision.Strategy.Level4;
            }
            ContenitoreLivello finished = new ContenitoreLivello();
            ContenitoreLivello heldBack = new ContenitoreLivello();
            ContenitoreLivello pending = new ContenitoreLivello();
            ContenitoreLivello mergeResult = new ContenitoreLivello();
            ContenitoreLivello tooLarge = new ContenitoreLivello();
            // On an empty list GetMinSegmentCount returns -1; pending then stays empty and the do
            // loop runs only once.
            int segmentLimit = GetMinSegmentCount();
            if (segmentLimit == 0)
            {
                segmentLimit = 10;
            }
            pending.AddRange(this);
            Clear();
            do
            {
                // The limit triples before every round, including the first. For example, a
                // smallest shape of 8 segments gives limits 24, 72, 216 and so on. Held-back
                // shapes rejoin the working list without a limit check.
                segmentLimit *= 3;
                AddRange(heldBack);
                heldBack.Clear();
                while (pending.Count > 0)
                {
                    PolygonalShape shape = pending[pending.Count - 1];
                    pending.RemoveAt(pending.Count - 1);
                    // Shapes over the current limit wait in pending for a round with a larger
                    // limit.
                    if (shape.CountSegments() > segmentLimit)
                    {
                        tooLarge.Add(shape);
                    }
                    else
                    {
                        Add(shape);
                    }
                }
                pending.AddRange(tooLarge);
                tooLarge.Clear();
                while (Count > 0)
                {
                    PolygonalShape current = this[Count - 1];
                    RemoveAt(Count - 1);
                    bool wasMerged = false;
                    int i = 0;
                    while (i < Count && !wasMerged)
                    {
                        this[i].UnionShape(current, mergeResult, settings);
                        if (mergeResult.Count == 1)
                        {
                            PolygonalShape merged = mergeResult[mergeResult.Count - 1];
                            mergeResult.RemoveAt(mergeResult.Count - 1);
                            // An oversized union is removed from the working list and queued in
                            // pending, so it is reconsidered only after the limit has grown.
                            if (merged.CountSegments() > segmentLimit)
                            {
                                RemoveAt(i);
                                pending.Add(merged);
                            }
                            else
                            {
                                this[i] = merged;
                                i++;
                            }
                            wasMerged = true;
                        }
                        else
                        {
                            // A union that yields several shapes increments the settings counter,
                            // and its result is still discarded.
                            if (mergeResult.Count != 0)
                            {
                                settings.IncrementCounter();
                            }
                            mergeResult.Clear();
                            i++;
                        }
                    }
                    if (!wasMerged)
                    {
                        // An unmerged shape whose outer envelope intersects any pending shape's
                        // envelope may still merge with it, so it is retried in the next round
                        // instead of being finalised.
                        bool overlapsPending = false;
                        for (int j = 0; j < pending.Count; j++)
                        {
                            if (current.GetExternPolygon().GetEnvelope().Intersects(pending[j].GetExternPolygon().GetEnvelope()))
                            {
                                overlapsPending = true;
                                break;
                            }
                        }
                        if (overlapsPending)
                        {
                            heldBack.Add(current);
                        }
                        else
                        {
                            finished.Add(current);
                        }
                    }
                }
            } while (pending.Count != 0);

            // heldBack is empty here, because a shape is only held back while pending is
            // non-empty, and that forces another round.
            AddRange(finished);
            finished.Clear();
            settings.Mode = savedMode;
        }

        /// <summary>
        /// Drains the other list from its end and absorbs each shape into this one. Shapes that
        /// cannot be absorbed are appended only after all attempts, so they are never unioned with
        /// each other.
        /// </summary>
        public void MergeFrom(ContenitoreLivello other)
        {
            ContenitoreLivello unmerged = new ContenitoreLivello();
            while (other.Count > 0)
            {
                PolygonalShape shape = other[other.Count - 1];
                other.RemoveAt(other.Count - 1);
                if (!TryAbsorb(shape))
                {
                    unmerged.Add(shape);
                }
            }
            AddRange(unmerged);
        }

        /// <summary>
        /// Moves the shapes into this list and leaves the source list empty.
        /// </summary>
        public void TakeAll(List<PolygonalShape> shapes)
        {
            AddRange(shapes);
            shapes.Clear();
        }

        /// <summary>
        /// Each non-empty profile, taken from the end until the list is empty, becomes a hole of
        /// the highest-indexed shape containing the first point of its first segment. Index 0 is
        /// never tested and acts as the fallback. On an empty container the profiles are left
        /// untouched.
        /// </summary>
        public void DistributeProfiles(List<OffsetProfilo2D> profiles)
        {
            if (Count != 0)
            {
                while (profiles.Count > 0)
                {
                    OffsetProfilo2D profile = profiles[profiles.Count - 1];
                    profiles.RemoveAt(profiles.Count - 1);
                    if (profile.GetListaLineaArco().Count > 0)
                    {
                        int index = Count - 1;
                        bool placed = false;
                        while (index > 0 && !placed)
                        {
                            if (this[index].ContainsPoint(profile.GetListaLineaArco()[0].GetFirstPoint()))
                            {
                                this[index].AddHole(profile);
                                placed = true;
                            }
                            index--;
                        }
                        if (!placed)
                        {
                            this[0].AddHole(profile);
                        }
                    }
                }
            }
        }

        public void AddOrMerge(PolygonalShape shape)
        {
            if (!TryAbsorb(shape))
            {
                Add(shape);
            }
        }

        /// <summary>
        /// Returns -1 for an empty list.
        /// </summary>
        public int GetMinSegmentCount()
        {
            int minimum = -1;
            for (int i = 0; i < Count; i++)
            {
                int count = this[i].CountSegments();
                if (minimum < 0 || count < minimum)
                {
                    minimum = count;
                }
            }
            return minimum;
        }

        /// <summary>
        /// Each profile becomes the outer polygon of a new shape, and the profile list is cleared.
        /// </summary>
        public void AddProfiles(List<OffsetProfilo2D> profiles)
        {
            for (int i = 0; i < profiles.Count; i++)
            {
                PolygonalShape shape = new PolygonalShape();
                shape.SetExternPolygon(profiles[i]);
                Add(shape);
            }
            profiles.Clear();
        }

        /// <summary>
        /// Unions the shape with elements taken from the end. On the first single-shape result the
        /// union is re-added through AddOrMerge, so it can absorb further shapes. That recursive
        /// call only sees shapes not yet tested, since tested ones sit in unmerged until
        /// afterwards. Returns true if the shape was absorbed.
        /// </summary>
        public bool TryAbsorb(PolygonalShape shape)
        {
            ContenitoreLivello unmerged = new ContenitoreLivello();
            ContenitoreLivello mergeResult = new ContenitoreLivello();
            Precision settings = new Precision();
            // Setting shape to null after a merge ends the loop.
            while (Count > 0 && shape != null)
            {
                PolygonalShape current = this[Count - 1];
                RemoveAt(Count - 1);
                current.UnionShape(shape, mergeResult, settings);
                if (mergeResult.Count == 1)
                {
                    shape = null;
                    AddOrMerge(mergeResult[0]);
                    mergeResult.Clear();
                }
                else
                {
                    mergeResult.Clear();
                    unmerged.Add(current);
                }
            }
            AddRange(unmerged);
            unmerged.Clear();
            return shape == null;
        }

        /// <summary>
        /// Sums CountSegments over every shape, and returns 0 for an empty list.
        /// </summary>
        public int GetTotalSegmentCount()
        {
            int total = 0;
            for (int i = 0; i < Count; i++)
            {
                total += this[i].CountSegments();
            }
            return total;
        }

        ~ContenitoreLivello()
        {
        }
    }
}
