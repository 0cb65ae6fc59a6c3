/*
 * Represents a straight segment as a Start point plus a Direction vector whose length is the
 * segment length, so the end point is derived as Start + Direction rather than stored.
 * SetStartPoint and SetEndPoint recompute Direction so that the other end stays put. Most
 * transforms map the end separately and then rebuild Direction from it. FindRayIntersection,
 * IntersectLines and JoinAtIntersection share one parametric formula: t runs along this segment
 * and u along the other, 0 at Start and 1 at the end, and they differ in which parameter ranges
 * they accept and what they do with the point. Calls that involve arcs are handed to Arco.
 */
using System;
using System.Collections.Generic;

namespace OffsetPath
{
    public class Linea : BaseLineaArco
    {
        public PuntoDueD Start;
        /// <summary>
        /// Full vector from Start to the end, not a unit vector: its Length is the segment length,
        /// and a zero vector gives a degenerate segment.
        /// </summary>
        public PuntoIncrementale Direction;
        public Linea()
        {
            this.Start = new PuntoDueD();
            this.Direction = new PuntoIncrementale();
        }
        /// <summary>
        /// The constructors copy into their own point instances, so a new Linea shares no point
        /// objects with its arguments.
        /// </summary>
        public Linea(Linea other)
        {
            this.Start = new PuntoDueD();
            this.Direction = new PuntoIncrementale();
            this.Start.CopyFrom(other.Start);
            this.Direction.CopyFrom(other.Direction);
        }
        public Linea(PuntoDueD start, PuntoIncrementale direction)
        {
            this.Start = new PuntoDueD();
            this.Direction = new PuntoIncrementale();
            this.Start.CopyFrom(start);
            this.Direction.CopyFrom(direction);
        }
        public Linea(PuntoDueD start, PuntoDueD end)
        {
            this.Start = new PuntoDueD();
            this.Direction = new PuntoIncrementale();
            this.Start.CopyFrom(start);
            this.Direction.SetBetween(start, end);
        }
        public Linea(double x1, double y1, double x2, double y2)
        {
            this.Start = new PuntoDueD();
            this.Direction = new PuntoIncrementale();
            this.Start.Set(x1, y1);
            this.Direction.Set(x2 - x1, y2 - y1);
        }
        public override BaseLineaArco Copy()
        {
            return new Linea(this);
        }
        /// <summary>
        /// Keeps Start and the heading, and moves only the end to the requested distance.
        /// </summary>
        public void SetLength(double length)
        {
            this.Direction.SetLength(length);
        }
        /// <summary>
        /// Moves Start while keeping the end fixed. Start (0,0) with Direction (10,0), moved to
        /// (2,0), gives Direction (8,0), and the end stays at (10,0). The end is captured first
        /// because it is derived from Start.
        /// </summary>
        public void SetStartPoint(PuntoDueD start)
        {
            PuntoDueD end = new PuntoDueD(this.Start.X + this.Direction.X, this.Start.Y + this.Direction.Y);
            this.Start.CopyFrom(start);
            this.Direction.Set(PuntoDueD.Subtract(end, this.Start));
        }
        public bool FindRayIntersection(Linea other, List<PuntoDueD> intersections)
        {
            // Intersects this segment with the infinite-forward ray of other: t is the parameter
            // along this (0 at Start, 1 at end) and u along other; only t is bounded on both
            // sides, so any u >= 0 counts.
            PuntoDueD p1 = this.Start, p2 = this.GetLastPoint();
            PuntoDueD p3 = other.Start, p4 = other.GetLastPoint();
            double t = (p4.X - p3.X) * (p1.Y - p3.Y) - (p4.Y - p3.Y) * (p1.X - p3.X);
            double u = (p2.X - p1.X) * (p1.Y - p3.Y) - (p2.Y - p1.Y) * (p1.X - p3.X);
            double denominator = (p4.Y - p3.Y) * (p2.X - p1.X) - (p4.X - p3.X) * (p2.Y - p1.Y);
            // Parallel or collinear lines give a zero denominator; no point is added and false is
            // returned, even when the segments overlap.
            if (denominator == 0.0)
            {
                return false;
            }
            t /= denominator;
            u /= denominator;
            // Example: this (0,0)-(10,0) and other from (5,-5) with Direction (0,2) give t 0.5 and
            // u 2.5. u exceeds 1 but is accepted, so (5,0) is added even though other's segment
            // stops at (5,-3).
            bool found = t >= 0.0 && t <= 1.0 && u >= 0.0;
            if (found)
            {
                intersections.Add(new PuntoDueD(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y)));
            }
            return found;
        }
        public void SetStartAndDirection(PuntoDueD start, PuntoIncrementale direction)
        {
            this.Start.CopyFrom(start);
            this.Direction.CopyFrom(direction);
        }
        public void SetStartAndEnd(PuntoDueD start, PuntoDueD end)
        {
            this.Start.CopyFrom(start);
            this.Direction.SetBetween(start, end);
        }
        /// <summary>
        /// Shortest distance between two segments, with the closest pair written into the two point
        /// arguments. Whole-segment cases are settled first: when one segment projects entirely
        /// past one end of the other, the answer is the point-to-segment distance from that end.
        /// </summary>
        public double DistanceTo(Linea other, PuntoDueD nearestOnThis, PuntoDueD nearestOnOther)
        {
            PuntoDueD otherEnd = new PuntoDueD(other.GetLastPoint());
            PuntoIncrementale toOtherStart = new PuntoIncrementale(this.Start, other.Start);
            PuntoIncrementale toOtherEnd = new PuntoIncrementale(this.Start, otherEnd);
            PuntoDueD thisEnd = new PuntoDueD(this.GetLastPoint());
            // Unnormalised projections of other's endpoints onto this direction. Both at or below
            // 0 means other lies wholly behind the perpendicular through Start.
            double projStart = toOtherStart.Dot(this.Direction);
            double projEnd = toOtherEnd.Dot(this.Direction);
            if (projStart <= 0.0 && projEnd <= 0.0)
            {
                nearestOnThis.CopyFrom(this.Start);
                return other.DistanceTo(this.Start, nearestOnOther);
            }
            double length = this.GetLength();
            // The dot product is divided by the length here and compared with the length below, so
            // the test amounts to dot >= length squared. projStart / length then gives the 0..1
            // parameter: Direction (10,0) and a point at x=4 give dot 40, which becomes 4 and then
            // a ratio of 0.4.
            projStart /= length;
            projEnd /= length;
            if (projStart >= length && projEnd >= length)
            {
                nearestOnThis.CopyFrom(thisEnd);
                return other.DistanceTo(thisEnd, nearestOnOther);
            }
            PuntoIncrementale toThisStart = new PuntoIncrementale(other.Start, this.Start);
            PuntoIncrementale toThisEnd = new PuntoIncrementale(other.Start, thisEnd);
            // Same test from other's side, projecting this segment's endpoints onto other's
            // direction.
            double otherProjStart = toThisStart.Dot(other.Direction);
            double otherProjEnd = toThisEnd.Dot(other.Direction);
            if (otherProjStart <= 0.0 && otherProjEnd <= 0.0)
            {
                nearestOnOther.CopyFrom(other.Start);
                return this.DistanceTo(other.Start, nearestOnThis);
            }
            double otherLength = other.GetLength();
            otherProjStart /= otherLength;
            otherProjEnd /= otherLength;
            if (otherProjStart >= otherLength && otherProjEnd >= otherLength)
            {
                nearestOnOther.CopyFrom(otherEnd);
                return this.DistanceTo(otherEnd, nearestOnThis);
            }
            List<PuntoDueD> intersections = new List<PuntoDueD>();
            bool onThis = true;
            bool onOther = true;
            // A proper crossing with both parameters in [0,1) means the segments touch, so the
            // distance is 0 and both nearest points are the crossing.
            if (this.IntersectLines(other, intersections, ref onThis, ref onOther, false))
            {
                nearestOnOther.CopyFrom(intersections[0]);
                nearestOnThis.CopyFrom(intersections[0]);
                return 0.0;
            }
            double distance = 0.0, best = 0.0;
            bool found = false;
            PuntoDueD pointOnThis = new PuntoDueD(), pointOnOther = new PuntoDueD();
            // Otherwise the minimum lies at an endpoint of one segment projected onto the other.
            // Each of the four candidates is tried, and the smallest distance found so far is
            // kept.
            if (projStart >= 0.0 && projStart <= length)
            {
                double ratio = projStart / length;
                pointOnThis.CopyFrom(new PuntoDueD(this.Start.X + this.Direction.X * ratio, this.Start.Y + this.Direction.Y * ratio));
                best = other.Start.DistanceTo(pointOnThis);
                found = true;
                nearestOnOther.CopyFrom(other.Start);
                nearestOnThis.CopyFrom(pointOnThis);
            }
            if (projEnd >= 0.0 && projEnd <= length)
            {
                double ratio = projEnd / length;
                pointOnThis.CopyFrom(new PuntoDueD(this.Start.X + this.Direction.X * ratio, this.Start.Y + this.Direction.Y * ratio));
                distance = otherEnd.DistanceTo(pointOnThis);
                if (!found || distance < best)
                {
                    nearestOnOther.CopyFrom(otherEnd);
                    nearestOnThis.CopyFrom(pointOnThis);
                    best = distance;
                    found = true;
                }
            }
            if (otherProjStart >= 0.0 && otherProjStart <= otherLength)
            {
                double ratio = otherProjStart / otherLength;
                pointOnOther.CopyFrom(new PuntoDueD(other.Start.X + other.Direction.X * ratio, other.Start.Y + other.Direction.Y * ratio));
                distance = this.Start.DistanceTo(pointOnOther);
                if (!found || distance < best)
                {
                    nearestOnThis.CopyFrom(this.Start);
                    nearestOnOther.CopyFrom(pointOnOther);
                    best = distance;
                    found = true;
                }
            }
            if (otherProjEnd >= 0.0 && otherProjEnd <= otherLength)
            {
                double ratio = otherProjEnd / otherLength;
                pointOnOther.CopyFrom(new PuntoDueD(other.Start.X + other.Direction.X * ratio, other.Start.Y + other.Direction.Y * ratio));
                distance = thisEnd.DistanceTo(pointOnOther);
                // The last candidate replaces the best one only when it is strictly closer.
                if (found && distance >= best)
                {
                    return best;
                }
                nearestOnThis.CopyFrom(thisEnd);
                nearestOnOther.CopyFrom(pointOnOther);
                best = distance;
                found = true;
            }
            // When no candidate's projection falls within range, 0 is returned and the nearest
            // points keep the values they had on entry.
            return best;
        }
        /// <summary>
        /// Looks at the x range both segments share and reports how far this lies above other
        /// there. It returns false when the x ranges only touch or miss, or when this is below
        /// other at both ends. distance is written only when true is returned.
        /// </summary>
        public bool GetVerticalGapAbove(Linea other, ref double distance, PuntoDueD pointOnThis, PuntoDueD pointOnOther)
        {
            double thisYAtMin;
            double thisYAtMax;
            double otherYAtMin;
            double otherYAtMax;
            PuntoDueD otherEnd = new PuntoDueD(other.Start.X + other.Direction.X, other.Start.Y + other.Direction.Y);
            PuntoDueD thisEnd = new PuntoDueD(this.Start.X + this.Direction.X, this.Start.Y + this.Direction.Y);
            // Starting the interval at Start.X and then including the end X keeps Min <= Max
            // whichever way the segment runs.
            Interval thisRange = new Interval(this.Start.X, this.Start.X);
            thisRange.IncludeValue(thisEnd.X);
            Interval otherRange = new Interval(other.Start.X, other.Start.X);
            otherRange.IncludeValue(otherEnd.X);
            Interval overlap = new Interval();
            // GetIntersection requires strict overlap, so segments that meet at only one x value
            // return false.
            if (!thisRange.GetIntersection(otherRange, overlap))
            {
                return false;
            }
            // A vertical segment has no slope, so its own end heights stand in for the values at
            // the overlap bounds.
            if (this.Direction.X == 0.0)
            {
                thisYAtMin = this.Start.Y;
                thisYAtMax = thisEnd.Y;
            }
            else
            {
                thisYAtMin = this.GetYAt(overlap.Min);
                thisYAtMax = this.GetYAt(overlap.Max);
            }
            if (other.Direction.X == 0.0)
            {
                otherYAtMin = other.Start.Y;
                otherYAtMax = otherEnd.Y;
            }
            else
            {
                otherYAtMin = other.GetYAt(overlap.Min);
                otherYAtMax = other.GetYAt(overlap.Max);
            }
            double gapAtMin = thisYAtMin - otherYAtMin;
            double gapAtMax = thisYAtMax - otherYAtMax;
            // This lies above other at both ends of the shared x interval, so the smaller of the
            // two vertical gaps is reported with the points where it occurs.
            if (gapAtMin > 0.0 && gapAtMax > 0.0)
            {
                gapAtMin = Math.Abs(gapAtMin);
                gapAtMax = Math.Abs(gapAtMax);
                // Example: this (0,5)-(10,7) over other (0,0)-(10,4) gives gaps of 5 at x 0 and 3
                // at x 10, so distance is 3 with points (10,7) and (10,4).
                if (gapAtMin > gapAtMax)
                {
                    distance = gapAtMax;
                    pointOnThis.X = overlap.Max;
                    pointOnThis.Y = thisYAtMax;
                    pointOnOther.X = overlap.Max;
                    pointOnOther.Y = otherYAtMax;
                }
                else
                {
                    distance = gapAtMin;
                    pointOnThis.X = overlap.Min;
                    pointOnThis.Y = thisYAtMin;
                    pointOnOther.X = overlap.Min;
                    pointOnOther.Y = otherYAtMin;
                }
                return true;
            }
            if (gapAtMin < 0.0 && gapAtMax < 0.0)
            {
                return false;
            }
            // The vertical gaps change sign across the interval (or one of them is 0), so the
            // segments cross or touch and the distance is 0.
            distance = 0.0;
            PointList intersections = new PointList();
            // A crossing exactly at either segment's last point fails the half-open test. The
            // points are then left as they were, though true is still returned.
            if (this.FindIntersections(other, intersections))
            {
                pointOnThis.CopyFrom(intersections[0]);
                pointOnOther.CopyFrom(intersections[0]);
            }
            return true;
        }
        /// <summary>
        /// Intersection of the two infinite lines, checked against both segments. onThis and
        /// onOther are cleared first, so they also read false for parallel lines.
        /// </summary>
        public bool IntersectLines(Linea other, List<PuntoDueD> intersections, ref bool onThis, ref bool onOther, bool always)
        {
            onThis = false;
            onOther = false;
            PuntoDueD p1 = this.Start, p2 = this.GetLastPoint();
            PuntoDueD p3 = other.Start, p4 = other.GetLastPoint();
            double t = (p4.X - p3.X) * (p1.Y - p3.Y) - (p4.Y - p3.Y) * (p1.X - p3.X);
            double u = (p2.X - p1.X) * (p1.Y - p3.Y) - (p2.Y - p1.Y) * (p1.X - p3.X);
            // Cross product of the two direction vectors; it is 0 exactly when they are parallel.
            double denominator = (p4.Y - p3.Y) * (p2.X - p1.X) - (p4.X - p3.X) * (p2.Y - p1.Y);
            if (denominator == 0.0)
            {
                return false;
            }
            t /= denominator;
            u /= denominator;
            // The intervals are half-open [0,1), so a crossing exactly at the last point of a
            // segment is not counted as on that segment.
            onThis = t >= 0.0 && t < 1.0;
            onOther = u >= 0.0 && u < 1.0;
            bool result = onThis && onOther;
            // With always set, the point on the infinite lines is added even when it falls outside
            // one segment; the return value still reports only a real crossing.
            if (always || result)
            {
                intersections.Add(new PuntoDueD(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y)));
            }
            return result;
        }
        /// <summary>
        /// Moves one end of each line onto the crossing of the infinite lines. A parameter t or u
        /// below 0.5 moves Start, otherwise the end. Example: this (0,0)-(10,0) and other
        /// (8,-5)-(8,-1) give t 0.8 and u 1.25, so both ends become (8,0), shortening this and
        /// extending other. Parallel lines return false and are left unchanged.
        /// </summary>
        public bool JoinAtIntersection(Linea other)
        {
            PuntoDueD p1 = this.Start, p2 = this.GetLastPoint();
            PuntoDueD p3 = other.Start, p4 = other.GetLastPoint();
            double t = (p4.X - p3.X) * (p1.Y - p3.Y) - (p4.Y - p3.Y) * (p1.X - p3.X);
            double u = (p2.X - p1.X) * (p1.Y - p3.Y) - (p2.Y - p1.Y) * (p1.X - p3.X);
            double denominator = (p4.Y - p3.Y) * (p2.X - p1.X) - (p4.X - p3.X) * (p2.Y - p1.Y);
            if (denominator == 0.0)
            {
                return false;
            }
            t /= denominator;
            u /= denominator;
            // The crossing is computed before either line is edited, because p1 and p3 are the
            // lines' own Start objects and SetStartPoint overwrites them in place.
            PuntoDueD intersection = new PuntoDueD(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y));
            if (t >= 0.5)
            {
                this.SetEndPoint(intersection);
            }
            else
            {
                this.SetStartPoint(intersection);
            }
            if (u >= 0.5)
            {
                other.SetEndPoint(intersection);
            }
            else
            {
                other.SetStartPoint(intersection);
            }
            return true;
        }
        /// <summary>
        /// Scales about the midpoint, not Start. Start (0,0), Direction (10,0) and factor 2 give
        /// Start (-5,0) and Direction (20,0), so the midpoint stays at 5.
        /// </summary>
        public void Scale(double factor)
        {
            this.Start.X -= (this.Direction.X * factor - this.Direction.X) / 2.0;
            this.Start.Y -= (this.Direction.Y * factor - this.Direction.Y) / 2.0;
            this.Direction.Scale(factor);
        }
        /// <summary>
        /// True when the signed area of Start, end and point is negative; a point on the line gives
        /// false.
        /// </summary>
        public bool IsClockwise(PuntoDueD point)
        {
            return Triangle.TriangleSignedArea(this.Start, this.GetLastPoint(), point) < 0.0;
        }
        /// <summary>
        /// Adds the crossing only when it lies in both half-open segment ranges; the onThis and
        /// onOther results are discarded.
        /// </summary>
        public bool FindIntersections(Linea other, List<PuntoDueD> intersections)
        {
            bool onThis = true;
            bool onOther = true;
            return this.IntersectLines(other, intersections, ref onThis, ref onOther, false);
        }
        /// <summary>
        /// Curves that are neither Linea nor Arco return false and add nothing.
        /// </summary>
        public override bool FindIntersections(BaseLineaArco curve, List<PuntoDueD> intersections)
        {
            if (curve is Linea)
            {
                return this.FindIntersections((Linea)curve, intersections);
            }
            if (!(curve is Arco))
            {
                return false;
            }
            return ((Arco)curve).FindLineIntersections(this, intersections);
        }
        public double PerpendicularDistanceTo(PuntoDueD point, PuntoDueD foot)
        {
            PuntoIncrementale toPoint = new PuntoIncrementale(this.Start, point);
            // Projects onto the infinite line, not the segment, so the foot can lie beyond either
            // end. The ratio divides the dot product by the squared length.
            double ratio = toPoint.Dot(this.Direction) / (this.Direction.X * this.Direction.X + this.Direction.Y * this.Direction.Y);
            foot.Set(this.Start.X + this.Direction.X * ratio, this.Start.Y + this.Direction.Y * ratio);
            return point.DistanceTo(foot);
        }
        /// <summary>
        /// Like GetVerticalGapAbove, but either line may be the higher one: whenever other minus
        /// this keeps one sign over the shared x range, the smaller absolute gap is reported.
        /// </summary>
        public bool GetVerticalGap(Linea other, ref double distance, PuntoDueD pointOnThis, PuntoDueD pointOnOther)
        {
            double thisYAtMin;
            double thisYAtMax;
            double otherYAtMin;
            double otherYAtMax;
            PuntoDueD otherEnd = new PuntoDueD(other.Start.X + other.Direction.X, other.Start.Y + other.Direction.Y);
            PuntoDueD thisEnd = new PuntoDueD(this.Start.X + this.Direction.X, this.Start.Y + this.Direction.Y);
            Interval thisRange = new Interval(this.Start.X, this.Start.X);
            thisRange.IncludeValue(thisEnd.X);
            Interval otherRange = new Interval(other.Start.X, other.Start.X);
            otherRange.IncludeValue(otherEnd.X);
            Interval overlap = new Interval();
            if (!thisRange.GetIntersection(otherRange, overlap))
            {
                return false;
            }
            if (this.Direction.X == 0.0)
            {
                thisYAtMin = this.Start.Y;
                thisYAtMax = thisEnd.Y;
            }
            else
            {
                thisYAtMin = this.GetYAt(overlap.Min);
                thisYAtMax = this.GetYAt(overlap.Max);
            }
            if (other.Direction.X == 0.0)
            {
                otherYAtMin = other.Start.Y;
                otherYAtMax = otherEnd.Y;
            }
            else
            {
                otherYAtMin = other.GetYAt(overlap.Min);
                otherYAtMax = other.GetYAt(overlap.Max);
            }
            double gapAtMin = otherYAtMin - thisYAtMin;
            double gapAtMax = otherYAtMax - thisYAtMax;
            // A positive product means the same sign at both ends of the interval, so the lines do
            // not cross within it.
            if (gapAtMin * gapAtMax > 0.0)
            {
                gapAtMin = Math.Abs(gapAtMin);
                gapAtMax = Math.Abs(gapAtMax);
                if (gapAtMin > gapAtMax)
                {
                    distance = gapAtMax;
                    pointOnThis.X = overlap.Max;
                    pointOnThis.Y = thisYAtMax;
                    pointOnOther.X = overlap.Max;
                    pointOnOther.Y = otherYAtMax;
                }
                else
                {
                    distance = gapAtMin;
                    pointOnThis.X = overlap.Min;
                    pointOnThis.Y = thisYAtMin;
                    pointOnOther.X = overlap.Min;
                    pointOnOther.Y = otherYAtMin;
                }
                return true;
            }
            // A zero gap at either end also lands here, because the product is then 0.
            distance = 0.0;
            PointList intersections = new PointList();
            if (this.FindIntersections(other, intersections))
            {
                pointOnThis.CopyFrom(intersections[0]);
                pointOnOther.CopyFrom(intersections[0]);
            }
            return true;
        }
        public void CopyFrom(Linea other)
        {
            this.Start.CopyFrom(other.Start);
            this.Direction.CopyFrom(other.Direction);
        }
        /// <summary>
        /// Factor 0 gives Start, 1 gives the end and 0.5 the midpoint. Values outside 0..1 are not
        /// clamped and extend along the line.
        /// </summary>
        public PuntoDueD PointAt(double factor)
        {
            PuntoIncrementale offset = new PuntoIncrementale(this.Direction);
            offset.Scale(factor);
            return new PuntoDueD(this.Start.X + offset.X, this.Start.Y + offset.Y);
        }
        public override double DistanceTo(PuntoDueD point)
        {
            PuntoDueD nearest = new PuntoDueD();
            return this.DistanceTo(point, nearest);
        }
        /// <summary>
        /// True when other's two ends fall on different sides of this line as IsClockwise judges
        /// them. An end exactly on the line counts as the non-clockwise side.
        /// </summary>
        public bool EndsOnOppositeSides(Linea other)
        {
            bool startSide = this.IsClockwise(other.Start);
            return startSide ^ this.IsClockwise(other.GetLastPoint());
        }
        /// <summary>
        /// Evaluates the infinite line at x. A vertical line has no single value and returns 0.0,
        /// so the vertical-gap methods here test Direction.X before calling. Example: Start (2,1)
        /// and Direction (4,2) give slope 0.5 and a value of 3 at x 6.
        /// </summary>
        public double GetYAt(double x)
        {
            if (this.Direction.X == 0.0)
            {
                return 0.0;
            }
            double slope = this.Direction.Y / this.Direction.X;
            return slope * x + this.Start.Y - slope * this.Start.X;
        }
        public void SetEndPoint(PuntoDueD end)
        {
            this.Direction.Set(PuntoDueD.Subtract(end, this.Start));
        }
        /// <summary>
        /// Point-to-segment distance, with the nearest point written into nearest. Example: for
        /// Start (0,0) and Direction (10,0), point (12,5) projects to 120/10 = 12, which is not
        /// below 10, so the end (10,0) is nearest at about 5.39.
        /// </summary>
        public override double DistanceTo(PuntoDueD point, PuntoDueD nearest)
        {
            PuntoIncrementale toPoint = new PuntoIncrementale(this.Start, point);
            double length = this.GetLength();
            double projection = toPoint.Dot(this.Direction);
            if (projection < 0.0)
            {
                nearest.CopyFrom(this.Start);
                return point.DistanceTo(this.Start);
            }
            projection /= length;
            if (projection < length)
            {
                double ratio = projection / length;
                PuntoDueD foot = new PuntoDueD(this.Start.X + this.Direction.X * ratio, this.Start.Y + this.Direction.Y * ratio);
                nearest.CopyFrom(foot);
                return point.DistanceTo(foot);
            }
            nearest.CopyFrom(this.GetLastPoint());
            return point.DistanceTo(this.GetLastPoint());
        }
        public double PerpendicularDistanceTo(PuntoDueD point)
        {
            PuntoDueD foot = new PuntoDueD();
            return this.PerpendicularDistanceTo(point, foot);
        }
        /// <summary>
        /// Curves other than Linea or Arco return 0.0 and leave both nearest points unchanged.
        /// </summary>
        public override double DistanceBetween(BaseLineaArco curve, PuntoDueD nearestOnThis, PuntoDueD nearestOnCurve)
        {
            if (curve is Linea)
            {
                return this.DistanceTo((Linea)curve, nearestOnThis, nearestOnCurve);
            }
            if (!(curve is Arco))
            {
                return 0.0;
            }
            return ((Arco)curve).DistanceToLine(this, nearestOnThis, nearestOnCurve);
        }
        public override void GetBounds(BoundingBox box)
        {
            box.ResetTo(this.Start);
            box.IncludePoint(this.GetLastPoint());
        }
        ~Linea()
        {
        }
        public override double GetLength()
        {
            return this.Direction.Length();
        }
        public override PuntoDueD GetFirstPoint()
        {
            return new PuntoDueD(this.Start);
        }
        /// <summary>
        /// Built fresh on each call, so editing the result never moves the line. AngleStart is
        /// carried over from Start.
        /// </summary>
        public override PuntoDueD GetLastPoint()
        {
            PuntoDueD result = new PuntoDueD(this.Start.X + this.Direction.X, this.Start.Y + this.Direction.Y);
            result.AngleStart = this.Start.AngleStart;
            return result;
        }
        /// <summary>
        /// Cuts the line at the given points, taken to lie on it, producing count + 1 new pieces in
        /// order from Start. Example: (0,0)-(10,0) cut at (7,0) and (3,0) gives (0,0)-(3,0),
        /// (3,0)-(7,0) and (7,0)-(10,0). Sorting a separate PointList leaves the caller's list
        /// order unchanged; repeated points give zero-length pieces.
        /// </summary>
        public override void Split(List<PuntoDueD> points, List<BaseLineaArco> pieces)
        {
            int count = points.Count;
            if (count == 0)
            {
                pieces.Add(new Linea(this));
                return;
            }
            PointList sorted = new PointList();
            sorted.ReplaceWith(points);
            if (count > 1)
            {
                sorted.SortByDistanceTo(this.Start);
            }
            pieces.Add(new Linea(this.Start, sorted[0]));
            for (int i = 1; i < count; i++)
            {
                pieces.Add(new Linea(sorted[i - 1], sorted[i]));
            }
            pieces.Add(new Linea(sorted[sorted.Count - 1], this.GetLastPoint()));
        }
        /// <summary>
        /// Overwrites range with the span of both endpoint projections rather than merging into it.
        /// </summary>
        public override void ProjectOnLine(Linea axis, Interval range)
        {
            double value = this.Start.ProjectOnLine(axis);
            range.Max = value;
            range.Min = value;
            range.IncludeValue(this.GetLastPoint().ProjectOnLine(axis));
        }
        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            double value = this.Start.ProjectOnAxis(axis);
            range.Max = value;
            range.Min = value;
            range.IncludeValue(this.GetLastPoint().ProjectOnAxis(axis));
        }
        public override void Reverse()
        {
            // The end must be read before Start is overwritten, because GetLastPoint derives it
            // from Start.
            this.Start.CopyFrom(this.GetLastPoint());
            this.Direction.Negate();
        }
        /// <summary>
        /// Both ends are snapped and Direction is rebuilt from them, so the end itself lands on the
        /// grid, which rounding Direction directly would not guarantee. The end is read before
        /// Start changes.
        /// </summary>
        public override void RoundToTolerance(Precision precision)
        {
            PuntoDueD end = this.GetLastPoint();
            end.RoundToTolerance(precision);
            this.Start.RoundToTolerance(precision);
            this.SetEndPoint(end);
        }
        /// <summary>
        /// The end is copied before Start moves, since it is derived from Start; Direction is then
        /// rebuilt from the two scaled points.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            PuntoDueD end = new PuntoDueD(this.GetLastPoint());
            this.Start.Scale(factor, center);
            end.Scale(factor, center);
            this.SetEndPoint(end);
        }
        public PuntoDueD GetMidPoint()
        {
            return new PuntoDueD(this.Start.X + this.Direction.X / 2.0, this.Start.Y + this.Direction.Y / 2.0);
        }
        /// <summary>
        /// A translation leaves the vector unchanged, so only Start moves.
        /// </summary>
        public override void Translate(PuntoIncrementale offset)
        {
            this.Start.Translate(offset);
        }
        public override void Mirror(Linea mirror)
        {
            PuntoDueD end = new PuntoDueD(this.GetLastPoint());
            this.Start.Mirror(mirror);
            end.Mirror(mirror);
            this.SetEndPoint(end);
        }
        public override void ReflectAbout(PuntoDueD point)
        {
            PuntoDueD end = new PuntoDueD(this.GetLastPoint());
            this.Start.ReflectAbout(point);
            end.ReflectAbout(point);
            this.SetEndPoint(end);
        }
        /// <summary>
        /// Direction rotates as a free vector with no center, while Start rotates about center;
        /// together they rotate the whole segment.
        /// </summary>
        public override void RotateClockwise(double angle, PuntoDueD center)
        {
            this.Start.RotateClockwise(angle, center);
            this.Direction.RotateClockwise(angle);
        }
    }
}
