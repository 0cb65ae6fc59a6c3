/*
 * Represents an axis-aligned rectangle with two PuntoDueD corners: endPoint holds the minimum X
 * and maximum Y, and startPoint holds the maximum X and minimum Y. Width, Height and IsValid all
 * read the corners in that layout. Every method edits these two owned corner objects in place and
 * copies values in from callers' points rather than keeping them. Distance, containment and
 * overlap tests compare corner coordinates directly. The Geometry2D transformation overrides
 * either move each corner or move only the centre, so the box stays axis-aligned.
 */
using System;

namespace OffsetPath
{
    /// <summary>
    /// Geometry2D overrides are implemented further down by delegating to the two corners or to the
    /// centre point.
    /// </summary>
    public class BoundingBox : Geometry2D
    {
        /// <summary>
        /// Maximum X and minimum Y. GetStartPoint returns this object itself, so a caller that
        /// edits the returned point changes the box.
        /// </summary>
        private PuntoDueD startPoint = new PuntoDueD();

        /// <summary>
        /// Minimum X and maximum Y. GetEndPnt returns this object itself, with the same effect on
        /// the box as GetStartPoint.
        /// </summary>
        private PuntoDueD endPoint = new PuntoDueD();

        public BoundingBox()
        {
            this.endPoint = new PuntoDueD();
            this.startPoint = new PuntoDueD();
        }

        /// <summary>
        /// Copy constructor. Values are copied through CopyFrom into new corner objects, so later
        /// edits to either box do not affect the other.
        /// </summary>
        public BoundingBox(BoundingBox other)
        {
            this.endPoint = new PuntoDueD();
            this.startPoint = new PuntoDueD();
            this.GetEndPnt().CopyFrom(other.GetEndPnt());
            this.GetStartPoint().CopyFrom(other.GetStartPoint());
        }

        /// <summary>
        /// Both corners get the same values, so the box has zero width and height and IsValid is
        /// false. IncludePoint can then grow it from this seed.
        /// </summary>
        public BoundingBox(PuntoDueD point)
        {
            this.endPoint = new PuntoDueD();
            this.startPoint = new PuntoDueD();
            this.GetEndPnt().CopyFrom(point);
            this.GetStartPoint().CopyFrom(point);
        }

        /// <summary>
        /// The end corner comes first in the argument order, matching SetCorners.
        /// </summary>
        public BoundingBox(PuntoDueD endPnt, PuntoDueD startPnt)
        {
            this.endPoint = new PuntoDueD();
            this.startPoint = new PuntoDueD();
            this.GetEndPnt().CopyFrom(endPnt);
            this.GetStartPoint().CopyFrom(startPnt);
        }

        /// <summary>
        /// The arguments are the end corner's X and Y followed by the start corner's X and Y, so
        /// the left, top, right and bottom edges come in that order.
        /// </summary>
        public BoundingBox(double endX, double endY, double startX, double startY)
        {
            this.endPoint = new PuntoDueD();
            this.startPoint = new PuntoDueD();
            this.GetEndPnt().X = endX;
            this.GetEndPnt().Y = endY;
            this.GetStartPoint().X = startX;
            this.GetStartPoint().Y = startY;
        }

