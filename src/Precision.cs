using System;

namespace OffsetPath
{
    /// <summary>
    /// Tolerance and mode settings. Instances take the class-wide default mode at construction;
    /// later changes to the default do not reach existing instances.
    /// </summary>
    public class Precision
    {
        public enum Strategy
        {
            Level0, Level1, Level2, Level3, Level4
        }

        private int counter;

        private static Precision.Strategy defaultMode;

        public Precision.Strategy Mode = Precision.GetDefaultMode();

        private double tolerance = 0.0001;

        public Precision()
        {
        }

        public static Precision.Strategy GetDefaultMode()
        {
            return Precision.defaultMode;
        }

        public static void SetDefaultMode(Precision.Strategy mode)
        {
            Precision.defaultMode = mode;
        }

        /// <summary>
        /// Zero is ignored so the tolerance never becomes 0; negative values are stored as their
        /// magnitude.
        /// </summary>
        public void SetTolerance(double value)
        {
            if (value != 0.0)
            {
                this.tolerance = Math.Abs(value);
            }
        }

        /// <summary>
        /// Derives a tolerance from the box magnitude (MaxCorner) times
        /// GeometryConstants.RelativeTolerance times 1000, falling back to 1000 when that product is
        /// 0, as for a box at the origin. With rounding, it returns the smallest power of ten not
        /// below that value, starting from 0.0001.
        /// </summary>
        public static double ComputeTolerance(BoundingBox box, bool roundToPowerOfTen)
        {
            PuntoDueD maxCorner = box.MaxCorner();
            // Max of the signed coordinates, then Abs, so a box lying fully at negative
            // coordinates uses the less negative one.
            double value = Math.Abs(Math.Max(maxCorner.X, maxCorner.Y)) * GeometryConstants.RelativeTolerance;
            value *= 1000.0;
            if (value == 0.0)
            {
                value = 1000.0;
            }
            double result;
            if (roundToPowerOfTen)
            {
                double power = 0.0001;
                while (power >= value)
                {
                    power /= 10.0;
                }
                while (power < value)
                {
                    power *= 10.0;
                }
                result = power;
            }
            else
            {
                result = value;
            }
            return result;
        }

        public double GetTolerance()
        {
            return this.tolerance;
        }

        public void SetToleranceFromBox(BoundingBox box, bool roundToPowerOfTen)
        {
            this.SetTolerance(Precision.ComputeTolerance(box, roundToPowerOfTen));
        }

        /// <summary>
        /// Counter reset, increment and read: ResetCounter, IncrementCounter and GetCounter.
        /// </summary>
        public void ResetCounter()
        {
            this.counter = 0;
        }

        public void IncrementCounter()
        {
            this.counter++;
        }

        public int GetCounter()
        {
            return this.counter;
        }
    }
}
