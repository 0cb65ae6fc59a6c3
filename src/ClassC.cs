namespace OffsetPath
{
    /// <summary>
    /// Profilo con fori: il contorno esterno e i fori.
    /// </summary>
    public class ClassC : PolygonalShape
    {
        public ClassC(PolygonalShape shape) : base(shape)
        {
        }

        public ClassC(OffsetProfilo2D profile) : base(profile)
        {
        }

        /// <summary>Il foro di indice i, come profilo senza fori.</summary>
        public ClassN b(int i)
        {
            return new ClassN(this.GetHolesProfileAt(i));
        }
    }
}
