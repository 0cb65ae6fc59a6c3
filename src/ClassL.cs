namespace OffsetPath
{
    /// <summary>
    /// Classe ClassL : aggancio di un osso a un segmento di scheletro.
    /// </summary>
    public class ClassL
    {
        /// <summary>
        /// Segmento di scheletro.
        /// </summary>
        private SkeletroBaseLineaClasseI segment;

        /// <summary>
        /// Osso agganciato.
        /// </summary>
        private ClassAa_OssaSkeletro bone;

        /// <summary>
        /// Aggancia l'osso <paramref name="bone" /> al segmento <paramref name="segment" />.
        /// </summary>
        /// <param name="segment">Segmento.</param>
        /// <param name="bone">Osso.</param>
        public ClassL(SkeletroBaseLineaClasseI segment, ClassAa_OssaSkeletro bone)
        {
            this.segment = segment;
            this.bone = bone;
        }

        /// <summary>
        /// Restituisce il segmento.
        /// </summary>
        /// <returns>Segmento.</returns>
        public SkeletroBaseLineaClasseI MethodA()
        {
            return this.segment;
        }

        /// <summary>
        /// Restituisce l'osso.
        /// </summary>
        /// <returns>Osso.</returns>
        public ClassAa_OssaSkeletro MethodE()
        {
            return this.bone;
        }
    }
}
