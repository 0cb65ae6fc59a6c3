using System;
using System.Collections.Generic;
using System.Linq;


using System.Windows.Forms;



namespace OffsetPath
{
    public class Arco : BaseLineaArco
    {
        protected Linea line;
        public bool IsReversed;
        public bool IsClockwise;
        public double Radius;

        public Arco()
        {
            this.line = new Linea();
        }

        public Arco(Arco classQ0)
        {
            // The line must exist before MethodA copies into it.
            this.line = new Linea();
            this.MethodA(classQ0);
        }

        public Arco(Linea classA0, double double_0, bool bool_0, bool bool_1)
        {
            this.line = new Linea();
            this.GetLinea().CopyFrom(classA0);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }

        public Arco(PuntoDueD punto0, PuntoIncrementale classAtPuntoIncrementale0, double double_0, bool bool_0, bool bool_1)
        {
            this.line = new Linea();
            this.GetLinea().MethodA(punto0, classAtPuntoIncrementale0);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }

        public Arco(PuntoDueD punto0, PuntoDueD punto1, double double_0, bool bool_0, bool bool_1)
        {
            this.line = new Linea();
            this.GetLinea().MethodA(punto0, punto1);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }

        public override BaseLineaArco MethodA()
        {
            return new Arco(this);
        }

        public void MethodA(Arco classQ0)
        {
            this.GetLinea().CopyFrom(classQ0.GetLinea());
            this.Radius = classQ0.Radius;
            this.IsClockwise = classQ0.IsClockwise;
            this.IsReversed = classQ0.IsReversed;
        }
        public PuntoDueD MethodA(double double_0)
        {
            PuntoDueD punto = new PuntoDueD(GetCenter());
            Linea classA = new Linea(punto, GetLinea().Start);
            Linea classA2 = new Linea(punto, GetLinea().GetLastPoint());
            double num;
            if (!this.IsReversed)
            {
                // Parameter 0 gives the start and 1 the end. A reversed arc sweeps the reflex
                // angle, so its share is taken from that angle instead.
                num = classA.Direction.AngleTo(classA2.Direction) * double_0;
                classA.Direction.MethodB(num);
                return classA.GetLastPoint();
            }
            double num2 = classA.Direction.ReflexAngleTo(classA2.Direction) * double_0;
            classA.Direction.Rotate(num2);
            return classA.GetLastPoint();
        }

        public bool MethodA(Linea classA0, List<PuntoDueD> A_1)
        {
            // The copy is lengthened from the start-to-centre distance plus the radius, doubled,
            // so it can reach past the far side of the circle before the hits are filtered.
            double double_ = classA0.Start.MethodC(this.GetCenter());
            Linea classA = new Linea(classA0);
            classA.Direction.MethodA((double)((double_ + this.Radius) * 2.0));
            return this.MethodB(classA, A_1);
        }

        public void MethodA(Linea classA0, PuntoDueD A_1)
        {
            this.GetLinea().CopyFrom(classA0);
            PuntoDueD punto = new PuntoDueD(this.GetLinea().GetLastPoint());
            Circle classG = new Circle();
            classG.MethodB(this.GetLinea().Start, punto, A_1);
            this.Radius = this.GetLinea().Start.MethodC(classG.d());
            this.IsReversed = this.GetLinea().MethodB(A_1);
            this.IsClockwise = this.GetLinea().MethodB(classG.d());
        }

