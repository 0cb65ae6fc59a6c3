using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
 
namespace OffsetPath
{
    /// <summary>
    /// A doubly linked path of points whose order is improved in place. The first and last points
    /// never change position.
    /// </summary>
    public class PointPath : LinkedList<PuntoDueD>
    {
        public PointPath()
        {
        }
 
        /// <summary>
        /// Moves each inner point to a cheaper place up to 9 positions back or 8 positions forward.
        /// It makes at most 5 passes and stops early after a pass that moves nothing.
        /// </summary>
        public void MethodA()
        {
            if (Count >= 2)
            {
                bool flag = true;
                int iter = 0;
                while (flag && iter < 5)
                {
                    ++iter;
                    // Only inner nodes are tried. Because node1 never equals Last, node1.Next is
                    // never null inside the loop.
                    LinkedListNode<PuntoDueD> node1 = First.Next;
                    LinkedListNode<PuntoDueD> node2 = Last;
                    flag = false;
                    while (node1 != node2)
                    {
                        LinkedListNode<PuntoDueD> node3 = node1;
                        node3 = node3.Previous;
                        int num1 = 1;
                        bool flag2 = false;
                        double num2;
                        double num3;
                        // The scan stops at First, so a point is never placed before the first
                        // point.
                        for (; num1 < 10 && node3 != First; node3 = node3.Previous)
                        {
                            LinkedListNode<PuntoDueD> node4 = node1.Previous;
                            LinkedListNode<PuntoDueD> node5 = node1.Next;
                            LinkedListNode<PuntoDueD> node6 = node3.Previous;
                            // Cost of the three edges the move breaks: both edges around node1,
                            // and the edge into the insertion point.
                            num2 = node4.Value.MethodC(node1.Value) + node1.Value.MethodC(node5.Value) + node6.Value.MethodC(node3.Value);
                            // Cost of the three edges the move creates: the bridge over the
                            // removed point and the two edges around its new place.
                            num3 = node4.Value.MethodC(node5.Value) + node6.Value.MethodC(node1.Value) + node1.Value.MethodC(node3.Value);
                            if (num3 < num2)
                            {
                                PuntoDueD val = node1.Value;
                                Remove(node1);
                                AddBefore(node3, val);
                                flag2 = true;
                                // node5 is read before the move, so the scan resumes at the point
                                // that followed node1.
                                node1 = node5;
                                break;
                            }
                            ++num1;
                        }
                        int num4 = 2;
                        // The forward scan starts two nodes ahead, because inserting before
                        // node1.Next would leave the order unchanged.
                        node3 = node1.Next;
                        if (node3 != null)
                            node3 = node3.Next;
                        else
                            num4 = 10;
                        for (; !flag2 && num4 < 10 && node3 != null; node3 = node3.Next)
                        {
                            LinkedListNode<PuntoDueD> node4 = node1.Previous;
                            LinkedListNode<PuntoDueD> node5 = node1.Next;
                            LinkedListNode<PuntoDueD> node6 = node3.Previous;
                            double num5 = node4.Value.MethodC(node1.Value) + node1.Value.MethodC(node5.Value) + node6.Value.MethodC(node3.Value);
                            double num6 = node4.Value.MethodC(node5.Value) + node6.Value.MethodC(node1.Value) + node1.Value.MethodC(node3.Value);
                            if (num6 < num5)
                            {
                                PuntoDueD val = node1.Value;
                                Remove(node1);
                                AddBefore(node3, val);
                                node1 = node5;
                                flag2 = true;
                                break;
                            }
                            ++num4;
                        }
                        if (flag2)
                            flag = true;
                        if (!flag2)
                            node1 = node1.Next;
                    }
                }
            }
        }
 
        /// <summary>
        /// Takes ownership of the points. The list's contents replace this path and the caller's
        /// list is emptied.
        /// </summary>
        public void MethodA(List<PuntoDueD> points)
        {
            Clear();
            for (int index = 0; index < points.Count; ++index)
                AddLast(points[index]);
            points.Clear();
        }
 
        /// <summary>
        /// Cheapest insertion. The point goes between the consecutive pair where it adds the least
        /// length, so it never lands before First or after Last.
        /// </summary>
        public void MethodA(PuntoDueD point)
        {
            // An empty path ignores the point. A single point gets it appended as the second
            // point.
            if (Count < 2)
            {
                if (Count != 1)
                    return;
                AddLast(point);
            }
            else
            {
                PuntoDueD val1 = First.Value;
                PuntoDueD val2 = First.Next.Value;
                LinkedListNode<PuntoDueD> node1 = First.Next;
                // Added length if the point goes between val1 and val2.
                double num = val1.MethodC(point) + point.MethodC(val2) - val1.MethodC(val2);
                for (LinkedListNode<PuntoDueD> node2 = First.Next.Next; node2 != null; node2 = node2.Next)
                {
                    val1 = val2;
                    val2 = node2.Value;
                    double num2 = val1.MethodC(point) + point.MethodC(val2) - val1.MethodC(val2);
                    if (num2 < num)
                    {
                        num = num2;
                        node1 = node2;
                    }
                }
                AddBefore(node1, point);
            }
        }
 
