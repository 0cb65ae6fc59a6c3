namespace OffsetPath
{
    /// <summary>
    /// Stand-in: the program's exception texts are hidden behind numeric keys on purpose. This
    /// class decodes nothing; it hands back the key itself as the text.
    /// </summary>
    public static class StringLookup
    {
        public static string bj(int key)
        {
            return key.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
