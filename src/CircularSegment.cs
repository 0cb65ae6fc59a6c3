/*
 * Models the region of a circle cut off by a chord, held entirely in one Arco: the chord comes
 * from the arc's GetLinea, and the IsClockwise and IsReversed flags choose the minor or the major
 * piece. Containment, distance, area and centroid combine circle formulas with a test of which
 * side of the chord a point is on. Transforms, bounds and rounding go straight to the arc.
 * Projections merge the arc's interval with the chord's, so the range spans the whole boundary.
 */
using System;

namespace OffsetPath
{
    public class CircularSegment : Geometry2D
    {
        /// <summary>
        /// Each constructor first builds a new Arco and then configures it, because every member
        /// reaches the geometry only through GetArc.
        /// </summary>
        public CircularSegment()
        {
            Arc = new Arco();
        }

        public CircularSegment(Arco arc)
        {
            Arc = new Arco();
            GetArc().CopyFrom(arc);
        }

        public CircularSegment(Linea chord, double radius, bool clockwise, bool reversed)
        {
            Arc = new Arco();
            GetArc().Set(chord, radius, clockwise, reversed);
        }

        public CircularSegment(PuntoDueD start, PuntoIncrementale direction, double radius, bool clockwise, bool reversed)
        {
            Arc = new Arco();
            GetArc().Set(start, direction, radius, clockwise, reversed);
        }

        public CircularSegment(PuntoDueD start, PuntoDueD end, double radius, bool clockwise, bool reversed)
        {
            Arc = new Arco();
            GetArc().SetFromPoints(start, end, radius, clockwise, reversed);
        }

        /// <summary>
        /// Only the reversed flag is flipped, so by the side test in Contains the target covers the
        /// points within the radius on the other side of the same chord.
        /// </summary>
        public void CopyComplementTo(CircularSegment target)
        {
            target.Set(GetArc().GetLinea(), GetArc().Radius, GetArc().IsClockwise, !GetArc().IsReversed);
        }

        public bool Contains(PuntoDueD point)
        {
            PuntoDueD center = new PuntoDueD(GetCenter());
            if (point.DistanceTo(center) > GetArc().Radius)
            {
                return false;
            }
            // A point within the radius belongs to the region when its side of the chord matches
            // the reversed flag: the clockwise side when reversed, the other side when not.
            if (GetArc().GetLinea().IsClockwise(point))
            {
                return GetArc().IsReversed;
            }
            return !GetArc().IsReversed;
        }

        public void Set(Linea chord, double radius, bool clockwise, bool reversed)
        {
            GetArc().Set(chord, radius, clockwise, reversed);
        }

        public void Set(PuntoDueD start, PuntoIncrementale direction, double radius, bool clockwise, bool reversed)
        {
            GetArc().Set(start, direction, radius, clockwise, reversed);
        }

        public void SetFromPoints(PuntoDueD start, PuntoDueD end, double radius, bool clockwise, bool reversed)
        {
            GetArc().SetFromPoints(start, end, radius, clockwise, reversed);
        }

        public bool IsCircular()
        {
            return GetArc().RadiusFitsChord();
        }

        /// <summary>
        /// This is the perimeter of the region, the chord length plus the arc length.
        /// </summary>
        public double GetLength()
        {
            return GetArc().GetLinea().Direction.Length() + GetArc().GetLength();
        }

        public override double DistanceTo(PuntoDueD point)
        {
            if (Contains(point))
            {
                return 0.0;
            }
            // Outside the region, the nearest boundary point lies on either the arc or the chord,
            // so the smaller of the two distances is the distance to the region.
            double arcDistance = GetArc().DistanceTo(point);
            double lineDistance = GetArc().GetLinea().DistanceTo(point);
            return Math.Min(arcDistance, lineDistance);
        }

        public PuntoDueD GetLineStart()
        {
            return GetArc().GetLinea().GetFirstPoint();
        }

        public PuntoDueD GetCenter()
        {
            return GetArc().GetCenter();
        }

        /// <summary>
        /// Minor segment area is r^2 (t - sin t) / 2; for r = 1 and t = pi/2 that is about 0.285.
        /// The other branch subtracts it from the full circle area, GeometryConstants.HalfTurn times r^2.
        /// </summary>
        public double GetSegmentArea()
        {
            double chordAngle = GetArc().GetChordAngle();
            double radius = GetArc().Radius;
            // The minor formula applies when exactly one of the two flags is set;
            // GetSegmentCentroid uses the same rule, treating equal flags as the major segment.
            if (GetArc().IsClockwise ^ GetArc().IsReversed)
            {
                return radius * radius * (chordAngle - Math.Sin(chordAngle)) / 2.0;
            }
            return radius * radius * (GeometryConstants.HalfTurn - (chordAngle - Math.Sin(chordAngle)) / 2.0);
        }

