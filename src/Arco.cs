/*
 * A circular arc is held as a chord from its start to its end, a radius and two side flags, and
 * its centre, midpoint, length and bounds are recomputed from these on each call. GetCenter places
 * the centre off the chord midpoint on the side IsClockwise picks. The intersection, distance and
 * split methods work on the full circle first, then keep or replace candidate points by testing
 * them against the chord side that IsReversed picks. Transforms move only the chord. Reversal and
 * mirroring also flip both flags, so the same curve is still described. FindIntersections and
 * DistanceBetween send Linea and Arco arguments to the matching routine.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows.Forms;



namespace OffsetPath
{
    public class Arco : BaseLineaArco
    {
        /// <summary>
        /// Chord from the arc's start to its end. GetFirstPoint and GetLastPoint read its two ends,
        /// and the centre is rebuilt from it on each call, so moving the chord moves the whole arc.
        /// </summary>
        protected Linea line;
        /// <summary>
        /// Side of the chord the arc lies on: a point on the arc has GetLinea().IsClockwise(point)
        /// equal to this flag. It also sets the sweep, since PointAt turns clockwise about the
        /// centre for a normal arc and counterclockwise for a reversed one.
        /// </summary>
        public bool IsReversed;
        /// <summary>
        /// Side of the chord the centre lies on, as GetCenter turns the chord direction. When it
        /// differs from IsReversed, the centre and the arc are on opposite sides and the arc is the
        /// shorter one.
        /// </summary>
        public bool IsClockwise;
        /// <summary>
        /// Must be at least half the chord length for GetCenter, GetChordAngle and GetBounds to use
        /// it; RoundToTolerance restores that after rounding.
        /// </summary>
        public double Radius;

        /// <summary>
        /// The chord is created here because every other member reaches it through GetLinea and
        /// calls methods on it directly.
        /// </summary>
        public Arco()
        {
            this.line = new Linea();
        }

        public Arco(Arco other)
        {
            // The line must exist before CopyFrom copies into it.
            this.line = new Linea();
            this.CopyFrom(other);
        }

        public Arco(Linea chord, double radius, bool clockwise, bool reversed)
        {
            this.line = new Linea();
            this.GetLinea().CopyFrom(chord);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }

        public Arco(PuntoDueD start, PuntoIncrementale direction, double radius, bool clockwise, bool reversed)
        {
            this.line = new Linea();
            this.GetLinea().SetStartAndDirection(start, direction);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }

        public Arco(PuntoDueD start, PuntoDueD end, double radius, bool clockwise, bool reversed)
        {
            this.line = new Linea();
            this.GetLinea().SetStartAndEnd(start, end);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }

        public override BaseLineaArco Copy()
        {
            return new Arco(this);
        }

        public void CopyFrom(Arco other)
        {
            this.GetLinea().CopyFrom(other.GetLinea());
            this.Radius = other.Radius;
            this.IsClockwise = other.IsClockwise;
            this.IsReversed = other.IsReversed;
        }
        /// <summary>
        /// The angle between the start and end radii is scaled by fraction, and the start radius is
        /// turned by that angle about the centre, so 0 gives the start and 1 the end. For a quarter
        /// arc, 0.5 turns the start radius by 45°.
        /// </summary>
        public PuntoDueD PointAt(double fraction)
        {
            PuntoDueD center = new PuntoDueD(GetCenter());
            Linea startRadius = new Linea(center, GetLinea().Start);
            Linea endRadius = new Linea(center, GetLinea().GetLastPoint());
            double clockwiseAngle;
            if (!this.IsReversed)
            {
                clockwiseAngle = startRadius.Direction.AngleTo(endRadius.Direction) * fraction;
                startRadius.Direction.RotateClockwise(clockwiseAngle);
                return startRadius.GetLastPoint();
            }
            double counterClockwiseAngle = startRadius.Direction.CounterClockwiseAngleTo(endRadius.Direction) * fraction;
            startRadius.Direction.Rotate(counterClockwiseAngle);
            return startRadius.GetLastPoint();
        }

        public bool FindRayIntersections(Linea line, List<PuntoDueD> intersections)
        {
            // The copy's length is set to the start-to-centre distance plus the radius, doubled,
            // so it can reach past the far side of the circle before the hits are filtered.
            double centerDistance = line.Start.DistanceTo(this.GetCenter());
            Linea ray = new Linea(line);
            ray.Direction.SetLength((centerDistance + this.Radius) * 2.0);
            return this.FindLineIntersections(ray, intersections);
        }

        /// <summary>
        /// Rebuilds the radius and both flags from a chord and one more point the arc must pass
        /// through; the circle through the chord ends and that point gives the centre. The extra
        /// point's side of the chord becomes IsReversed and the centre's side becomes IsClockwise,
        /// the same meanings GetCenter and the filters use.
        /// </summary>
        public void SetThroughPoint(Linea chord, PuntoDueD point)
        {
            this.GetLinea().CopyFrom(chord);
            PuntoDueD end = new PuntoDueD(this.GetLinea().GetLastPoint());
            Circle circle = new Circle();
            circle.SetThroughPoints(this.GetLinea().Start, end, point);
            this.Radius = this.GetLinea().Start.DistanceTo(circle.GetCenter());
            this.IsReversed = this.GetLinea().IsClockwise(point);
            this.IsClockwise = this.GetLinea().IsClockwise(circle.GetCenter());
        }

        /// <summary>
        /// Crossings of the two full circles are kept only when they lie on the arc side of both
        /// chords. Points matching any of the four arc ends are dropped, so arcs that meet only at
        /// shared ends return false.
        /// </summary>
        public bool FindArcIntersections(Arco other, List<PuntoDueD> intersections)
        {
            Circle circle = new Circle(this.GetCenter(), this.Radius);
            Circle otherCircle = new Circle(other.GetCenter(), other.Radius);
            List<PuntoDueD> hits = new List<PuntoDueD>();
            if (!circle.FindCircleIntersections(otherCircle, hits))
            {
                return false;
            }
            // The loop runs backward so that RemoveAt doesn't shift the entries not yet visited.
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                if (GetLinea().IsClockwise(hits[i]) ^ IsReversed || other.GetLinea().IsClockwise(hits[i]) ^ other.IsReversed || hits[i].AlmostEquals(GetLinea().Start) || hits[i].AlmostEquals(GetLinea().GetLastPoint()) || hits[i].AlmostEquals(other.GetFirstPoint()) || hits[i].AlmostEquals(other.GetLastPoint()))
                {
                    hits.RemoveAt(i);
                }
            }
            if (hits.Count == 0)
            {
                return false;
            }
            // Kept hits go to the front of the caller's list. intersections is only touched when
            // at least one hit survives.
            intersections.InsertRange(0, hits);
            return true;
        }
        public double DistanceToLine(Linea line, PuntoDueD nearestOnThis, PuntoDueD nearestOnLine)
        {
            // The full circle is measured first. Its nearest points stay in the output points when
            // the circle point lies on the arc, and are overwritten below otherwise.
            double circleDistance = new Circle(this.GetCenter(), this.Radius).DistanceTo(line, nearestOnThis, nearestOnLine);
            double distance = 0.0;
            // If the nearest circle point lies on the arc, the circle distance stands.
            // Otherwise both arc endpoints are tried against the segment, and when circleDistance is
            // negative or 0 (the segment inside the circle, or crossing it off the arc) the
            // segment's ends are measured back to the arc as well.
            if (!(this.GetLinea().IsClockwise(nearestOnThis) ^ this.IsReversed))
            {
                return Math.Abs(circleDistance);
            }
            // The arc's two ends are measured to the segment, and the nearer pair is kept in the
            // output points.
            nearestOnThis.CopyFrom(this.GetLinea().Start);
            distance = line.DistanceTo(nearestOnThis, nearestOnLine);
            PuntoDueD arcPoint = new PuntoDueD(this.GetLinea().GetLastPoint());
            PuntoDueD linePoint = new PuntoDueD();
            double arcEndDistance = line.DistanceTo(arcPoint, linePoint);
            if (arcEndDistance < distance)
            {
                distance = arcEndDistance;
                nearestOnThis.CopyFrom(arcPoint);
                nearestOnLine.CopyFrom(linePoint);
            }
            if (circleDistance <= 0.0)
            {
                // arcPoint is reused to receive the nearest arc point, since the arc end it held
                // is no longer needed.
                double lineStartDistance = this.DistanceTo(line.Start, arcPoint);
                if (lineStartDistance < distance)
                {
                    distance = lineStartDistance;
                    nearestOnThis.CopyFrom(arcPoint);
                    nearestOnLine.CopyFrom(line.Start);
                }
                double lineEndDistance = this.DistanceTo(line.GetLastPoint(), arcPoint);
                if (lineEndDistance < distance)
                {
                    distance = lineEndDistance;
                    nearestOnThis.CopyFrom(arcPoint);
                    nearestOnLine.CopyFrom(line.GetLastPoint());
                }
            }
            return distance;
        }

        /// <summary>
        /// Returns zero at once when the two circles cross at a point on both arcs. Otherwise the
        /// result is the least of the candidate pairs: the two arcs' hits on a long line through
        /// both centres, and each arc's ends measured to the other arc.
        /// </summary>
        public double DistanceToArc(Arco other, PuntoDueD nearestOnThis, PuntoDueD nearestOnOther)
        {
            List<PuntoDueD> hits = new List<PuntoDueD>();
            List<PuntoDueD> otherHits = new List<PuntoDueD>();
            PuntoDueD center = new PuntoDueD(this.GetCenter());
            PuntoDueD otherCenter = new PuntoDueD(other.GetCenter());
            Circle circle = new Circle(center, this.Radius);
            Circle otherCircle = new Circle(otherCenter, other.Radius);
            if (circle.FindCircleIntersections(otherCircle, hits))
            {
                for (int i = 0; i < hits.Count; i++)
                {
                    if (this.GetLinea().IsClockwise(hits[i]) == this.IsReversed && other.GetLinea().IsClockwise(hits[i]) == other.IsReversed)
                    {
                        nearestOnThis.CopyFrom(hits[i]);
                        nearestOnOther.CopyFrom(hits[i]);
                        return 0.0;
                    }
                }
                // hits is reused for the centre-line intersections below and must start empty.
                hits.Clear();
            }
            Linea centerLine;
            centerLine = new Linea
            {
				Start = new PuntoDueD(center),
				Direction = new PuntoIncrementale(center, otherCenter)
			};
			// The centre-to-centre line is scaled about its midpoint so that it reaches twice the
			// larger radius past each centre, across both full circles. The nearest pair of hits on
			// it is the closest pair between the arcs when both lie on that line.
			centerLine.Scale(Math.Max(this.Radius, other.Radius) * 4.0 / Math.Max(centerLine.GetLength(), OffsetGeometry.GetDistanceTolerance()) + 2.0);
            // Example of the scale above: radii 3 and 5 with centres 10 apart give a factor of
            // 5*4/10+2 = 4, so the 10-long line becomes 40 long. When the centres coincide, the
            // divisor falls back to the distance tolerance. minDistance starts at double.MaxValue,
            // so the first candidate always replaces it.
            double minDistance = double.MaxValue;
            double distance = 0.0;
            int j;
            int k;
            // The pair search runs only when both arcs hit the line. The endpoint checks below run
            // either way.
            if (this.FindLineIntersections(centerLine, hits) && other.FindLineIntersections(centerLine, otherHits))
            {
                for (j = 0; j < hits.Count; j++)
                {
                    for (k = 0; k < otherHits.Count; k++)
                    {
                        distance = hits[j].DistanceTo(otherHits[k]);
                        if (distance < minDistance)
                        {
                            nearestOnThis.CopyFrom(hits[j]);
                            nearestOnOther.CopyFrom(otherHits[k]);
                            minDistance = distance;
                        }
                    }
                }
            }
            // Each end of one arc is measured to the other arc. Strict less-than keeps the earlier
            // candidate on a tie.
            PuntoDueD pointOnThis = new PuntoDueD();
            distance = this.DistanceTo(other.GetFirstPoint(), pointOnThis);
            if (distance < minDistance)
            {
                nearestOnThis.CopyFrom(pointOnThis);
                nearestOnOther.CopyFrom(other.GetFirstPoint());
                minDistance = distance;
            }
            distance = this.DistanceTo(other.GetLastPoint(), pointOnThis);
            if (distance < minDistance)
            {
                nearestOnThis.CopyFrom(pointOnThis);
                nearestOnOther.CopyFrom(other.GetLastPoint());
                minDistance = distance;
            }
            PuntoDueD pointOnOther = new PuntoDueD();
            distance = other.DistanceTo(this.GetFirstPoint(), pointOnOther);
            if (distance < minDistance)
            {
                nearestOnThis.CopyFrom(this.GetFirstPoint());
                nearestOnOther.CopyFrom(pointOnOther);
                minDistance = distance;
            }
            distance = other.DistanceTo(this.GetLastPoint(), pointOnOther);
            if (distance < minDistance)
            {
                nearestOnThis.CopyFrom(this.GetLastPoint());
                nearestOnOther.CopyFrom(pointOnOther);
                minDistance = distance;
            }
            return minDistance;
        }


        public void Set(Linea chord, double radius, bool clockwise, bool reversed)
        {
            this.GetLinea().CopyFrom(chord);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }
        public void Set(PuntoDueD start, PuntoIncrementale direction, double radius, bool clockwise, bool reversed)
        {
            this.GetLinea().SetStartAndDirection(start, direction);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }

        public void SetFromPoints(PuntoDueD start, PuntoDueD end, double radius, bool clockwise, bool reversed)
        {
            this.GetLinea().SetStartAndEnd(start, end);
            this.Radius = radius;
            this.IsClockwise = clockwise;
            this.IsReversed = reversed;
        }
        public PuntoDueD GetMidPoint()
        {
            PuntoDueD center = new PuntoDueD(this.GetCenter());
            PuntoDueD chordMidpoint = new PuntoDueD(this.GetLinea().GetMidPoint());
            Linea radiusLine = new Linea(center, chordMidpoint);
            // Half circle: the centre lies on the chord, so the centre-to-midpoint line has no
            // direction. The chord direction, moved to the chord midpoint, is turned a quarter
            // clockwise for a reversed arc and counterclockwise otherwise, toward the arc's side.
            if (radiusLine.Direction.X == 0.0 && radiusLine.Direction.Y == 0.0)
            {
                radiusLine.CopyFrom(this.GetLinea());
                radiusLine.SetStartPoint(chordMidpoint);
                if (this.IsReversed)
                {
                    radiusLine.Direction.RotateClockwise();
                }
                else
                {
                    radiusLine.Direction.RotateCounterClockwise();
                }
            }
            else
            {
                // The line from the centre through the chord midpoint is cut to the radius. When
                // the centre and the arc are on the same side (flags equal), the arc midpoint lies
                // beyond the centre, so the direction is negated.
                radiusLine.SetLength(this.Radius);
                if (this.IsReversed == this.IsClockwise)
                {
                    radiusLine.Direction.Negate();
                }
            }
            return radiusLine.GetLastPoint();
        }

        /// <summary>
        /// Full-circle hits are kept only when they lie on the arc side of the chord and away from
        /// both arc ends. Kept hits are inserted at the front of the caller's list, which is left
        /// unchanged when none survive.
        /// </summary>
        public bool FindLineIntersections(Linea line, List<PuntoDueD> intersections)
        {
            List<PuntoDueD> hits = new List<PuntoDueD>();
            Circle circle = new Circle(this.GetCenter(), this.Radius);
            if (!circle.FindLineIntersections(line, hits))
            {
                return false;
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                if (GetLinea().IsClockwise(hits[i]) ^ IsReversed || hits[i].AlmostEquals(GetLinea().Start) || hits[i].AlmostEquals(GetLinea().GetLastPoint()))
                {
                    hits.RemoveAt(i);
                }
            }
            if (hits.Count == 0)
            {
                return false;
            }
            intersections.InsertRange(0, hits);
            return true;
        }

        /// <summary>
        /// Any other segment type gives false and leaves the list unchanged.
        /// </summary>
        public override bool FindIntersections(BaseLineaArco curve, List<PuntoDueD> intersections)
        {
            if (curve is Linea)
            {
                return this.FindLineIntersections(curve as Linea, intersections);
            }
            return curve is Arco && this.FindArcIntersections(curve as Arco, intersections);
        }

        /// <summary>
        /// Central angle of the chord, 2·asin(c/2r): a chord equal to the radius gives π/3, and a
        /// chord of 2r gives π. It is 0 when the radius is too small, which makes GetLength return
        /// either zero or a full circumference.
        /// </summary>
        public double GetChordAngle()
        {
            if (!this.RadiusFitsChord())
            {
                return 0.0;
            }
            return 2.0 * Math.Asin(GetLinea().Direction.Length() / 2.0 / this.Radius);
        }
        public override double DistanceTo(PuntoDueD point)
        {
            PuntoDueD nearest = new PuntoDueD();
            return DistanceTo(point, nearest);
        }

        /// <summary>
        /// Equality counts as fitting; that is the half-circle case.
        /// </summary>
        public bool RadiusFitsChord()
        {
            return GetLinea().Direction.Length() <= 2.0 * this.Radius;
        }
        /// <summary>
        /// The point is projected onto the full circle. If that projection lies off the arc, the
        /// nearer arc end is used instead, and the end wins a tie. Math.Abs gives a plain distance
        /// from the circle's distance, which may be negative.
        /// </summary>
        public override double DistanceTo(PuntoDueD point, PuntoDueD nearest)
        {
            PuntoDueD center = new PuntoDueD(GetCenter());
            Circle circle = new Circle(center, this.Radius);
            PuntoDueD onCircle = new PuntoDueD();
            double circleDistance = circle.DistanceTo(point, onCircle);
            if (this.IsReversed ^ GetLinea().IsClockwise(onCircle))
            {
                double startDistance = point.DistanceTo(GetLinea().Start);
                double endDistance = point.DistanceTo(GetLinea().GetLastPoint());
                if (startDistance < endDistance)
                {
                    nearest.CopyFrom(GetLinea().Start);
                    return startDistance;
                }
                nearest.CopyFrom(GetLinea().GetLastPoint());
                return endDistance;
            }
            nearest.CopyFrom(onCircle);
            return Math.Abs(circleDistance);
        }
        /// <summary>
        /// The centre is the chord midpoint plus a chord normal of length sqrt(r² − (c/2)²). For a
        /// chord of 8 and a radius of 5, the half chord is 4 and the offset is 3. Math.Max keeps
        /// the root's argument from going below zero through rounding. A chord longer than the
        /// diameter gives a point built at (0,0) instead.
        /// </summary>
        public PuntoDueD GetCenter()
        {
            if (!this.RadiusFitsChord())
            {
                return new PuntoDueD(0.0, 0.0, false);
            }
            PuntoDueD midpoint = new PuntoDueD(GetLinea().GetMidPoint());
            double halfChord = midpoint.DistanceTo(GetLinea().Start);
            double centerDistance = Math.Sqrt(Math.Max(0.0, this.Radius * this.Radius - halfChord * halfChord));
            PuntoIncrementale normal;
            normal = new PuntoIncrementale(GetLinea().Direction);
            if (this.IsClockwise)
            {
                normal.RotateClockwise();
            }
            else
            {
                normal.RotateCounterClockwise();
            }
            normal.SetLength(centerDistance);
            return midpoint.Add(normal);
        }

        /// <summary>
        /// Any other segment type gives 0.0 and leaves both nearest points unchanged.
        /// </summary>
        public override double DistanceBetween(BaseLineaArco curve, PuntoDueD nearestOnThis, PuntoDueD nearestOnCurve)
        {
            if (curve is Linea)
            {
                return this.DistanceToLine(curve as Linea, nearestOnThis, nearestOnCurve);
            }
            if (curve is Arco)
            {
                return this.DistanceToArc(curve as Arco, nearestOnThis, nearestOnCurve);
            }
            return 0.0;
        }
        public Linea GetLinea()
        {
            return this.line;
        }

        /// <summary>
        /// The box starts from the chord's bounds and is extended to the circle's extreme points
        /// that the arc passes. Nothing is written to the box when the radius doesn't fit the
        /// chord.
        /// </summary>
        public override void GetBounds(BoundingBox box)
        {
            if (this.RadiusFitsChord())
            {
                PuntoDueD center = new PuntoDueD(this.GetCenter());
                PuntoDueD end = new PuntoDueD(this.GetLinea().GetLastPoint());
                GetLinea().GetBounds(box);
                // Start and end on opposite sides of the centre's vertical line mean the arc
                // crosses that line once, at the top or the bottom.
                if ((GetLinea().Start.X - center.X) * (end.X - center.X) < 0.0)
                {
                    // The arc passes the top or the bottom of the circle on the side of its own
                    // middle; the chord's middle can't tell for a half circle, whose centre is on it.
                    if (this.GetMidPoint().Y > center.Y)
                    {
                        box.SetEndY(center.Y + this.Radius);
                    }
                    else
                    {
                        box.SetStartY(center.Y - this.Radius);
                    }
                }
                else if (!(this.IsClockwise ^ this.IsReversed))
                {
                    // Both ends are on one side, but the centre and the arc share a side, so the
                    // longer arc wraps around and reaches both the top and the bottom.
                    box.SetStartY(center.Y - this.Radius);
                    box.SetEndY(center.Y + this.Radius);
                }
                if ((GetLinea().Start.Y - center.Y) * (end.Y - center.Y) < 0.0)
                {
                    if (this.GetMidPoint().X > center.X)
                    {
                        box.SetStartX(center.X + this.Radius);
                        return;
                    }
                    box.SetEndX(center.X - this.Radius);
                    return;
                }
                else if (!(this.IsClockwise ^ this.IsReversed))
                {
                    box.SetEndX(center.X - this.Radius);
                    box.SetStartX(center.X + this.Radius);
                }
            }
        }

        ~Arco()
        {
        }

        public override double GetLength()
        {
            // When the flags differ, the arc spans the angle from GetChordAngle; otherwise it spans
            // a full turn (GeometryConstants.FullTurn) minus that angle.
            if (this.IsClockwise ^ this.IsReversed)
            {
                // Example: radius 2 and chord 2 give a chord angle of π/3, so the short arc is
                // about 2.09 long and the long arc 2·(2π − π/3), about 10.47.
                return this.Radius * GetChordAngle();
            }
            return this.Radius * (GeometryConstants.FullTurn - GetChordAngle());
        }

        public override PuntoDueD GetFirstPoint()
        {
            return new PuntoDueD(GetLinea().Start);
        }

        public override PuntoDueD GetLastPoint()
        {
            return new PuntoDueD(GetLinea().GetLastPoint());
        }
        public override void Split(List<PuntoDueD> points, List<BaseLineaArco> pieces)
        {
            int count = points.Count;
            // With no split points, a single copy is added, so pieces always grows: n points give
            // n+1 arcs.
            if (count == 0)
            {
                pieces.Add(new Arco(this));
                return;
            }
            PointList sorted = new PointList();
            sorted.ReplaceWith(points);
            // Points are ordered along the arc by their angle from a line running from the chord
            // midpoint to the start: clockwise for a normal arc, counterclockwise
            // for a reversed arc, which runs counterclockwise from its start.
            if (count > 1)
            {
                Linea sortLine;
                sortLine = new Linea(GetLinea().GetMidPoint(), GetLinea().Start);
                if (IsReversed)
                {
                    sorted.SortByLineCounterClockwiseAngle(sortLine);
                }
                else
                {
                    sorted.SortByLineAngle(sortLine);
                }
            }
            // Each piece keeps the radius and IsReversed. Its IsClockwise comes from the side of
            // its own chord on which the original centre lies, so every piece keeps the original
            // centre.
            PuntoDueD center = new PuntoDueD(GetCenter());
            Linea pieceChord;
            pieceChord = new Linea(GetLinea().Start, sorted[0]);
            pieces.Add(new Arco(pieceChord, Radius, pieceChord.IsClockwise(center), IsReversed));
			for (int i = 1; i < count; i++)
			{
				// pieceChord is reused between pieces; each earlier piece is built from it before it
				// is overwritten.
				pieceChord.SetStartAndEnd(sorted[i - 1], sorted[i]);
				pieces.Add(new Arco(pieceChord, Radius, pieceChord.IsClockwise(center), IsReversed));
			}
			pieceChord.SetStartAndEnd(sorted[sorted.Count - 1], GetLinea().GetLastPoint());
			pieces.Add(new Arco(pieceChord, Radius, pieceChord.IsClockwise(center), IsReversed));
        }

        public override void ProjectOnLine(Linea axis, Interval range)
        {
            Arco rotated = new Arco(this);
            // GetAngle is measured clockwise from +Y. RotateClockwise by minus it turns the arc
            // copy counterclockwise about the segment start, as the segment would turn to point
            // along +Y, so the copy's Y range, less the start's Y, gives its extent along the segment.
            double angle = axis.Direction.GetAngle();
            rotated.RotateClockwise(-angle, axis.Start);
            BoundingBox box = new BoundingBox();
            rotated.GetBounds(box);
            // Min is seeded from Max so that IncludeValue then widens the interval down to the
            // lower Y.
            range.Max = box.GetEndY() - axis.Start.Y;
            range.Min = range.Max;
            range.IncludeValue(box.GetStartY() - axis.Start.Y);
        }

        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            Arco rotated = new Arco(this);
            // Same as the segment overload, but the copy is turned about the origin, which the axis
            // passes through, so the copy's Y range is the projection itself.
            double angle = axis.GetAngle();
            rotated.RotateClockwise(-angle, new PuntoDueD(0.0, 0.0, false));
            BoundingBox box = new BoundingBox();
            rotated.GetBounds(box);
            range.Max = box.GetEndY();
            range.Min = range.Max;
            range.IncludeValue(box.GetStartY());
        }

        /// <summary>
        /// Reversing the chord swaps its left and right sides, so both side flags flip to keep the
        /// same curve, now swept from end to start.
        /// </summary>
        public override void Reverse()
        {
            GetLinea().Reverse();
            this.IsReversed = !this.IsReversed;
            this.IsClockwise = !this.IsClockwise;
        }

        /// <summary>
        /// Rounding the chord ends can stretch the chord past the diameter.
        /// </summary>
        public override void RoundToTolerance(Precision precision)
        {
            GetLinea().RoundToTolerance(precision);
            double chordLength = GetLinea().Direction.Length();
            if (chordLength > 2.0 * this.Radius)
            {
                // This makes the radius slightly more than half the chord, so RadiusFitsChord stays
                // true and the Sqrt in GetCenter never sees a negative value. A chord of 10 gives a
                // radius of about 5.0000000000025.
                this.Radius = chordLength / 1.999999999999;
            }
        }

        /// <summary>
        /// The radius scales with the chord, so their ratio, and with it the arc's angle, is
        /// unchanged.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            GetLinea().Scale(factor, center);
            this.Radius *= factor;
        }

        /// <summary>
        /// Only the chord moves; the centre follows because it is recomputed from the chord.
        /// </summary>
        public override void Translate(PuntoIncrementale offset)
        {
            GetLinea().Translate(offset);
        }

        /// <summary>
        /// A mirror swaps the sides of the chord, so both flags flip, as in Reverse.
        /// </summary>
        public override void Mirror(Linea mirror)
        {
            GetLinea().Mirror(mirror);
            IsReversed = !IsReversed;
            IsClockwise = !IsClockwise;
        }

        /// <summary>
        /// A point reflection keeps orientation, so the radius and the flags stay as they are.
        /// </summary>
        public override void ReflectAbout(PuntoDueD point)
        {
            GetLinea().ReflectAbout(point);
        }
        
        /// <summary>
        /// A rotation keeps orientation; the radius and the flags stay, and the centre turns with
        /// the chord.
        /// </summary>
        public override void RotateClockwise(double angle, PuntoDueD center)
        {
            GetLinea().RotateClockwise(angle, center);
        }

    }
}
