using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Profilo senza fori, costruito da punti o generato (ellisse inscritta in un riquadro).
    /// </summary>
    public class Profile : OffsetProfilo2D
    {
        public Profile()
        {
        }

        public Profile(OffsetProfilo2D source) : base(source)
        {
        }

        /// <summary>La spezzata per i punti; se non è aperta e ha più di due punti, chiusa con il lato dall'ultimo al primo.</summary>
        public Profile(List<PuntoDueD> points, bool open)
        {
            this.SetPolyline(points, !open);
        }

        private void SetPolyline(List<PuntoDueD> points, bool closed)
        {
            SegmentChain segments = new SegmentChain();
            for (int i = 0; i + 1 < points.Count; i++)
            {
                segments.Add(new Linea(points[i], points[i + 1]));
            }
            if (closed && points.Count > 2)
            {
                segments.Add(new Linea(points[points.Count - 1], points[0]));
            }
            this.SetListaLineaArco(segments);
        }

        /// <summary>
        /// L'ellisse inscritta nel riquadro, in senso antiorario, fatta di minimum segmenti per
        /// quarto; falso quando non si può fare (numero sotto 1, minimum sopra maximum, riquadro vuoto).
        /// </summary>
        public bool SetEllipse(BoundingBox box, int minimum, int maximum)
        {
            double radiusX = Math.Abs(box.Width()) / 2.0;
            double radiusY = Math.Abs(box.Height()) / 2.0;
            if (minimum < 1 || minimum > maximum || radiusX == 0.0 || radiusY == 0.0)
            {
                return false;
            }
            PuntoDueD centre = box.GetCenter();
            List<PuntoDueD> points = new List<PuntoDueD>();
            int count = 4 * minimum;
            for (int i = 0; i < count; i++)
            {
                double angle = GeometryConstants.FullTurn * i / count;
                points.Add(new PuntoDueD(centre.X + radiusX * Math.Cos(angle), centre.Y + radiusY * Math.Sin(angle)));
            }
            this.SetPolyline(points, true);
            return true;
        }

        /// <summary>Vero quando il segmento i è un arco.</summary>
        public bool IsArc(int i)
        {
            return this.GetListaLineaArco()[i] is Arco;
        }
    }
}
