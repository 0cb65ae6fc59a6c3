/*
 * Extends a list of PuntoDueD with ordering, bounding, copying, duplicate removal and point-set
 * geometry. Comparer-based sorts pass a reference line or origin into a comparer object, while
 * SortByKeys runs its own quicksort that keeps a parallel key list aligned with the points.
 * FindEnclosingCircle depends on FindDiametricPair, which starts from FindFarthestPairFrom, which
 * in turn repeats FindFarthestFrom. ComputeConvexHull consumes its input list through TakeAt and
 * TakeAll, so callers get the leftover points back in the list they passed.
 */
using System;

namespace OffsetPath
{
    public class PointList :
        System.Collections.Generic.List<PuntoDueD>
    {
        public PointList()
        {
        }

        ~PointList()
        {
        }

        public void SortByX()
        {
            XComparer comparer = new XComparer();

            Sort(comparer);
        }

        /// <summary>
        /// Points and keys are reordered together so that each point keeps its key; sorting is
        /// ascending by key.
        /// </summary>
        public void SortByKeys(System.Collections.Generic.List<int> keys)
        {
            // A key list whose length differs from the point count makes the call do nothing, with
            // no error.
            if (keys.Count == Count)
            {
                QuickSortByKeys(keys, 0, Count - 1);
            }
        }

        /// <summary>
        /// Moves the source's point references to the end of this list and then empties the source.
        /// </summary>
        public void TakeAll(PointList source)
        {
            for (int i = 0; i < source.Count; i++)
            {
                Add(source[i]);
            }
            source.Clear();
        }

        public void GetBounds(BoundingBox bounds)
        {
            // An empty list resets the box; otherwise the box is first collapsed onto point 0 and
            // then grown, so stale bounds never leak in.
            if (Count == 0)
            {
                bounds.Reset();
                return;
            }
            bounds.ResetTo(this[0]);
            for (int i = 1; i < Count; i++)
            {
                bounds.IncludePoint(this[i]);
            }
        }

        /// <summary>
        /// Clears first, then adds a new PuntoDueD built from each input point.
        /// </summary>
        public void ReplaceWith(System.Collections.Generic.List<PuntoDueD> points)
        {
            Clear();
            for (int i = 0; i < points.Count; i++)
            {
                Add(new PuntoDueD(points[i]));
            }
        }

        public void SortByLineAngle(Linea line)
        {
            LineAngleComparer comparer = new LineAngleComparer();
            comparer.Line = line;

            Sort(comparer);
        }

        /// <summary>
        /// Starts from the circle whose diameter is the pair from FindDiametricPair. If some other
        /// point lies outside it, the circle is rebuilt through three points. Each later point
        /// still outside then replaces the nearest of the three defining points and the circle is
        /// rebuilt again. An empty list leaves the circle untouched.
        /// </summary>
        public void FindEnclosingCircle(Circle circle)
        {
            if (Count >= 3)
            {
                int first = 0;
                int second = 0;
                int third = 0;
                double diameter = 0.0;
                FindDiametricPair(ref first, ref second, ref diameter);
                circle.SetFromDiameter(this[first], this[second]);
                bool hasThird = false;
                for (int i = 0; i < Count; i++)
                {
                    if (i != first && i != second)
                    {
                        PuntoDueD point = this[i];
                        if (!circle.Contains(point))
                        {
                            third = i;
                            circle.SetThroughPoints(this[first], this[second], this[third]);
                            hasThird = true;
                            break;
                        }
                    }
                }
                // When every point already fits inside the diameter circle, hasThird stays false
                // and that circle is the result.
                if (hasThird)
                {
                    for (int j = 0; j < Count; j++)
                    {
                        if (j != first && j != second && j != third)
                        {
                            PuntoDueD point = this[j];
                            if (!circle.Contains(point))
                            {
                                // Example: distances of 2, 5 and 3 to first, second and third
                                // replace first. Ties with first fall through to the
                                // second-or-third test.
                                double toFirst = this[j].DistanceTo(this[first]);
                                double toSecond = this[j].DistanceTo(this[second]);
                                double toThird = this[j].DistanceTo(this[third]);
                                if (toFirst < toSecond && toFirst < toThird)
                                {
                                    first = j;
                                }
                                else if (toSecond < toThird)
                                {
                                    second = j;
                                }
                                else
                                {
                                    third = j;
                                }
                                circle.SetThroughPoints(this[first], this[second], this[third]);
                            }
                        }
                    }
                    return;
                }
            }
            else if (Count == 2)
            {
                circle.SetFromDiameter(this[0], this[1]);
                return;
            }
            else if (Count == 1)
            {
                // A single point gives a zero-radius circle centred on it.
                circle.Set(this[0], 0.0);
            }
        }

        /// <summary>
        /// Removes the point at index and returns it, shifting later points down by one.
        /// </summary>
        public PuntoDueD TakeAt(int index)
        {
            PuntoDueD result = this[index];
            RemoveAt(index);
            return result;
        }

        public void AddCopy(PuntoDueD point)
        {
            Add(new PuntoDueD(point));
        }

        /// <summary>
        /// Returns the index of the point farthest from index and writes that distance. Fewer than
        /// two points, or an index past the end, returns 0 and leaves distance unchanged.
        /// </summary>
        private int FindFarthestFrom(int index, ref double distance)
        {
            if (Count < 2 || index >= Count)
            {
                return 0;
            }
            int farthest;
            // The seed must differ from index, so it uses point 1 when index is 0. The strict
            // comparison below keeps the earliest point on ties.
            if (index == 0)
            {
                distance = this[1].DistanceTo(this[index]);
                farthest = 1;
            }
            else
            {
                distance = this[0].DistanceTo(this[index]);
                farthest = 0;
            }
            for (int i = 1; i < Count; i++)
            {
                if (i != index)
                {
                    double candidate = this[i].DistanceTo(this[index]);
                    if (candidate > distance)
                    {
                        distance = candidate;
                        farthest = i;
                    }
                }
            }
            return farthest;
        }

        /// <summary>
        /// Recursive quicksort over the inclusive range first..last that swaps keys and points in
        /// lockstep. Example: keys [3,1,2] picks middle key 1 as pivot and swaps it to the end,
        /// giving [3,2,1]. The scans meet at 0, and placing the pivot there gives [1,2,3].
        /// Recursion then runs on empty 0..-1 and on 1..2.
        /// </summary>
        private void QuickSortByKeys(System.Collections.Generic.List<int> keys, int first, int last)
        {
            int low = first;
            int high = last;
            if (low >= high)
            {
                return;
            }
            // A two-element range is ordered by a single compare-and-swap.
            if (low == high - 1)
            {
                if (keys[low] > keys[high])
                {
                    int key = keys[low];
                    keys[low] = keys[high];
                    keys[high] = key;
                    PuntoDueD point = this[low];
                    this[low] = this[high];
                    this[high] = point;
                }
                return;
            }
            // The middle key is parked at the end so that the partition scans can run over
            // first..last-1.
            int middle = (low + high) / 2;
            int pivot = keys[middle];
            keys[middle] = keys[high];
            keys[high] = pivot;
            PuntoDueD pivotPoint = this[middle];
            this[middle] = this[high];
            this[high] = pivotPoint;
            while (low < high)
            {
                // low stops on a key greater than the pivot; high stops on a key smaller than it;
                // the two are then swapped.
                while (low < high && keys[low] <= pivot)
                {
                    low++;
                }
                while (pivot <= keys[high] && low < high)
                {
                    high--;
                }
                if (low < high)
                {
                    int key = keys[low];
                    keys[low] = keys[high];
                    keys[high] = key;
                    PuntoDueD point = this[low];
                    this[low] = this[high];
                    this[high] = point;
                }
            }
            // The scans end with low equal to high, and the pivot is moved into that slot so that
            // it is excluded from both recursive calls.
            keys[last] = keys[high];
            keys[high] = pivot;
            this[last] = this[high];
            this[high] = pivotPoint;
            QuickSortByKeys(keys, first, low - 1);
            QuickSortByKeys(keys, high + 1, last);
        }

        /// <summary>
        /// Begins with the mutual-farthest pair found from point 0 and builds the circle on their
        /// midpoint with half their distance as radius. Any point outside that circle gets its own
        /// farthest partner, and the pair is replaced when that partner lies farther away.
        /// </summary>
        public void FindDiametricPair(ref int first, ref int second, ref double distance)
        {
            FindFarthestPairFrom(ref first, ref second, ref distance, 0);
            PuntoIncrementale halfSpan = new PuntoIncrementale(this[first], this[second]);
            halfSpan.Scale(0.5);
            Circle circle = new Circle(PuntoDueD.Add(this[first], new PuntoDueD(halfSpan)), distance / 2.0);
            for (int i = 0; i < Count; i++)
            {
                if (i != first && i != second)
                {
                    PuntoDueD point = this[i];
                    if (!circle.Contains(point))
                    {
                        double farthestDistance = 0.0;
                        int farthest = FindFarthestFrom(i, ref farthestDistance);
                        if (farthestDistance > distance)
                        {
                            first = i;
                            second = farthest;
                            distance = farthestDistance;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With three or more points, hops from startIndex to its farthest point, then to that
        /// point's farthest, until the hop returns to the previous point. Those two are mutual
        /// farthest points, and distance holds their separation. Two points give 0 and 1 with
        /// distance left unchanged; one or none give 0 and 0.
        /// </summary>
        public void FindFarthestPairFrom(ref int first, ref int second, ref double distance, int startIndex)
        {
            if (Count >= 3)
            {
                first = startIndex;
                second = FindFarthestFrom(first, ref distance);
                do
                {
                    int next = FindFarthestFrom(second, ref distance);
                    if (next == first)
                    {
                        return;
                    }
                    first = second;
                    second = next;
                }
                while (true);
            }
            if (Count == 2)
            {
                first = 0;
                second = 1;
                return;
            }
            if (Count == 1)
            {
                first = 0;
                second = 0;
                return;
            }
            first = 0;
            second = 0;
        }

        /// <summary>
        /// Removes later points that AlmostEquals reports as coinciding with an earlier one, keeping the
        /// first of each group; j is not advanced after a removal because the next point moves into
        /// its slot.
        /// </summary>
        public void RemoveCoincident()
        {
            // Fewer than two points cannot contain a duplicate.
            if (Count < 2)
            {
                return;
            }
            for (int i = 0; i < Count; i++)
            {
                int j = i + 1;
                while (j < Count)
                {
                    if (this[i].AlmostEquals(this[j]))
                    {
                        RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
            }
        }

        public void SortByLineCounterClockwiseAngle(Linea line)
        {
            LineCounterClockwiseAngleComparer comparer = new LineCounterClockwiseAngleComparer();
            comparer.Line = line;

            Sort(comparer);
        }

        /// <summary>
        /// Appends without clearing, unlike ReplaceWith.
        /// </summary>
        public void AppendCopies(System.Collections.Generic.List<PuntoDueD> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                Add(new PuntoDueD(points[i]));
            }
        }

        /// <summary>
        /// Builds a hull-like chain from the leftmost point, stepping through points by distance
        /// and dropping the last vertex when the turn angle falls. The input list is consumed and
        /// left holding only the rejected vertices; fewer than four points are all taken unchanged.
        /// </summary>
        public void ComputeConvexHull(PointList points)
        {
            Clear();
            if (points.Count < 4)
            {
                TakeAll(points);
                return;
            }
            // The strict comparison keeps the first of several points that share the smallest X.
            PuntoDueD leftmost = points[0];
            int leftmostIndex = 0;
            for (int i = 1; i < points.Count; i++)
            {
                PuntoDueD candidate = points[i];
                if (candidate.X < leftmost.X)
                {
                    leftmost = candidate;
                    leftmostIndex = i;
                }
            }
            Add(points.TakeAt(leftmostIndex));
            // The remaining points are ordered by distance from the leftmost point, and the
            // nearest becomes the second vertex.
            points.SortByDistanceTo(this[0]);
            Add(points.TakeAt(0));
            // next stays 0 because every accepted candidate is taken from the front of points. The
            // loop therefore ends only when points is empty.
            int next = 0;
            PointList rejected = new PointList();
            while (next < points.Count)
            {
                int index = Count - 1;
                // With the second vertex dropped, the candidate takes its place.
                if (index == 0)
                {
                    Add(points.TakeAt(next));
                    continue;
                }
                Linea lastEdge = new Linea(this[index - 1], this[index]);
                PuntoIncrementale step = new PuntoIncrementale(this[index], points[next]);
                // If the step to the candidate has a smaller angle than the last edge's direction,
                // the last vertex is moved to rejected and the same candidate is tried again
                // against the shortened chain.
                if (step.GetAngle() < lastEdge.Direction.GetAngle())
                {
                    rejected.Add(TakeAt(index));
                }
                else
                {
                    Add(points.TakeAt(next));
                }
            }
            // Rejected vertices go back into the caller's list, so that list ends holding exactly
            // the points left off the chain.
            points.TakeAll(rejected);
        }

        public void SortByDistanceTo(PuntoDueD origin)
        {
            DistanceComparer comparer = new DistanceComparer();
            comparer.Origin = origin;

            Sort(comparer);
        }

        public void SortByAngleFrom(PuntoDueD origin)
        {
            AngleComparer comparer = new AngleComparer();
            comparer.Origin = origin;

            Sort(comparer);
        }
    }
}