        public bool MethodA(Arco A_0, List<PuntoDueD> A_1)
        {
            Circle classG = new Circle(this.GetCenter(), this.Radius);
            Circle classG2 = new Circle(A_0.GetCenter(), A_0.Radius);
            List<PuntoDueD> list = new List<PuntoDueD>();
            if (!classG.MethodA(classG2, list))
            {
                return false;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Circle hits on the wrong side of either chord for its IsReversed flag fall
                // outside that arc, and hits equal to any endpoint are dropped so joints between
                // segments do not count as crossings. The loop runs backwards so RemoveAt leaves
                // unvisited indices unchanged.
                if (GetLinea().MethodB(list[i]) ^ IsReversed || A_0.GetLinea().MethodB(list[i]) ^ A_0.IsReversed || list[i].MethodB(GetLinea().Start) || list[i].MethodB(GetLinea().GetLastPoint()) || list[i].MethodB(A_0.GetFirstPoint()) || list[i].MethodB(A_0.GetLastPoint()))
                {
                    list.RemoveAt(i);
                }
            }
            if (list.Count == 0)
            {
                return false;
            }
            // Kept hits go to the front of the caller's list. A_1 is only touched when at least
            // one hit survives.
            A_1.InsertRange(0, list);
            return true;
        }
        public double MethodA(Linea classA0, PuntoDueD A_1, PuntoDueD A_2)
        {
            double num = new Circle(this.GetCenter(), this.Radius).MethodA(classA0, A_1, A_2);
            double num2 = 0.0;
            // If the nearest circle point lies on the arc, the circle distance stands.
            // Otherwise both arc endpoints are tried against the segment, and when num is negative
            // the segment's ends are measured back to the arc as well.
            if (!(this.GetLinea().MethodB(A_1) ^ this.IsReversed))
            {
                return Math.Abs(num);
            }
            A_1.CopyFrom(this.GetLinea().Start);
            num2 = classA0.MethodD(A_1, A_2);
            PuntoDueD punto = new PuntoDueD(this.GetLinea().GetLastPoint());
            PuntoDueD punto2 = new PuntoDueD();
            double num3 = classA0.MethodD(punto, punto2);
            if (num3 < num2)
            {
                num2 = num3;
                A_1.CopyFrom(punto);
                A_2.CopyFrom(punto2);
            }
            if (num < 0.0)
            {
                double num4 = this.MethodD(classA0.Start, punto);
                if (num4 < num2)
                {
                    num2 = num4;
                    A_1.CopyFrom(punto);
                    A_2.CopyFrom(classA0.Start);
                }
                double num5 = this.MethodD(classA0.GetLastPoint(), punto);
                if (num5 < num2)
                {
                    num2 = num5;
                    A_1.CopyFrom(punto);
                    A_2.CopyFrom(classA0.GetLastPoint());
                }
            }
            return num2;
        }

