namespace OffsetPath
{
    /// <summary>
    /// Base of the 2D shapes (points, lines, arcs, circular segments, profiles, boxes and
    /// triangles): distance to a point, bounds, projection onto a line or an axis, rounding to a
    /// tolerance grid, scaling about a point, translation, mirroring across a line, point
    /// reflection and clockwise rotation about a point.
    /// </summary>
    public abstract class Geometry2D
    {
        public abstract double DistanceTo(PuntoDueD point);

        /// <summary>
        /// Fills the given box with this shape's bounds; the box is overwritten, not merged.
        /// </summary>
        public abstract void GetBounds(BoundingBox box);

        public abstract void ProjectOnLine(Linea line, Interval range);

        public abstract void ProjectOnAxis(PuntoIncrementale axis, Interval range);

        public abstract void RoundToTolerance(Precision precision);

        public abstract void Scale(double factor, PuntoDueD center);

        public abstract void Translate(PuntoIncrementale offset);

        public abstract void Mirror(Linea line);

        public abstract void ReflectAbout(PuntoDueD point);

        public abstract void RotateClockwise(double angle, PuntoDueD center);
    }
}
