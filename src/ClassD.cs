namespace OffsetPath
{
    /// <summary>
    /// Forma risultato delle operazioni booleane di ClassAl.
    /// </summary>
    public class ClassD : PolygonalShape
    {
        public ClassD(PolygonalShape shape) : base(shape)
        {
        }
    }
}