        public double MethodA(Arco A_0, PuntoDueD A_1, PuntoDueD A_2)
        {
            List<PuntoDueD> list = new List<PuntoDueD>();
            List<PuntoDueD> list2 = new List<PuntoDueD>();
            PuntoDueD punto = new PuntoDueD(this.GetCenter());
            PuntoDueD punto2 = new PuntoDueD(A_0.GetCenter());
            Circle classG = new Circle(punto, this.Radius);
            Circle classG2 = new Circle(punto2, A_0.Radius);
            if (classG.MethodA(classG2, list))
            {
                // Any circle crossing that lies on both arcs means the distance is 0, and both
                // output points are set to that crossing.
                for (int i = 0; i < list.Count; i++)
                {
                    if (this.GetLinea().MethodB(list[i]) == this.IsReversed && A_0.GetLinea().MethodB(list[i]) == A_0.IsReversed)
                    {
                        A_1.CopyFrom(list[i]);
                        A_2.CopyFrom(list[i]);
                        return 0.0;
                    }
                }
                // The list is cleared because it is reused for the hits on the centre-to-centre
                // line.
                list.Clear();
            }
            Linea classA;
            classA = new Linea
            {
				Start = new PuntoDueD(punto),
				Direction = new PuntoIncrementale(punto, punto2)
			};
			// The line through both centres is stretched to ten times the larger radius, so it
			// crosses both full circles. The nearest pair of hits on it is the closest pair
			// between the arcs when both lie on that line.
			classA.MethodB((double)(Math.Max(this.Radius, A_0.Radius) * 10.0));
            // This starts at double.MaxValue, so the first candidate always wins.
            double num = 1.7976931348623157E+308;
            double num2 = 0.0;
            int j;
            int num3;
            if (this.MethodB(classA, list) && A_0.MethodB(classA, list2))
            {
                for (j = 0; j < list.Count; j++)
                {
                    for (num3 = 0; num3 < list2.Count; num3++)
                    {
                        num2 = list[j].MethodC(list2[num3]);
                        if (num2 < num)
                        {
                            A_1.CopyFrom(list[j]);
                            A_2.CopyFrom(list2[num3]);
                            num = num2;
                        }
                    }
                }
            }
            // Each endpoint is also checked against the other arc, for when the nearest points sit
            // at arc ends rather than on the centre line.
            PuntoDueD punto3 = new PuntoDueD();
            num2 = this.MethodD(A_0.GetFirstPoint(), punto3);
            if (num2 < num)
            {
                A_1.CopyFrom(punto3);
                A_2.CopyFrom(A_0.GetFirstPoint());
                num = num2;
            }
            num2 = this.MethodD(A_0.GetLastPoint(), punto3);
            if (num2 < num)
            {
                A_1.CopyFrom(punto3);
                A_2.CopyFrom(A_0.GetLastPoint());
                num = num2;
            }
            PuntoDueD punto4 = new PuntoDueD();
            num2 = A_0.MethodD(this.GetFirstPoint(), punto4);
            if (num2 < num)
            {
                A_1.CopyFrom(this.GetFirstPoint());
                A_2.CopyFrom(punto4);
                num = num2;
            }
            num2 = A_0.MethodD(this.GetLastPoint(), punto4);
            if (num2 < num)
            {
                A_1.CopyFrom(this.GetLastPoint());
                A_2.CopyFrom(punto4);
                num = num2;
            }
            return num;
        }


        public void MethodA(Linea classA0, double double_0, bool bool_0, bool bool_1)
        {
            this.GetLinea().CopyFrom(classA0);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }
        public void MethodA(PuntoDueD punto0, PuntoIncrementale classAtPuntoIncrementale0, double double_0, bool bool_0, bool bool_1)
        {
            this.GetLinea().MethodA(punto0, classAtPuntoIncrementale0);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }

        public void MethodA(PuntoDueD punto0, PuntoDueD punto1, double double_0, bool bool_0, bool bool_1)
        {
            this.GetLinea().MethodA(punto0, punto1);
            this.Radius = double_0;
            this.IsClockwise = bool_0;
            this.IsReversed = bool_1;
        }
        public PuntoDueD MethodB()
        {
            PuntoDueD punto = new PuntoDueD(this.GetCenter());
            PuntoDueD punto2 = new PuntoDueD(this.GetLinea().GetMidPoint());
            Linea classA = new Linea(punto, punto2);
            // The centre coincides with the chord midpoint (a half circle), so there is no
            // centre-to-midpoint direction. The chord is turned about its midpoint instead.
            if (classA.Direction.X == 0.0 && classA.Direction.Y == 0.0)
            {
                classA.CopyFrom(this.GetLinea());
                classA.MethodA(punto2);
                if (this.IsReversed)
                {
                    classA.Direction.MethodB();
                }
                else
                {
                    classA.Direction.RotateCounterClockwise();
                }
            }
            else
            {
                classA.MethodA(this.Radius);
                // Otherwise the point is one radius from the centre toward the midpoint, flipped
                // to the far side when the flags are equal.
                if (this.IsReversed == this.IsClockwise)
                {
                    classA.Direction.Negate();
                }
            }
            return classA.GetLastPoint();
        }

        public bool MethodB(Linea classA0, List<PuntoDueD> A_1)
        {
            List<PuntoDueD> list = new List<PuntoDueD>();
            Circle classG = new Circle(this.GetCenter(), this.Radius);
            if (!classG.MethodB(classA0, list))
            {
                return false;
            }
            for (int i = list.Count - 1; i >= 0; i--)
            {
                // Same filter as the arc-arc case: the arc's side of the chord and its own
                // endpoints.
                if (GetLinea().MethodB(list[i]) ^ IsReversed || list[i].MethodB(GetLinea().Start) || list[i].MethodB(GetLinea().GetLastPoint()))
                {
                    list.RemoveAt(i);
                }
            }
            if (list.Count == 0)
            {
                return false;
            }
            A_1.InsertRange(0, list);
            return true;
        }

