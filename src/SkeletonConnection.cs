namespace OffsetPath
{
    /// <summary>
    /// Connessione dello scheletro, appartenente a un gruppo.
    /// </summary>
    public class SkeletonConnection
    {
        /// <summary>
        /// Gruppo della connessione (scritto da SetGroup, mai letto).
        /// </summary>
        private SkeletonGroup group;

        /// <summary>
        /// Imposta il gruppo della connessione.
        /// </summary>
        /// <param name="owner">Gruppo.</param>
        public void SetGroup(SkeletonGroup owner)
        {
            this.group = owner;
        }
    }
}
