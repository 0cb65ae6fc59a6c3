/*
 * Checks the offset geometry library with xUnit facts, each built on small shapes whose expected
 * results can be worked out by hand. Most values are compared to nine decimal places, and the
 * boolean shape areas to six. Two static helpers build the fixtures: Polygon turns flat coordinate
 * pairs into a Profile, and Square draws a closed PathProfile edge by edge. The facts cover
 * containment, signed distances, ray and arc crossings, overlap merging, centres, hull, splitting,
 * bounds, ellipse generation, boolean areas and path shortening. Every fact builds its own inputs,
 * so none depends on another's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Reads xy as x, y pairs, so it needs an even count; with an odd one, xy[i + 1] runs past
        /// the end and throws. Polygon(0, 0, 10, 0, 10, 10, 0, 10) gives the four corners of a 10 x
        /// 10 square.
        /// </summary>
        static Profile Polygon(params double[] xy)
        {
            var points = new List<PuntoDueD>();
            for (int i = 0; i < xy.Length; i += 2) points.Add(new PuntoDueD(xy[i], xy[i + 1]));
            return new Profile(points, false);
        }

        /// <summary>
        /// Draws the square counter-clockwise from its lower-left corner (x, y): right, up, left,
        /// then a closing line back to the start, so its area is side squared.
        /// </summary>
        static PathProfile Square(double x, double y, double side)
        {
            var square = new PathProfile();
            square.StartAt(new PuntoDueD(x, y));
            square.LineTo(new PuntoDueD(x + side, y));
            square.LineTo(new PuntoDueD(x + side, y + side));
            square.LineTo(new PuntoDueD(x, y + side));
            square.CloseWithLine();
            return square;
        }

        [Fact]
        public void ContainsPointOnSquareAndArcProfile()
        {
            // The 10 x 10 square holds (5,5), while (15,5) and (-1,5) sit on its middle row, past
            // the right and the left side.
            var square = Polygon(0, 0, 10, 0, 10, 10, 0, 10);
            Assert.True(square.ContainsPoint(new PuntoDueD(5, 5)));
            Assert.False(square.ContainsPoint(new PuntoDueD(15, 5)));
            Assert.False(square.ContainsPoint(new PuntoDueD(-1, 5)));

            // A disc segment: the chord from (-10,0) to (10,0) closed by an arc of radius 20 above it, 2.68 high.
            var list = new SegmentChain();
            list.Add(new Linea(new PuntoDueD(-10, 0), new PuntoDueD(10, 0)));
            list.Add(new Arco(new PuntoDueD(10, 0), new PuntoDueD(-10, 0), 20, false, true));
            var discSegment = new OffsetProfilo2D();
            discSegment.SetListaLineaArco(list);
            // The arc stands 20 - sqrt(400 - 100) ≈ 20 - 17.32 = 2.68 high at x = 0, so (0,2) is
            // under it; at x = 9 it is only sqrt(400 - 81) - 17.32 ≈ 0.54 high, so (9,1) lies
            // above it, and (0,-1) lies below the chord.
            Assert.True(discSegment.ContainsPoint(new PuntoDueD(0, 2)));
            Assert.False(discSegment.ContainsPoint(new PuntoDueD(9, 1)));
            Assert.False(discSegment.ContainsPoint(new PuntoDueD(0, -1)));

            // An L seen from the left edge of its box, outside it under the upper arm.
            Assert.False(Polygon(50, 100, 50, 150, 150, 150, 150, 50, 100, 50, 100, 100).ContainsPoint(new PuntoDueD(50, 70)));

            // Mirrored about y = x, the 10 x 2 rectangle stands 2 x 10, and so does its box.
            var mirrored = Polygon(0, 0, 10, 0, 10, 2, 0, 2);
            // Mirror changes the profile in place; before it, (1,8) would lie far above the 2-high
            // rectangle.
            mirrored.Mirror(new Linea(new PuntoDueD(0, 0), new PuntoDueD(1, 1)));
            Assert.True(mirrored.ContainsPoint(new PuntoDueD(1, 8)));

            // Within the tolerance of the first segment's middle, just outside, and of another segment.
            Assert.True(square.IsInsideOrNear(new PuntoDueD(5, -0.05), 0.1));
            Assert.True(square.IsInsideOrNear(new PuntoDueD(10.05, 5), 0.1));
            Assert.False(square.IsInsideOrNear(new PuntoDueD(5, -0.5), 0.1));
        }

        [Fact]
        public void NestedProfilesAreANegativeDistanceApartAndTouchingBoxesNone()
        {
            var outer = Polygon(0, 0, 100, 0, 100, 100, 0, 100);
            var inner = Polygon(10, 10, 20, 10, 20, 20, 10, 20);
            // The inner square sits 10 from the outer's left and bottom sides, and -10 is expected
            // in both call orders, so nesting gives a negative sign whichever profile is the
            // receiver.
            Assert.Equal(-10, outer.SignedDistanceToProfile(inner, new PuntoDueD(), new PuntoDueD()), 9);
            Assert.Equal(-10, inner.SignedDistanceToProfile(outer, new PuntoDueD(), new PuntoDueD()), 9);
            // Disjoint squares give a positive distance: their nearest corners, (120,10) and
            // (20,10), are 100 apart.
            Assert.Equal(100, Polygon(120, 0, 130, 0, 130, 10, 120, 10).SignedDistanceToProfile(inner, new PuntoDueD(), new PuntoDueD()), 9);

            // Side by side, sharing the edge x = 2, and one on top of the other.
            var box = new BoundingBox(0, 2, 2, 0);
            // The expected distances bear out the constructor arguments as left, top, right,
            // bottom: (2,3,4,1) spans x 2..4 next to box's 0..2, so boxes that touch are 0 apart
            // in either order.
            Assert.Equal(0, box.DistanceTo(new BoundingBox(2, 3, 4, 1)));
            Assert.Equal(0, new BoundingBox(2, 3, 4, 1).DistanceTo(box));
            // (1,4,3,2) rests on box's top edge at y = 2, while (1,5,3,3) starts at y = 3, a gap
            // of 1.
            Assert.Equal(0, box.DistanceTo(new BoundingBox(1, 4, 3, 2)));
            Assert.Equal(1, box.DistanceTo(new BoundingBox(1, 5, 3, 3)));
        }

        [Fact]
        public void LineCrossingsOfAShapeListEachHoleOnce()
        {
            var shape = new ProfileWithHoles(Polygon(0, 0, 100, 0, 100, 100, 0, 100));
            shape.AddHole(Polygon(10, 40, 30, 40, 30, 60, 10, 60));
            shape.AddHole(Polygon(60, 40, 80, 40, 80, 60, 60, 60));
            var hits = new PointList();
            // The ray along y = 50 from x = -10 to 110 crosses the outer square at 0 and 100 and
            // each hole at both its sides, 10 and 30, 60 and 80, and the call returns true.
            Assert.True(shape.FindRayIntersections(new Linea(new PuntoDueD(-10, 50), new PuntoDueD(110, 50)), hits));
            // Rounding to nine places and sorting keep the check free of the order the hits come
            // in and of float noise.
            Assert.Equal(new[] { 0.0, 10, 30, 60, 80, 100 }, hits.Select(p => Math.Round(p.X, 9)).OrderBy(x => x));
        }

        [Fact]
        public void ResolveOverlapsMergesAChainOfShapes()
        {
            // The middle square overlaps both others, which do not meet each other.
            var level = new ContenitoreLivello
            {
                new ProfileWithHoles(Polygon(0, 0, 10, 0, 10, 10, 0, 10)),
                new ProfileWithHoles(Polygon(5, 2, 15, 2, 15, 8, 5, 8)),
                new ProfileWithHoles(Polygon(12, 0, 22, 0, 22, 10, 12, 10)),
            };
            // The third square starts at x = 12, past the first's right side at 10, so only the
            // middle square links them; resolving must follow that chain to one shape spanning x
            // 0..22.
            level.ResolveOverlaps();
            var merged = Assert.Single(level);
            Assert.Equal(22, merged.GetExternPolygon().GetEnvelope().Width(), 9);
        }

        [Fact]
        public void CentresOfTriangleAndArcSegment()
        {
            var triangle = new Triangle();
            triangle.SetVertices(new PuntoDueD(0, 0), new PuntoDueD(4, 0), new PuntoDueD(0, 3));
            // A right triangle's circumcentre is the middle of its hypotenuse, here from (4,0) to
            // (0,3), which gives (2,1.5).
            var centre = triangle.Circumcenter();
            Assert.Equal(2, centre.X, 9);
            Assert.Equal(1.5, centre.Y, 9);

            // Half disc of radius 1 over the chord (1,0)-(-1,0), and the other half.
            var upper = new CircularSegment(new Arco(new PuntoDueD(1, 0), new PuntoDueD(-1, 0), 1, false, true)).GetSegmentCentroid();
            // A half disc's centroid lies 4r/(3π) ≈ 0.424 from its chord; the last Arco argument
            // puts the arc above the chord when true and below it when false, which flips the
            // sign.
            Assert.Equal(0, upper.X, 9);
            Assert.Equal(4 / (3 * Math.PI), upper.Y, 9);
            Assert.Equal(-4 / (3 * Math.PI), new CircularSegment(new Arco(new PuntoDueD(1, 0), new PuntoDueD(-1, 0), 1, false, false)).GetSegmentCentroid().Y, 9);
            // The flat arc of radius 20 over a chord of 20: a sixth of the circle, centre at (0, -sqrt(300)).
            double area = 400 * (Math.PI / 3 - Math.Sin(Math.PI / 3)) / 2;
            var flat = new CircularSegment(new Arco(new PuntoDueD(10, 0), new PuntoDueD(-10, 0), 20, false, true)).GetSegmentCentroid();
            // The centroid lies c³/(12A) from the circle's centre, with chord c = 20 and A = r²(θ
            // - sin θ)/2 for θ = π/3, so A ≈ 36.24 and y ≈ 18.40 - 17.32 = 1.08.
            Assert.Equal(8000 / (12 * area) - Math.Sqrt(300), flat.Y, 9);
        }

        [Fact]
        public void PointsAboveALineAlongXAreOnItsLeft()
        {
            var line = new Linea(new PuntoDueD(0, 0), new PuntoDueD(10, 0));
            // Going from (0,0) to (10,0), points above the line are on its left; a point on the
            // line counts only when the last argument is true.
            Assert.True(OffsetGeometry.IsOnLeft(line, new PuntoDueD(5, 1), false));
            Assert.False(OffsetGeometry.IsOnLeft(line, new PuntoDueD(5, -1), false));
            Assert.False(OffsetGeometry.IsOnLeft(line, new PuntoDueD(5, 0), false));
            Assert.True(OffsetGeometry.IsOnLeft(line, new PuntoDueD(5, 0), true));
        }

        [Fact]
        public void IntegerDrawsCoverANegativeRange()
        {
            var range = new RandomRange(-3, -1);
            // Over 600 draws the distinct values must be exactly -3, -2 and -1, so both bounds are
            // included even for a wholly negative range.
            var draws = Enumerable.Range(0, 600).Select(i => range.NextIntegerInRange()).Distinct().OrderBy(x => x);
            Assert.Equal(new[] { -3, -2, -1 }, draws);
        }

        [Fact]
        public void HullDropsAnInnerSecondVertex()
        {
            var points = new PointList();
            foreach (var p in new[] { new PuntoDueD(0, 0), new PuntoDueD(1, 1), new PuntoDueD(4, 2), new PuntoDueD(5, 4), new PuntoDueD(6, 7) })
                points.Add(p);
            var hull = new PointList();
            // The hull goes into its own list, and the input keeps only the points the hull did
            // not take; (4,2), for one, lies under the chord, whose height at x = 4 is 7·4/6 ≈
            // 4.67.
            hull.ComputeConvexHull(points);
            // Walking clockwise from the leftmost point, every other point lies under the chord to (6,7).
            Assert.Equal(new[] { "0,0", "6,7" }, hull.Select(p => p.X + "," + p.Y));
            Assert.Equal(new[] { "1,1", "4,2", "5,4" }, points.Select(p => p.X + "," + p.Y).OrderBy(p => p));
        }

        [Fact]
        public void LineSplitComesOutInOrderAlongTheLine()
        {
            var line = new Linea(new PuntoDueD(0, 0), new PuntoDueD(10, 0));
            var pieces = new List<BaseLineaArco>();
            // The split points are given out of order as 7, 2, 5, but the pieces come back sorted
            // along the line, 0-2, 2-5, 5-7, 7-10, with each piece ending where the next starts.
            line.Split(new List<PuntoDueD> { new PuntoDueD(7, 0), new PuntoDueD(2, 0), new PuntoDueD(5, 0) }, pieces);
            Assert.Equal(new[] { 0.0, 2, 5, 7 }, pieces.Select(p => p.GetFirstPoint().X));
            Assert.Equal(new[] { 2.0, 5, 7, 10 }, pieces.Select(p => p.GetLastPoint().X));
        }

        [Fact]
        public void ArcCrossingsWithLineAndArc()
        {
            // Upper half of the circle of radius 5 about the origin.
            var arc = new Arco(new PuntoDueD(5, 0), new PuntoDueD(-5, 0), 5, false, true);
            var hits = new List<PuntoDueD>();
            // y = 3 meets the circle where x² = 25 - 9, so at x = ±4, and both points are on the
            // upper half.
            Assert.True(arc.FindLineIntersections(new Linea(new PuntoDueD(-10, 3), new PuntoDueD(10, 3)), hits));
            Assert.Equal(2, hits.Count);
            Assert.All(hits, p => Assert.Equal(3, p.Y, 9));
            Assert.Equal(new[] { -4.0, 4 }, hits.Select(p => Math.Round(p.X, 9)).OrderBy(x => x));
            // The lower half of the circle is not on the arc.
            Assert.False(arc.FindLineIntersections(new Linea(new PuntoDueD(-10, -3), new PuntoDueD(10, -3)), new List<PuntoDueD>()));

            // Upper half of the circle of radius 5 about (6,0) crosses the first at (3,4).
            var other = new Arco(new PuntoDueD(11, 0), new PuntoDueD(1, 0), 5, false, true);
            hits.Clear();
            // The circles also meet at (3,-4), which neither upper half contains, so exactly one
            // hit is expected.
            Assert.True(arc.FindIntersections(other, hits));
            var hit = Assert.Single(hits);
            Assert.Equal(3, hit.X, 9);
            Assert.Equal(4, hit.Y, 9);
        }

        [Fact]
        public void HalfCircleBoxCentreAndArcProjection()
        {
            // Upper half of the circle of radius 5 about the origin, and its right half with the chord going north.
            var box = new BoundingBox();
            // GetBounds fills the box passed in, and the same box is reused for the second arc.
            new Arco(new PuntoDueD(5, 0), new PuntoDueD(-5, 0), 5, false, true).GetBounds(box);
            Assert.Equal(0, box.GetStartY(), 9);
            Assert.Equal(5, box.GetEndY(), 9);
            // From (0,-5) to (0,5) with the same flags, the arc bulges towards +x, so its X extent
            // is 0..5, as the two getters below report it.
            new Arco(new PuntoDueD(0, -5), new PuntoDueD(0, 5), 5, false, true).GetBounds(box);
            Assert.Equal(0, box.GetEndX(), 9);
            Assert.Equal(5, box.GetStartX(), 9);

            // Radius half the chord, as a node drag leaves an arc: the centre is the chord's middle.
            PuntoDueD a = new PuntoDueD(23.69, 67.32), b = new PuntoDueD(71.29, 54.74);
            // With the radius exactly half the chord, the centre is the chord's midpoint: ((23.69
            // + 71.29)/2, (67.32 + 54.74)/2) = (47.49, 61.03).
            var centre = new Arco(a, b, a.DistanceTo(b) / 2, false, true).GetCenter();
            Assert.Equal(47.49, centre.X, 9);
            Assert.Equal(61.03, centre.Y, 9);

            // The quarter arc from (10,0) to (0,10) about the origin spans 0..10 along X.
            var range = new Interval();
            // The direction (2,0) is twice unit length, yet the expected range is 0..10, which is
            // the arc's own X extent.
            new Arco(new PuntoDueD(10, 0), new PuntoDueD(0, 10), 10, false, true).ProjectOnAxis(new PuntoIncrementale(2, 0), range);
            Assert.Equal(0, range.Min, 9);
            Assert.Equal(10, range.Max, 9);
        }

        [Fact]
        public void ArcDistanceToLinesAndArcs()
        {
            // A flat arc over the chord (-10,0)-(10,0), radius 20, 2.68 high at x = 0.
            var arc = new Arco(new PuntoDueD(10, 0), new PuntoDueD(-10, 0), 20, false, true);
            // The top of the arc is at y ≈ 2.68, so the line y = 5 is about 2.32 away whichever
            // way it runs; below the chord, the ends (±5,-5) are about 13.30 from the centre
            // (0,-17.32), farther than the middle's 12.32, which gives 20 - 13.30 ≈ 6.70.
            foreach (var line in new[] { new Linea(new PuntoDueD(-5, 5), new PuntoDueD(5, 5)), new Linea(new PuntoDueD(5, 5), new PuntoDueD(-5, 5)) })
                Assert.Equal(5 - (20 - Math.Sqrt(300)), arc.DistanceBetween(line, new PuntoDueD(), new PuntoDueD()), 9);
            // A segment under the chord, inside the circle: nearest to the arc are its ends.
            foreach (var line in new[] { new Linea(new PuntoDueD(-5, -5), new PuntoDueD(5, -5)), new Linea(new PuntoDueD(5, -5), new PuntoDueD(-5, -5)) })
                Assert.Equal(20 - new PuntoDueD(5, -5).DistanceTo(new PuntoDueD(0, -Math.Sqrt(300))), arc.DistanceBetween(line, new PuntoDueD(), new PuntoDueD()), 9);
            // A segment that crosses the circle off the arc: its end under the arc's middle is nearest.
            double s = 10 * Math.Sin(Math.PI / 18), k = 10 * Math.Cos(Math.PI / 18);
            // s and k place the arc's ends 10° either side of the top of the radius-10 circle
            // about the origin; the line x = 0 meets that circle at (0,-10), off the arc, so the
            // gap is 10 - 9.5.
            var top = new Arco(new PuntoDueD(s, k), new PuntoDueD(-s, k), 10, false, true);
            Assert.Equal(0.5, top.DistanceBetween(new Linea(new PuntoDueD(0, 9.5), new PuntoDueD(0, -20)), new PuntoDueD(), new PuntoDueD()), 9);
            // Arcs of radius 10 and 9 facing +x, centres 0.1 apart: nearest at (10,0) and (9.1,0).
            double c = Math.Sqrt(0.5);
            // c = sqrt(0.5) puts both arcs' ends at ±45° about their centres, (0,0) and (0.1,0);
            // both cover the +x direction, where the gap is 10 - (0.1 + 9) = 0.9.
            var outer = new Arco(new PuntoDueD(10 * c, -10 * c), new PuntoDueD(10 * c, 10 * c), 10, false, true);
            var inner = new Arco(new PuntoDueD(0.1 + 9 * c, -9 * c), new PuntoDueD(0.1 + 9 * c, 9 * c), 9, false, true);
            Assert.Equal(0.9, outer.DistanceBetween(inner, new PuntoDueD(), new PuntoDueD()), 9);
        }

        [Fact]
        public void EllipseGeneratorInscribedInTheBox()
        {
            var ellipse = new Profile();
            Assert.True(ellipse.SetEllipse(new BoundingBox(-100, 50, 100, -50), 3, 3));
            var segments = ellipse.GetListaLineaArco();
            // With 3 and 3 the chain has 12 segments, and its end meets its start.
            Assert.Equal(12, segments.Count);
            Assert.True(segments.IsClosed(true));
            foreach (var s in segments)
            {
                var p = s.GetFirstPoint();
                // Every first point must satisfy x²/100² + y²/50² = 1, which puts it on the
                // ellipse inscribed in the box spanning x -100..100 and y -50..50.
                Assert.Equal(1, p.X * p.X / 10000 + p.Y * p.Y / 2500, 9);
            }
            Assert.Equal(200, ellipse.GetEnvelope().Width(), 9);
            Assert.Equal(100, ellipse.GetEnvelope().Height(), 9);

            // SetEllipse returns false for 0 and 0, for the unequal 4 and 3, and for a box of zero
            // width.
            Assert.False(new Profile().SetEllipse(new BoundingBox(-100, 50, 100, -50), 0, 0));
            Assert.False(new Profile().SetEllipse(new BoundingBox(-100, 50, 100, -50), 4, 3));
            Assert.False(new Profile().SetEllipse(new BoundingBox(0, 50, 0, -50), 3, 3));
        }

        [Fact]
        public void SquareAreaCentroidAndBooleanShapes()
        {
            var a = Square(0, 0, 10);
            // The 10 x 10 square has area 100 and its centroid at the middle, (5,5).
            Assert.Equal(100, a.ComputeArea(), 9);
            var centroid = a.ComputeCentroid();
            Assert.Equal(5, centroid.X, 9);
            Assert.Equal(5, centroid.Y, 9);

            var b = Square(5, 5, 10);
            var tolerance = new Precision();
            // Runs one boolean operation of a with b, then adds up each result shape's outer area
            // minus its holes' areas, so a shape with holes counts with its net area.
            Func<Action<PathProfile, List<ResultShape>, Precision>, double> area = op =>
            {
                var result = new List<ResultShape>();
                op(b, result, tolerance);
                return result.Sum(s => new PathProfile(s.GetExternPolygon()).ComputeArea() - Enumerable.Range(0, s.GetHoleCount()).Sum(i => new PathProfile(s.GetHolesProfileAt(i)).ComputeArea()));
            };
            // b overlaps a in the 5 x 5 corner from 5 to 10, so a minus b is 100 - 25 = 75, the
            // union is 100 + 100 - 25 = 175 and the intersection is 25.
            Assert.Equal(75, area(a.SubtractToShapes), 6);
            Assert.Equal(175, area(a.UnionToShapes), 6);
            Assert.Equal(25, area(a.IntersectToShapes), 6);
        }

        [Fact]
        public void ZigZagPathIsShortenedWithFixedEnds()
        {
            var path = new PointPath();
            var points = new List<PuntoDueD> { new PuntoDueD(0, 0), new PuntoDueD(3, 0), new PuntoDueD(1, 0), new PuntoDueD(4, 0), new PuntoDueD(2, 0), new PuntoDueD(5, 0) };
            // Adds up the distances between consecutive points, reading path at each call so that
            // it sees changes made by relocation.
            Func<double> length = () => path.Zip(path.Skip(1), (p, q) => p.DistanceTo(q)).Sum();
            path.TakeFrom(points);
            // 0, 3, 1, 4, 2, 5 along x walks 3 + 2 + 3 + 2 + 3 = 13, while visiting them in order
            // gives 5, the straight length from the fixed first point to the fixed last one.
            double before = length();
            path.RelocateNearby();
            Assert.True(length() < before);
            Assert.Equal(5, length(), 9);
            Assert.Equal(0, path.First.Value.X);
            Assert.Equal(5, path.Last.Value.X);

            // RelocateNodes moves 10 between 5 and 20, and goes on with the next point.
            path.TakeFrom(new List<PuntoDueD> { new PuntoDueD(0, 0), new PuntoDueD(10, 0), new PuntoDueD(5, 0), new PuntoDueD(20, 0) });
            // TakeFrom replaces the earlier points, since only four come back, and the length
            // falls from 10 + 5 + 15 = 30 to 20.
            path.RelocateNodes();
            Assert.Equal(new[] { 0.0, 5, 10, 20 }, path.Select(p => p.X));
        }
    }
}
