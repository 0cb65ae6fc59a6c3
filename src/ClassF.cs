namespace OffsetPath
{
    /// <summary>
    /// Classe ClassF : connessione dello scheletro, appartenente a un gruppo.
    /// </summary>
    public class ClassF
    {
        /// <summary>
        /// Gruppo della connessione.
        /// </summary>
        private ClassZ group;

        /// <summary>
        /// Imposta il gruppo della connessione.
        /// </summary>
        /// <param name="owner">Gruppo.</param>
        public void MethodA(ClassZ owner)
        {
            this.group = owner;
        }
    }
}
