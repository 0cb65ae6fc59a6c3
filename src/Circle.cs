using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Cerchio: centro e raggio. Intersezioni e distanze per gli archi, cerchio minimo per PointList.
    /// </summary>
    public class Circle
    {
        private PuntoDueD center;
        private double radius;

        public Circle()
        {
            this.center = new PuntoDueD();
        }

        public Circle(PuntoDueD centre, double r)
        {
            this.center = new PuntoDueD(centre);
            this.radius = r;
        }

        /// <summary>Il centro.</summary>
        public PuntoDueD d()
        {
            return this.center;
        }

        /// <summary>Centro e raggio.</summary>
        public void MethodB(PuntoDueD centre, double r)
        {
            this.center.CopyFrom(centre);
            this.radius = r;
        }

        /// <summary>Il cerchio che ha per diametro il segmento p-q.</summary>
        public void MethodA(PuntoDueD p, PuntoDueD q)
        {
            this.MethodB(new PuntoDueD((p.X + q.X) / 2.0, (p.Y + q.Y) / 2.0), p.MethodC(q) / 2.0);
        }

        /// <summary>Il cerchio per tre punti; tre punti allineati danno il cerchio sui due più lontani.</summary>
        public void MethodB(PuntoDueD p, PuntoDueD q, PuntoDueD r)
        {
            double bx = q.X - p.X, by = q.Y - p.Y, cx = r.X - p.X, cy = r.Y - p.Y;
            double den = 2.0 * (bx * cy - by * cx);
            if (den == 0.0)
            {
                double pq = p.MethodC(q), pr = p.MethodC(r), qr = q.MethodC(r);
                if (pq >= pr && pq >= qr) this.MethodA(p, q);
                else if (pr >= qr) this.MethodA(p, r);
                else this.MethodA(q, r);
                return;
            }
            double b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            PuntoDueD centre = new PuntoDueD(p.X + (cy * b2 - by * c2) / den, p.Y + (bx * c2 - cx * b2) / den);
            this.MethodB(centre, centre.MethodC(p));
        }

        /// <summary>Vero quando il punto sta nel cerchio, bordo compreso entro la tolleranza.</summary>
        public bool MethodA(PuntoDueD p)
        {
            return this.center.MethodC(p) <= this.radius + Math.Max(this.radius, 1.0) * GeometryConstants.e;
        }

        /// <summary>
        /// Distanza con segno del punto dal cerchio, negativa all'interno; nearest riceve il punto
        /// del cerchio più vicino.
        /// </summary>
        public double MethodB(PuntoDueD p, PuntoDueD nearest)
        {
            PuntoIncrementale v = new PuntoIncrementale(this.center, p);
            double length = v.Length();
            if (length == 0.0)
            {
                v = new PuntoIncrementale(1.0, 0.0);
            }
            v.MethodA(this.radius);
            nearest.CopyFrom(this.center.MethodB(v));
            return length - this.radius;
        }

        /// <summary>
        /// Distanza fra il cerchio e il segmento, negativa quando il segmento sta dentro il
        /// cerchio e nulla quando lo attraversa: onCircle riceve il punto del cerchio, onLine quello
        /// del segmento.
        /// </summary>
        public double MethodA(Linea line, PuntoDueD onCircle, PuntoDueD onLine)
        {
            double distance = line.MethodD(this.center, onLine) - this.radius;
            if (distance < 0.0)
            {
                PuntoDueD start = line.GetFirstPoint(), end = line.GetLastPoint();
                onLine.CopyFrom(this.center.MethodC(start) >= this.center.MethodC(end) ? start : end);
                distance = Math.Min(this.center.MethodC(onLine) - this.radius, 0.0);
                List<PuntoDueD> crossings = new List<PuntoDueD>();
                if (distance == 0.0 && this.MethodB(line, crossings))
                {
                    onLine.CopyFrom(crossings[0]);
                }
            }
            this.MethodB(onLine, onCircle);
            return distance;
        }

        /// <summary>Aggiunge le intersezioni con il segmento; vero quando ce n'è almeno una.</summary>
        public bool MethodB(Linea line, List<PuntoDueD> intersections)
        {
            PuntoIncrementale d = line.Direction;
            double fx = line.Start.X - this.center.X, fy = line.Start.Y - this.center.Y;
            double a = d.MethodB(d);
            if (a == 0.0)
            {
                return false;
            }
            double b = 2.0 * (fx * d.X + fy * d.Y);
            double c = fx * fx + fy * fy - this.radius * this.radius;
            double disc = b * b - 4.0 * a * c;
            double tolerance = GeometryConstants.e * Math.Max(b * b, Math.Abs(4.0 * a * c));
            if (disc < -tolerance)
            {
                return false;
            }
            int found = 0;
            double root = Math.Sqrt(Math.Max(disc, 0.0));
            double[] ts = root == 0.0 ? new[] { -b / (2.0 * a) } : new[] { (-b - root) / (2.0 * a), (-b + root) / (2.0 * a) };
            foreach (double t in ts)
            {
                if (t >= -GeometryConstants.e && t <= 1.0 + GeometryConstants.e)
                {
                    intersections.Add(new PuntoDueD(line.Start.X + t * d.X, line.Start.Y + t * d.Y));
                    found++;
                }
            }
            return found > 0;
        }

        /// <summary>Aggiunge le intersezioni con l'altro cerchio; vero quando ce n'è almeno una.</summary>
        public bool MethodA(Circle other, List<PuntoDueD> intersections)
        {
            double dx = other.center.X - this.center.X, dy = other.center.Y - this.center.Y;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            double scale = Math.Max(Math.Max(this.radius, other.radius), 1.0) * GeometryConstants.e;
            if (distance == 0.0 || distance > this.radius + other.radius + scale || distance < Math.Abs(this.radius - other.radius) - scale)
            {
                return false;
            }
            double a = (this.radius * this.radius - other.radius * other.radius + distance * distance) / (2.0 * distance);
            double h = Math.Sqrt(Math.Max(this.radius * this.radius - a * a, 0.0));
            double mx = this.center.X + a * dx / distance, my = this.center.Y + a * dy / distance;
            intersections.Add(new PuntoDueD(mx + h * dy / distance, my - h * dx / distance));
            if (h > scale)
            {
                intersections.Add(new PuntoDueD(mx - h * dy / distance, my + h * dx / distance));
            }
            return true;
        }

        /// <summary>Il riquadro del cerchio.</summary>
        public void CopyTo(BoundingBox box)
        {
            box.MethodA(this.center.X - this.radius, this.center.Y + this.radius, this.center.X + this.radius, this.center.Y - this.radius);
        }
    }
}
