namespace OffsetPath
{
    /// <summary>
    /// Profilo con fori: il contorno esterno e i fori.
    /// </summary>
    public class ProfileWithHoles : PolygonalShape
    {
        public ProfileWithHoles(PolygonalShape shape) : base(shape)
        {
        }

        public ProfileWithHoles(OffsetProfilo2D profile) : base(profile)
        {
        }

        /// <summary>Il foro di indice i, come profilo senza fori.</summary>
        public Profile GetHoleAsProfile(int i)
        {
            return new Profile(this.GetHolesProfileAt(i));
        }
    }
}