        public override void GetBounds(BoundingBox bounds)
        {
            GetArc().GetBounds(bounds);
        }

        ~CircularSegment()
        {
        }

        public Arco GetArc()
        {
            return Arc;
        }

        public PuntoDueD GetLineEnd()
        {
            return GetArc().GetLinea().GetLastPoint();
        }

        public override void ProjectOnLine(Linea line, Interval range)
        {
            // The arc's interval alone can miss the chord ends of a major segment, so the chord's
            // interval is merged in.
            GetArc().ProjectOnLine(line, range);
            Interval lineRange = new Interval();
            GetArc().GetLinea().ProjectOnLine(line, lineRange);
            range.ExpandTo(lineRange);
        }

        /// <summary>
        /// Centroid of the segment region. The minor segment centroid lies on the chord's normal
        /// through the center; a major segment is found as circle minus minor segment.
        /// </summary>
        public PuntoDueD GetSegmentCentroid()
        {
            double chordAngle = GetArc().GetChordAngle();
            bool majorSegment = GetArc().IsReversed == GetArc().IsClockwise;
            double radius = GetArc().Radius;
            double radiusSquared = radius * radius;
            double circleArea = radiusSquared * GeometryConstants.HalfTurn;
            double segmentArea = radiusSquared * ((chordAngle - Math.Sin(chordAngle)) / 2.0);
            // For r = 1 and a quarter-turn chord angle, the chord is about 1.414 and the minor
            // area about 0.285, so the distance below is 2.828 / 3.425, about 0.826.
            double chordLength = GetArc().GetLinea().GetLength();
            // The minor segment centroid lies chord cubed over twelve times its area from the
            // center.
            double distance = chordLength * chordLength * chordLength / (12.0 * segmentArea);
            PuntoDueD center = new PuntoDueD(GetArc().GetCenter());
            Linea axis = new Linea(center, GetArc().GetLinea().Direction);
            // The chord turned away from the side GetCenter puts the center on, toward the minor
            // segment; this holds for a half circle too, whose center is the chord middle.
            if (GetArc().IsClockwise)
            {
                axis.Direction.RotateCounterClockwise();
            }
            else
            {
                axis.Direction.RotateClockwise();
            }
            axis.Direction.SetLength(distance);
            // The major segment is the circle minus the minor segment, so its centroid is the
            // circle center weighted by the circle area, less the minor centroid weighted by the
            // minor area, divided by the remaining area.
            if (majorSegment)
            {
                PuntoDueD minorCentroid = new PuntoDueD(axis.GetLastPoint());
                center.Scale(circleArea);
                minorCentroid.Scale(segmentArea);
                PuntoDueD result = PuntoDueD.Subtract(center, minorCentroid);
                result.Scale(1.0 / (circleArea - segmentArea));
                return result;
            }
            return axis.GetLastPoint();
        }

        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            GetArc().ProjectOnAxis(axis, range);
            Interval lineRange = new Interval();
            GetArc().GetLinea().ProjectOnAxis(axis, lineRange);
            range.ExpandTo(lineRange);
        }

        public double GetArcLength()
        {
            return GetArc().GetLength();
        }

        public override void RoundToTolerance(Precision precision)
        {
            GetArc().RoundToTolerance(precision);
        }

        /// <summary>
        /// Zero unless IsCircular (the arc's RadiusFitsChord) holds.
        /// </summary>
        public double GetChordAngle()
        {
            if (!IsCircular())
            {
                return 0.0;
            }
            return GetArc().GetChordAngle();
        }

        /// <summary>
        /// Like the other transforms, scaling is handed to the arc alone, since the arc is the only
        /// geometry this class stores.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            GetArc().Scale(factor, center);
        }

        public Linea GetLineCopy()
        {
            return new Linea(GetArc().GetLinea());
        }

        public override void Translate(PuntoIncrementale offset)
        {
            GetArc().Translate(offset);
        }

        /// <summary>
        /// The sign follows only the reversed flag: reversed segments count as positive, the rest
        /// as negative.
        /// </summary>
        public double GetSignedArea()
        {
            if (GetArc().IsReversed)
            {
                return GetSegmentArea();
            }
            return -GetSegmentArea();
        }

        public override void Mirror(Linea line)
        {
            GetArc().Mirror(line);
        }

        public override void ReflectAbout(PuntoDueD point)
        {
            GetArc().ReflectAbout(point);
        }

        public override void RotateClockwise(double angle, PuntoDueD center)
        {
            GetArc().RotateClockwise(angle, center);
        }

        protected Arco Arc;
    }
}
