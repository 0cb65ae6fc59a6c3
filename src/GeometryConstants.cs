using System;

namespace OffsetPath
{
    /// <summary>
    /// Costanti geometriche: angoli in radianti, conversione in gradi e tolleranza relativa.
    /// </summary>
    public static class GeometryConstants
    {
        /// <summary>Mezzo giro (180°).</summary>
        public const double HalfTurn = Math.PI;

        /// <summary>Giro completo (360°).</summary>
        public const double FullTurn = 2.0 * Math.PI;

        /// <summary>Quarto di giro (90°).</summary>
        public const double QuarterTurn = Math.PI / 2.0;

        /// <summary>60°.</summary>
        public const double SixthTurn = Math.PI / 3.0;

        /// <summary>120°, limite di Fermat.</summary>
        public const double ThirdTurn = 2.0 * Math.PI / 3.0;

        /// <summary>Da radianti a gradi.</summary>
        public const double RadiansToDegrees = 180.0 / Math.PI;

        /// <summary>Tolleranza relativa nei confronti fra numeri.</summary>
        public const double RelativeTolerance = 1e-9;
    }
}
