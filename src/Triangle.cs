using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Triangle given by three vertex points that it owns. Setters copy values into them, so
    /// callers' points are never shared.
    /// </summary>
    public class Triangle : Geometry2D
    {
        public PuntoDueD VertexA;

        public PuntoDueD VertexB;

        public PuntoDueD VertexC;

        public Triangle()
        {
            this.VertexA = new PuntoDueD();
            this.VertexB = new PuntoDueD();
            this.VertexC = new PuntoDueD();
        }

        public Triangle(PuntoDueD vertexA, PuntoDueD vertexB, PuntoDueD vertexC)
        {
            this.VertexA = new PuntoDueD();
            this.VertexB = new PuntoDueD();
            this.VertexC = new PuntoDueD();
            this.GetVertexA().CopyFrom(vertexA);
            this.GetVertexB().CopyFrom(vertexB);
            this.GetVertexC().CopyFrom(vertexC);
        }

        /// <summary>
        /// Point-in-triangle test. Each edge's signed area with the point must share the sign of
        /// the whole triangle. The XOR with negative handles both windings. A point on an edge
        /// (area 0) counts as inside only for counter-clockwise triangles, because 0 &lt; 0 is
        /// false.
        /// </summary>
        public bool MethodA(PuntoDueD point)
        {
            bool negative = this.SignedArea() < 0.0;
            bool result;
            if (Triangle.TriangleSignedArea(this.GetVertexA(), this.GetVertexB(), point) < 0.0 ^ negative)
            {
                result = false;
            }
            else
            {
                if (Triangle.TriangleSignedArea(this.GetVertexB(), this.GetVertexC(), point) < 0.0 ^ negative)
                {
                    result = false;
                }
                else
                {
                    if (Triangle.TriangleSignedArea(this.GetVertexC(), this.GetVertexA(), point) < 0.0 ^ negative)
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Signed distance from point to the triangle; closest receives the nearest point found.
        /// The result is negative when the point is inside, with magnitude equal to the distance to
        /// the nearest edge.
        /// </summary>
        public double MethodA(PuntoDueD point, PuntoDueD closest)
        {
            double result;
            double signedArea = this.SignedArea();
            bool option = true;
            Linea edgeAB = new Linea(this.GetVertexA(), this.GetVertexB());
            Linea edgeBC = new Linea(this.GetVertexB(), this.GetVertexC());
            Linea edgeCA = new Linea(this.GetVertexC(), this.GetVertexA());
            // A degenerate (collinear) triangle is measured against its longest side only, since
            // the other two lie along it.
            if (signedArea == 0.0)
            {
                double lengthAB = edgeAB.GetLength();
                double lengthBC = edgeBC.GetLength();
                double lengthCA = edgeCA.GetLength();
                if (lengthAB > lengthBC && lengthAB > lengthCA)
                {
                    result = edgeAB.MethodD(point, closest);
                }
                else
                {
                    if (lengthBC > lengthCA)
                    {
                        result = edgeBC.MethodD(point, closest);
                    }
                    else
                    {
                        result = edgeCA.MethodD(point, closest);
                    }
                }
            }
            else
            {
                bool clockwise = signedArea < 0.0;
                Linea firstEdge = null;
                Linea secondEdge = null;
                // Collects the edges the point lies outside of, after correcting for winding. Zero
                // edges means inside; one means an edge region; two means a vertex region.
                if (edgeAB.MethodB(point) ^ clockwise)
                {
                    firstEdge = edgeAB;
                }
                if (edgeBC.MethodB(point) ^ clockwise)
                {
                    if (firstEdge != null)
                    {
                        secondEdge = edgeBC;
                    }
                    else
                    {
                        firstEdge = edgeBC;
                    }
                }
                if (edgeCA.MethodB(point) ^ clockwise)
                {
                    if (firstEdge != null)
                    {
                        secondEdge = edgeCA;
                    }
                    else
                    {
                        firstEdge = edgeCA;
                    }
                }
                if (firstEdge == null)
                {
                    PuntoDueD foot = new PuntoDueD();
                    bool found = false;
                    double minDistance = 0.0;
                    // Inside the triangle: take the nearest foot over all edges. The same foot
                    // object is reused, so each hit is copied into closest at once.
                    if (point.MethodA(edgeAB, foot, ref option))
                    {
                        minDistance = point.MethodC(foot);
                        closest.CopyFrom(foot);
                        found = true;
                    }
                    if (point.MethodA(edgeBC, foot, ref option))
                    {
                        double distance = point.MethodC(foot);
                        if (!found || distance < minDistance)
                        {
                            minDistance = distance;
                            closest.CopyFrom(foot);
                            found = true;
                        }
                    }
                    if (point.MethodA(edgeCA, foot, ref option))
                    {
                        double distance = point.MethodC(foot);
                        if (!found || distance < minDistance)
                        {
                            minDistance = distance;
                            closest.CopyFrom(foot);
                            found = true;
                        }
                    }
                    // Negated so that callers comparing results treat inside points as closer than
                    // any outside point.
                    result = -minDistance;
                }
                else
                {
                    if (secondEdge == null)
                    {
                        result = firstEdge.MethodD(point, closest);
                    }
                    else
                    {
                        // Outside two edges at once: try a perpendicular foot on each edge. If
                        // neither lands, the nearest point is the vertex the two edges share.
                        PuntoDueD foot = new PuntoDueD();
                        if (point.MethodA(firstEdge, foot, ref option))
                        {
                            closest.CopyFrom(foot);
                            result = foot.MethodC(point);
                        }
                        else
                        {
                            if (point.MethodA(secondEdge, foot, ref option))
                            {
                                closest.CopyFrom(foot);
                                result = foot.MethodC(point);
                            }
                            else
                            {
                                // The edge pairs are AB+BC (shared vertex B), AB+CA (A) and BC+CA
                                // (C).
                                if (firstEdge == edgeAB)
                                {
                                    if (secondEdge == edgeBC)
                                    {
                                        closest.CopyFrom(this.GetVertexB());
                                        result = point.MethodC(this.GetVertexB());
                                    }
                                    else
                                    {
                                        closest.CopyFrom(this.GetVertexA());
                                        result = point.MethodC(this.GetVertexA());
                                    }
                                }
                                else
                                {
                                    closest.CopyFrom(this.GetVertexC());
                                    result = point.MethodC(this.GetVertexC());
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Distance between two triangles, tested only from each triangle's vertices to the other
        /// triangle. The signed point distances are compared directly, so any vertex inside the
        /// other triangle wins with a negative value.
        /// </summary>
        public double MethodA(Triangle other, PuntoDueD closestOnThis, PuntoDueD closestOnOther)
        {
            PuntoDueD candidate = new PuntoDueD();
            double distance = this.MethodA(other.GetVertexA(), closestOnThis);
            closestOnOther.CopyFrom(other.GetVertexA());
            double current = this.MethodA(other.GetVertexB(), candidate);
            double result;
            if (current < distance)
            {
                closestOnOther.CopyFrom(other.GetVertexB());
                closestOnThis.CopyFrom(candidate);
                distance = current;
            }
            current = this.MethodA(other.GetVertexC(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(other.GetVertexC());
                closestOnThis.CopyFrom(candidate);
                distance = current;
            }
            current = other.MethodA(this.GetVertexA(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexA());
                distance = current;
            }
            current = other.MethodA(this.GetVertexB(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexB());
                distance = current;
            }
            current = other.MethodA(this.GetVertexC(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexC());
                distance = current;
            }
            result = distance;
            return result;
        }

        /// <summary>
        /// True when p0, p1, p2 turn clockwise (negative signed area).
        /// </summary>
        public static bool MethodA(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            return Triangle.TriangleSignedArea(p0, p1, p2) < 0.0;
        }

        public PuntoDueD MethodB()
        {
            return Triangle.ComputeCircumcenter(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// Builds a line from p0 along side p0-p1 with the length of p0-p2, then a line from p0
        /// through the result of MethodA on p2 and that line's end; the same construction is
        /// repeated from p1. The two lines are intersected. intersections[0] is read with no count
        /// check, so this throws when the lines do not meet.
        /// </summary>
        public static PuntoDueD MethodB(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            side01.MethodA(new Linea(p0, p2).GetLength());
            Linea bisector0 = new Linea(p0, p2.MethodA(side01.GetLastPoint()));
            Linea side10 = new Linea(p1, p0);
            side10.MethodA(new Linea(p1, p2).GetLength());
            Linea bisector1 = new Linea(p1, p2.MethodA(side10.GetLastPoint()));
            List<PuntoDueD> intersections = new List<PuntoDueD>();
            bool firstFlag = true;
            bool secondFlag = true;
            bisector0.MethodA(bisector1, intersections, ref firstFlag, ref secondFlag, true);
            return intersections[0];
        }

        public double MethodC()
        {
            return this.GetVertexA().MethodC(this.GetVertexB()) + this.GetVertexB().MethodC(this.GetVertexC()) + this.GetVertexC().MethodC(this.GetVertexA());
        }

        public override double MethodC(PuntoDueD point)
        {
            PuntoDueD closest = new PuntoDueD();
            return this.MethodA(point, closest);
        }

        /// <summary>
        /// Handles the case where the angle at a vertex is at least GeometryConstants.ae by returning that
        /// vertex. Otherwise it turns two sides by GeometryConstants.ac toward the inside (the side is chosen
        /// by which side of p0-p1 p2 lies on), anchors them at the opposite vertices, and
        /// intersects them. It returns the origin when the intersection fails.
        /// </summary>
        public static PuntoDueD MethodC(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            Linea side12 = new Linea(p1, p2);
            Linea side20 = new Linea(p2, p0);
            double angle1 = GeometryConstants.s - side01.Direction.AngleBetween(side12.Direction);
            PuntoDueD result;
            if (angle1 >= GeometryConstants.ae)
            {
                result = new PuntoDueD(p1);
            }
            else
            {
                if (angle1 < GeometryConstants.ac)
                {
                    double angle2 = GeometryConstants.s - side12.Direction.AngleBetween(side20.Direction);
                    if (angle2 >= GeometryConstants.ae)
                    {
                        result = new PuntoDueD(p2);
                        return result;
                    }
                    // The third interior angle is GeometryConstants.s minus the other two, so p0 needs no
                    // AngleBetween call of its own.
                    if (GeometryConstants.s - angle1 - angle2 >= GeometryConstants.ae)
                    {
                        result = new PuntoDueD(p0);
                        return result;
                    }
                }
                if (side01.MethodB(p2))
                {
                    side01.Direction.Rotate(GeometryConstants.ac);
                    side12.Direction.Rotate(GeometryConstants.ac);
                }
                else
                {
                    side01.Direction.MethodB(GeometryConstants.ac);
                    side12.Direction.MethodB(GeometryConstants.ac);
                }
                side01.MethodA(p2);
                side12.MethodA(p0);
                List<PuntoDueD> intersections = new List<PuntoDueD>();
                bool firstFlag = true;
                bool secondFlag = true;
                if (side01.MethodA(side12, intersections, ref firstFlag, ref secondFlag, false))
                {
                    result = intersections[0];
                }
                else
                {
                    result = new PuntoDueD(0.0, 0.0, false);
                }
            }
            return result;
        }

        public PuntoDueD FermatPoint()
        {
            return Triangle.MethodC(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// Intersects lines through the midpoints of sides p0-p1 and p1-p2, with directions changed
        /// by MethodB. Returns the origin unless exactly one intersection is found, for example
        /// when the points are collinear.
        /// </summary>
        public static PuntoDueD ComputeCircumcenter(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            Linea side12 = new Linea(p1, p2);
            side01.Start.CopyFrom(side01.GetMidPoint());
            side12.Start.CopyFrom(side12.GetMidPoint());
            side01.Direction.MethodB();
            side12.Direction.MethodB();
            List<PuntoDueD> intersections = new List<PuntoDueD>();
            bool firstFlag = true;
            bool secondFlag = true;
            side01.MethodA(side12, intersections, ref firstFlag, ref secondFlag, true);
            PuntoDueD result = new PuntoDueD(0.0, 0.0, false);
            if (intersections.Count == 1)
            {
                result = intersections[0];
            }
            return result;
        }

        public bool HasNegativeArea()
        {
            return this.SignedArea() < 0.0;
        }

        /// <summary>
        /// Shoelace formula: positive for counter-clockwise, negative for clockwise. Example:
        /// (0,0), (1,0), (0,1) gives 0.5.
        /// </summary>
        public static double TriangleSignedArea(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            double doubleArea = p0.X * p1.Y - p1.X * p0.Y + p1.X * p2.Y - p2.X * p1.Y + p2.X * p0.Y - p0.X * p2.Y;
            return doubleArea / 2.0;
        }

        public PuntoDueD GetVertexC()
        {
            return this.VertexC;
        }

        /// <summary>
        /// Writes the triangle's bounding box into box: seeded at vertex A, then grown by B and C.
        /// </summary>
        public override void CopyTo(BoundingBox box)
        {
            box.MethodB(this.GetVertexA());
            box.IncludePoint(this.GetVertexB());
            box.IncludePoint(this.GetVertexC());
        }

        /// <summary>
        /// Exact comparison with 0, so nearly collinear points with rounding error are not
        /// reported.
        /// </summary>
        public static bool AreCollinear(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            return Triangle.TriangleSignedArea(p0, p1, p2) == 0.0;
        }

        ~Triangle()
        {
        }

        public void SetVertices(PuntoDueD vertexA, PuntoDueD vertexB, PuntoDueD vertexC)
        {
            this.GetVertexA().CopyFrom(vertexA);
            this.GetVertexB().CopyFrom(vertexB);
            this.GetVertexC().CopyFrom(vertexC);
        }

        public double Area()
        {
            return Math.Abs(Triangle.TriangleSignedArea(this.GetVertexA(), this.GetVertexB(), this.GetVertexC()));
        }

        public PuntoDueD Circumcenter()
        {
            return Triangle.ComputeCircumcenter(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// The first projection through k initialises range; B and C then only widen it.
        /// </summary>
        public override void ProjectOnLine(Linea line, Interval range)
        {
            this.GetVertexA().ProjectOnLine(line, range);
            range.MethodB(this.GetVertexB().MethodB(line));
            range.MethodB(this.GetVertexC().MethodB(line));
        }

        public PuntoDueD GetVertexA()
        {
            return this.VertexA;
        }

        public override void ProjectOnPointOffset(PuntoIncrementale offset, Interval range)
        {
            this.GetVertexA().ProjectOnPointOffset(offset, range);
            range.MethodB(this.GetVertexB().MethodA(offset));
            range.MethodB(this.GetVertexC().MethodA(offset));
        }

        public bool IsDegenerate()
        {
            return this.SignedArea() == 0.0;
        }

        public override void SetTolerance(Precision precision)
        {
            this.GetVertexA().SetTolerance(precision);
            this.GetVertexB().SetTolerance(precision);
            this.GetVertexC().SetTolerance(precision);
        }

        public PuntoDueD GetVertexB()
        {
            return this.VertexB;
        }

        public override void Transform(double angle, PuntoDueD center)
        {
            this.GetVertexA().Transform(angle, center);
            this.GetVertexB().Transform(angle, center);
            this.GetVertexC().Transform(angle, center);
        }

        public double SignedArea()
        {
            return Triangle.TriangleSignedArea(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        public override void ApplyPointOffset(PuntoIncrementale offset)
        {
            this.GetVertexA().ApplyPointOffset(offset);
            this.GetVertexB().ApplyPointOffset(offset);
            this.GetVertexC().ApplyPointOffset(offset);
        }

        public override void ExpandAlongLine(Linea line)
        {
            this.GetVertexA().ExpandAlongLine(line);
            this.GetVertexB().ExpandAlongLine(line);
            this.GetVertexC().ExpandAlongLine(line);
        }

        public override void ReflectAbout(PuntoDueD point)
        {
            this.GetVertexA().ReflectAbout(point);
            this.GetVertexB().ReflectAbout(point);
            this.GetVertexC().ReflectAbout(point);
        }

        public override void GetStartPoint(double value, PuntoDueD origin)
        {
            this.GetVertexA().GetStartPoint(value, origin);
            this.GetVertexB().GetStartPoint(value, origin);
            this.GetVertexC().GetStartPoint(value, origin);
        }
    }
}