        public override bool MethodB(BaseLineaArco A_0, List<PuntoDueD> A_1)
        {
            if (A_0 is Linea)
            {
                return this.MethodB(A_0 as Linea, A_1);
            }
            return A_0 is Arco && this.MethodA(A_0 as Arco, A_1);
        }

        public double MethodC()
        {
            if (!this.MethodD())
            {
                return 0.0;
            }
            // Central angle from the chord: chord 6 and radius 5 give 2*asin(0.6), about 1.287
            // rad. It returns 0 when the chord exceeds the diameter, which keeps Asin in range.
            return 2.0 * Math.Asin(GetLinea().Direction.Length() / 2.0 / this.Radius);
        }
        public override double MethodC(PuntoDueD A_0)
        {
            PuntoDueD punto = new PuntoDueD();
            return MethodD(A_0, punto);
        }

        public bool MethodD()
        {
            return GetLinea().Direction.Length() <= 2.0 * this.Radius;
        }
        public override double MethodD(PuntoDueD A_0, PuntoDueD A_1)
        {
            PuntoDueD punto = new PuntoDueD(GetCenter());
            Circle classG = new Circle(punto, this.Radius);
            PuntoDueD punto2 = new PuntoDueD();
            double num = classG.MethodB(A_0, punto2);
            // A foot of the perpendicular on the wrong side of the chord is not on the arc, so the
            // nearer arc endpoint is the answer instead.
            if (this.IsReversed ^ GetLinea().MethodB(punto2))
            {
                double num2 = A_0.MethodC(GetLinea().Start);
                double num3 = A_0.MethodC(GetLinea().GetLastPoint());
                if (num2 < num3)
                {
                    A_1.CopyFrom(GetLinea().Start);
                    return num2;
                }
                A_1.CopyFrom(GetLinea().GetLastPoint());
                return num3;
            }
            A_1.CopyFrom(punto2);
            return Math.Abs(num);
        }
        public PuntoDueD GetCenter()
        {
            // A chord longer than the diameter has no centre; the zero point built with the false
            // flag is returned instead, so callers get no usable centre.
            if (!this.MethodD())
            {
                return new PuntoDueD(0.0, 0.0, false);
            }
            PuntoDueD punto = new PuntoDueD(GetLinea().GetMidPoint());
            // This is half the chord. With chord 6 and radius 5, the half chord is 3 and the
            // centre lies 4 from the midpoint along the chord normal.
            double num = punto.MethodC(GetLinea().Start);
            double d = Math.Sqrt(this.Radius * this.Radius - num * num);
            PuntoIncrementale classAtPuntoIncrementale;
            classAtPuntoIncrementale = new PuntoIncrementale(GetLinea().Direction);
            // The clockwise flag picks which side of the chord the centre is on.
            if (this.IsClockwise)
            {
                classAtPuntoIncrementale.MethodB();
            }
            else
            {
                classAtPuntoIncrementale.RotateCounterClockwise();
            }
            classAtPuntoIncrementale.MethodA(d);
            return punto.MethodB(classAtPuntoIncrementale);
        }

        public override double DistanceBetween(BaseLineaArco A_0, PuntoDueD A_1, PuntoDueD A_2)
        {
            if (A_0 is Linea)
            {
                return this.MethodA(A_0 as Linea, A_1, A_2);
            }
            if (A_0 is Arco)
            {
                return this.MethodA(A_0 as Arco, A_1, A_2);
            }
            return 0.0;
        }
        public Linea GetLinea()
        {
            return this.line;
        }

