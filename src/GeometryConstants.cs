using System;

namespace OffsetPath
{
    /// <summary>
    /// Costanti geometriche: angoli in radianti, conversione in gradi e tolleranza relativa.
    /// </summary>
    public static class GeometryConstants
    {
        /// <summary>Mezzo giro (180°).</summary>
        public const double s = Math.PI;

        /// <summary>Giro completo (360°).</summary>
        public const double ad = 2.0 * Math.PI;

        /// <summary>Quarto di giro (90°).</summary>
        public const double k = Math.PI / 2.0;

        /// <summary>60°.</summary>
        public const double ac = Math.PI / 3.0;

        /// <summary>120°, limite di Fermat.</summary>
        public const double ae = 2.0 * Math.PI / 3.0;

        /// <summary>Da radianti a gradi.</summary>
        public const double toDegree = 180.0 / Math.PI;

        /// <summary>Tolleranza relativa nei confronti fra numeri.</summary>
        public const double e = 1e-9;
    }
}
