using System;

namespace OffsetPath
{
    public class PuntoDueD : Geometry2D
    {
        public double X;
        public double Y;
        public bool AngleStart;

        public PuntoDueD() { }

        /// <summary>
        /// Only X and Y are copied; AngleStart stays false.
        /// </summary>
        public PuntoDueD(PuntoIncrementale vector)
        {
            X = vector.X;
            Y = vector.Y;
        }

        public PuntoDueD(PuntoDueD other)
        {
            X = other.X;
            Y = other.Y;
            AngleStart = other.AngleStart;
        }

        public PuntoDueD(float x, float y, bool angleStart = false)
        {
            // The float inputs are widened and rounded to 11 decimal places.
            X = Math.Round(x, 11);
            Y = Math.Round(y, 11);
            AngleStart = angleStart;
        }

        public PuntoDueD(double x, double y, bool angleStart = false)
        {
            X = x;
            Y = y;
            AngleStart = angleStart;
        }

        public void MoveOntoLine(Linea line)
        {
            // Moves this point onto the infinite line through Start along Direction. fraction is
            // toPoint.Dot(Direction) over |Direction|², and the point becomes
            // Start + fraction·Direction. With Start (0,0), Direction (2,0) and point (1,3):
            // fraction = 2/4 = 0.5, giving (1,0). A zero-length Direction gives 0/0, so both
            // coordinates become NaN.
            PuntoIncrementale toPoint = new PuntoIncrementale(line.Start, this);
            
            double fraction = toPoint.Dot(line.Direction) / (line.Direction.X * line.Direction.X + line.Direction.Y * line.Direction.Y);
            PuntoIncrementale along = new PuntoIncrementale(line.Direction.X * fraction, line.Direction.Y * fraction);
            Set(line.Start.X + along.X, line.Start.Y + along.Y);
        }

        public double ProjectOnAxis(PuntoIncrementale axis)
        {
            // Treats this point as a vector from the origin and divides its dot product with axis by
            // axis's length; a zero-length axis divides by zero.
            PuntoIncrementale position = new PuntoIncrementale(X, Y);
            double dot = position.Dot(axis);
            return dot / axis.Length();
        }

        public void Scale(double factor)
        {
            X *= factor;
            Y *= factor;
        }

        public PuntoDueD Midpoint(PuntoDueD other)
        {
            // Midpoint; the result's AngleStart is false.
            return new PuntoDueD((X + other.X) / 2.0, (Y + other.Y) / 2.0);
        }

        public void Set(double x, double y)
        {
            X = x;
            Y = y;
        }

        public static PuntoDueD Subtract(PuntoDueD first, PuntoDueD second)
        {
            return new PuntoDueD(first.X - second.X, first.Y - second.Y);
        }

        /// <summary>
        /// Clamped projection onto the segment Start..Start+Direction. Before the start it returns
        /// false with pastEnd false. Past the end it returns false with pastEnd true. Otherwise it
        /// returns true, foot gets the foot point and pastEnd is left as it was.
        /// </summary>
        public bool TryProjectOnSegment(Linea segment, PuntoDueD foot, ref bool pastEnd)
        {
            PuntoIncrementale toPoint = new PuntoIncrementale(X - segment.Start.X, Y - segment.Start.Y);
            double along = toPoint.Dot(segment.Direction);
            
            if (along < 0.0)
            {
                pastEnd = false;
                return false;
            }

            double length = segment.Direction.Length();
            // along becomes a length along the segment and is compared with the segment's length. A
            // point projecting exactly onto the end still counts as on the segment.
            along /= length;
            
            if (along > length)
            {
                pastEnd = true;
                return false;
            }

            // Fraction of Direction. With Start (0,0), Direction (4,0) and point (1,2): along 4/4 =
            // 1, fraction 0.25, so foot = (1,0).
            double fraction = along / length;
            PuntoIncrementale offset = new PuntoIncrementale(segment.Direction);
            offset.Scale(fraction);
            foot.Set(segment.Start.X + offset.X, segment.Start.Y + offset.Y);
            return true;
        }

        public void NegateX()
        {
            X = -X;
        }

        public double ProjectOnLine(Linea line)
        {
            PuntoIncrementale toPoint = new PuntoIncrementale(line.Start, this);
            double dot = toPoint.Dot(line.Direction);

            return dot / line.Direction.Length();
        }

        public PuntoDueD Add(PuntoIncrementale vector)
        {
            return new PuntoDueD(X + vector.X, Y + vector.Y);
        }

        public void Divide(double divisor)
        {
            X /= divisor;
            Y /= divisor;
        }

