/*
 * Holds a triangle as three vertex points it allocates itself and answers geometric queries about
 * it: orientation, containment, signed distance, area, perimeter, bounds and several triangle
 * centres. The signed area from TriangleSignedArea is the common basis: its sign gives the
 * winding, which Contains and DistanceTo read first so that either vertex order works, and a value
 * of exactly zero marks a degenerate triangle. DistanceTo(point, closest) returns a negative value
 * for points it finds inside, and the triangle-to-triangle overload is built from six such calls.
 * The centres are found by building Linea objects and intersecting them, and every transform is
 * passed to each vertex in turn, changing the points in place.
 */
using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// A triangle stored as three mutable vertex points, with signed-area tests, distances, centres
    /// and in-place transforms.
    /// </summary>
    public class Triangle : Geometry2D
    {
        public PuntoDueD VertexA;

        public PuntoDueD VertexB;

        public PuntoDueD VertexC;

        /// <summary>
        /// Allocates three fresh points so that the getters never return null.
        /// </summary>
        public Triangle()
        {
            this.VertexA = new PuntoDueD();
            this.VertexB = new PuntoDueD();
            this.VertexC = new PuntoDueD();
        }

        /// <summary>
        /// Keeps its own point objects and fills them through CopyFrom instead of storing the
        /// caller's references.
        /// </summary>
        public Triangle(PuntoDueD vertexA, PuntoDueD vertexB, PuntoDueD vertexC)
        {
            this.VertexA = new PuntoDueD();
            this.VertexB = new PuntoDueD();
            this.VertexC = new PuntoDueD();
            this.GetVertexA().CopyFrom(vertexA);
            this.GetVertexB().CopyFrom(vertexB);
            this.GetVertexC().CopyFrom(vertexC);
        }

        public bool Contains(PuntoDueD point)
        {
            // The winding is read first so the three edge tests below compare against it and work
            // for either vertex order.
            bool negative = this.SignedArea() < 0.0;
            bool result;
            // The XOR is true when the point lies on the other side of edge A-B from the
            // triangle's winding, so it cannot be inside. A zero area is not below zero, so in a
            // counter-clockwise triangle a point on an edge counts as inside, while in a clockwise
            // one it counts as outside.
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
                    // Example: A(0,0), B(1,0), C(0,1) has signed area 0.5, and the point (0.2,0.2)
                    // gives 0.1, 0.3 and 0.1 for the three edges, so every test matches and the
                    // result is true.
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

        public double DistanceTo(PuntoDueD point, PuntoDueD closest)
        {
            double result;
            double signedArea = this.SignedArea();
            bool pastEnd = true;
            Linea edgeAB = new Linea(this.GetVertexA(), this.GetVertexB());
            Linea edgeBC = new Linea(this.GetVertexB(), this.GetVertexC());
            Linea edgeCA = new Linea(this.GetVertexC(), this.GetVertexA());
            // With zero area the triangle collapses to a segment, and the longest edge covers the
            // other two.
            if (signedArea == 0.0)
            {
                double lengthAB = edgeAB.GetLength();
                double lengthBC = edgeBC.GetLength();
                double lengthCA = edgeCA.GetLength();
                // On ties the later edge wins: if AB equals BC, BC or CA is used, and if BC equals
                // CA, CA is used.
                if (lengthAB > lengthBC && lengthAB > lengthCA)
                {
                    result = edgeAB.DistanceTo(point, closest);
                }
                else
                {
                    if (lengthBC > lengthCA)
                    {
                        result = edgeBC.DistanceTo(point, closest);
                    }
                    else
                    {
                        result = edgeCA.DistanceTo(point, closest);
                    }
                }
            }
            else
            {
                // Edges whose IsClockwise result for the point differs from the triangle's winding
                // are collected in the order AB, BC, CA. The first goes in firstEdge and any later
                // one in secondEdge, so three flagged edges would leave CA in secondEdge.
                bool clockwise = signedArea < 0.0;
                Linea firstEdge = null;
                Linea secondEdge = null;
                if (edgeAB.IsClockwise(point) ^ clockwise)
                {
                    firstEdge = edgeAB;
                }
                if (edgeBC.IsClockwise(point) ^ clockwise)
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
                if (edgeCA.IsClockwise(point) ^ clockwise)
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
                // No flagged edge means the point passed every side test, so the nearest boundary
                // point is the closest of the feet that project onto an edge.
                if (firstEdge == null)
                {
                    PuntoDueD foot = new PuntoDueD();
                    bool found = false;
                    double minDistance = 0.0;
                    if (point.TryProjectOnSegment(edgeAB, foot, ref pastEnd))
                    {
                        minDistance = point.DistanceTo(foot);
                        closest.CopyFrom(foot);
                        found = true;
                    }
                    if (point.TryProjectOnSegment(edgeBC, foot, ref pastEnd))
                    {
                        double distance = point.DistanceTo(foot);
                        if (!found || distance < minDistance)
                        {
                            minDistance = distance;
                            closest.CopyFrom(foot);
                            found = true;
                        }
                    }
                    if (point.TryProjectOnSegment(edgeCA, foot, ref pastEnd))
                    {
                        double distance = point.DistanceTo(foot);
                        if (!found || distance < minDistance)
                        {
                            minDistance = distance;
                            closest.CopyFrom(foot);
                            found = true;
                        }
                    }
                    // Distances from inside are returned negated, so callers can use the sign to
                    // tell inside from outside. If no projection succeeds, minDistance stays 0 and
                    // closest is left unchanged.
                    result = -minDistance;
                }
                else
                {
                    // With one flagged edge the point is outside only that side, and the distance
                    // to that edge gives both the value and the closest point.
                    if (secondEdge == null)
                    {
                        result = firstEdge.DistanceTo(point, closest);
                    }
                    else
                    {
                        // With two flagged edges, the point's projection is tried on each edge in
                        // turn. If it lands on neither, the nearest point is the vertex shared by
                        // the two edges.
                        PuntoDueD foot = new PuntoDueD();
                        if (point.TryProjectOnSegment(firstEdge, foot, ref pastEnd))
                        {
                            closest.CopyFrom(foot);
                            result = foot.DistanceTo(point);
                        }
                        else
                        {
                            if (point.TryProjectOnSegment(secondEdge, foot, ref pastEnd))
                            {
                                closest.CopyFrom(foot);
                                result = foot.DistanceTo(point);
                            }
                            else
                            {
                                // Because edges are flagged in AB, BC, CA order, AB with BC shares
                                // B, AB with CA shares A, and the only remaining pair, BC with CA,
                                // shares C.
                                if (firstEdge == edgeAB)
                                {
                                    if (secondEdge == edgeBC)
                                    {
                                        closest.CopyFrom(this.GetVertexB());
                                        result = point.DistanceTo(this.GetVertexB());
                                    }
                                    else
                                    {
                                        closest.CopyFrom(this.GetVertexA());
                                        result = point.DistanceTo(this.GetVertexA());
                                    }
                                }
                                else
                                {
                                    closest.CopyFrom(this.GetVertexC());
                                    result = point.DistanceTo(this.GetVertexC());
                                }
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the least of six signed distances: each vertex of other against this triangle,
        /// then each vertex of this against other. Because the values are signed, a vertex inside
        /// the other triangle gives a negative value and wins. On equal values the earlier pair is
        /// kept.
        /// </summary>
        public double DistanceTo(Triangle other, PuntoDueD closestOnThis, PuntoDueD closestOnOther)
        {
            // Scratch point for each later candidate, so closestOnThis is overwritten only when a
            // candidate wins.
            PuntoDueD candidate = new PuntoDueD();
            double distance = this.DistanceTo(other.GetVertexA(), closestOnThis);
            closestOnOther.CopyFrom(other.GetVertexA());
            double current = this.DistanceTo(other.GetVertexB(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(other.GetVertexB());
                closestOnThis.CopyFrom(candidate);
                distance = current;
            }
            current = this.DistanceTo(other.GetVertexC(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(other.GetVertexC());
                closestOnThis.CopyFrom(candidate);
                distance = current;
            }
            current = other.DistanceTo(this.GetVertexA(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexA());
                distance = current;
            }
            current = other.DistanceTo(this.GetVertexB(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexB());
                distance = current;
            }
            current = other.DistanceTo(this.GetVertexC(), candidate);
            if (current < distance)
            {
                closestOnOther.CopyFrom(candidate);
                closestOnThis.CopyFrom(this.GetVertexC());
                distance = current;
            }
            return distance;
        }

        /// <summary>
        /// Example: (0,0), (0,1), (1,0) gives a signed area of -0.5, so the result is true.
        /// </summary>
        public static bool IsClockwise(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            return Triangle.TriangleSignedArea(p0, p1, p2) < 0.0;
        }

        /// <summary>
        /// Gives the same result as Circumcenter; both call ComputeCircumcenter on the three
        /// vertices.
        /// </summary>
        public PuntoDueD GetCircumcenter()
        {
            return Triangle.ComputeCircumcenter(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// Builds a line from p0 along side p0-p1 with the length of p0-p2, then a line from p0
        /// through the midpoint of p2 and that line's end; the same construction is
        /// repeated from p1. The two lines are intersected. intersections[0] is read with no count
        /// check, so this throws when the lines do not meet.
        /// </summary>
        public static PuntoDueD ComputeIncenter(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            // Setting side01 to the length of p0-p2 makes its end point and p2 the same distance
            // from p0. The midpoint of these two equal legs therefore lies on the bisector of the
            // angle at p0.
            side01.SetLength(new Linea(p0, p2).GetLength());
            Linea bisector0 = new Linea(p0, p2.Midpoint(side01.GetLastPoint()));
            Linea side10 = new Linea(p1, p0);
            // The same construction from p1 gives the bisector at p1, and the incentre is where
            // the two bisectors meet.
            side10.SetLength(new Linea(p1, p2).GetLength());
            Linea bisector1 = new Linea(p1, p2.Midpoint(side10.GetLastPoint()));
            List<PuntoDueD> intersections = new List<PuntoDueD>();
            bool onFirst = true;
            bool onSecond = true;
            bisector0.IntersectLines(bisector1, intersections, ref onFirst, ref onSecond, true);
            return intersections[0];
        }

        public double Perimeter()
        {
            return this.GetVertexA().DistanceTo(this.GetVertexB()) + this.GetVertexB().DistanceTo(this.GetVertexC()) + this.GetVertexC().DistanceTo(this.GetVertexA());
        }

        /// <summary>
        /// Uses a throwaway closest point, so the sign convention of the two-argument overload is
        /// kept: negative inside.
        /// </summary>
        public override double DistanceTo(PuntoDueD point)
        {
            PuntoDueD closest = new PuntoDueD();
            return this.DistanceTo(point, closest);
        }

        /// <summary>
        /// Handles the case where the angle at a vertex is at least GeometryConstants.ThirdTurn by returning that
        /// vertex. Otherwise it turns two sides by GeometryConstants.SixthTurn toward the inside (the side is chosen
        /// by which side of p0-p1 p2 lies on), anchors them at the opposite vertices, and
        /// intersects them. It returns the origin when the intersection fails.
        /// </summary>
        public static PuntoDueD ComputeFermatPoint(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            Linea side12 = new Linea(p1, p2);
            Linea side20 = new Linea(p2, p0);
            // Subtracting from GeometryConstants.HalfTurn turns the angle between the two edge
            // directions into the interior angle at p1.
            double angle1 = GeometryConstants.HalfTurn - side01.Direction.AngleBetween(side12.Direction);
            PuntoDueD result;
            if (angle1 >= GeometryConstants.ThirdTurn)
            {
                result = new PuntoDueD(p1);
            }
            else
            {
                if (angle1 < GeometryConstants.SixthTurn)
                {
                    double angle2 = GeometryConstants.HalfTurn - side12.Direction.AngleBetween(side20.Direction);
                    if (angle2 >= GeometryConstants.ThirdTurn)
                    {
                        return new PuntoDueD(p2);
                    }
                    // The third interior angle is GeometryConstants.HalfTurn minus the other two, so p0 needs no
                    // AngleBetween call of its own.
                    if (GeometryConstants.HalfTurn - angle1 - angle2 >= GeometryConstants.ThirdTurn)
                    {
                        return new PuntoDueD(p0);
                    }
                }
                // The direction of rotation depends on which side of p0-p1 p2 lies, so both sides
                // are turned toward the same side of the triangle whatever its winding.
                if (side01.IsClockwise(p2))
                {
                    side01.Direction.Rotate(GeometryConstants.SixthTurn);
                    side12.Direction.Rotate(GeometryConstants.SixthTurn);
                }
                else
                {
                    side01.Direction.RotateClockwise(GeometryConstants.SixthTurn);
                    side12.Direction.RotateClockwise(GeometryConstants.SixthTurn);
                }
                // Only the start points move here; the rotated directions set just above are kept.
                // The two rotated sides are therefore anchored at the vertices opposite them.
                side01.SetStartPoint(p2);
                side12.SetStartPoint(p0);
                List<PuntoDueD> intersections = new List<PuntoDueD>();
                bool onFirst = true;
                bool onSecond = true;
                // A failed intersection falls through to the origin point built below instead of
                // reading an empty list.
                if (side01.IntersectLines(side12, intersections, ref onFirst, ref onSecond, false))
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
            return Triangle.ComputeFermatPoint(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// Intersects lines through the midpoints of sides p0-p1 and p1-p2, with directions turned
        /// 90 degrees clockwise. Returns the origin unless exactly one intersection is found, for example
        /// when the points are collinear.
        /// </summary>
        public static PuntoDueD ComputeCircumcenter(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            Linea side01 = new Linea(p0, p1);
            Linea side12 = new Linea(p1, p2);
            // The argument is evaluated before CopyFrom runs, so Start becomes the midpoint of the
            // original segment.
            side01.Start.CopyFrom(side01.GetMidPoint());
            side12.Start.CopyFrom(side12.GetMidPoint());
            // Turning the direction a quarter turn about the midpoint makes each line the
            // perpendicular bisector of its side.
            side01.Direction.RotateClockwise();
            side12.Direction.RotateClockwise();
            List<PuntoDueD> intersections = new List<PuntoDueD>();
            bool onFirst = true;
            bool onSecond = true;
            side01.IntersectLines(side12, intersections, ref onFirst, ref onSecond, true);
            // The default origin is kept unless the intersection returns exactly one point, so
            // callers cannot tell a failure from a real centre at (0,0).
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

        public static double TriangleSignedArea(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            // This is the shoelace sum, which equals the cross product (p1-p0) x (p2-p0). Example:
            // (0,0), (1,0), (0,1) gives 1, so the method returns 0.5. It is positive for
            // counter-clockwise order in a y-up frame.
            double doubleArea = p0.X * p1.Y - p1.X * p0.Y + p1.X * p2.Y - p2.X * p1.Y + p2.X * p0.Y - p0.X * p2.Y;
            return doubleArea / 2.0;
        }

        public PuntoDueD GetVertexC()
        {
            return this.VertexC;
        }

        public override void GetBounds(BoundingBox box)
        {
            // ResetTo comes first so the box's earlier contents do not widen the result.
            box.ResetTo(this.GetVertexA());
            box.IncludePoint(this.GetVertexB());
            box.IncludePoint(this.GetVertexC());
        }

        /// <summary>
        /// Exact comparison with zero and no tolerance, so nearly collinear points from rounding
        /// return false.
        /// </summary>
        public static bool AreCollinear(PuntoDueD p0, PuntoDueD p1, PuntoDueD p2)
        {
            return Triangle.TriangleSignedArea(p0, p1, p2) == 0.0;
        }

        ~Triangle()
        {
        }

        /// <summary>
        /// Writes into the existing vertex objects, so anyone holding a reference from GetVertexA,
        /// GetVertexB or GetVertexC sees the new values.
        /// </summary>
        public void SetVertices(PuntoDueD vertexA, PuntoDueD vertexB, PuntoDueD vertexC)
        {
            this.GetVertexA().CopyFrom(vertexA);
            this.GetVertexB().CopyFrom(vertexB);
            this.GetVertexC().CopyFrom(vertexC);
        }

        public double Area()
        {
            // Taking the absolute value drops the winding, so both vertex orders give the same
            // area.
            return Math.Abs(Triangle.TriangleSignedArea(this.GetVertexA(), this.GetVertexB(), this.GetVertexC()));
        }

        public PuntoDueD Circumcenter()
        {
            return Triangle.ComputeCircumcenter(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        /// <summary>
        /// The first projection, PuntoDueD.ProjectOnLine(Linea, Interval), initialises range; B and C
        /// then only widen it.
        /// </summary>
        public override void ProjectOnLine(Linea line, Interval range)
        {
            this.GetVertexA().ProjectOnLine(line, range);
            range.IncludeValue(this.GetVertexB().ProjectOnLine(line));
            range.IncludeValue(this.GetVertexC().ProjectOnLine(line));
        }

        public PuntoDueD GetVertexA()
        {
            return this.VertexA;
        }

        /// <summary>
        /// Same pattern as ProjectOnLine: the overload that takes range starts it from vertex A,
        /// and B and C only widen it.
        /// </summary>
        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            this.GetVertexA().ProjectOnAxis(axis, range);
            range.IncludeValue(this.GetVertexB().ProjectOnAxis(axis));
            range.IncludeValue(this.GetVertexC().ProjectOnAxis(axis));
        }

        /// <summary>
        /// Like AreCollinear, this tests for exact zero with no tolerance.
        /// </summary>
        public bool IsDegenerate()
        {
            return this.SignedArea() == 0.0;
        }

        /// <summary>
        /// Each vertex is rounded on its own, so a thin triangle can become degenerate afterwards.
        /// </summary>
        public override void RoundToTolerance(Precision precision)
        {
            this.GetVertexA().RoundToTolerance(precision);
            this.GetVertexB().RoundToTolerance(precision);
            this.GetVertexC().RoundToTolerance(precision);
        }

        public PuntoDueD GetVertexB()
        {
            return this.VertexB;
        }

        /// <summary>
        /// The transforms from here to the end apply the same operation to each vertex in place.
        /// SignedArea and the outcomes of Contains and DistanceTo change only through the new
        /// vertex positions.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            this.GetVertexA().Scale(factor, center);
            this.GetVertexB().Scale(factor, center);
            this.GetVertexC().Scale(factor, center);
        }

        public double SignedArea()
        {
            return Triangle.TriangleSignedArea(this.GetVertexA(), this.GetVertexB(), this.GetVertexC());
        }

        public override void Translate(PuntoIncrementale offset)
        {
            this.GetVertexA().Translate(offset);
            this.GetVertexB().Translate(offset);
            this.GetVertexC().Translate(offset);
        }

        public override void Mirror(Linea line)
        {
            this.GetVertexA().Mirror(line);
            this.GetVertexB().Mirror(line);
            this.GetVertexC().Mirror(line);
        }

        public override void ReflectAbout(PuntoDueD point)
        {
            this.GetVertexA().ReflectAbout(point);
            this.GetVertexB().ReflectAbout(point);
            this.GetVertexC().ReflectAbout(point);
        }

        public override void RotateClockwise(double angle, PuntoDueD center)
        {
            this.GetVertexA().RotateClockwise(angle, center);
            this.GetVertexB().RotateClockwise(angle, center);
            this.GetVertexC().RotateClockwise(angle, center);
        }
    }
}