        /// <summary>
        /// Returns 0 for strictly overlapping boxes. Otherwise it places other to the right of this
        /// box, to the left, or within its X range, and then above, below or level with it.
        /// Diagonal cases return a corner-to-corner Euclidean distance, and the rest return the
        /// straight gap along one axis.
        /// </summary>
        public double DistanceTo(BoundingBox other)
        {
            double result;
            if (this.Intersects(other))
            {
                result = 0.0;
            }
            else
            {
                if (other.GetEndX() > this.GetStartPoint().X)
                {
                    if (other.GetStartY() > this.GetEndPnt().Y)
                    {
                        // Other lies above and to the right, so this box's top-right corner is
                        // measured to other's bottom-left corner. Example: this box spans 0..10 on
                        // both axes and other's bottom-left is (13,14); the distance from (10,10)
                        // is 5.
                        PuntoDueD corner = new PuntoDueD(this.GetStartPoint().X, this.GetEndPnt().Y, false);
                        result = corner.DistanceTo(new PuntoDueD(other.GetEndX(), other.GetStartY(), false));
                        return result;
                    }
                    if (other.GetEndY() < this.GetStartPoint().Y)
                    {
                        result = this.GetStartPoint().DistanceTo(other.GetEndPnt());
                        return result;
                    }
                    // Other is level and to the right, so only the horizontal gap remains.
                    // Example: this right edge 10 and other left edge 12 give 2.
                    result = other.GetEndX() - this.GetStartPoint().X;
                    return result;
                }
                else
                {
                    // Reached when other's left edge is not past this right edge. Here other lies
                    // wholly to the left when its right edge is below this left edge.
                    if (other.GetStartX() < this.GetEndPnt().X)
                    {
                        if (other.GetStartY() > this.GetEndPnt().Y)
                        {
                            result = this.GetEndPnt().DistanceTo(other.GetStartPoint());
                            return result;
                        }
                        if (other.GetEndY() < this.GetStartPoint().Y)
                        {
                            PuntoDueD corner = new PuntoDueD(this.GetEndPnt().X, this.GetStartPoint().Y, false);
                            result = corner.DistanceTo(new PuntoDueD(other.GetStartX(), other.GetEndY(), false));
                            return result;
                        }
                        // Horizontal gap when other is level and to the left: this left edge minus
                        // other's right edge.
                        result = this.GetEndPnt().X - other.GetStartX();
                        return result;
                    }
                    else
                    {
                        // The X ranges overlap or touch, so only the vertical gap remains. Boxes that
                        // only touch are not Intersects, and their gap is 0.
                        if (other.GetStartY() > this.GetEndPnt().Y)
                        {
                            result = other.GetStartY() - this.GetEndPnt().Y;
                            return result;
                        }
                        // Other lies below, so the gap is this bottom minus other's top. Example:
                        // 0 - (-3) gives 3.
                        result = Math.Max(0.0, this.GetStartPoint().Y - other.GetEndY());
                        return result;
                    }
                }
            }
            return result;
        }

        public void SetStartX(double x)
        {
            this.GetStartPoint().X = x;
        }

        /// <summary>
        /// Multiplies the coordinates about the origin (0,0), per axis, rather than about the box
        /// centre as ScaleX and ScaleY do.
        /// </summary>
        public void Scale(PuntoDueD factors)
        {
            this.GetEndPnt().X *= factors.X;
            this.GetEndPnt().Y *= factors.Y;
            this.GetStartPoint().X *= factors.X;
            this.GetStartPoint().Y *= factors.Y;
        }

        /// <summary>
        /// Writes the intersection of both boxes (per axis, the larger min and the smaller max) into
        /// intersection, even when the boxes do not overlap. The return is true only when that
        /// intersection has positive width and height.
        /// </summary>
        public bool GetIntersection(BoundingBox other, BoundingBox intersection)
        {
            PuntoDueD endPnt = new PuntoDueD();
            PuntoDueD startPnt = new PuntoDueD();
            endPnt.Y = Math.Min(this.GetEndPnt().Y, other.GetEndPnt().Y);
            startPnt.Y = Math.Max(this.GetStartPoint().Y, other.GetStartPoint().Y);
            endPnt.X = Math.Max(this.GetEndPnt().X, other.GetEndPnt().X);
            startPnt.X = Math.Min(this.GetStartPoint().X, other.GetStartPoint().X);
            // All four values are read into fresh locals before SetCorners writes, so intersection
            // may be this or other itself.
            intersection.SetCorners(endPnt, startPnt);
            return intersection.IsValid();
        }

        /// <summary>
        /// Copies the coordinate values, so the box never shares the caller's point objects.
        /// </summary>
        public void SetCorners(PuntoDueD endPnt, PuntoDueD startPnt)
        {
            this.GetEndPnt().CopyFrom(endPnt);
            this.GetStartPoint().CopyFrom(startPnt);
        }

        public void SetCorners(double endX, double endY, double startX, double startY)
        {
            this.GetEndPnt().X = endX;
            this.GetEndPnt().Y = endY;
            this.GetStartPoint().X = startX;
            this.GetStartPoint().Y = startY;
        }

