/*
 * Tests PanelCustom and related parts. The cases cover saving and reloading input profiles
 * exactly, rejecting unreadable files while keeping the inputs, fitting the view to a profile,
 * wheel zoom about the panel centre and resetting the view. Other cases check GraphicEnd filling a
 * rectangle on a bitmap and Form2's generation handler giving the panel one ellipse. Reflection
 * reaches the private members vista, panelCustom1 and btnGeneraRandom_Click by name, so renaming
 * any of them breaks these tests.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using OffsetPath;
using Xunit;

namespace OffsetPath.Tests
{
    /// <summary>PanelCustom: its files, its view and Form2's Genera Cosine (run under xvfb-run).</summary>
    public class PanelCustomTests
    {
        /// <summary>A 200 x 100 rectangle with an arc on top and a round hole made of two arcs.</summary>
        private static ProfileWithHoles ProfiloConArcoEForo()
        {
            // The rectangle is 200 x 100, and its top side is an arc of radius 150.25 from (200,
            // 100) to (0, 100).
            SegmentChain outline = new SegmentChain();
            outline.Add(new Linea(new PuntoDueD(0, 0), new PuntoDueD(200, 0)));
            outline.Add(new Linea(new PuntoDueD(200, 0), new PuntoDueD(200, 100)));
            outline.Add(new Arco(new PuntoDueD(200, 100), new PuntoDueD(0, 100), 150.25, true, false));
            outline.Add(new Linea(new PuntoDueD(0, 100), new PuntoDueD(0, 0)));
            OffsetProfilo2D profile = new OffsetProfilo2D();
            profile.SetListaLineaArco(outline);
            ProfileWithHoles shape = new ProfileWithHoles(profile);
            SegmentChain hole = new SegmentChain();
            // The hole's two half arcs of radius 30.1 meet at x = 69.9 and x = 130.1, which is
            // 60.2 apart, so their centre is (100, 50).
            hole.Add(new Arco(new PuntoDueD(130.1, 50), new PuntoDueD(69.9, 50), 30.1, false, true));
            hole.Add(new Arco(new PuntoDueD(69.9, 50), new PuntoDueD(130.1, 50), 30.1, false, true));
            OffsetProfilo2D holeProfile = new OffsetProfilo2D();
            holeProfile.SetListaLineaArco(hole);
            shape.AddHole(holeProfile);
            return shape;
        }

        /// <summary>
        /// Compares coordinates, radius and flags with exact equality. The file must therefore give
        /// back every double bit for bit, not just rounded.
        /// </summary>
        private static void StessoProfilo(OffsetProfilo2D expected, OffsetProfilo2D actual)
        {
            Assert.Equal(expected.GetListaLineaArco().Count, actual.GetListaLineaArco().Count);
            for (int i = 0; i < expected.GetListaLineaArco().Count; i++)
            {
                BaseLineaArco e = expected.GetListaLineaArco()[i], a = actual.GetListaLineaArco()[i];
                Assert.Equal(e.GetType(), a.GetType());
                Assert.Equal(e.GetFirstPoint().X, a.GetFirstPoint().X);
                Assert.Equal(e.GetFirstPoint().Y, a.GetFirstPoint().Y);
                Assert.Equal(e.GetLastPoint().X, a.GetLastPoint().X);
                Assert.Equal(e.GetLastPoint().Y, a.GetLastPoint().Y);
                Arco ea = e as Arco, aa = a as Arco;
                if (ea != null)
                {
                    Assert.Equal(ea.Radius, aa.Radius);
                    Assert.Equal(ea.IsClockwise, aa.IsClockwise);
                    Assert.Equal(ea.IsReversed, aa.IsReversed);
                }
            }
            // The envelopes are rebuilt, so containment works on the loaded profile.
            Assert.Equal(expected.GetEnvelope().Width(), actual.GetEnvelope().Width(), 9);
            Assert.Equal(expected.GetEnvelope().Height(), actual.GetEnvelope().Height(), 9);
        }

        [Fact]
        public void SaveAndLoadGiveBackProfileWithArcAndHole()
        {
            // The finally block deletes the temporary file even when an assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                ProfileWithHoles shape = ProfiloConArcoEForo();
                PanelCustom panel = new PanelCustom();
                panel.PlotPolygon(shape);
                // The second input is the hole alone, used as an outline, so the file holds one
                // profile with a hole and one without.
                panel.PlotPolygon(new ProfileWithHoles(shape.GetHolesProfileAt(0)));
                panel.SaveProfiles(path);

                PanelCustom loaded = new PanelCustom();
                // The panel to load into already has an input and stale results in both lists. The
                // checks after loading show that LoadProfiles replaced the input and cleared the
                // results.
                loaded.PlotPolygon(new ProfileWithHoles(shape.GetExternPolygon()));
                loaded.finalPolygonList.Add(new ContenitoreLivello { shape });
                loaded.additionalPolygonList.Add(shape);
                loaded.LoadProfiles(path);
                // The results of the old inputs go with them.
                Assert.Empty(loaded.finalPolygonList);
                Assert.Empty(loaded.additionalPolygonList);
                Assert.Equal(2, loaded.GetInputCount());
                Assert.Equal(1, loaded.GetInputProfile(0).GetHoleCount());
                Assert.Equal(0, loaded.GetInputProfile(1).GetHoleCount());
                StessoProfilo(shape.GetExternPolygon(), loaded.GetInputProfile(0).GetExternPolygon());
                StessoProfilo(shape.GetHolesProfileAt(0), loaded.GetInputProfile(0).GetHolesProfileAt(0));
                StessoProfilo(shape.GetHolesProfileAt(0), loaded.GetInputProfile(1).GetExternPolygon());
                // (20, 20) lies inside the rectangle and away from the hole about (100, 50).
                Assert.True(loaded.GetInputProfile(0).GetExternPolygon().ContainsPoint(new PuntoDueD(20, 20)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Each text must throw FormatException. The cases are free text, an empty file, FORO as
        /// the first record, a line with too few numbers, a number written with a comma, and words
        /// in the last two fields.
        /// </summary>
        [Theory]
        [InlineData("questo non è un profilo\n")]
        [InlineData("")]
        [InlineData("FORO\nL 0 0 1 0\n")]
        [InlineData("PROFILO\nL 0 0 1\n")]
        [InlineData("PROFILO\nL 0,5 0 1 0\n")]
        [InlineData("PROFILO\nA 0 0 2 0 1 si no\n")]
        public void FileThatCannotBeReadThrowsAndKeepsInputs(string text)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, text);
                PanelCustom panel = new PanelCustom();
                ProfileWithHoles shape = ProfiloConArcoEForo();
                panel.PlotPolygon(shape);
                // A failed load leaves the earlier input in place as the same instance.
                Assert.Throws<FormatException>(() => panel.LoadProfiles(path));
                Assert.Equal(1, panel.GetInputCount());
                Assert.Same(shape, panel.GetInputProfile(0));
            }
            finally
            {
                File.Delete(path);
            }
            // The file was deleted in the finally block, so reading it now must throw
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new PanelCustom().ReadProfiles(path));
        }

        [Fact]
        public void ZoomFitsProfileWheelZoomsAboutCentreResetRestores()
        {
            PanelCustom panel = new PanelCustom();
            panel.Size = new Size(400, 300);
            // Reads the private view field vista by name.
            ViewTransform view = (ViewTransform)typeof(PanelCustom).GetField("vista", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);
            // Start: one drawing unit per pixel, origin at the panel centre, Y up.
            Assert.Equal(new Point(200, 150), view.ToScreen(new PuntoDueD(0, 0)));
            Assert.Equal(new Point(210, 140), view.ToScreen(new PuntoDueD(10, 10)));

            panel.PlotPolygon(new ProfileWithHoles(new Profile(new System.Collections.Generic.List<PuntoDueD> { new PuntoDueD(0, 0), new PuntoDueD(10, 0), new PuntoDueD(10, 10) }, false)));
            panel.PlotPolygon(ProfiloConArcoEForo());
            // Fits the view to input 1, the 200-wide profile, not the small triangle at input 0.
            panel.ZoomToProfile(1);
            BoundingBox box = new BoundingBox();
            panel.GetInputProfile(1).GetBounds(box);
            // The box's end point holds the minimum X and maximum Y, which becomes the top-left
            // pixel because Y is flipped on screen.
            Point topLeft = view.ToScreen(box.GetEndPnt());
            Point bottomRight = view.ToScreen(box.GetStartPoint());
            // The box is inside the panel with a margin, centred, and fills most of one side.
            Assert.InRange(topLeft.X, 1, 60);
            Assert.InRange(topLeft.Y, 1, 100);
            Assert.InRange(bottomRight.X, 340, 399);
            Assert.InRange(bottomRight.Y, 200, 299);
            Assert.True(bottomRight.X - topLeft.X > 0.85 * 400 || bottomRight.Y - topLeft.Y > 0.85 * 300);
            // Centred means the left and right edges sum to the panel width, within 2 pixels. The
            // same holds vertically.
            Assert.InRange(topLeft.X + bottomRight.X - 400, -2, 2);
            Assert.InRange(topLeft.Y + bottomRight.Y - 300, -2, 2);

            // Records the drawing point under the panel centre. A wheel delta of 120 must zoom in
            // and keep that point at (200, 150).
            PuntoDueD centre = view.FromScreen(new Point(200, 150));
            double scale = view.Scale.X;
            panel.ZoomWithWheel(panel, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 120));
            Assert.True(view.Scale.X > scale);
            Assert.Equal(new Point(200, 150), view.ToScreen(centre));
            // Two steps of -120 after one step of +120 leave the scale below where it started.
            panel.ZoomWithWheel(panel, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
            panel.ZoomWithWheel(panel, new MouseEventArgs(MouseButtons.None, 0, 0, 0, -120));
            Assert.True(view.Scale.X < scale);

            // RefreshView(true) brings back the start view, where (10, 10) is at (210, 140).
            panel.RefreshView(true);
            Assert.Equal(new Point(210, 140), view.ToScreen(new PuntoDueD(10, 10)));
        }

        [Fact]
        public void RectangleIsFilledWhereItsBoxIsWithYUp()
        {
            // The panel's start view on 400 x 300: origin at the centre, Y up.
            GraphicEnd drawing = new GraphicEnd { Origin = new PuntoDueD(-200, 150, false), Scale = new PuntoDueD(1, -1, false) };
            using (Bitmap bitmap = new Bitmap(400, 300))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                drawing.RiempiRettangolo(new BoundingBox(0, 50, 50, 0), graphics, Brushes.Black);
                // (25, 25) is the pixel (225, 125); (25, -25) is (225, 175).
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(225, 125).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(225, 175).ToArgb());
            }
        }

        [Fact]
        public void GeneraCosineGivesThePanelTheEllipse()
        {
            using (Form2 form = new Form2())
            {
                PanelCustom panel = (PanelCustom)typeof(Form2).GetField("panelCustom1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Size size = panel.Size;
                // Invokes the button handler with a null sender and empty arguments. The ellipse
                // it gives the panel depends on the panel's size.
                typeof(Form2).GetMethod("btnGeneraRandom_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal(1, panel.GetInputCount());
                OffsetProfilo2D ellipse = panel.GetInputProfile(0).GetExternPolygon();
                Assert.Equal(4000, ellipse.GetListaLineaArco().Count);
                // The width is 90% of the panel width, cut to an even integer. For a panel 333
                // wide, (int)299.7 = 299 becomes 298.
                Assert.Equal((int)(size.Width * 0.9) / 2 * 2, ellipse.GetEnvelope().Width(), 6);
                Assert.Equal((int)(size.Height * 0.9) / 2 * 2, ellipse.GetEnvelope().Height(), 6);
                // The envelope's centre is at the origin, so the ellipse is centred on (0, 0).
                Assert.Equal(0.0, ellipse.GetEnvelope().GetCenter().X, 6);
                Assert.Equal(0.0, ellipse.GetEnvelope().GetCenter().Y, 6);
            }
        }
    }
}
