using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public class PolygonalShape
    {
        public PolygonalShape()
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();
        }

        /// <summary>
        /// Copy constructor. The outline and every hole are duplicated, so the new shape shares no
        /// profile objects with the source.
        /// </summary>
        public PolygonalShape(PolygonalShape polygonal)
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();

            this.ExternProfile = new OffsetProfilo2D(polygonal.GetExternPolygon());

            for (int i = 0; i < polygonal.holesCount(); i++)
            {
                this.PolygonHoles.Add(new OffsetProfilo2D(polygonal.GetHolesProfileAt(i)));
            }
        }

        public PolygonalShape(OffsetProfilo2D p)
        {
            this.PolygonHoles = new List<OffsetProfilo2D>();
            this.ExternProfile = new OffsetProfilo2D(p);
        }

        public OffsetProfilo2D GetExternPolygon()
        {
            return this.ExternProfile;
        }

        public void MethodA1(Linea classA0)
        {
            this.ExternProfile.ExpandAlongLine(classA0);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].ExpandAlongLine(classA0);
            }
        }

        public void MethodA1(BoundingBox A_0)
        {
            A_0.CopyFrom(ExternProfile.GetEnvelope());

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                A_0.ExpandTo(this.PolygonHoles[i].GetEnvelope());
            }
        }

        /// <summary>
        /// A curve belongs to the shape only if the outline accepts it and no hole either meets it
        /// or contains its point h().
        /// </summary>
        public bool MethodA1(BaseLineaArco A_0)
        {
            if (!this.ExternProfile.MethodA(A_0))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].MethodB(A_0) || this.PolygonHoles[i].ContainsPoint(A_0.GetFirstPoint()))
                {
                    return false;
                }
            }

            return true;
        }

        public void MethodA1(Precision A_0)
        {
            this.ExternProfile.SetTolerance(A_0);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                GetHolesProfileAt(i).SetTolerance(A_0);
            }
        }

        /// <summary>
        /// Holes are deep-copied, while the outline is handed to ExternProfile.MethodA.
        /// </summary>
        public void MethodA1(PolygonalShape A_0)
        {
            ExternProfile.MethodA(A_0.GetExternPolygon());

            this.PolygonHoles.Clear();

            for (int i = 0; i < A_0.holesCount(); i++)
            {
                this.PolygonHoles.Add(new OffsetProfilo2D(A_0.GetHolesProfileAt(i)));
            }
        }

        public void MethodA1(PuntoIncrementale A_0)
        {
            this.ExternProfile.ApplyPointOffset(A_0);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                PolygonHoles[i].ApplyPointOffset(A_0);
            }
        }

        /// <summary>
        /// The profile is stored by reference, not copied.
        /// </summary>
        public void MethodA1(OffsetProfilo2D A_0)
        {
            this.PolygonHoles.Add(A_0);
        }

        public void MethodA1(int A_0)
        {
            this.PolygonHoles.RemoveAt(A_0);
        }

        /// <summary>
        /// A point in a hole counts as outside the shape.
        /// </summary>
        public bool MethodA1(PuntoDueD A_0)
        {
            if (!this.ExternProfile.ContainsPoint(A_0))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].ContainsPoint(A_0))
                {
                    return false;
                }
            }

            return true;
        }

        public void MethodA1(Linea classA0, Interval A_1)
        {
            this.ExternProfile.ProjectOnLine(classA0, A_1);
        }

        /// <summary>
        /// Intersections with the outline come first in A_1. Each hole's hits are inserted at the
        /// first position whose distance from classA0.Start, measured by MethodC, is not below the
        /// distance of that hole's first hit, so the order along the line is kept. This assumes
        /// each hole's hits arrive already sorted.
        /// </summary>
        public bool MethodA1(Linea classA0, PointList A_1)
        {
            PointList list = new PointList();

            this.ExternProfile.MethodA(classA0, list);
            A_1.TakeAll(list);

            for (int i = 0; i < PolygonHoles.Count; i++)
            {
                if (PolygonHoles[i].MethodA(classA0, list))
                {
                    double k = classA0.Start.MethodC(list[0]);

                    int j = 0;

                    while (j < A_1.Count)
                    {
                        if (classA0.Start.MethodC(A_1[j]) >= k)
                        {
                            break;
                        }

                        ++j;
                    }

                    A_1.InsertRange(j, list);
                    list.Clear();
                }
            }

            return (A_1.Count > 0);
        }

        public bool MethodA1(BaseLineaArco A_0, PointList A_1)
        {
            PointList list = new PointList();

            ExternProfile.MethodA(A_0, list);

            int j;

            for (j = 0; j < this.PolygonHoles.Count; j++)
            {
                this.PolygonHoles[j].MethodA(A_0, list);
            }

            bool flag;

            if (list.Count == 0)
            {
                flag = false;
            }
            else
            {
                flag = true;
            }

            A_1.TakeAll(list);

            return flag;
        }

        public void MethodA1(PuntoIncrementale A_0, Interval A_1)
        {
            this.ExternProfile.ProjectOnPointOffset(A_0, A_1);
        }

        /// <summary>
        /// Groups flat profiles into shapes. A profile becomes a hole of the first shape or
        /// candidate that holds its first point, and candidates inside a profile become its holes.
        /// Profiles left unassigned become one shape each. A_1 is emptied as a side effect.
        /// </summary>
        public static void MethodA1(List<PolygonalShape> A_0, List<OffsetProfilo2D> A_1)
        {
            List<OffsetProfilo2D> list = new List<OffsetProfilo2D>();

            List<PolygonalShape> list2 = new List<PolygonalShape>();

            // Works backwards so RemoveAt(i) does not shift the entries still waiting to be read.
            for (int i = A_1.Count - 1; i >= 0; i--)
            {
                bool flag = false;

                OffsetProfilo2D p = A_1[i];

                A_1.RemoveAt(i);

                int num4;

                for (num4 = 0; num4 < list2.Count; num4++)
                {
                    // Containment is decided by the first point of the first segment only, so
                    // every profile needs at least one segment.
                    if (list2[num4].GetExternPolygon().ContainsPoint(p.GetListaLineaArco()[0].GetFirstPoint()))
                    {
                        list2[num4].MethodA1(p);

                        flag = true;

                        break;
                    }
                }

                if (!flag)
                {
                    int num7 = 0;

                    bool flag2 = false;

                    while (num7 < list.Count)
                    {
                        // Once p has claimed a candidate as its outline (flag2), further tests
                        // only gather more holes into that same new shape.
                        if (!flag2 && list[num7].ContainsPoint(p.GetListaLineaArco()[0].GetFirstPoint()))
                        {
                            list2.Add(new PolygonalShape());

                            list2[list2.Count - 1].MethodB1(list[num7]);

                            list.RemoveAt(num7);

                            list2[list2.Count - 1].MethodA1(p);

                            flag = true;

                            break;
                        }
                        else
                        {
                            if (p.ContainsPoint(list[num7].GetListaLineaArco()[0].GetFirstPoint()))
                            {
                                if (!flag2)
                                {
                                    flag2 = true;

                                    list2.Add(new PolygonalShape());

                                    list2[list2.Count - 1].MethodB1(p);

                                    list2[list2.Count - 1].MethodA1(list[num7]);

                                    list.RemoveAt(num7);
                                }
                                else
                                {
                                    list2[list2.Count - 1].MethodA1(list[num7]);

                                    list.RemoveAt(num7);
                                }
                                flag = true;
                            }
                            else
                            {
                                // The index moves on only when nothing was removed, because
                                // RemoveAt already shifts the next candidate into num7.
                                num7++;
                            }
                        }
                    }
                }

                if (!flag)
                {
                    list.Add(p);
                }
            }

            for (int j = 0; j < list.Count; j++)
            {
                PolygonalShape polygonal = new PolygonalShape();
                polygonal.MethodB1(list[j]);
                A_0.Add(polygonal);
            }

            // Shapes that received holes come after the standalone ones.
            A_0.AddRange(list2);
        }

        public void MethodA1(double A_0, PuntoDueD A_1)
        {
            this.ExternProfile.GetStartPoint(A_0, A_1);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].GetStartPoint(A_0, A_1);
            }
        }

        public void MethodA1(int A_0, OffsetProfilo2D A_1)
        {
            this.PolygonHoles[A_0] = A_1;
        }

        public bool MethodA1(PuntoDueD A_0, double A_1)
        {
            if (ExternProfile.MethodA(A_0, A_1))
            {
                return true;
            }

            for (int k = 0; k < this.PolygonHoles.Count; k++)
            {
                if (this.PolygonHoles[k].MethodA(A_0, A_1))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the smallest absolute distance over the outline and all holes, and writes that
        /// profile's points back into A_1 and A_2. A return of 0 means contact and ends the search
        /// early. The sign stays positive only if the outline gave a negative value and no hole
        /// did.
        /// </summary>
        public double MethodA1(OffsetProfilo2D A_0, PuntoDueD A_1, PuntoDueD A_2)
        {
            var num2 = new PuntoDueD();

            var num = new PuntoDueD();

            double num3 = ExternProfile.MethodA(A_0, A_1, A_2);

            if (num3 == 0.0)
            {
                return 0.0;
            }

            // The points from the outline are saved, because each hole's call overwrites A_1 and
            // A_2 even when that hole is not the closest.
            num2.CopyFrom(A_1);
            num.CopyFrom(A_2);

            bool flag = num3 < 0.0;

            num3 = Math.Abs(num3);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double num4 = this.PolygonHoles[i].MethodA(A_0, A_1, A_2);

                if (num4 == 0.0)
                {
                    return 0.0;
                }

                if (num4 < 0.0)
                {
                    flag = false;
                }

                if (Math.Abs(num4) < num3)
                {
                    num2.CopyFrom(A_1);
                    num.CopyFrom(A_2);
                    num3 = Math.Abs(num4);
                }
            }
            A_1.CopyFrom(num2);
            A_2.CopyFrom(num);

            if (flag)
            {
                return num3;
            }

            return -num3;
        }

        public void MethodA1(PolygonalShape A_0, List<PolygonalShape> A_1, Precision A_2)
        {
            this.MethodA1(A_0, A_1, false, true, A_2);
        }

        /// <summary>
        /// Core of union, intersection and difference. A_2 and A_3 choose which side of the other
        /// shape each input keeps; the wrappers pass (false,true), (false,false) and (true,true).
        /// Nothing is added to A_1 when either outline is empty or the two envelopes do not
        /// overlap.
        /// </summary>
        public void MethodA1(PolygonalShape A_0, List<PolygonalShape> A_1, bool A_2, bool A_3, Precision A_4)
        {
            if ((this.ExternProfile.GetListaLineaArco().Count != 0) && (A_0.GetExternPolygon().GetListaLineaArco().Count != 0))
            {
                if (this.ExternProfile.GetEnvelope().Intersects(A_0.GetExternPolygon().GetEnvelope()))
                {
                    // A_4.Mode chooses the strategy. Level0 computes directly, and the other
                    // levels move the geometry and then run Level0. Each of those levels restores
                    // its own mode afterwards, so A_4 ends in the state it started in.
                    switch (A_4.Mode)
                    {
                        case Precision.EnumA.Level0:
                            {
                                var list = new List<OffsetProfilo2D>();

                                var list2 = new List<OffsetProfilo2D>();

                                var classV = new ChainList();

                                var classV2 = new ChainList();

                                // Intersection points and open chains from both shapes are
                                // collected into classV and classV2. Hole profiles that no
                                // crossing touches go straight into list and list2.
                                PolygonalShape.MethodA1(this, A_2, A_0, A_3, classV, classV2, list, list2, A_4);

                                // Both shapes' chains must sit in one container before
                                // ReorderChains can join them into closed loops.
                                classV.AppendAndClear(classV2);

                                if (classV.Count > 0)
                                {
                                    classV.ReorderChains();

                                    var list3 = new List<OffsetProfilo2D>();

                                    for (int i = classV.Count - 1; i >= 0; i--)
                                    {
                                        SegmentChain classO_List_LineArco = classV[i];

                                        // A chain that does not close into a loop is dropped, and
                                        // A_4.MethodD is called to record it.
                                        if (classO_List_LineArco.MethodA(true))
                                        {
                                            list3.Add(new OffsetProfilo2D());
                                            list3[list3.Count - 1].MethodB(classO_List_LineArco);
                                        }
                                        else
                                        {
                                            A_4.MethodD();
                                        }
                                    }

                                    var containerLayers = new ContenitoreLivello();

                                    // The closed loops are grouped into shapes by containment. The
                                    // untouched holes are then distributed among the resulting
                                    // shapes.
                                    PolygonalShape.MethodA1(containerLayers, list3);

                                    containerLayers.DistributeProfiles(list);
                                    containerLayers.DistributeProfiles(list2);

                                    // With both flags false, only one result shape is accepted as
                                    // normal. Any other count is reported through A_4.MethodD.
                                    if (!A_2 && !A_3 && containerLayers.Count != 1)
                                    {
                                        A_4.MethodD();
                                    }

                                    A_1.AddRange(containerLayers);

                                    containerLayers.Clear();
                                }
                                break;
                            }
                        case Precision.EnumA.Level1:
                            {
                                // Works on a copy, so the caller's A_0 is never moved.
                                var polygonalShape = new PolygonalShape(A_0);

                                polygonalShape.NudgeFromBounds();

                                // The mode is switched to Level0 before recursing; otherwise this
                                // case would call itself again with no end.
                                A_4.Mode = Precision.EnumA.Level0;

                                this.MethodA1(polygonalShape, A_1, A_2, A_3, A_4);

                                A_4.Mode = Precision.EnumA.Level1;
                                break;
                            }
                        case Precision.EnumA.Level2:
                            {
                                var interval = new BoundingBox();

                                // The retry runs only when the two envelopes produce an interval.
                                // That interval is handed to A_4 before the recursion under
                                // Level3.
                                bool localclass1 = ExternProfile.GetEnvelope().MethodA(A_0.GetExternPolygon().GetEnvelope(), interval);

                                if (localclass1)
                                {
                                    A_4.MethodB(interval, false);

                                    A_4.Mode = Precision.EnumA.Level3;

                                    this.MethodA1(A_0, A_1, A_2, A_3, A_4);

                                    A_4.Mode = Precision.EnumA.Level2;
                                }
                                break;
                            }
                        case Precision.EnumA.Level3:
                            {
                                // Both inputs are copied so the caller's shapes are left unmoved.
                                // Tolerance is set on the copies, not the originals.
                                var polygonalShape1 = new PolygonalShape(this);
                                var polygonalShape2 = new PolygonalShape(A_0);

                                polygonalShape1.MethodA1(A_4);
                                polygonalShape2.MethodA1(A_4);

                                // The sign of each component of the vector between the two
                                // envelope end points decides which way the second shape moves.
                                // Only the signs are kept; each magnitude is replaced by
                                // A_4.MethodB().
                                var classAtPuntoIncrementale = new PuntoIncrementale(polygonalShape1.GetExternPolygon().GetEnvelope().GetEndPnt(), polygonalShape2.GetExternPolygon().GetEnvelope().GetEndPnt());

                                double num = A_4.MethodB();
                                if (classAtPuntoIncrementale.X > 0.0)
                                {
                                    classAtPuntoIncrementale.X = num;
                                }
                                else
                                {
                                    classAtPuntoIncrementale.X = -num;
                                }
                                if (classAtPuntoIncrementale.Y > 0.0)
                                {
                                    classAtPuntoIncrementale.Y = num;
                                }
                                else
                                {
                                    classAtPuntoIncrementale.Y = -num;
                                }

                                // The X and Y factors differ, so the move is not along the
                                // diagonal. For example, with MethodB() = 1 and both signs
                                // positive, the offset is (0.411923, 0.313131).
                                classAtPuntoIncrementale.X = classAtPuntoIncrementale.X * 0.411923;
                                classAtPuntoIncrementale.Y = classAtPuntoIncrementale.Y * 0.313131;

                                polygonalShape2.MethodA1(classAtPuntoIncrementale);

                                A_4.Mode = Precision.EnumA.Level0;

                                // The operation recurses on the moved copies. Tolerance is then
                                // applied to every shape in A_1, including any that were there
                                // before this call.
                                polygonalShape1.MethodA1(polygonalShape2, A_1, A_2, A_3, A_4);

                                for (int j = 0; j < A_1.Count; j++)
                                {
                                    A_1[j].MethodA1(A_4);
                                }

                                A_4.Mode = Precision.EnumA.Level3;
                                break;
                            }
                        case Precision.EnumA.Level4:
                            {
                                var polygonalShape3 = new PolygonalShape(A_0);

                                // Same move as Level3, but only A_0's copy is moved and no
                                // tolerance is applied beforehand.
                                var classAtPuntoIncrementale2 = new PuntoIncrementale(this.ExternProfile.GetEnvelope().GetEndPnt(), polygonalShape3.GetExternPolygon().GetEnvelope().GetEndPnt());

                                double num2 = A_4.MethodB();

                                if (classAtPuntoIncrementale2.X > 0.0)
                                {
                                    classAtPuntoIncrementale2.X = num2;
                                }
                                else
                                {
                                    classAtPuntoIncrementale2.X = -num2;
                                }
                                if (classAtPuntoIncrementale2.Y > 0.0)
                                {
                                    classAtPuntoIncrementale2.Y = num2;
                                }
                                else
                                {
                                    classAtPuntoIncrementale2.Y = -num2;
                                }

                                classAtPuntoIncrementale2.X = classAtPuntoIncrementale2.X * 0.411923;
                                classAtPuntoIncrementale2.Y = classAtPuntoIncrementale2.Y * 0.313131;

                                polygonalShape3.MethodA1(classAtPuntoIncrementale2);

                                A_4.Mode = Precision.EnumA.Level0;

                                this.MethodA1(polygonalShape3, A_1, A_2, A_3, A_4);

                                for (int k = 0; k < A_1.Count; k++)
                                {
                                    A_1[k].MethodA1(A_4);
                                }

                                A_4.Mode = Precision.EnumA.Level4;
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Finds every crossing between the outlines and holes of both shapes, then splits each
        /// profile into chains in A_4 and A_5. Holes that nothing crosses are copied to A_6 and A_7
        /// only when their inside/outside test matches the keep flag.
        /// </summary>
        public static void MethodA1(PolygonalShape classD4_0, bool A_1, PolygonalShape A_2, bool A_3, ChainList A_4, ChainList A_5, List<OffsetProfilo2D> A_6, List<OffsetProfilo2D> A_7, Precision A_8)
        {
            if ((classD4_0.GetExternPolygon().GetListaLineaArco().Count != 0) && (A_2.GetExternPolygon().GetListaLineaArco().Count != 0))
            {
                var list = new PointList();

                var list2 = new PointList();

                var classAq = new PointList();

                List<int> list3 = new List<int>();

                List<int> list4 = new List<int>();

                List<PointList> list5 = new List<PointList>();

                List<PointList> list6 = new List<PointList>();

                List<List<int>> list7 = new List<List<int>>();

                List<List<int>> list8 = new List<List<int>>();

                int num = classD4_0.holesCount();
                int num2 = A_2.holesCount();

                // Crossing points between the two outer outlines go into list. Their segment
                // indices on each outline go into list3 and list4.
                classD4_0.GetExternPolygon().GetListaLineaArco().MethodA(A_2.GetExternPolygon().GetListaLineaArco(), list, list3, list4, classD4_0.GetExternPolygon().GetEnvelope(), A_2.GetExternPolygon().GetEnvelope());

                // list2 holds copies of the crossings on this shape's outline. classAq receives
                // the originals, which will split A_2's outline.
                list2.AppendCopies(list);

                classAq.TakeAll(list);

                for (int i = 0; i < num2; i++)
                {
                    list6.Add(new PointList());
                    list8.Add(new List<int>());

                    // Holes of A_2 whose envelope misses this shape's outline are skipped, but
                    // still get an empty entry so the indices stay aligned with the holes.
                    if (classD4_0.GetExternPolygon().GetEnvelope().Intersects(A_2.GetHolesProfileAt(i).GetEnvelope()))
                    {
                        classD4_0.GetExternPolygon().GetListaLineaArco().MethodA(A_2.GetHolesProfileAt(i).GetListaLineaArco(), list, list3, list8[i], classD4_0.GetExternPolygon().GetEnvelope(), A_2.GetHolesProfileAt(i).GetEnvelope());

                        list2.AppendCopies(list);

                        list6[i].TakeAll(list);
                    }
                }

                for (int j = 0; j < num; j++)
                {
                    list5.Add(new PointList());
                    list7.Add(new List<int>());

                    if (A_2.GetExternPolygon().GetEnvelope().Intersects(classD4_0.GetHolesProfileAt(j).GetEnvelope()))
                    {
                        A_2.GetExternPolygon().GetListaLineaArco().MethodA(classD4_0.GetHolesProfileAt(j).GetListaLineaArco(), list, list4, list7[j], A_2.GetExternPolygon().GetEnvelope(), classD4_0.GetHolesProfileAt(j).GetEnvelope());

                        classAq.AppendCopies(list);

                        list5[j].TakeAll(list);
                    }
                }
                // Whether each outline's first point lies inside the other shape. This decides
                // which side to keep when a profile has no crossings.
                bool flag = A_2.MethodA1(classD4_0.GetExternPolygon().GetListaLineaArco()[0].GetFirstPoint());

                bool flag2 = classD4_0.MethodA1(A_2.GetExternPolygon().GetListaLineaArco()[0].GetFirstPoint());

                if (((list2.Count != 0) || (classAq.Count != 0)) || (flag || flag2))
                {
                    classD4_0.GetExternPolygon().MethodA(list2, list3, A_4, flag, A_1);

                    A_2.GetExternPolygon().MethodA(classAq, list4, A_5, flag2, A_3);

                    // Each crossing should enter and leave, so an odd count means a degenerate
                    // touch. It is reported rather than thrown.
                    if ((list2.Count % 2) != 0)
                    {
                        A_8.MethodD();
                    }

                    if ((classAq.Count % 2) != 0)
                    {
                        A_8.MethodD();
                    }

                    // Crossings between holes of the two shapes are added last, so both outlines
                    // have already been split before the holes are.
                    for (int k = 0; k < num; k++)
                    {
                        for (int l = 0; l < num2; l++)
                        {
                            OffsetProfilo2D holesProfileAt = classD4_0.GetHolesProfileAt(k);
                            OffsetProfilo2D hole = A_2.GetHolesProfileAt(l);

                            if (holesProfileAt.GetEnvelope().Intersects(hole.GetEnvelope()))
                            {
                                holesProfileAt.GetListaLineaArco().MethodA(hole.GetListaLineaArco(), list, list7[k], list8[l], holesProfileAt.GetEnvelope(), hole.GetEnvelope());
                                // The k side stores copies and the l side takes the originals, so
                                // the two hole lists never share the same point objects.
                                list5[k].AppendCopies(list);
                                list6[l].TakeAll(list);
                            }
                        }
                    }

                    for (int m = 0; m < num; m++)
                    {
                        OffsetProfilo2D offsetProfilo2D = classD4_0.GetHolesProfileAt(m);

                        if ((list5[m].Count % 2) != 0)
                        {
                            A_8.MethodD();
                        }

                        if (offsetProfilo2D.GetListaLineaArco().Count != 0)
                        {
                            bool flag3 = A_2.MethodA1(offsetProfilo2D.GetListaLineaArco()[0].GetFirstPoint());

                            if (list5[m].Count == 0)
                            {
                                // A hole with no crossings is kept whole only when its position
                                // relative to the other shape matches the keep flag for its own
                                // shape.
                                if (flag3 == A_1)
                                {
                                    A_6.Add(new OffsetProfilo2D(offsetProfilo2D));
                                }
                            }
                            else
                            {
                                offsetProfilo2D.MethodA(list5[m], list7[m], A_4, flag3, A_1);
                            }
                        }
                    }

                    for (int n = 0; n < num2; n++)
                    {
                        OffsetProfilo2D offsetProfilo2D2 = A_2.GetHolesProfileAt(n);

                        if ((list6[n].Count % 2) != 0)
                        {
                            A_8.MethodD();
                        }
                        
                        if (offsetProfilo2D2.GetListaLineaArco().Count != 0)
                        {
                            bool flag4 = classD4_0.MethodA1(offsetProfilo2D2.GetListaLineaArco()[0].GetFirstPoint());

                            if (list6[n].Count == 0)
                            {
                                if (flag4 == A_3)
                                {
                                    A_7.Add(new OffsetProfilo2D(offsetProfilo2D2));
                                }
                            }
                            else
                            {
                                offsetProfilo2D2.MethodA(list6[n], list8[n], A_5, flag4, A_3);
                            }
                        }
                    }
                }
            }
        }

        public bool MethodB1(BaseLineaArco A_0)
        {
            if (ExternProfile.MethodB(A_0))
            {
                return true;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].MethodB(A_0))
                {
                    return true;
                }
            }

            return false;
        }


        public bool MethodB1(PolygonalShape A_0)
        {
            if (!ContainsProfile(A_0.GetExternPolygon()))
            {
                return false;
            }

            for (int i = 0; i < A_0.holesCount(); i++)
            {
                if (!ContainsProfile(A_0.GetHolesProfileAt(i)))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// This replaces the outline by reference, with no copy.
        /// </summary>
        public void MethodB1(OffsetProfilo2D A_0)
        {
            this.ExternProfile = A_0;
        }

        public OffsetProfilo2D GetHolesProfileAt(int A_0)
        {
            return this.PolygonHoles[A_0];
        }

        public void MethodB1(PuntoDueD A_0)
        {
            this.ExternProfile.ReflectAbout(A_0);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].ReflectAbout(A_0);
            }
        }

        public void MethodB1(double A_0, PuntoDueD A_1)
        {
            this.ExternProfile.Transform(A_0, A_1);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                this.PolygonHoles[i].Transform(A_0, A_1);
            }
        }

        public void MethodB1(PolygonalShape A_0, List<PolygonalShape> A_1, Precision A_2)
        {
            this.MethodA1(A_0, A_1, false, false, A_2);
        }

        /// <summary>
        /// Uses the same sign rule as the point version, with 0 for contact ending the loop.
        /// </summary>
        public double SignedDistanceToCurve(BaseLineaArco A_0)
        {
            double num = this.ExternProfile.MethodC(A_0);

            if (num == 0.0)
            {
                return 0.0;
            }

            bool flag = num < 0.0;

            num = Math.Abs(num);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double num2 = this.PolygonHoles[i].MethodC(A_0);

                if (num2 == 0.0)
                {
                    return 0.0;
                }

                if (num2 < 0.0)
                {
                    flag = false;
                }

                if (Math.Abs(num2) < num)
                {
                    num = Math.Abs(num2);
                }
            }

            if (flag)
            {
                return num;
            }

            return -num;
        }

        /// <summary>
        /// The sense is reversed: this checks that this shape's material contains A_0's outline,
        /// and that no hole of A_0 meets this outline.
        /// </summary>
        public bool IsWithin(PolygonalShape A_0)
        {
            if (!this.ContainsProfileFully(A_0.GetExternPolygon()))
            {
                return false;
            }

            for (int i = 0; i < A_0.holesCount(); i++)
            {
                if (A_0.GetHolesProfileAt(i).MethodB(this.ExternProfile))
                {
                    return false;
                }
            }

            return true;
        }

        public bool ContainsProfile(OffsetProfilo2D A_0)
        {
            if (!this.ExternProfile.MethodB(A_0))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (this.PolygonHoles[i].ContainsProfile(A_0))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// No early exit here: a zero distance still goes through every hole.
        /// </summary>
        public double SignedDistanceToPoint(PuntoDueD A_0)
        {
            double num = this.ExternProfile.MethodC(A_0);

            bool flag = num < 0.0;

            num = Math.Abs(num);

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                double num2 = this.PolygonHoles[i].MethodC(A_0);

                if (num2 < 0.0)
                {
                    flag = false;
                }

                if (Math.Abs(num2) < num)
                {
                    num = Math.Abs(num2);
                }
            }

            if (flag)
            {
                return num;
            }

            return -num;
        }

        public void IntersectShape(PolygonalShape A_0, List<PolygonalShape> A_1, Precision A_2)
        {
            this.MethodA1(A_0, A_1, true, true, A_2);
        }

        /// <summary>
        /// Holes are inserted at the front, so they come before the outline and in reverse order.
        /// </summary>
        public bool HasClosedLoops()
        {
            var ExternLayer = new SegmentChain();
           
            ExternLayer.InsertRange(0, this.ExternProfile.GetListaLineaArco());
            
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                ExternLayer.InsertRange(0, this.PolygonHoles[i].GetListaLineaArco());
            }

            return ExternLayer.MethodA();
        }

        public bool OverlapsProfile(OffsetProfilo2D A_0)
        {
            if (this.ExternProfile.MethodC(A_0))
            {
                return true;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (PolygonHoles[i].MethodC(A_0))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the shape by a random amount between 10 and 100 times GeometryConstants.e scaled by the
        /// larger coordinate of the envelope's max corner, with a random sign on each axis. This
        /// breaks degenerate contacts before the retry.
        /// </summary>
        public void NudgeFromBounds()
        {
            PuntoDueD tmp = ExternProfile.GetEnvelope().MaxCorner();

            double num = Math.Max(tmp.X, tmp.Y) * GeometryConstants.e;

            var classAm = new RandomRange(num * 10.0, num * 100.0);

            var classAtPuntoIncrementale = new PuntoIncrementale(classAm.MethodA(), classAm.MethodA());

            if (classAm.NextBool())
            {
                classAtPuntoIncrementale.X = -classAtPuntoIncrementale.X;
            }

            if (classAm.NextBool())
            {
                classAtPuntoIncrementale.Y = -classAtPuntoIncrementale.Y;
            }

            this.MethodA1(classAtPuntoIncrementale);
        }

        public bool ContainsProfileFully(OffsetProfilo2D A_0)
        {
            if (!this.ExternProfile.ContainsProfile(A_0))
            {
                return false;
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (PolygonHoles[i].MethodB(A_0))
                {
                    return false;
                }
            }

            return true;
        }

        public int holesCount()
        {
            return this.PolygonHoles.Count;
        }

        ~PolygonalShape()
        {

        }

        public int CountSegments()
        {
            int num = 0;

            num += this.ExternProfile.GetListaLineaArco().Count;
            
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                num += this.PolygonHoles[i].GetListaLineaArco().Count;
            }

            return num;
        }

        /// <summary>
        /// The outline object is cleared and kept, so GetExternPolygon still returns the same
        /// instance.
        /// </summary>
        public void Reset()
        {
            this.ExternProfile.ClearAll();

            this.PolygonHoles.Clear();
        }

        /// <summary>
        /// Every hole must lie inside the outline, and no hole may contain a later one.
        /// </summary>
        public bool AreHolesValid()
        {
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                if (!this.ExternProfile.MethodB(this.PolygonHoles[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                for (int j = i + 1; j < this.PolygonHoles.Count; j++)
                {

                    if (this.PolygonHoles[i].ContainsProfile(this.PolygonHoles[j]))
                    {
                        return false;
                    }
                   
                }
            }

            return true;
        }


        /// <summary>
        /// This adds each profile's TotalLength; holes are added, not subtracted.
        /// </summary>
        public double ComputeArea()
        {
            double num = this.ExternProfile.TotalLength();
           
            for (int i = 0; i < this.PolygonHoles.Count; i++)
            {
                num += this.PolygonHoles[i].TotalLength();
            }

            return num;
        }

            
        protected List<OffsetProfilo2D> PolygonHoles; 
        protected OffsetProfilo2D ExternProfile;
    }
}