        public override void CopyTo(BoundingBox A_0)
        {
            if (this.MethodD())
            {
                PuntoDueD punto = new PuntoDueD(this.GetCenter());
                PuntoDueD punto2 = new PuntoDueD(this.GetLinea().GetLastPoint());
                GetLinea().CopyTo(A_0);
                if ((GetLinea().Start.X - punto.X) * (punto2.X - punto.X) < 0.0)
                {
                    if (GetLinea().GetMidPoint().Y > punto.Y)
                    {
                        if (this.IsClockwise ^ this.IsReversed)
                        {
                            A_0.SetEndY((double)(punto.Y + this.Radius));
                        }
                        else
                        {
                            A_0.SetStartY((double)(punto.Y - this.Radius));
                        }
                    }
                    else if (this.IsClockwise ^ this.IsReversed)
                    {
                        A_0.SetStartY((double)(punto.Y - this.Radius));
                    }
                    else
                    {
                        A_0.SetEndY((double)(punto.Y + this.Radius));
                    }
                }
                else if (!(this.IsClockwise ^ this.IsReversed))
                {
                    A_0.SetStartY((double)(punto.Y - this.Radius));
                    A_0.SetEndY((double)(punto.Y + this.Radius));
                }
                // Same test for X, using the horizontal through the centre.
                if ((GetLinea().Start.Y - punto.Y) * (punto2.Y - punto.Y) < 0.0)
                {
                    if (GetLinea().GetMidPoint().X > punto.X)
                    {
                        if (this.IsClockwise ^ this.IsReversed)
                        {
                            A_0.MethodA((double)(punto.X + this.Radius));
                            return;
                        }
                        A_0.SetEndX((double)(punto.X - this.Radius));
                        return;
                    }
                    else
                    {
                        if (this.IsClockwise ^ this.IsReversed)
                        {
                            A_0.SetEndX((double)(punto.X - this.Radius));
                            return;
                        }
                        A_0.MethodA((double)(punto.X + this.Radius));
                        return;
                    }
                }
                else if (!(this.IsClockwise ^ this.IsReversed))
                {
                    A_0.SetEndX((double)(punto.X - this.Radius));
                    A_0.MethodA((double)(punto.X + this.Radius));
                }
            }
        }

        ~Arco()
        {
        }

        public override double GetLength()
        {
            // When the flags differ, the arc spans the angle from MethodC; otherwise it spans
            // GeometryConstants.ad minus that angle.
            if (this.IsClockwise ^ this.IsReversed)
            {
                return this.Radius * MethodC();
            }
            return this.Radius * (GeometryConstants.ad - MethodC());
        }

        public override PuntoDueD GetFirstPoint()
        {
            return new PuntoDueD(GetLinea().Start);
        }

        public override PuntoDueD GetLastPoint()
        {
            return new PuntoDueD(GetLinea().GetLastPoint());
        }
        public override void Split(List<PuntoDueD> A_0, List<BaseLineaArco> A_1)
        {
            int count = A_0.Count;
            // With no split points, a single copy is added, so A_1 always gains pieces: n points
            // give n+1 arcs.
            if (count == 0)
            {
                A_1.Add(new Arco(this));
                return;
            }
            PointList classAq = new PointList();
            classAq.ReplaceWith(A_0);
            // Points are ordered along the arc from a line running from the chord midpoint to the
            // start. Reversed arcs need the side-based order because their arc wraps the long way.
            if (count > 1)
            {
                Linea classA;
                classA = new Linea(GetLinea().GetMidPoint(), GetLinea().Start);
                if (IsReversed)
                {
                    classAq.SortByLineSide(classA);
                }
                else
                {
                    classAq.SortByLineDistance(classA);
                }
            }
            PuntoDueD punto = new PuntoDueD(GetCenter());
            Linea classA2;
            classA2 = new Linea(GetLinea().Start, classAq[0]);
            // Each piece keeps the radius and the IsReversed flag. Its clockwise flag is taken
            // from which side of its own sub-chord the original centre lies on, so every piece
            // bends around the same centre.
            A_1.Add(new Arco(classA2, Radius, classA2.MethodB(punto), IsReversed));
			for (int i = 1; i < count; i++)
			{
				// classA2 is reused between pieces; each earlier piece is built from it before it
				// is overwritten.
				classA2.MethodA(classAq[i - 1], classAq[i]);
				A_1.Add(new Arco(classA2, Radius, classA2.MethodB(punto), IsReversed));
			}
			classA2.MethodA(classAq[classAq.Count - 1], GetLinea().GetLastPoint());
			A_1.Add(new Arco(classA2, Radius, classA2.MethodB(punto), IsReversed));
        }

