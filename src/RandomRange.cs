/*
 * Holds a Minimum and Maximum pair and draws uniform doubles, integers and booleans from one
 * static Random shared by all instances. Each draw reads the fields as they are at that moment, so
 * a setter call applies to the next draw.
 */
using System;

namespace OffsetPath
{
    public class RandomRange
    {
        public double Maximum;
        public double Minimum;

        public RandomRange()
        {
        }

        ~RandomRange()
        {
        }

        public RandomRange(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double NextDouble()
        {
            // Random.NextDouble gives [0, 1), so the result lies in [Minimum, Maximum); for 2 and
            // 4, a sample of 0.25 gives 2.5.
            return Minimum + (Maximum - Minimum) * random.NextDouble();
        }

        public void SetMinimum(double minimum)
        {
            Minimum = minimum;
        }

        public void SetRange(double minimum, double maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public double GetMaximum()
        {
            return Maximum;
        }

        public void SetMaximum(double maximum)
        {
            Maximum = maximum;
        }

        public double GetMinimum()
        {
            return Minimum;
        }

        /// <summary>
        /// Integer drawn uniformly from ceil(Minimum) to floor(Maximum) inclusive; for 0 and 1 the
        /// sample covers [0, 2) and is rounded down to 0 or 1.
        /// </summary>
        public int NextIntegerInRange()
        {
            RandomRange range = new RandomRange(Math.Ceiling(Minimum), Math.Floor(Maximum) + 1.0);
            double value = range.NextDouble();
            // The value can equal the top only if rounding reaches it, and then one less is
            // returned so the result stays at floor(Maximum).
            if (value == (int)range.GetMaximum())
            {
                return (int)(value - 1.0);
            }
            return (int)Math.Floor(value);
        }

        public bool NextBool()
        {
            return random.NextDouble() > 0.5;
        }

        /// <summary>
        /// The temporary range in NextIntegerInRange draws from this same generator.
        /// </summary>
        private static Random random = new Random();
    }
}
