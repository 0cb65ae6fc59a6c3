namespace OffsetPath
{
    /// <summary>
    /// Common shape contract for boxes and triangles: distance, bounding box, projection onto a
    /// line or offset, tolerance, rotation-style transform, translation and reflection.
    /// </summary>
    public abstract class ClassAk
    {
        public abstract double MethodC(PuntoDueD point);

        /// <summary>
        /// Fills the given box with this shape's bounds; the box is overwritten, not merged.
        /// </summary>
        public abstract void CopyTo(ClassAb box);

        public abstract void ProjectOnLine(ForseLineaClassA line, ClassAj range);

        public abstract void ProjectOnPointOffset(ClassAtPuntoIncrementale offset, ClassAj range);

        public abstract void SetTolerance(ClassAg precision);

        public abstract void Transform(double angle, PuntoDueD center);

        public abstract void ApplyPointOffset(ClassAtPuntoIncrementale offset);

        public abstract void ExpandAlongLine(ForseLineaClassA line);

        public abstract void ReflectAbout(PuntoDueD point);

        public abstract void GetStartPoint(double value, PuntoDueD origin);
    }
}
