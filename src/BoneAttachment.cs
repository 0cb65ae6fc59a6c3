namespace OffsetPath
{
    /// <summary>
    /// Aggancio di un osso a un segmento di scheletro.
    /// </summary>
    public class BoneAttachment
    {
        /// <summary>
        /// Segmento di scheletro.
        /// </summary>
        private SkeletonLine segment;

        /// <summary>
        /// Osso agganciato.
        /// </summary>
        private SkeletonBone bone;

        /// <summary>
        /// Aggancia l'osso <paramref name="bone" /> al segmento <paramref name="segment" />.
        /// </summary>
        /// <param name="segment">Segmento.</param>
        /// <param name="bone">Osso.</param>
        public BoneAttachment(SkeletonLine segment, SkeletonBone bone)
        {
            this.segment = segment;
            this.bone = bone;
        }

        /// <summary>
        /// Restituisce il segmento.
        /// </summary>
        /// <returns>Segmento.</returns>
        public SkeletonLine GetSegment()
        {
            return this.segment;
        }

        /// <summary>
        /// Restituisce l'osso.
        /// </summary>
        /// <returns>Osso.</returns>
        public SkeletonBone GetBone()
        {
            return this.bone;
        }
    }
}
