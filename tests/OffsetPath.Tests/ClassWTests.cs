using System;
using System.Collections.Generic;
using System.Linq;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    /// <summary>ClassW through OffsetPathMainClass.Elaborate, as Form2 calls it.</summary>
    public class ClassWTests
    {
        private const double Angle = Math.PI / 12;

        private static ClassN Polygon(params double[] xy)
        {
            List<PuntoDueD> points = new List<PuntoDueD>();
            for (int i = 0; i < xy.Length; i += 2)
            {
                points.Add(new PuntoDueD(xy[i], xy[i + 1]));
            }
            return new ClassN(points, true);
        }

        private static ClassN Square(double size) => Polygon(0, 0, size, 0, size, size, 0, size);

        private static double Area(OffsetProfilo2D profile) => Math.Abs(ClassAtAs.MethodB(profile.GetListaLineaArco()));

        private static void AssertBox(OffsetProfilo2D profile, double minX, double minY, double maxX, double maxY)
        {
            ClassAb box = profile.GetEnvelope();
            Assert.Equal(minX, box.GetEndX(), 3);
            Assert.Equal(maxY, box.GetEndY(), 3);
            Assert.Equal(maxX, box.GetStartX(), 3);
            Assert.Equal(minY, box.GetStartY(), 3);
        }

        [Fact]
        public void SquareInwardAndOutward()
        {
            ContenitoreLivello inner = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(new ClassC(Square(100)), -10, Angle, inner));
            PolygonalShape shape = Assert.Single(inner);
            Assert.IsType<ClassC>(shape);
            Assert.Equal(6400, Area(shape.GetExternPolygon()), 3);
            AssertBox(shape.GetExternPolygon(), 10, 10, 90, 90);

            // Outward, the frame's shape comes back with the grown square as its hole.
            ContenitoreLivello outer = new ContenitoreLivello();
            Assert.True(OffsetPathMainClass.Elaborate(new ClassC(Square(100)), 10, Angle, outer));
            OffsetProfilo2D grown = Assert.Single(outer).GetHolesProfileAt(0);
            Assert.Equal(4, grown.GetListaLineaArco().Count);
            Assert.Equal(14400, Area(grown), 1);
            AssertBox(grown, -10, -10, 110, 110);

            // Angle 0: no frame can be built.
            Assert.False(OffsetPathMainClass.Elaborate(new ClassC(Square(100)), 10, 0, new ContenitoreLivello()));
        }
    }
}
