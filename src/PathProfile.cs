using System;
using System.Collections.Generic;

namespace OffsetPath
{
    /// <summary>
    /// Closed or open profile made of line and arc segments; extends the base profile with path
    /// building, random arc bending, centroid, area and helpers that wrap the base union,
    /// intersection and subtraction results as shapes.
    /// </summary>
    public class PathProfile : OffsetProfilo2D
    {
        public PathProfile()
        {
        }

        ~PathProfile()
        {
        }

        public PathProfile(PathProfile source) :
            base(source)
        {
        }

        public PathProfile(OffsetProfilo2D source) :
            base(source)
        {
        }

        /// <summary>
        /// Uses the profile's own centroid as the reference point, so the centroid is recomputed on
        /// every call.
        /// </summary>
        public void RotateAboutCentroid(double angle)
        {
            RotateClockwise(angle, ComputeCentroid());
        }

        /// <summary>
        /// Starts a new path: everything is cleared and a zero-length line holds the single point
        /// until LineTo or ArcTo replaces it.
        /// </summary>
        public void StartAt(PuntoDueD point)
        {
            ClearAll();
            GetListaLineaArco().Add(new Linea(point, point));
        }

        /// <summary>
        /// Replaces the profile with the ellipse polygon inscribed in bounds (Profile.SetEllipse),
        /// then randomly turns its edges into arcs whose radius lies between one and three times the
        /// edge length; returns false and leaves the segments as they are when the ellipse cannot be
        /// built.
        /// </summary>
        public bool BuildRandomArcEllipse(BoundingBox bounds, int minimum, int maximum)
        {
            Profile ellipse = new Profile();
            if (!ellipse.SetEllipse(bounds, minimum, maximum))
            {
                return false;
            }
            // Range 0 to 1, so NextIntegerInRange yields 0 or 1 with equal odds, picking each
            // arc's direction.
            RandomRange coin = new RandomRange(0, 1);
            CopyFrom(ellipse);
            for (int i = 0; i < GetListaLineaArco().Count; i++)
            {
                BaseLineaArco segment = GetListaLineaArco()[i];
                bool clockwise = coin.NextIntegerInRange() > 0;
                double length = segment.GetLength();
                // A radius of at least the chord length keeps it above half the chord, so an arc
                // through both ends exists; for a chord of 10 the radius falls in 10 to 30.
                RandomRange radiusRange = new RandomRange(length, length * 3);
                // The reversed flag is always the opposite of the clockwise flag for these random
                // arcs.
                Arco arc = new Arco(segment.GetFirstPoint(), segment.GetLastPoint(), radiusRange.NextDouble(), clockwise, !clockwise);
                // The arc is kept only when it crosses no segment of the profile (IntersectsCurve);
                // otherwise the original straight edge stays in place.
                if (!IntersectsCurve(arc))
                {
                    GetListaLineaArco()[i] = arc;
                    // The envelope of this segment and the profile envelope grow to cover the arc
                    // bulge; they are only ever widened here, never shrunk.
                    arc.GetBounds(GetEnvelopes()[i]);
                    GetEnvelope().ExpandTo(GetEnvelopes()[i]);
                }
            }
            return true;
        }

        /// <summary>
        /// Wraps each shape from the base Subtract into a ResultShape and appends it; result is not
        /// cleared first.
        /// </summary>
        public void SubtractToShapes(PathProfile other, List<ResultShape> result, Precision tolerance)
        {
            List<PolygonalShape> shapes = new List<PolygonalShape>();
            Subtract(other, shapes, tolerance);
            for (int i = 0; i < shapes.Count; i++)
            {
                result.Add(new ResultShape(shapes[i]));
            }
        }

        /// <summary>
        /// Closes the outline with an arc from the last end back to the first start, then rebuilds
        /// segment envelopes and their union; does nothing on an empty profile.
        /// </summary>
        public void CloseWithArc(double radius, bool clockwise, bool reversed)
        {
            if (GetListaLineaArco().Count != 0)
            {
                // Closing twice adds a second closing segment, since nothing checks whether the
                // outline is already closed.
                GetListaLineaArco().Add(new Arco(GetListaLineaArco()[GetListaLineaArco().Count - 1].GetLastPoint(), GetListaLineaArco()[0].GetFirstPoint(), radius, clockwise, reversed));
                RefreshEnvelopes();
                UnionEnvelopes();
            }
        }

        /// <summary>
        /// Appends an arc from the current end point; ignored until StartAt has started the path.
        /// </summary>
        public void ArcTo(PuntoDueD point, double radius, bool clockwise, bool reversed)
        {
            if (GetListaLineaArco().Count != 0)
            {
                Arco arc = new Arco(GetListaLineaArco()[GetListaLineaArco().Count - 1].GetLastPoint(), point, radius, clockwise, reversed);
                // A lone zero-length line is the placeholder from StartAt, so the first real
                // segment replaces it instead of following it.
                if (GetListaLineaArco().Count == 1 && GetListaLineaArco()[0] is Linea && GetListaLineaArco()[0].GetLastPoint().AlmostEquals(GetListaLineaArco()[0].GetFirstPoint()))
                {
                    GetListaLineaArco()[0] = arc;
                    return;
                }
                // Unlike the closing methods, envelopes are not refreshed here.
                GetListaLineaArco().Add(arc);
            }
        }

