namespace OffsetPath
{
    /// <summary>
    /// Forma risultato delle operazioni booleane di PathProfile.
    /// </summary>
    public class ResultShape : PolygonalShape
    {
        public ResultShape(PolygonalShape shape) : base(shape)
        {
        }
    }
}