        public bool AlmostEquals(PuntoDueD other)
        {
            bool sameX;

            // Each coordinate is compared by difference relative to this point's value, so
            // a.AlmostEquals(b) and b.AlmostEquals(a) can differ. A zero coordinate here needs an
            // exact zero in other. For X = 2 and other.X = 2.02 the relative difference is 0.01.
            if (X == 0.0)
            {
                sameX = other.X == 0.0;
            }
            else
            {
                sameX = Math.Abs((other.X - X) / X) < GeometryConstants.RelativeTolerance;
            }

            if (!sameX)
            {
                return false;
            }

            if (Y == 0.0)
            {
                return other.Y == 0.0;
            }

            return Math.Abs((other.Y - Y) / Y) < GeometryConstants.RelativeTolerance;
        }

        public static PuntoDueD Add(PuntoDueD first, PuntoDueD second)
        {
            return new PuntoDueD(first.X + second.X, first.Y + second.Y);
        }

        public void NegateY()
        {
            Y = -Y;
        }

        public override double DistanceTo(PuntoDueD other)
        {
            double dx = X - other.X;
            double dy = Y - other.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        public PuntoIncrementale VectorTo(PuntoDueD other)
        {
            return new PuntoIncrementale(other.X - X, other.Y - Y);
        }

        public void CopyFrom(PuntoDueD other)
        {
            X = other.X;
            Y = other.Y;
            AngleStart = other.AngleStart;
        }

        public override void GetBounds(BoundingBox box)
        {
            box.ResetTo(this);
        }

        ~PuntoDueD() { }

        public override void ProjectOnLine(Linea line, Interval range)
        {
            // A point projects to a single value, so Min equals Max.
            range.Max = ProjectOnLine(line);
            range.Min = range.Max;
        }

        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            range.Max = ProjectOnAxis(axis);
            range.Min = range.Max;
        }

        /// <summary>
        /// Snaps each coordinate to the nearest multiple of precision.GetTolerance(), rounding halves
        /// away from zero. With a step of 0.5, X = -1.3 gives floor(2.6 + 0.5) = 3, so X = -1.5; X =
        /// 0.25 gives 0.5.
        /// </summary>
        public override void RoundToTolerance(Precision precision)
        {
            double stepsX = Math.Abs(X / precision.GetTolerance());
            stepsX += 0.5;
            stepsX = Math.Floor(stepsX);
            if (X < 0.0)
            {
                X = -stepsX * precision.GetTolerance();
            }
            else
            {
                X = stepsX * precision.GetTolerance();
            }

            double stepsY = Math.Abs(Y / precision.GetTolerance());
            stepsY += 0.5;
            stepsY = Math.Floor(stepsY);

            if (Y < 0.0)
            {
                Y = -stepsY * precision.GetTolerance();
                return;
            }
            
            Y = stepsY * precision.GetTolerance();
        }

        /// <summary>
        /// Scales this point's offset from <paramref name="center" /> by <paramref name="factor" />.
        /// A factor of 1 leaves the point in place and 0 moves it onto the centre.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            PuntoIncrementale fromCenter = new PuntoIncrementale(center, this);
            fromCenter.Scale(factor);
            X = center.X + fromCenter.X;
            Y = center.Y + fromCenter.Y;
        }

        public override void Translate(PuntoIncrementale offset)
        {
            X += offset.X;
            Y += offset.Y;
        }

        public override void Mirror(Linea line)
        {
            // Finds the foot of the perpendicular on the line, then reflects through it, which
            // mirrors the point across the line. Across the x-axis, (1,2) becomes (1,-2).
            PuntoIncrementale toPoint = new PuntoIncrementale(line.Start, this);

            double length = line.Direction.Length();
            double along = toPoint.Dot(line.Direction) / length;

            double fraction = along / length;
            PuntoIncrementale offset = new PuntoIncrementale(line.Direction);

            offset.Scale(fraction);
            PuntoDueD foot = line.Start.Add(offset);
            ReflectAbout(foot);
        }

        public override void ReflectAbout(PuntoDueD center)
        {
            // Point reflection through center, giving 2·center − this; AngleStart becomes false, as
            // CopyFrom takes it from the new point that Add builds.
            PuntoIncrementale toCenter = new PuntoIncrementale(this, center);
            CopyFrom(center.Add(toCenter));
        }

        public override void RotateClockwise(double angle, PuntoDueD center)
        {
            PuntoIncrementale fromCenter = new PuntoIncrementale(center, this);

            fromCenter.RotateClockwise(angle);
            X = center.X + fromCenter.X;
            Y = center.Y + fromCenter.Y;
        }
    }
}
