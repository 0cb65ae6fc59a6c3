using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Common base of the profile segments, line (Linea) and arc (Arco).
    /// </summary>
    public abstract class BaseLineaArco : Geometry2D
    {
        /// <summary>A copy of this segment.</summary>
        public abstract BaseLineaArco Copy();

        /// <summary>Adds the crossings with the given segment; true when there is any.</summary>
        public abstract bool FindIntersections(BaseLineaArco curve, List<PuntoDueD> intersections);

        /// <summary>Distance of the point from this segment; nearest receives the nearest point.</summary>
        public abstract double DistanceTo(PuntoDueD point, PuntoDueD nearest);

        /// <summary>Least distance between this segment and the given one, with the two nearest points.</summary>
        public abstract double DistanceBetween(BaseLineaArco curve, PuntoDueD nearestOnThis, PuntoDueD nearestOnCurve);

        public abstract double GetLength();

        public abstract PuntoDueD GetFirstPoint();

        public abstract PuntoDueD GetLastPoint();

        /// <summary>Splits this segment at the given points, adding the pieces in order.</summary>
        public abstract void Split(List<PuntoDueD> points, List<BaseLineaArco> pieces);

        public abstract void Reverse();
    }
}
