namespace OffsetPath
{
    /// <summary>
    /// Common shape contract for boxes and triangles: distance, bounding box, projection onto a
    /// line or offset, tolerance, rotation-style transform, translation and reflection.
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