        /// <summary>
        /// Returns a new point at the midpoint of the two corners. ScaleX, ScaleY, ScaleAboutCenter,
        /// Mirror and RotateClockwise all use it as the box centre.
        /// </summary>
        public PuntoDueD GetCenter()
        {
            return this.GetStartPoint().Midpoint(this.GetEndPnt());
        }

        public bool OverlapsXRangeBelowTop(BoundingBox other)
        {
            // True when the X ranges overlap strictly and other's bottom lies below this box's
            // top.
            return other.GetEndX() < this.GetStartPoint().X && other.GetStartX() > this.GetEndPnt().X && this.GetEndPnt().Y > other.GetStartY();
        }

        public void ScaleX(double factor)
        {
            // The centre is taken once, before either corner moves. Recomputing it after the first
            // edit would shift the centre. Example: X 0..10 with factor 2 has centre 5 and becomes
            // -5..15.
            PuntoDueD center = this.GetCenter();
            this.GetStartPoint().X = (this.GetStartPoint().X - center.X) * factor + center.X;
            this.GetEndPnt().X = (this.GetEndPnt().X - center.X) * factor + center.X;
        }

        /// <summary>
        /// Collapses the box to a single point, as in the one-point constructor.
        /// </summary>
        public void ResetTo(PuntoDueD point)
        {
            this.GetEndPnt().CopyFrom(point);
            this.GetStartPoint().CopyFrom(point);
        }

        /// <summary>
        /// Returns the live corner rather than a copy, as do GetEndPnt and the setters' targets.
        /// </summary>
        public PuntoDueD GetStartPoint()
        {
            return this.startPoint;
        }

        public bool ContainsBox(BoundingBox other)
        {
            // Strict on all four sides, so a box equal to this one, or one sharing an edge with
            // it, returns false.
            return other.GetEndX() > this.GetEndPnt().X && other.GetStartX() < this.GetStartPoint().X && other.GetStartY() > this.GetStartPoint().Y && other.GetEndY() < this.GetEndPnt().Y;
        }

        public void SetEndX(double x)
        {
            this.GetEndPnt().X = x;
        }

