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

        public Circle(PuntoDueD centre, double radius)
        {
            this.center = new PuntoDueD(centre);
            this.radius = radius;
        }

        /// <summary>Il centro.</summary>
        public PuntoDueD GetCenter()
        {
            return this.center;
        }

        /// <summary>Centro e raggio.</summary>
        public void Set(PuntoDueD centre, double radius)
        {
            this.center.CopyFrom(centre);
            this.radius = radius;
        }

        /// <summary>Il cerchio che ha per diametro il segmento p-q.</summary>
        public void SetFromDiameter(PuntoDueD p, PuntoDueD q)
        {
            this.Set(new PuntoDueD((p.X + q.X) / 2.0, (p.Y + q.Y) / 2.0), p.DistanceTo(q) / 2.0);
        }

        /// <summary>Il cerchio per tre punti; tre punti allineati danno il cerchio sui due più lontani.</summary>
        public void SetThroughPoints(PuntoDueD p, PuntoDueD q, PuntoDueD r)
        {
            double bx = q.X - p.X, by = q.Y - p.Y, cx = r.X - p.X, cy = r.Y - p.Y;
            double den = 2.0 * (bx * cy - by * cx);
            if (den == 0.0)
            {
                double pq = p.DistanceTo(q), pr = p.DistanceTo(r), qr = q.DistanceTo(r);
                if (pq >= pr && pq >= qr) this.SetFromDiameter(p, q);
                else if (pr >= qr) this.SetFromDiameter(p, r);
                else this.SetFromDiameter(q, r);
                return;
            }
            double b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            PuntoDueD centre = new PuntoDueD(p.X + (cy * b2 - by * c2) / den, p.Y + (bx * c2 - cx * b2) / den);
            this.Set(centre, centre.DistanceTo(p));
        }

        /// <summary>Vero quando il punto sta nel cerchio, bordo compreso entro la tolleranza.</summary>
        public bool Contains(PuntoDueD point)
        {
            return this.center.DistanceTo(point) <= this.radius + Math.Max(this.radius, 1.0) * GeometryConstants.RelativeTolerance;
        }

        /// <summary>
        /// Distanza con segno del punto dal cerchio, negativa all'interno; nearest riceve il punto
        /// del cerchio più vicino.
        /// </summary>
        public double DistanceTo(PuntoDueD point, PuntoDueD nearest)
        {
            PuntoIncrementale radial = new PuntoIncrementale(this.center, point);
            double length = radial.Length();
            if (length == 0.0)
            {
                radial = new PuntoIncrementale(1.0, 0.0);
            }
            radial.SetLength(this.radius);
            nearest.CopyFrom(this.center.Add(radial));
            return length - this.radius;
        }

        /// <summary>
        /// Distanza fra il cerchio e il segmento, negativa quando il segmento sta dentro il
        /// cerchio e nulla quando lo attraversa: onCircle riceve il punto del cerchio, onLine quello
        /// del segmento.
        /// </summary>
        public double DistanceTo(Linea line, PuntoDueD onCircle, PuntoDueD onLine)
        {
            double distance = line.DistanceTo(this.center, onLine) - this.radius;
            if (distance < 0.0)
            {
                PuntoDueD start = line.GetFirstPoint(), end = line.GetLastPoint();
                onLine.CopyFrom(this.center.DistanceTo(start) >= this.center.DistanceTo(end) ? start : end);
                distance = Math.Min(this.center.DistanceTo(onLine) - this.radius, 0.0);
                List<PuntoDueD> crossings = new List<PuntoDueD>();
                if (distance == 0.0 && this.FindLineIntersections(line, crossings))
                {
                    onLine.CopyFrom(crossings[0]);
                }
            }
            this.DistanceTo(onLine, onCircle);
            return distance;
        }

        /// <summary>Aggiunge le intersezioni con il segmento; vero quando ce n'è almeno una.</summary>
        public bool FindLineIntersections(Linea line, List<PuntoDueD> intersections)
        {
            PuntoIncrementale direction = line.Direction;
            double fx = line.Start.X - this.center.X, fy = line.Start.Y - this.center.Y;
            double a = direction.Dot(direction);
            if (a == 0.0)
            {
                return false;
            }
            double b = 2.0 * (fx * direction.X + fy * direction.Y);
            double c = fx * fx + fy * fy - this.radius * this.radius;
            double disc = b * b - 4.0 * a * c;
            double tolerance = GeometryConstants.RelativeTolerance * Math.Max(b * b, Math.Abs(4.0 * a * c));
            if (disc < -tolerance)
            {
                return false;
            }
            int found = 0;
            double root = Math.Sqrt(Math.Max(disc, 0.0));
            double[] ts = root == 0.0 ? new[] { -b / (2.0 * a) } : new[] { (-b - root) / (2.0 * a), (-b + root) / (2.0 * a) };
            foreach (double t in ts)
            {
                if (t >= -GeometryConstants.RelativeTolerance && t <= 1.0 + GeometryConstants.RelativeTolerance)
                {
                    intersections.Add(new PuntoDueD(line.Start.X + t * direction.X, line.Start.Y + t * direction.Y));
                    found++;
                }
            }
            return found > 0;
        }

        /// <summary>Aggiunge le intersezioni con l'altro cerchio; vero quando ce n'è almeno una.</summary>
        public bool FindCircleIntersections(Circle other, List<PuntoDueD> intersections)
        {
            double dx = other.center.X - this.center.X, dy = other.center.Y - this.center.Y;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            double scale = Math.Max(Math.Max(this.radius, other.radius), 1.0) * GeometryConstants.RelativeTolerance;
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
        public void GetBounds(BoundingBox box)
        {
            box.SetCorners(this.center.X - this.radius, this.center.Y + this.radius, this.center.X + this.radius, this.center.Y - this.radius);
        }
    }
}
