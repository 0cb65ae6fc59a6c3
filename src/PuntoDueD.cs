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
        public PuntoDueD(PuntoIncrementale A_0)
        {
            X = A_0.X;
            Y = A_0.Y;
        }

        public PuntoDueD(PuntoDueD A_0)
        {
            X = A_0.X;
            Y = A_0.Y;
            AngleStart = A_0.AngleStart;
        }

        public PuntoDueD(float x0, float y, bool angleStart = false)
        {
            X = x0;
            Y = y;
            // The float inputs are widened and rounded to 11 decimal places; these values replace
            // the ones assigned just above.
            X = Math.Round((double)x0, 11);
            Y = Math.Round((double)y, 11);
            AngleStart = angleStart;
        }

        public PuntoDueD(double x0, double y, bool angleStart = false)
        {
            X = x0;
            Y = y;
            AngleStart = angleStart;
        }

        public void MethodA(Linea classA0)
        {
            // Moves this point onto the infinite line through Start along Direction. t is
            // MethodB(Direction) over |Direction|², and the point becomes Start + t·Direction.
            // With Start (0,0), Direction (2,0) and point (1,3): t = 2/4 = 0.5, giving (1,0). A
            // zero-length Direction gives 0/0, so both coordinates become NaN.
            PuntoIncrementale vectw2 = null;

            PuntoIncrementale vector = new PuntoIncrementale(classA0.Start, this);
            
            double num = vector.MethodB(classA0.Direction) / (classA0.Direction.X * classA0.Direction.X + classA0.Direction.Y * classA0.Direction.Y);
            PuntoIncrementale vector2 = new PuntoIncrementale(classA0.Direction)
            {
                X = classA0.Direction.X * num,
                Y = classA0.Direction.Y * num
            };
            vectw2 = vector2;
            MethodA((classA0.Start.X + vectw2.X), (classA0.Start.Y + vectw2.Y));
        }

        public double MethodA(PuntoIncrementale A_0)
        {
            // Treats this point as a vector from the origin and divides MethodB(A_0) by A_0's
            // length; a zero-length A_0 divides by zero.
            PuntoIncrementale vector = new PuntoIncrementale(X, Y);
            double item = vector.MethodB(A_0);
            return (item / A_0.Length());
        }

        public void MethodA(double A_0)
        {
            X *= A_0;
            Y *= A_0;
        }

        public PuntoDueD MethodA(PuntoDueD A_0)
        {
            // Midpoint; the result's AngleStart is false.
            return new PuntoDueD((X + A_0.X) / 2.0, (Y + A_0.Y) / 2.0);
        }

        public void MethodA(double A_0, double A_1)
        {
            X = A_0;
            Y = A_1;
        }

        public static PuntoDueD MethodA(PuntoDueD A_0, PuntoDueD A_1)
        {
            return new PuntoDueD(A_0.X - A_1.X, A_0.Y - A_1.Y);
        }

        /// <summary>
        /// Clamped projection onto the segment Start..Start+Direction. Before the start it returns
        /// false with A_2 false. Past the end it returns false with A_2 true. Otherwise A_1 gets
        /// the foot point and A_2 is left as it was.
        /// </summary>
        public bool MethodA(Linea classA0, PuntoDueD A_1, ref bool A_2)
        {
            PuntoIncrementale vector = new PuntoIncrementale(X - classA0.Start.X, Y - classA0.Start.Y);
            double item = vector.MethodB(classA0.Direction);
            
            if (item < 0.0)
            {
                A_2 = false;
                return false;
            }

            double num2 = classA0.Direction.Length();
            // item becomes a length along the segment and is compared with the segment's length. A
            // point projecting exactly onto the end still counts as on the segment.
            item /= num2;
            
            if (item > num2)
            {
                A_2 = true;
                return false;
            }

            // Fraction of Direction. With Start (0,0), Direction (4,0) and point (1,2): item 4/4 =
            // 1, fraction 0.25, so A_1 = (1,0).
            double num = item / num2;
            PuntoIncrementale vector2 = new PuntoIncrementale(classA0.Direction);
            vector2.Scale(num);
            A_1.MethodA((classA0.Start.X + vector2.X), (classA0.Start.Y + vector2.Y));
            return true;
        }

        public void MethodB()
        {
            X = -X;
        }

        public double MethodB(Linea classA0)
        {
            PuntoIncrementale vector = new PuntoIncrementale(classA0.Start, this);
            double item = vector.MethodB(classA0.Direction);

            return (item / classA0.Direction.Length());
        }

        public PuntoDueD MethodB(PuntoIncrementale A_0)
        {
            return new PuntoDueD((X + A_0.X), (Y + A_0.Y));
        }

        public void MethodB(double A_0)
        {
            X /= A_0;
            Y /= A_0;
        }

        public bool MethodB(PuntoDueD A_0)
        {
            bool flag;

            // Each coordinate is compared by difference relative to this point's value, so
            // a.MethodB(b) and b.MethodB(a) can differ. A zero coordinate here needs an exact zero
            // in A_0. For X = 2 and A_0.X = 2.02 the relative difference is 0.01.
            if (X == 0.0)
            {
                flag = A_0.X == 0;
            }
            else
            {
                flag = (Math.Abs(((A_0.X - X) / X)) < GeometryConstants.e);
            }

            if (!flag)
            {
                return false;
            }

            if (Y == 0.0)
            {
                return A_0.Y == 0.0;
            }

            return (Math.Abs(((A_0.Y - Y) / Y)) < GeometryConstants.e);
        }

        public static PuntoDueD MethodB(PuntoDueD A_0, PuntoDueD A_1)
        {
            return new PuntoDueD(A_0.X + A_1.X, A_0.Y + A_1.Y);
        }

        public void NegateY()
        {
            Y = -Y;
        }

        public override double MethodC(PuntoDueD A_0)
        {
            double num = X - A_0.X;
            double num2 = Y - A_0.Y;
            return Math.Sqrt((num * num) + (num2 * num2));
        }

        public PuntoIncrementale VectorTo(PuntoDueD A_0)
        {
            return new PuntoIncrementale(A_0.X - X, A_0.Y - Y);
        }

        public void CopyFrom(PuntoDueD A_0)
        {
            X = A_0.X;
            Y = A_0.Y;
            AngleStart = A_0.AngleStart;
        }

        public override void CopyTo(BoundingBox A_0)
        {
            A_0.MethodB(this);
        }

        ~PuntoDueD() { }

        public override void ProjectOnLine(Linea classA0, Interval A_1)
        {
            // A point projects to a single value, so Min equals Max.
            A_1.Max = MethodB(classA0);
            A_1.Min = A_1.Max;
        }

        public override void ProjectOnPointOffset(PuntoIncrementale A_0, Interval A_1)
        {
            A_1.Max = MethodA(A_0);
            A_1.Min = A_1.Max;
        }

        /// <summary>
        /// Snaps each coordinate to the nearest multiple of A_0.MethodB(), rounding halves away
        /// from zero. With a step of 0.5, X = -1.3 gives floor(2.6 + 0.5) = 3, so X = -1.5; X =
        /// 0.25 gives 0.5.
        /// </summary>
        public override void SetTolerance(Precision A_0)
        {
            double num = Math.Abs((X / A_0.MethodB()));
            num += 0.5;
            num = Math.Floor(num);
            if (X < 0.0)
            {
                X = -num * A_0.MethodB();
            }
            else
            {
                X = num * A_0.MethodB();
            }

            double num2 = Math.Abs((Y / A_0.MethodB()));
            num2 += 0.5;
            num2 = Math.Floor(num2);

            if (Y < 0.0)
            {
                Y = -num2 * A_0.MethodB();
                return;
            }
            
            Y = num2 * A_0.MethodB();
        }

        /// <summary>
        /// Scales this point's offset from A_1 by A_0 around A_1. A_0 = 1 leaves the point in place
        /// and 0 moves it onto A_1.
        /// </summary>
        public override void Transform(double A_0, PuntoDueD A_1)
        {
            PuntoIncrementale vector = new PuntoIncrementale(A_1, this);
            vector.Scale(A_0);
            X = A_1.X + vector.X;
            Y = A_1.Y + vector.Y;
        }

        public override void ApplyPointOffset(PuntoIncrementale A_0)
        {
            X += A_0.X;
            Y += A_0.Y;
        }

        public override void ExpandAlongLine(Linea classA0)
        {
            // Finds the foot of the perpendicular on the line, then reflects through it, which
            // mirrors the point across the line. Across the x-axis, (1,2) becomes (1,-2).
            PuntoIncrementale vector = new PuntoIncrementale(classA0.Start, this);

            double num = classA0.Direction.Length();
            double item = vector.MethodB(classA0.Direction) / num;

            double num3 = item / num;
            PuntoIncrementale vector2 = new PuntoIncrementale(classA0.Direction);

            vector2.Scale(num3);
            PuntoDueD pdueD = new PuntoDueD(classA0.Start.MethodB(vector2));
            ReflectAbout(pdueD);
        }

        public override void ReflectAbout(PuntoDueD A_0)
        {
            // Point reflection through A_0, giving 2·A_0 − this; AngleStart is taken from the new
            // point built from A_0.
            PuntoIncrementale vector = new PuntoIncrementale(this, A_0);
            CopyFrom(A_0.MethodB(vector));
        }

        public override void GetStartPoint(double A_0, PuntoDueD A_1)
        {
            PuntoIncrementale vector = new PuntoIncrementale(A_1, this);

            vector.MethodB(A_0);
            X = (A_1.X + vector.X);
            Y = (A_1.Y + vector.Y);
        }
    }
}