        /// <summary>
        /// Closes the outline with a straight line back to the first start and refreshes envelopes;
        /// does nothing on an empty profile.
        /// </summary>
        public void CloseWithLine()
        {
            if (GetListaLineaArco().Count != 0)
            {
                GetListaLineaArco().Add(new Linea(GetListaLineaArco()[GetListaLineaArco().Count - 1].GetLastPoint(), GetListaLineaArco()[0].GetFirstPoint()));
                RefreshEnvelopes();
                UnionEnvelopes();
            }
        }

        /// <summary>
        /// Appends a line from the current end point, replacing the StartAt placeholder when it is
        /// the only segment; ignored on an empty profile.
        /// </summary>
        public void LineTo(PuntoDueD point)
        {
            if (GetListaLineaArco().Count != 0)
            {
                Linea line = new Linea(GetListaLineaArco()[GetListaLineaArco().Count - 1].GetLastPoint(), point);
                if (GetListaLineaArco().Count == 1 && GetListaLineaArco()[0] is Linea && GetListaLineaArco()[0].GetLastPoint().AlmostEquals(GetListaLineaArco()[0].GetFirstPoint()))
                {
                    GetListaLineaArco()[0] = line;
                    return;
                }
                GetListaLineaArco().Add(line);
            }
        }

        /// <summary>
        /// Same wrapping as SubtractToShapes but driven by the base Union; shapes are appended to
        /// result.
        /// </summary>
        public void UnionToShapes(PathProfile other, List<ResultShape> result, Precision tolerance)
        {
            List<PolygonalShape> shapes = new List<PolygonalShape>();
            Union(other, shapes, tolerance);
            for (int i = 0; i < shapes.Count; i++)
            {
                result.Add(new ResultShape(shapes[i]));
            }
        }

        /// <summary>
        /// Centroid of the chord polygon by the shoelace formula, then corrected by the area and
        /// centroid of each arc segment, weighted by signed area.
        /// </summary>
        public PuntoDueD ComputeCentroid()
        {
            PuntoDueD centroid = new PuntoDueD(0, 0, false);
            double area = 0.0;
            for (int i = 0; i < GetListaLineaArco().Count; i++)
            {
                PuntoDueD start = GetListaLineaArco()[i].GetFirstPoint();
                PuntoDueD end = GetListaLineaArco()[i].GetLastPoint();
                centroid.X += (start.X + end.X) * (start.X * end.Y - end.X * start.Y);
                centroid.Y += (start.Y + end.Y) * (start.X * end.Y - end.X * start.Y);
                area += start.X * end.Y - end.X * start.Y;
            }
            // Signed area: positive for counter-clockwise vertex order; a zero area divides by
            // zero below.
            area /= 2.0;
            // Polygon centroid is the sum of (xi + xi+1) * cross divided by 6A; a unit square
            // gives 0.5, 0.5.
            centroid.X /= 6.0 * area;
            centroid.Y /= 6.0 * area;
            List<double> segmentAreas = new List<double>();
            double totalArea = area;
            List<PuntoDueD> segmentCentroids = new List<PuntoDueD>();
            for (int j = 0; j < GetListaLineaArco().Count; j++)
            {
                if (GetListaLineaArco()[j] is Arco)
                {
                    CircularSegment segment = new CircularSegment(GetListaLineaArco()[j] as Arco);
                    double segmentArea = segment.GetSignedArea();
                    totalArea += segmentArea;
                    segmentAreas.Add(segmentArea);
                    segmentCentroids.Add(segment.GetSegmentCentroid());
                }
            }
            // Turns the polygon centroid back into a first moment (centroid times area) so arc
            // moments can be added to it.
            centroid.Scale(area);
            for (int k = 0; k < segmentAreas.Count; k++)
            {
                centroid.X += segmentCentroids[k].X * segmentAreas[k];
                centroid.Y += segmentCentroids[k].Y * segmentAreas[k];
            }
            // Divides the summed moments by the total signed area of polygon plus arc segments.
            centroid.Scale(1.0 / totalArea);
            return centroid;
        }

        public void IntersectToShapes(PathProfile other, List<ResultShape> result, Precision tolerance)
        {
            List<PolygonalShape> shapes = new List<PolygonalShape>();
            Intersect(other, shapes, tolerance);
            for (int i = 0; i < shapes.Count; i++)
            {
                result.Add(new ResultShape(shapes[i]));
            }
        }

        /// <summary>
        /// Chord polygon area plus signed arc segment areas, returned as an absolute value so
        /// winding does not matter.
        /// </summary>
        public double ComputeArea()
        {
            double area = 0.0;
            for (int i = 0; i < GetListaLineaArco().Count; i++)
            {
                // Reads the segments field while the loop bound comes from GetListaLineaArco, so both
                // must refer to the same list.
                PuntoDueD start = segments[i].GetFirstPoint();
                PuntoDueD end = segments[i].GetLastPoint();
                area += start.X * end.Y - end.X * start.Y;
            }
            area /= 2.0;
            for (int j = 0; j < GetListaLineaArco().Count; j++)
            {
                if (segments[j] is Arco)
                {
                    Arco arc = segments[j] as Arco;
                    CircularSegment segment = new CircularSegment(arc);
                    area += segment.GetSignedArea();
                }
            }
            return Math.Abs(area);
        }
    }
}