        /// <summary>
        /// Uses the same nine-region layout as DistanceTo(BoundingBox) but for a point. A point
        /// inside or on the edge returns 0. Example: box 0..10 on both axes and point (13,14) gives
        /// the distance from (10,10), which is 5.
        /// </summary>
        public override double DistanceTo(PuntoDueD point)
        {
            double result;
            if (point.X > this.GetStartPoint().X)
            {
                if (point.Y > this.GetEndPnt().Y)
                {
                    result = point.DistanceTo(new PuntoDueD(this.GetStartPoint().X, this.GetEndPnt().Y, false));
                }
                else
                {
                    if (point.Y < this.GetStartPoint().Y)
                    {
                        result = point.DistanceTo(this.GetStartPoint());
                    }
                    else
                    {
                        result = point.X - this.GetStartPoint().X;
                    }
                }
            }
            else
            {
                if (point.X < this.GetEndPnt().X)
                {
                    if (point.Y > this.GetEndPnt().Y)
                    {
                        result = point.DistanceTo(this.GetEndPnt());
                    }
                    else
                    {
                        if (point.Y < this.GetStartPoint().Y)
                        {
                            result = point.DistanceTo(new PuntoDueD(this.GetEndPnt().X, this.GetStartPoint().Y, false));
                        }
                        else
                        {
                            result = this.GetEndPnt().X - point.X;
                        }
                    }
                }
                else
                {
                    if (point.Y > this.GetEndPnt().Y)
                    {
                        result = point.Y - this.GetEndPnt().Y;
                    }
                    else
                    {
                        if (point.Y < this.GetStartPoint().Y)
                        {
                            result = this.GetStartPoint().Y - point.Y;
                        }
                        else
                        {
                            result = 0.0;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Per axis, picks the coordinate with the larger absolute value, not the larger signed
        /// value. Example: X -5..3 gives -5. The tolerance estimate in Precision relies on this
        /// magnitude.
        /// </summary>
        public PuntoDueD MaxCorner()
        {
            // On ties in absolute value the start corner's coordinate wins.
            PuntoDueD corner = new PuntoDueD();
            if (Math.Abs(this.GetEndPnt().X) > Math.Abs(this.GetStartPoint().X))
            {
                corner.X = this.GetEndPnt().X;
            }
            else
            {
                corner.X = this.GetStartPoint().X;
            }
            if (Math.Abs(this.GetEndPnt().Y) > Math.Abs(this.GetStartPoint().Y))
            {
                corner.Y = this.GetEndPnt().Y;
            }
            else
            {
                corner.Y = this.GetStartPoint().Y;
            }
            return corner;
        }

        /// <summary>
        /// Including both corners of other makes this box cover both boxes.
        /// </summary>
        public void ExpandTo(BoundingBox other)
        {
            this.IncludePoint(other.GetEndPnt());
            this.IncludePoint(other.GetStartPoint());
        }

        public void SetEndY(double y)
        {
            this.GetEndPnt().Y = y;
        }

        public bool ContainsPoint(PuntoDueD point)
        {
            // Inclusive on all edges, unlike the strict tests in ContainsBox and Intersects.
            return point.X >= this.GetEndPnt().X && point.X <= this.GetStartPoint().X && point.Y <= this.GetEndPnt().Y && point.Y >= this.GetStartPoint().Y;
        }

        public double GetEndX()
        {
            return this.GetEndPnt().X;
        }

        /// <summary>
        /// Both axes use strict overlap, so boxes that only touch return false, and
        /// DistanceTo(BoundingBox) then measures a gap of 0 through its other branches.
        /// </summary>
        public bool Intersects(BoundingBox other)
        {
            bool intersects;
            if (other.GetEndX() < this.GetStartPoint().X && other.GetStartX() > this.GetEndPnt().X)
            {
                intersects = other.GetStartY() < this.GetEndPnt().Y && other.GetEndY() > this.GetStartPoint().Y;
            }
            else
            {
                intersects = false;
            }
            return intersects;
        }

        public void ScaleY(double factor)
        {
            PuntoDueD center = this.GetCenter();
            this.GetStartPoint().Y = (this.GetStartPoint().Y - center.Y) * factor + center.Y;
            this.GetEndPnt().Y = (this.GetEndPnt().Y - center.Y) * factor + center.Y;
        }

        /// <summary>
        /// Per axis, the point moves at most one edge, using else-if. Example: a box seeded at
        /// (2,3) that includes (5,1) gets end (2,3) and start (5,1).
        /// </summary>
        public void IncludePoint(PuntoDueD point)
        {
            if (point.X > this.GetStartPoint().X)
            {
                this.GetStartPoint().X = point.X;
            }
            else
            {
                if (point.X < this.GetEndPnt().X)
                {
                    this.GetEndPnt().X = point.X;
                }
            }
            if (point.Y > this.GetEndPnt().Y)
            {
                this.GetEndPnt().Y = point.Y;
            }
            else
            {
                if (point.Y < this.GetStartPoint().Y)
                {
                    this.GetStartPoint().Y = point.Y;
                }
            }
        }

        public double GetEndY()
        {
            return this.GetEndPnt().Y;
        }

        /// <summary>
        /// Copies this box's values into target. A box is its own bounds.
        /// </summary>
        public override void GetBounds(BoundingBox target)
        {
            target.CopyFrom(this);
        }

        public void ScaleAboutCenter(double factor)
        {
            // The centre is fixed before any corner changes, so both corners scale about the same
            // point. A factor below 1 shrinks the box and a factor above 1 enlarges it.
            PuntoDueD center = this.GetCenter();
            this.GetStartPoint().X = (this.GetStartPoint().X - center.X) * factor + center.X;
            this.GetStartPoint().Y = (this.GetStartPoint().Y - center.Y) * factor + center.Y;
            this.GetEndPnt().X = (this.GetEndPnt().X - center.X) * factor + center.X;
            this.GetEndPnt().Y = (this.GetEndPnt().Y - center.Y) * factor + center.Y;
        }

        ~BoundingBox()
        {
        }

        /// <summary>
        /// Copies the four values into this box's own corners. No corner object is shared with
        /// source.
        /// </summary>
        public void CopyFrom(BoundingBox source)
        {
            this.GetEndPnt().X = source.GetEndPnt().X;
            this.GetEndPnt().Y = source.GetEndPnt().Y;
            this.GetStartPoint().X = source.GetStartPoint().X;
            this.GetStartPoint().Y = source.GetStartPoint().Y;
        }

        public void SetStartY(double y)
        {
            this.GetStartPoint().Y = y;
        }

        public bool OverlapsXRange(BoundingBox other)
        {
            // Strict overlap of the X ranges only. Touching edges return false.
            return other.GetEndX() < this.GetStartPoint().X && other.GetStartX() > this.GetEndPnt().X;
        }

        /// <summary>
        /// Moves each edge outward by amount, so a negative amount shrinks the box. Example: X
        /// 0..10 with amount 1 becomes -1..11, a width of 12.
        /// </summary>
        public void Inflate(double amount)
        {
            this.GetStartPoint().X += amount;
            this.GetStartPoint().Y -= amount;
            this.GetEndPnt().X -= amount;
            this.GetEndPnt().Y += amount;
        }

        public bool IsOverXRange(BoundingBox other)
        {
            // True when the X ranges overlap strictly and this box's bottom lies below other's
            // top.
            return other.GetEndX() < this.GetStartPoint().X && other.GetStartX() > this.GetEndPnt().X && this.GetStartPoint().Y < other.GetEndY();
        }

        /// <summary>
        /// Collapses both corners onto the origin, which leaves a zero-size box for which IsValid
        /// is false.
        /// </summary>
        public void Reset()
        {
            this.GetEndPnt().X = 0.0;
            this.GetEndPnt().Y = 0.0;
            this.GetStartPoint().X = 0.0;
            this.GetStartPoint().Y = 0.0;
        }

        public double GetStartY()
        {
            return this.GetStartPoint().Y;
        }

        /// <summary>
        /// Projects all four corners onto the line and widens range to cover them. The first call,
        /// PuntoDueD.ProjectOnLine(Linea, Interval), sets up range, so it must run before the
        /// IncludeValue widenings.
        /// </summary>
        public override void ProjectOnLine(Linea line, Interval range)
        {
            this.GetEndPnt().ProjectOnLine(line, range);
            range.IncludeValue(this.GetStartPoint().ProjectOnLine(line));
            PuntoDueD corner1 = new PuntoDueD(this.GetStartPoint().X, this.GetEndPnt().Y, false);
            PuntoDueD corner2 = new PuntoDueD(this.GetEndPnt().X, this.GetStartPoint().Y, false);
            range.IncludeValue(corner1.ProjectOnLine(line));
            range.IncludeValue(corner2.ProjectOnLine(line));
        }

        public double Width()
        {
            // Right X minus left X. Example: end X 2 and start X 7 give 5.
            return this.GetStartPoint().X - this.GetEndPnt().X;
        }

        /// <summary>
        /// Same pattern as ProjectOnLine, using the projection on an axis;
        /// PuntoDueD.ProjectOnAxis(PuntoIncrementale, Interval) comes first for the same reason.
        /// </summary>
        public override void ProjectOnAxis(PuntoIncrementale axis, Interval range)
        {
            this.GetEndPnt().ProjectOnAxis(axis, range);
            range.IncludeValue(this.GetStartPoint().ProjectOnAxis(axis));
            PuntoDueD corner1 = new PuntoDueD(this.GetStartPoint().X, this.GetEndPnt().Y, false);
            PuntoDueD corner2 = new PuntoDueD(this.GetEndPnt().X, this.GetStartPoint().Y, false);
            range.IncludeValue(corner1.ProjectOnAxis(axis));
            range.IncludeValue(corner2.ProjectOnAxis(axis));
        }

        /// <summary>
        /// Top Y minus bottom Y, which is positive only for a box that passes IsValid on that axis.
        /// </summary>
        public double Height()
        {
            return this.GetEndPnt().Y - this.GetStartPoint().Y;
        }

        /// <summary>
        /// Each corner is rounded on its own by the given Precision.
        /// </summary>
        public override void RoundToTolerance(Precision precision)
        {
            this.GetEndPnt().RoundToTolerance(precision);
            this.GetStartPoint().RoundToTolerance(precision);
        }

        public double GetStartX()
        {
            return this.GetStartPoint().X;
        }

        /// <summary>
        /// Scales both corners about the given centre through PuntoDueD.Scale.
        /// </summary>
        public override void Scale(double factor, PuntoDueD center)
        {
            this.GetStartPoint().Scale(factor, center);
            this.GetEndPnt().Scale(factor, center);
        }

        /// <summary>
        /// Per axis, picks the coordinate nearer zero, the counterpart of MaxCorner. Example: X
        /// -5..3 gives 3. On ties the start corner's coordinate wins.
        /// </summary>
        public PuntoDueD MinCorner()
        {
            PuntoDueD corner = new PuntoDueD();
            if (Math.Abs(this.GetEndPnt().X) < Math.Abs(this.GetStartPoint().X))
            {
                corner.X = this.GetEndPnt().X;
            }
            else
            {
                corner.X = this.GetStartPoint().X;
            }
            if (Math.Abs(this.GetEndPnt().Y) < Math.Abs(this.GetStartPoint().Y))
            {
                corner.Y = this.GetEndPnt().Y;
            }
            else
            {
                corner.Y = this.GetStartPoint().Y;
            }
            return corner;
        }

        /// <summary>
        /// Both corners get the same offset, so the size is unchanged.
        /// </summary>
        public override void Translate(PuntoIncrementale offset)
        {
            this.GetEndPnt().Translate(offset);
            this.GetStartPoint().Translate(offset);
        }

        public bool IsValid()
        {
            // Strict comparisons, so a box with zero width or height, such as one seeded from a
            // single point, is not valid.
            return this.GetEndPnt().X < this.GetStartPoint().X && this.GetEndPnt().Y > this.GetStartPoint().Y;
        }

        /// <summary>
        /// Moves the whole box by the displacement that Mirror gives the centre, instead of
        /// mirroring each corner. This keeps the box axis-aligned and the same size.
        /// </summary>
        public override void Mirror(Linea line)
        {
            PuntoDueD center = this.GetCenter();
            PuntoDueD moved = new PuntoDueD(center);
            moved.Mirror(line);
            PuntoIncrementale offset = new PuntoIncrementale(center, moved);
            this.Translate(offset);
        }

        public double Area()
        {
            // Equals Height() times Width().
            return (this.GetEndPnt().Y - this.GetStartPoint().Y) * (this.GetStartPoint().X - this.GetEndPnt().X);
        }

        /// <summary>
        /// Both corners are reflected about the point, and then their values are swapped. The swap
        /// matches a reflection that inverts both axes, which would otherwise leave the corner
        /// roles reversed.
        /// </summary>
        public override void ReflectAbout(PuntoDueD point)
        {
            this.GetEndPnt().ReflectAbout(point);
            this.GetStartPoint().ReflectAbout(point);
            double x = this.GetEndPnt().X;
            double y = this.GetEndPnt().Y;
            this.GetEndPnt().CopyFrom(this.GetStartPoint());
            this.GetStartPoint().X = x;
            this.GetStartPoint().Y = y;
        }

        public PuntoDueD GetEndPnt()
        {
            return this.endPoint;
        }

        /// <summary>
        /// Only the centre is rotated. The box is then rebuilt around it with the same width and
        /// height, so it stays axis-aligned. The half sizes are measured before the corners are
        /// overwritten.
        /// </summary>
        public override void RotateClockwise(double angle, PuntoDueD origin)
        {
            double halfWidth = this.Width() / 2.0;
            double halfHeight = this.Height() / 2.0;
            PuntoDueD center = this.GetCenter();
            center.RotateClockwise(angle, origin);
            this.GetEndPnt().X = center.X - halfWidth;
            this.GetEndPnt().Y = center.Y + halfHeight;
            this.GetStartPoint().X = center.X + halfWidth;
            this.GetStartPoint().Y = center.Y - halfHeight;
        }
    }
}
