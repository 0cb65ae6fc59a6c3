namespace OffsetPath
{
    /// <summary>
    /// Common shape contract for boxes and triangles: distance, bounding box, projection onto a
    /// line or offset, tolerance, rotation-style transform, translation and reflection.
    /// </summary>
    public abstract class Geometry2D
    {
        public abstract double MethodC(PuntoDueD point);

        /// <summary>
        /// Fills the given box with this shape's bounds; the box is overwritten, not merged.
        /// </summary>
        public abstract void CopyTo(BoundingBox box);

        public abstract void ProjectOnLine(Linea line, Interval range);

        public abstract void ProjectOnPointOffset(PuntoIncrementale offset, Interval range);

        public abstract void SetTolerance(Precision precision);

        public abstract void Transform(double angle, PuntoDueD center);

        public abstract void ApplyPointOffset(PuntoIncrementale offset);

        public abstract void ExpandAlongLine(Linea line);

        public abstract void ReflectAbout(PuntoDueD point);

        public abstract void GetStartPoint(double value, PuntoDueD origin);
    }
}