        public override void ProjectOnLine(Linea classA0, Interval A_1)
        {
            Arco classQ = new Arco(this);
            Linea classA = new Linea(classA0);
            // The segment is rotated by its own angle and the arc copy by the opposite angle about
            // the segment start, so the segment lies along X and the arc's Y range gives its
            // extent across the segment.
            double double_ = classA.Direction.GetAngle();
            classA.Direction.Rotate(double_);
            classQ.GetStartPoint(-double_, classA.Start);
            BoundingBox classAb = new BoundingBox();
            classQ.CopyTo(classAb);
            A_1.Max = classAb.GetEndY() - classA.Start.Y;
            A_1.Min = A_1.Max;
            A_1.MethodB((double)(classAb.GetStartY() - classA.Start.Y));
        }

        public override void ProjectOnPointOffset(PuntoIncrementale A_0, Interval A_1)
        {
            Arco classQ = new Arco(this);
            PuntoIncrementale classAtPuntoIncrementale = new PuntoIncrementale(A_0);
            // Same as the segment overload, but the copy is turned about the origin and only the
            // direction is used.
            double num = classAtPuntoIncrementale.GetAngle();
            classAtPuntoIncrementale.Rotate(num);
            classQ.GetStartPoint(-num, new PuntoDueD(0.0, 0.0, false));
            BoundingBox classAb = new BoundingBox();
            classQ.CopyTo(classAb);
            A_1.Max = classAb.GetEndY() - classAtPuntoIncrementale.Y;
            A_1.Min = A_1.Max;
            A_1.MethodB((double)(classAb.GetStartY() - classAtPuntoIncrementale.Y));
        }

        public override void Reverse()
        {
            // Reversing the chord swaps the sides, so both flags toggle together to keep the same
            // centre and the same set of points.
            GetLinea().Reverse();
            this.IsReversed = !this.IsReversed;
            this.IsClockwise = !this.IsClockwise;
        }

        public override void SetTolerance(Precision A_0)
        {
            GetLinea().SetTolerance(A_0);
            double num = GetLinea().Direction.Length();
            if (num > 2.0 * this.Radius)
            {
                // This makes the radius slightly more than half the chord, so MethodD stays true
                // and the Sqrt in GetCenter never sees a negative value. A chord of 10 gives a
                // radius of about 5.0000000000025.
                this.Radius = num / 1.999999999999;
            }
        }

        public override void Transform(double double_0, PuntoDueD punto0)
        {
            GetLinea().Transform(double_0, punto0);
            // Only the radius scales here; the chord is handled by the line.
            this.Radius *= double_0;
        }

        public override void ApplyPointOffset(PuntoIncrementale A_0)
        {
            GetLinea().ApplyPointOffset(A_0);
        }

        public override void ExpandAlongLine(Linea classA0)
        {
            // Mirroring swaps handedness, so both flags toggle with the chord.
            GetLinea().ExpandAlongLine(classA0);
            IsReversed = !IsReversed;
            IsClockwise = !IsClockwise;
        }

        public override void ReflectAbout(PuntoDueD A_0)
        {
            GetLinea().ReflectAbout(A_0);
        }
        
        public override void GetStartPoint(double A_0, PuntoDueD A_1)
        {
            GetLinea().GetStartPoint(A_0, A_1);
        }

    }
}
