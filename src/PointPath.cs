/*
 * Holds an ordered path of PuntoDueD points as a linked list and reorders its points to lower the
 * summed DistanceTo between neighbours. TakeFrom and DrainInto move points between a list and the
 * path, each emptying its source. RelocateNearby, RelocateNodes and SwapAdjacentPairs move single
 * points and keep a move only when the changed edges get shorter. ReinsertByAngle rebuilds the
 * inner order by feeding angle-sorted points to InsertCheapest. Every reordering method keeps the
 * first and last points at the two ends, since points are only ever inserted before a node after
 * First.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
 
namespace OffsetPath
{
    public class PointPath : LinkedList<PuntoDueD>
    {
        public PointPath()
        {
        }
 
        /// <summary>
        /// Tries to move each inner point up to 9 places back, then up to 8 places forward, and
        /// takes the first spot where the three new edges are shorter than the three broken ones.
        /// Passes repeat until one moves nothing, with a cap of 5.
        /// </summary>
        public void RelocateNearby()
        {
            if (Count >= 2)
            {
                bool changed = true;
                int pass = 0;
                // Each accepted move strictly shortens the path. The pass cap bounds the work even
                // while moves keep coming.
                while (changed && pass < 5)
                {
                    ++pass;
                    // Only inner nodes are tried. Because current never equals Last, current.Next is
                    // never null inside the loop.
                    LinkedListNode<PuntoDueD> current = First.Next;
                    LinkedListNode<PuntoDueD> end = Last;
                    changed = false;
                    while (current != end)
                    {
                        LinkedListNode<PuntoDueD> target = current.Previous;
                        int backSteps = 1;
                        bool moved = false;
                        // The backward targets run from current.Previous toward the front and stop
                        // before First, so beforeTarget is never null and nothing is inserted
                        // ahead of the first point.
                        for (; backSteps < 10 && target != First; target = target.Previous)
                        {
                            LinkedListNode<PuntoDueD> previous = current.Previous;
                            LinkedListNode<PuntoDueD> next = current.Next;
                            LinkedListNode<PuntoDueD> beforeTarget = target.Previous;
                            // Cost of the three edges the move breaks: both edges around current,
                            // and the edge into the insertion point.
                            double oldCost = previous.Value.DistanceTo(current.Value) + current.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(target.Value);
                            double newCost = previous.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(current.Value) + current.Value.DistanceTo(target.Value);
                            if (newCost < oldCost)
                            {
                                PuntoDueD point = current.Value;
                                Remove(current);
                                AddBefore(target, point);
                                moved = true;
                                // next is read before the move, so the scan resumes at the point
                                // that followed current.
                                current = next;
                                break;
                            }
                            ++backSteps;
                        }
                        int forwardSteps = 2;
                        // The forward scan starts two nodes ahead, because inserting before
                        // current.Next would leave the order unchanged.
                        target = current.Next;
                        if (target != null)
                            target = target.Next;
                        else
                            forwardSteps = 10;
                        // target can run past Last to null, so a point may land just before Last
                        // but never after it.
                        for (; !moved && forwardSteps < 10 && target != null; target = target.Next)
                        {
                            LinkedListNode<PuntoDueD> previous = current.Previous;
                            LinkedListNode<PuntoDueD> next = current.Next;
                            LinkedListNode<PuntoDueD> beforeTarget = target.Previous;
                            double forwardOldCost = previous.Value.DistanceTo(current.Value) + current.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(target.Value);
                            double forwardNewCost = previous.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(current.Value) + current.Value.DistanceTo(target.Value);
                            if (forwardNewCost < forwardOldCost)
                            {
                                PuntoDueD point = current.Value;
                                Remove(current);
                                AddBefore(target, point);
                                current = next;
                                moved = true;
                                break;
                            }
                            ++forwardSteps;
                        }
                        // A moved point has already set current to its old next; advancing again
                        // as well would skip that point.
                        if (moved)
                            changed = true;
                        if (!moved)
                            current = current.Next;
                    }
                }
            }
        }
 
        /// <summary>
        /// Replaces the whole path with the list's points in list order, then empties the list.
        /// </summary>
        public void TakeFrom(List<PuntoDueD> points)
        {
            Clear();
            for (int index = 0; index < points.Count; ++index)
                AddLast(points[index]);
            points.Clear();
        }
 
        /// <summary>
        /// Puts point into the gap with the smallest added length, keeping the earliest gap on
        /// ties. An empty path stays empty; a one-point path gets point appended.
        /// </summary>
        public void InsertCheapest(PuntoDueD point)
        {
            if (Count < 2)
            {
                if (Count != 1)
                    return;
                AddLast(point);
            }
            else
            {
                PuntoDueD previous = First.Value;
                PuntoDueD next = First.Next.Value;
                // bestNode is the node the point goes before. It starts at the gap after First and
                // never passes Last, so the point never becomes the first or the last.
                LinkedListNode<PuntoDueD> bestNode = First.Next;
                // Added length if the point goes between previous and next.
                double bestIncrease = previous.DistanceTo(point) + point.DistanceTo(next) - previous.DistanceTo(next);
                for (LinkedListNode<PuntoDueD> node = First.Next.Next; node != null; node = node.Next)
                {
                    // previous and next slide one gap along, so each gap between neighbours is
                    // scored once.
                    previous = next;
                    next = node.Value;
                    double increase = previous.DistanceTo(point) + point.DistanceTo(next) - previous.DistanceTo(next);
                    if (increase < bestIncrease)
                    {
                        bestIncrease = increase;
                        bestNode = node;
                    }
                }
                AddBefore(bestNode, point);
            }
        }
 
        /// <summary>
        /// Swaps neighbouring inner pairs when the order node, third, second, fourth is shorter. It
        /// makes at most 5 passes.
        /// </summary>
        public void SwapAdjacentPairs()
        {
            int count = Count;
            if (count < 4)
                return;
            LinkedListNode<PuntoDueD> node;
            int step;
            // Stops three short of the end, so fourth always exists and the last point is never
            // moved.
            int stepCount = count - 3;
            bool changed = true;
            int pass = 0;
            // Passes repeat while any swap happened, with a cap of 5.
            while (changed && pass < 5)
            {
                ++pass;
                changed = false;
                node = First;
                step = 0;
                // node starts at First and is never itself moved, so the first point stays first.
                for (; step < stepCount; ++step)
                {
                    LinkedListNode<PuntoDueD> second = node.Next;
                    LinkedListNode<PuntoDueD> third = node.Next.Next;
                    LinkedListNode<PuntoDueD> fourth = node.Next.Next.Next;
                    double currentLength = node.Value.DistanceTo(second.Value) + second.Value.DistanceTo(third.Value) + third.Value.DistanceTo(fourth.Value);
                    double swappedLength = node.Value.DistanceTo(third.Value) + third.Value.DistanceTo(second.Value) + second.Value.DistanceTo(fourth.Value);
                    // With node-second 2, second-third 1 and third-fourth 2, against node-third 1,
                    // third-second 1 and second-fourth 2, the lengths are 5 and 4, so the pair is
                    // swapped.
                    if (currentLength > swappedLength)
                    {
                        PuntoDueD point = third.Value;
                        Remove(third);
                        AddBefore(second, point);
                        changed = true;
                    }
                    // After a swap node.Next is the moved point, so the next step compares the old
                    // second with the old fourth and can carry it further along.
                    node = node.Next;
                }
            }
        }
 
        /// <summary>
        /// Appends every point in path order after the list's existing items, then empties the
        /// path.
        /// </summary>
        public void DrainInto(List<PuntoDueD> points)
        {
            for (LinkedListNode<PuntoDueD> node = First; node != null; node = node.Next)
                points.Add(node.Value);
            Clear();
        }
 
        /// <summary>
        /// Keeps the two end points fixed and re-inserts every inner point in angle order around
        /// the midpoint of the two end points. Paths with fewer than 4 points are left unchanged.
        /// </summary>
        public void ReinsertByAngle()
        {
            if (Count < 4)
                return;
            // The ends come off first so that DrainInto collects only the inner points. Putting
            // them back afterwards gives InsertCheapest the two-point frame it inserts into.
            PuntoDueD first = First.Value;
            RemoveFirst();
            PuntoDueD last = Last.Value;
            RemoveLast();
            PointList points = new PointList();
            DrainInto(points);
            AddFirst(first);
            AddLast(last);
            points.SortByAngleFrom(first.Midpoint(last));
            // Reversing and then taking from the back feeds InsertCheapest in sorted order, and
            // each removal is from the end of the list.
            points.Reverse();
            while (points.Count > 0)
            {
                InsertCheapest(points[points.Count - 1]);
                points.RemoveAt(points.Count - 1);
            }
        }
 
        /// <summary>
        /// For each inner point, scans every target from the second node to Last and moves the
        /// point before the first target where the three new edges are shorter than the three
        /// broken ones. Unlike RelocateNearby, the search reaches any distance but makes a single
        /// pass.
        /// </summary>
        public void RelocateNodes()
        {
            // An empty or one-point path has no node after First to start from, so it returns
            // early. With two points, First.Next is end and the loop body never runs.
            if (Count < 2)
                return;
            LinkedListNode<PuntoDueD> first = First;
            LinkedListNode<PuntoDueD> end = Last;
            // end is Last, which never moves because points are only inserted before a target, so
            // the scan reaches it.
            for (LinkedListNode<PuntoDueD> current = first.Next; current != end; current = current.Next)
            {
                // Starting at First.Next keeps beforeTarget non-null and leaves the first point in
                // place.
                LinkedListNode<PuntoDueD> target = First.Next;
                while (target != null)
                {
                    // Inserting a point before itself or before its own next point leaves the
                    // order unchanged, so both are skipped.
                    if (target == current || target == current.Next)
                    {
                        target = target.Next;
                    }
                    else
                    {
                        LinkedListNode<PuntoDueD> previous = current.Previous;
                        LinkedListNode<PuntoDueD> next = current.Next;
                        LinkedListNode<PuntoDueD> beforeTarget = target.Previous;
                        double oldCost = previous.Value.DistanceTo(current.Value) + current.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(target.Value);
                        double newCost = previous.Value.DistanceTo(next.Value) + beforeTarget.Value.DistanceTo(current.Value) + current.Value.DistanceTo(target.Value);
                        if (newCost < oldCost)
                        {
                            PuntoDueD point = current.Value;
                            Remove(current);
                            AddBefore(target, point);
                            // The removed node has no Next, so the scan resumes from the point
                            // that followed it.
                            current = previous;
                            break;
                        }
                        target = target.Next;
                    }
                }
            }
        }
 
        ~PointPath()
        {
        }
    }
}
