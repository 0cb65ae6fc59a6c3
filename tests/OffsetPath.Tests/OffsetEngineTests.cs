/*
 * Checks offsetting through the OffsetPathMainClass.Elaborate overloads. Shapes come from small
 * builders: flat coordinate pairs, squares, a U, circles of quarter or half arcs, and a table of
 * arcs. Results are checked by area, bounding box, segment count, width and least distance from
 * the source. With these inputs a negative distance shrinks the outline and grows its holes, and a
 * positive one grows it. Results arrive in a ContenitoreLivello, a list of levels, a dictionary
 * keyed by source sides, or an interruption container, and the read-only helpers Area, Width,
 * AssertBox and Nearest measure them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AnotherPackage;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    /// <summary>OffsetEngine through OffsetPathMainClass.Elaborate, as Form2 calls it.</summary>
    public class OffsetEngineTests
    {
        /// <summary>
        /// 15 degrees. It is passed as the angle argument of Elaborate, and the first test shows
        /// that an angle of 0 makes an outward offset fail.
        /// </summary>
        private const double Angle = Math.PI / 12;

        /// <summary>
        /// Reads the values as x, y pairs in order, so it needs an even count: (0, 0, 100, 0, ...)
        /// gives the vertices (0, 0) and (100, 0).
        /// </summary>
        private static Profile Polygon(params double[] xy)
        {
            List<PuntoDueD> points = new List<PuntoDueD>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                points.Add(new PuntoDueD(xy[i], xy[i + 1]));
            }
            return new Profile(points, false);
        }

        /// <summary>
        /// Vertices go (min, min), (max, min), (max, max), (min, max), which is counterclockwise
        /// with Y up.
        /// </summary>
        private static Profile Square(double min, double max) => Polygon(min, min, max, min, max, max, min, max);

        // The notch (40..60 wide, from y = 20 up) leaves arms 40 wide over a base 20 thick.
        private static Profile UShape() => Polygon(0, 0, 100, 0, 100, 100, 60, 100, 60, 20, 40, 20, 40, 100, 0, 100);

        /// <summary>A circle of four quarter arcs about the origin, counterclockwise.</summary>
        private static Profile Circle(double radius)
        {
            // Each pass adds the arc from angle i·90° to (i+1)·90°. For example, i = 0 runs from
            // (r, 0) to (0, r), and the four arcs close at (r, 0).
            SegmentChain arcs = new SegmentChain();
            for (int i = 0; i < 4; i++)
            {
                PuntoDueD start = new PuntoDueD(radius * Math.Cos(i * Math.PI / 2), radius * Math.Sin(i * Math.PI / 2));
                PuntoDueD end = new PuntoDueD(radius * Math.Cos((i + 1) * Math.PI / 2), radius * Math.Sin((i + 1) * Math.PI / 2));
                // Centre on the left of the chord, points on its right: counterclockwise about it.
                arcs.Add(new Arco(start, end, radius, false, true));
            }
            // The arcs are wrapped first in an OffsetProfilo2D and then in a Profile, because
            // Elaborate's inputs take a Profile.
            OffsetProfilo2D profile = new OffsetProfilo2D();
            profile.SetListaLineaArco(arcs);
            return new Profile(profile);
        }

        /// <summary>
        /// Sixteen segments, x1 y1 x2 y2 and, for an arc, radius, clockwise and reversed: its arc
        /// of radius 111.6 shrinks to 1.6 at 110, all of it nearer than 110 to the arc before.
        /// </summary>
        private static readonly double[][] ArcProfile =
        {
            new double[] { 200, 0, 184.77590650225736, 57.402514854763467, 157.12164198567595, 0, 1 },
            new double[] { 184.77590650225736, 57.402514854763467, 141.42135623730951, 106.06601717798212, 184.7644312010631, 1, 0 },
            new double[] { 141.42135623730951, 106.06601717798212, 76.536686473017966, 138.581929876693, 96.1120850263577, 1, 0 },
            new double[] { 76.536686473017966, 138.581929876693, 1.4210854715202004E-14, 150, 185.42941494655403, 1, 0 },
            new double[] { 1.2246467991473532E-14, 150, -76.536686473017951, 138.581929876693, 114.16535486356281, 0, 1 },
            new double[] { -76.536686473017951, 138.581929876693, -141.42135623730948, 106.06601717798213, 85.897221286420248, 1, 0 },
            new double[] { -141.42135623730948, 106.06601717798213, -184.77590650225736, 57.402514854763481, 138.45802943147041, 1, 0 },
            new double[] { -184.77590650225736, 57.402514854763481, -200, 2.1316282072803006E-14, 140.2830175569739, 1, 0 },
            new double[] { -200, 1.8369701987210297E-14, -184.77590650225736, -57.402514854763453, 84.431516299321316, 1, 0 },
            new double[] { -184.77590650225736, -57.402514854763453, -141.42135623730954, -106.06601717798212, 143.11484228028996, 1, 0 },
            new double[] { -141.42135623730954, -106.06601717798212, -76.536686473018065, -138.58192987669298, 111.56541704403492, 0, 1 },
            new double[] { -76.536686473018065, -138.58192987669298, -4.2632564145606011E-14, -150, 180.57098875840416, 0, 1 },
            new double[] { -3.6739403974420595E-14, -150, 76.536686473018, -138.58192987669298 },
            new double[] { 76.536686473018, -138.58192987669298, 141.42135623730948, -106.06601717798215, 110.09868982312165, 0, 1 },
            new double[] { 141.42135623730948, -106.06601717798215, 184.7759065022573, -57.40251485476356, 111.90040291100934, 1, 0 },
            new double[] { 184.7759065022573, -57.40251485476356, 200, 0 },
        };

        /// <summary>
        /// Takes the absolute value, so either orientation gives a positive area: a 100 x 100
        /// square gives 10000.
        /// </summary>
        private static double Area(OffsetProfilo2D profile) => Math.Abs(OffsetGeometry.GetSignedArea(profile.GetListaLineaArco()));

        private static double Width(OffsetProfilo2D profile) => profile.GetEnvelope().Width();

        /// <summary>
        /// The getters are matched as the assertions need them. GetEndX and GetStartY hold the
        /// minimum, and GetStartX and GetEndY hold the maximum. Each is compared to 3 decimals.
        /// </summary>
        private static void AssertBox(OffsetProfilo2D profile, double min, double max)
        {
            BoundingBox box = profile.GetEnvelope();
            Assert.Equal(min, box.GetEndX(), 3);
            Assert.Equal(min, box.GetStartY(), 3);
            Assert.Equal(max, box.GetStartX(), 3);
            Assert.Equal(max, box.GetEndY(), 3);
        }

        /// <summary>Least distance of the contour's vertices and midpoints from the profile.</summary>
        private static double Nearest(OffsetProfilo2D contour, OffsetProfilo2D profile)
        {
            // Starts from double.MaxValue, so a contour with no segments returns double.MaxValue.
            double nearest = double.MaxValue;
            foreach (BaseLineaArco segment in contour.GetListaLineaArco())
            {
                // Takes two samples per segment: its start point, and either its midpoint or, for
                // an arc, its point at parameter 0.5. The result is the distance at these samples,
                // not along the whole segment.
                PuntoDueD middle = segment is Arco ? ((Arco)segment).PointAt(0.5) : ((Linea)segment).GetMidPoint();
                foreach (BaseLineaArco side in profile.GetListaLineaArco())
                {
                    // Keeps the smallest distance from either sample to any side of the profile.
                    nearest = Math.Min(nearest, Math.Min(side.DistanceTo(middle), side.DistanceTo(segment.GetFirstPoint())));
                }
            }
            return nearest;
        }

        [Fact]
        public void SquareInwardOutwardAndNoFrame()
        {
            // Either orientation gives the same 80x80 square.
            foreach (Profile square in new[] { Square(0, 100), Polygon(0, 0, 0, 100, 100, 100, 100, 0) })
            {
                ContenitoreLivello inner = new ContenitoreLivello();
                // A distance of -10 on a 100 x 100 square leaves 80 x 80 = 6400, boxed 10..90.
                Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(square), -10, Angle, inner));
                PolygonalShape shape = Assert.Single(inner);
                Assert.IsType<ProfileWithHoles>(shape);
                Assert.Equal(6400, Area(shape.GetExternPolygon()), 3);
                AssertBox(shape.GetExternPolygon(), 10, 90);
            }

            // Outward, the frame's shape comes back with the grown square, sharp, as its hole.
            ContenitoreLivello outer = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), 10, Angle, outer));
            // The grown square comes back as hole 0 of the single shape, not as its outline.
            OffsetProfilo2D grown = Assert.Single(outer).GetHolesProfileAt(0);
            // Four segments means the corners were not rounded, and (100 + 2·10)² = 14400.
            Assert.Equal(4, grown.GetListaLineaArco().Count);
            Assert.Equal(14400, Area(grown), 1);
            AssertBox(grown, -10, 110);

            // Angle 0: no frame can be built. An empty profile cannot be offset.
            Assert.False(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), 10, 0, new ContenitoreLivello()));
            ContenitoreLivello none = new ContenitoreLivello();
            // The same container is passed to both empty calls, and the check after them shows
            // that neither call added anything.
            Assert.False(OffsetPathMainClass.Elaborate(new ProfileWithHoles(new Profile()), -10, Angle, none));
            Assert.False(OffsetPathMainClass.Elaborate(new ProfileWithHoles(new Profile()), 10, Angle, none));
            Assert.Empty(none);
        }

        [Fact]
        public void SharpApexIsChamfered()
        {
            // -4 comes back as exactly π.
            double angle = -4;
            OffsetEngine.AggiustaAngolo(ref angle);
            Assert.Equal(Math.PI, angle);

            // Isosceles, 30 degrees at the apex (0, 100), 75 at the base corners.
            double half = 100 * Math.Tan(Math.PI / 12);
            Profile triangle = Polygon(-half, 0, half, 0, 0, 100);
            ContenitoreLivello result = new ContenitoreLivello();
            // With an angle of π/4, the apex at 30° gets a chamfer and the base corners at 75° do
            // not. That gives three sides plus one chamfer.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(triangle), 5, Math.PI / 4, result));
            OffsetProfilo2D grown = Assert.Single(result).GetHolesProfileAt(0);
            Assert.Equal(4, grown.GetListaLineaArco().Count);
            Assert.True(Nearest(grown, triangle) >= 5 - 1e-3);
            // The chamfer is square to the apex bisector, 5 above the apex; the base stays sharp.
            BoundingBox box = grown.GetEnvelope();
            Assert.Equal(105, box.GetEndY(), 3);
            Assert.Equal(-5, box.GetStartY(), 3);
            // The chamfer's start and the next side's start, which is the chamfer's end, both lie
            // at y = 105.
            Assert.Equal(2, grown.GetListaLineaArco().Count(s => Math.Abs(s.GetFirstPoint().Y - 105) < 1e-3));

            // Broken border: the chamfer goes with the side before it, so three keys and one
            // piece of two segments.
            Dictionary<Linea, IList<Profile>> broken = new Dictionary<Linea, IList<Profile>>();
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(triangle), 5, Math.PI / 4, broken));
            // Each key maps to one piece. Sorted counts of 1, 1, 2 mean that one side carries its
            // chamfer.
            Assert.Equal(new[] { 1, 1, 2 }, broken.Values.Select(p => Assert.Single(p).GetListaLineaArco().Count).OrderBy(n => n));
        }

        [Fact]
        public void CircleOfArcsKeepsItsCentre()
        {
            foreach (double distance in new[] { 10.0, -10.0 })
            {
                List<ContenitoreLivello> levels = new List<ContenitoreLivello>();
                // The argument 1 is the level count. Distances of 10 and -10 give radii 60 and 40,
                // and every segment must stay an Arco with that radius.
                Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Circle(50)), distance, 1, Angle, levels));
                OffsetProfilo2D circle = Assert.Single(Assert.Single(levels)).GetExternPolygon();
                double radius = 50 + distance;
                Assert.All(circle.GetListaLineaArco(), s => Assert.Equal(radius, Assert.IsType<Arco>(s).Radius, 6));
                Assert.Equal(Math.PI * radius * radius, Area(circle), 3);
                AssertBox(circle, -radius, radius);
            }

            // A circle of two half arcs grows by 1 (as Dimezza offsets it), and one far from the
            // origin keeps a hole whose side is level with the joints of its arcs.
            SegmentChain halves = new SegmentChain();
            halves.Add(new Arco(new PuntoDueD(100, 0), new PuntoDueD(-100, 0), 100, false, true));
            halves.Add(new Arco(new PuntoDueD(-100, 0), new PuntoDueD(100, 0), 100, false, true));
            OffsetProfilo2D halvesProfile = new OffsetProfilo2D();
            halvesProfile.SetListaLineaArco(halves);
            ContenitoreLivello grown = new ContenitoreLivello();
            // Growing the radius to 101 gives an area of π·101² ≈ 32047, checked to 1 decimal. As
            // with the square, the grown outline is read from hole 0.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(new Profile(halvesProfile)), 1, Angle, grown));
            Assert.Equal(Math.PI * 101 * 101, Area(Assert.Single(grown).GetHolesProfileAt(0)), 1);
            Profile far = Circle(50);
            far.Translate(new PuntoIncrementale(1000, 1000));
            ProfileWithHoles plate = new ProfileWithHoles(far);
            // The hole spans 990..1010 by 995..1005 inside the circle of radius 50 about (1000,
            // 1000). Grown by 1, its farthest corner is √(11² + 6²) ≈ 12.5 from the centre, well
            // inside the shrunk radius of 49.
            plate.AddHole(Polygon(990, 995, 1010, 995, 1010, 1005, 990, 1005));
            ContenitoreLivello shrunk = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(plate, -1, Angle, shrunk));
            Assert.Equal(1, Assert.Single(shrunk).GetHoleCount());

            // Broken border: an arc's key is its chord.
            Profile source = Circle(50);
            Dictionary<Linea, IList<Profile>> broken = new Dictionary<Linea, IList<Profile>>();
            // This overload takes a Profile directly instead of a ProfileWithHoles.
            Assert.True(OffsetPathMainClass.Elaborate(source, -10, Angle, broken));
            // Sorts the keys by the position of the arc whose chord matches each key. The sequence
            // must then equal the chords in source order, which needs exactly one key per arc.
            Assert.Equal(source.GetListaLineaArco().Select(s => ((Arco)s).GetLinea()), broken.Keys.OrderBy(k => source.GetListaLineaArco().FindIndex(s => ((Arco)s).GetLinea() == k)));
            // Each piece is a quarter circle of radius 50 - 10 = 40, so its length is 40·π/2 ≈
            // 62.83.
            Assert.All(broken.Values, pieces => Assert.Equal(40 * Math.PI / 2, Assert.Single(pieces).TotalLength(), 6));
        }

        [Fact]
        public void HoleGrowsAndNarrowPartsSplit()
        {
            ProfileWithHoles holed = new ProfileWithHoles(Square(0, 100));
            holed.AddHole(Square(40, 60));
            ContenitoreLivello result = new ContenitoreLivello();
            // The outline shrinks to 10..90, and the hole grows by 10 on each side from 40..60 to
            // 30..70.
            Assert.True(OffsetPathMainClass.Elaborate(holed, -10, Angle, result));
            PolygonalShape shape = Assert.Single(result);
            AssertBox(shape.GetExternPolygon(), 10, 90);
            Assert.Equal(1, shape.GetHoleCount());
            AssertBox(shape.GetHolesProfileAt(0), 30, 70);

            // The base of the U is thinner than twice the distance: two arms 10x70 are left, and
            // the overlap under the notch comes back as an interruption path.
            ContenitoreLivello arms = new ContenitoreLivello();
            ContenitoreLivello interruptions = new ContenitoreLivello();
            Dictionary<Linea, IList<Profile>> broken = new Dictionary<Linea, IList<Profile>>();
            // The arms 0..40 and 60..100 shrink to 15..25 and 75..85, and their height runs
            // 15..85, giving 10 x 70 = 700. The notch grown to 25..75 reaches down to y = 5 while
            // the base rises to y = 15. That overlap of 50 x 10 = 500 is the interruption.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(UShape()), -15, Angle, arms, broken, interruptions));
            Assert.Equal(2, arms.Count);
            Assert.All(arms, a => Assert.Equal(700, Area(a.GetExternPolygon()), 3));
            // GetEndX is the minimum X, so the arms' left edges are 15 and 75.
            Assert.Equal(new[] { 15.0, 75.0 }, arms.Select(a => Math.Round(a.GetExternPolygon().GetEnvelope().GetEndX(), 6)).OrderBy(x => x));
            Assert.Equal(500, Area(Assert.Single(interruptions).GetExternPolygon()), 3);
            Assert.NotEmpty(broken);

            // A wide hole in the base grows into both arms and cuts each of them.
            ProfileWithHoles withHole = new ProfileWithHoles(UShape());
            // The hole 30..70 by 8..12, grown by 15, becomes 15..85 by -7..27. Each arm 15..25
            // then starts at y = 27, and 10 x (85 - 27) = 580.
            withHole.AddHole(Polygon(30, 8, 70, 8, 70, 12, 30, 12));
            ContenitoreLivello cut = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(withHole, -15, Angle, cut));
            Assert.Equal(2, cut.Count);
            Assert.All(cut, a => Assert.Equal(580, Area(a.GetExternPolygon()), 2));
        }

        [Fact]
        public void NeckClosesAndGrownHoleMeetsTheOutline()
        {
            // Two bulbs 80 wide joined by a neck 10 high: at -10 the neck's sides meet the bulbs'
            // sides end to middle and overlap them, and the bulbs part.
            Profile dumbbell = Polygon(0, 0, 80, 0, 80, 35, 120, 35, 120, 0, 200, 0, 200, 80, 120, 80, 120, 45, 80, 45, 80, 80, 0, 80);
            ContenitoreLivello bulbs = new ContenitoreLivello();
            // Each bulb shrinks from 0..80 to 10..70, which is 60 x 60 = 3600. The neck, 10 high,
            // is gone.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(dumbbell), -10, Angle, bulbs));
            Assert.Equal(new[] { 10.0, 130 }, bulbs.Select(b => Math.Round(b.GetExternPolygon().GetEnvelope().GetEndX(), 6)).OrderBy(x => x));
            Assert.All(bulbs, b => Assert.Equal(60, Width(b.GetExternPolygon()), 6));
            Assert.All(bulbs, b => Assert.Equal(3600, Area(b.GetExternPolygon()), 3));
            List<ContenitoreLivello> levels = new List<ContenitoreLivello>();
            // A count of 0 runs until nothing is left. Three levels fit bulbs of 60, 40 and 20
            // wide, with the next offset leaving nothing.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(dumbbell), -10, 0, Angle, levels));
            Assert.Equal(3, levels.Count);

            // The hole grown to 10..50 lies on the L's shrunk sides, which it takes out with it.
            ProfileWithHoles holed = new ProfileWithHoles(Polygon(0, 0, 200, 0, 200, 60, 60, 60, 60, 150, 0, 150));
            holed.AddHole(Square(20, 40));
            ContenitoreLivello parts = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(holed, -10, Angle, parts));
            // Sums each part's outline area minus its holes' areas. The L shrinks to 180 x 40 + 40
            // x 90 = 10800, less the hole grown to 40 x 40 = 1600, which gives 9200.
            Assert.Equal(9200, parts.Sum(p => Area(p.GetExternPolygon()) - Enumerable.Range(0, p.GetHoleCount()).Sum(i => Area(p.GetHolesProfileAt(i)))), 3);
        }

        [Fact]
        public void ArcsThatShrinkAwayLeaveTheRest()
        {
            SegmentChain segments = new SegmentChain();
            foreach (double[] s in ArcProfile)
            {
                PuntoDueD start = new PuntoDueD(s[0], s[1]);
                PuntoDueD end = new PuntoDueD(s[2], s[3]);
                // Rows of four values are lines. Longer rows are arcs, with the radius at index 4
                // and the flags at indexes 5 and 6 read as 1 = true.
                segments.Add(s.Length == 4 ? (BaseLineaArco)new Linea(start, end) : new Arco(start, end, s[4], s[5] == 1, s[6] == 1));
            }
            OffsetProfilo2D profile = new OffsetProfilo2D();
            profile.SetListaLineaArco(segments);
            ContenitoreLivello result = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(profile), -110, Angle, result));
            // Every sampled point of the result must lie at least 110 from the source, within
            // 1e-3.
            Assert.True(Nearest(Assert.Single(result).GetExternPolygon(), profile) >= 110 - 1e-3);

            // A corner rounded with radius 20.05 shrinks at 20 under the smallest radius an arc
            // can be offset to.
            SegmentChain rounded = new SegmentChain();
            rounded.Add(new Linea(0, 0, 100, 0));
            rounded.Add(new Linea(100, 0, 100, 79.95));
            rounded.Add(new Arco(new PuntoDueD(100, 79.95), new PuntoDueD(79.95, 100), 20.05, false, true));
            rounded.Add(new Linea(79.95, 100, 0, 100));
            rounded.Add(new Linea(0, 100, 0, 0));
            OffsetProfilo2D square = new OffsetProfilo2D();
            square.SetListaLineaArco(rounded);
            // The container is reused, so it is emptied first, and the single-shape check then
            // sees only this result.
            result.Clear();
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(square), -20, Angle, result));
            // The square shrinks to 20..80, which is 60 x 60 = 3600. A corner left with radius
            // 0.05 would remove only about 0.0005, so the area matches to 2 decimals either way.
            Assert.Equal(3600, Area(Assert.Single(result).GetExternPolygon()), 2);
        }

        [Fact]
        public void LevelsGoOnUntilEmptyOrCount()
        {
            List<ContenitoreLivello> levels = new List<ContenitoreLivello>();
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), -10, 0, Angle, levels));
            // Widths go 80, 60, 40 and 20, and stop where the next level would be 0 wide.
            Assert.Equal(new[] { 80.0, 60, 40, 20 }, levels.Select(l => Math.Round(Width(Assert.Single(l).GetExternPolygon()), 6)));

            // The same list is passed again, and afterwards it holds only the two new levels, so
            // earlier levels are not kept.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), -10, 2, Angle, levels));
            Assert.Equal(new[] { 80.0, 60 }, levels.Select(l => Math.Round(Width(Assert.Single(l).GetExternPolygon()), 6)));

            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), 10, 2, Angle, levels));
            // Outward, each level grows another 20, and the width is compared to 3 decimals.
            Assert.Equal(new[] { 120.0, 140 }, levels.Select(l => Math.Round(Width(Assert.Single(l).GetExternPolygon()), 3)));

            // A plain profile: the old levels are replaced inward too, and outward a count of 0 is one level.
            Assert.True(OffsetPathMainClass.Elaborate(Square(0, 100), -20, 2, Angle, levels));
            Assert.Equal(new[] { 60.0, 20 }, levels.Select(l => Math.Round(Width(Assert.Single(l).GetExternPolygon()), 6)));
            Assert.True(OffsetPathMainClass.Elaborate(Square(0, 100), 10, 0, Angle, levels));
            Assert.Equal(120, Width(Assert.Single(Assert.Single(levels)).GetExternPolygon()), 3);

            // A ring 30 wide: at 20 the grown hole swallows the shrunk outline, so one level.
            ProfileWithHoles ring = new ProfileWithHoles(Square(0, 100));
            ring.AddHole(Square(30, 70));
            // The outline shrinks to 10..90 and the hole grows to 20..80. A second step would give
            // an outline of 20..80 inside a hole of 10..90, leaving nothing.
            Assert.True(OffsetPathMainClass.Elaborate(ring, -10, 0, Angle, levels));
            PolygonalShape first = Assert.Single(Assert.Single(levels));
            AssertBox(first.GetHolesProfileAt(0), 20, 80);
        }

        [Fact]
        public void BrokenBorderKeysAreTheSides()
        {
            ProfileWithHoles square = new ProfileWithHoles(Square(0, 100));
            Dictionary<Linea, IList<Profile>> broken = new Dictionary<Linea, IList<Profile>>();
            // Expects four keys, and each key must be one of the square's own side objects.
            Assert.True(OffsetPathMainClass.Elaborate(square, -10, Angle, broken));
            Assert.Equal(4, broken.Count);
            Assert.All(broken.Keys, k => Assert.Contains(k, square.GetExternPolygon().GetListaLineaArco()));
            foreach (KeyValuePair<Linea, IList<Profile>> side in broken)
            {
                BaseLineaArco piece = Assert.Single(Assert.Single(side.Value).GetListaLineaArco());
                // Each side's piece is 100 - 2·10 = 80 long, with its midpoint 10 from that side.
                Assert.Equal(80, piece.GetLength(), 6);
                Assert.Equal(10, side.Key.PerpendicularDistanceTo(((Linea)piece).GetMidPoint()), 6);
            }

            // Outward through the frame: only the square's own sides, 120 long; the frame's border
            // gives no pieces and no interruption paths.
            broken.Clear();
            ContenitoreLivello interruptions = new ContenitoreLivello();
            // Passes null as the first result container, so only the broken border and the
            // interruptions are collected. Each piece is 100 + 2·10 = 120 long.
            Assert.True(OffsetPathMainClass.Elaborate(new ProfileWithHoles(Square(0, 100)), 10, Angle, null, broken, interruptions));
            Assert.Equal(4, broken.Count);
            Assert.All(broken.Values, pieces => Assert.Equal(120, Assert.Single(pieces).TotalLength(), 3));
            Assert.Empty(interruptions);
        }
    }
}