        /// <summary>
        /// Swaps neighbouring inner pairs when the order node, node2, node1, node3 is shorter. It
        /// makes at most 5 passes.
        /// </summary>
        public void MethodB()
        {
            int count = Count;
            if (count < 4)
                return;
            LinkedListNode<PuntoDueD> node = First;
            int index1 = 0;
            // Stops three short of the end, so node3 always exists and the last point is never
            // moved.
            int index2 = count - 3;
            bool flag = true;
            int iter = 0;
            while (flag && iter < 5)
            {
                ++iter;
                flag = false;
                node = First;
                index1 = 0;
                for (; index1 < index2; ++index1)
                {
                    LinkedListNode<PuntoDueD> node1 = node;
                    node1 = node1.Next;
                    LinkedListNode<PuntoDueD> node2 = node;
                    node2 = node2.Next.Next;
                    LinkedListNode<PuntoDueD> node3 = node;
                    node3 = node3.Next.Next.Next;
                    double num1 = node.Value.MethodC(node1.Value) + node1.Value.MethodC(node2.Value) + node2.Value.MethodC(node3.Value);
                    double num2 = node.Value.MethodC(node2.Value) + node2.Value.MethodC(node1.Value) + node1.Value.MethodC(node3.Value);
                    if (num1 > num2)
                    {
                        PuntoDueD val = node2.Value;
                        Remove(node2);
                        // After the swap, node.Next is the moved point. The next step therefore
                        // compares the pair that starts there.
                        AddBefore(node1, val);
                        flag = true;
                    }
                    node = node.Next;
                }
            }
        }
 
        /// <summary>
        /// Appends the path to points in order and leaves this path empty.
        /// </summary>
        public void MethodB(List<PuntoDueD> points)
        {
            for (LinkedListNode<PuntoDueD> node = First; node != null; node = node.Next)
                points.Add(node.Value);
            Clear();
        }
 
        /// <summary>
        /// Keeps the two end points fixed and re-inserts every inner point in angle order around
        /// the first one. Paths with fewer than 4 points are left unchanged.
        /// </summary>
        public void OptimizeEnds()
        {
            if (Count < 4)
                return;
            PuntoDueD first = First.Value;
            RemoveFirst();
            PuntoDueD last = Last.Value;
            RemoveLast();
            PointList points = new PointList();
            // Drains the inner points, so the path is empty before the ends are restored.
            MethodB((List<PuntoDueD>) points);
            // The ends must be back before inserting, since single-point insertion needs at least
            // two points to place the point between them.
            AddFirst(first);
            AddLast(last);
            points.SortByAngleFrom(first.MethodA(last));
            // Reversing and then taking from the end makes the insertions follow the sorted order.
            points.Reverse();
            while (points.Count > 0)
            {
                MethodA(points[points.Count - 1]);
                points.RemoveAt(points.Count - 1);
            }
        }
 
        /// <summary>
        /// For each inner point, moves it before the first later or earlier node where the move
        /// shortens the path. It does not look for the best such place.
        /// </summary>
        public void RelocateNodes()
        {
            if (Count < 2)
                return;
            LinkedListNode<PuntoDueD> first = First;
            LinkedListNode<PuntoDueD> node1 = Last;
            for (LinkedListNode<PuntoDueD> node2 = first.Next; node2 != node1; node2 = node2.Next)
            {
                LinkedListNode<PuntoDueD> firstNodeIn = First.Next;
                while (firstNodeIn != null)
                {
                    // Inserting a point before itself or before its own next point leaves the
                    // order unchanged, so both are skipped.
                    if (firstNodeIn == node2 || firstNodeIn == node2.Next)
                    {
                        firstNodeIn = firstNodeIn.Next;
                    }
                    else
                    {
                        LinkedListNode<PuntoDueD> node3 = node2;
                        node3 = node3.Previous;
                        LinkedListNode<PuntoDueD> node4 = node2;
                        node4 = node4.Next;
                        LinkedListNode<PuntoDueD> node5 = firstNodeIn;
                        node5 = node5.Previous;
                        double num1 = node3.Value.MethodC(node2.Value) + node2.Value.MethodC(node4.Value) + node5.Value.MethodC(firstNodeIn.Value);
                        double num2 = node3.Value.MethodC(node4.Value) + node5.Value.MethodC(node2.Value) + node2.Value.MethodC(firstNodeIn.Value);
                        if (num2 < num1)
                        {
                            PuntoDueD val = node2.Value;
                            Remove(node2);
                            AddBefore(firstNodeIn, val);
                            // The removed node has no Next, so the scan resumes from the point
                            // that followed it.
                            node2 = node3;
                            break;
                        }
                        firstNodeIn = firstNodeIn.Next;
                    }
                }
            }
        }
 
        ~PointPath()
        {
        }
    }
}
