/*
 * Holds a closed range of doubles from Min to Max. It can test whether a value or another range
 * lies inside, test overlap with another range, intersect two ranges, and widen a range to take in
 * a value or another range. Geometry2D's projection methods take an Interval as their range
 * argument. The fields are public and are never checked, so callers must keep Min at or below Max.
 */
using System;

namespace OffsetPath
{
    public class Interval
    {
        public double Max;

        public double Min;

        /// <summary>
        /// Starts as [0, 0], so widening from here always keeps 0 inside: including 5 gives [0, 5].
        /// </summary>
        public Interval()
        {
            this.Min = 0.0;
            this.Max = 0.0;
        }

        public Interval(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }

        public double GetLength()
        {
            // No check is made: if Min exceeds Max, the length comes out negative.
            return this.Max - this.Min;
        }

        public bool Contains(Interval other)
        {
            return this.Contains(other.Min) && this.Contains(other.Max);
        }

        public bool Contains(double value)
        {
            return this.Min <= value && value <= this.Max;
        }

        /// <summary>
        /// Strict: [0, 1] and [1, 2] return false, and in that case intersection is left untouched.
        /// </summary>
        public bool GetIntersection(Interval other, Interval intersection)
        {
            bool result;
            if (other.Min < this.Max && other.Max > this.Min)
            {
                intersection.Min = Math.Max(other.Min, this.Min);
                intersection.Max = Math.Min(other.Max, this.Max);
                result = true;
            }
            else
            {
                result = false;
            }
            return result;
        }

        public void ExpandTo(Interval other)
        {
            if (other.Max > this.Max)
            {
                this.Max = other.Max;
            }
            if (other.Min < this.Min)
            {
                this.Min = other.Min;
            }
        }

        /// <summary>
        /// Moves only the end that the value passes: [0, 2] with 5 gives [0, 5], and with -1 gives
        /// [-1, 2].
        /// </summary>
        public void IncludeValue(double value)
        {
            if (value > this.Max)
            {
                this.Max = value;
            }
            else
            {
                if (value < this.Min)
                {
                    this.Min = value;
                }
            }
        }

        public bool IsAfter(Interval other)
        {
            // Strict: [1, 2] is not after [0, 1], because the two share the point 1.
            return this.Min > other.Max;
        }

        /// <summary>
        /// Inclusive, unlike GetIntersection: touching endpoints count as overlapping
        /// here.
        /// </summary>
        public bool Overlaps(Interval other)
        {
            return !this.IsBefore(other) && !this.IsAfter(other);
        }

        public void CopyFrom(Interval other)
        {
            this.Max = other.Max;
            this.Min = other.Min;
        }

        public bool IsBefore(Interval other)
        {
            return this.Max < other.Min;
        }

        ~Interval()
        {
        }
    }
}
