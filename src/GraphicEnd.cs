/*
 * Draws and fills the program's 2D shapes on a System.Drawing Graphics surface. Every model point
 * passes through ToScreen, which subtracts Origin and then multiplies by Scale on each axis, so
 * the outline (Disegna) and fill (Riempi) methods share only those two fields. Each arc, whether
 * alone, inside a profile or bounding a circular segment, goes through GetArcGeometry, which turns
 * center, radius and endpoints into the bounding rectangle and the whole-degree start and sweep
 * that GDI+ expects. Profiles are built into one GraphicsPath for filling, while outlines are
 * drawn piece by piece. Most GDI+ calls sit in try blocks whose exceptions are discarded.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace OffsetPath
{
	public class GraphicEnd
	{
		/// <summary>
		/// Model point that lands on screen (0,0). It is subtracted before scaling, so it is in
		/// model units.
		/// </summary>
		public PuntoDueD Origin = new PuntoDueD(0.0, 0.0);
		/// <summary>
		/// Per-axis multiplier applied after the Origin shift; a negative component flips that
		/// axis. With Origin (10,20) and Scale (2,-2), model point (15,25) maps to (10,-10).
		/// </summary>
		public PuntoDueD Scale = new PuntoDueD(1.0, 1.0);
		public GraphicEnd()
		{
		}
		/// <summary>
		/// Builds one closed figure from the profile's pieces in list order, with lines as straight
		/// segments and arcs through GetArcGeometry; pieces of any other type are skipped. The
		/// caller owns the returned path and must dispose it; a profile with no pieces gives an
		/// empty path.
		/// </summary>
		private GraphicsPath BuildPath(OffsetProfilo2D profile)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			if (profile.GetListaLineaArco().Count == 0)
			{
				return graphicsPath;
			}
			for (int i = 0; i < profile.GetListaLineaArco().Count; i++)
			{
				if (profile.GetListaLineaArco()[i] as Linea != null)
				{
					PuntoDueD start = profile.GetListaLineaArco()[i].GetFirstPoint();
					PuntoDueD end = profile.GetListaLineaArco()[i].GetLastPoint();
					// GetFirstPoint and GetLastPoint return new points, so mapping them in place
					// leaves the profile unchanged.
					this.ToScreen(start);
					this.ToScreen(end);
					graphicsPath.AddLine((float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
				}
				else if (profile.GetListaLineaArco()[i] as Arco != null)
				{
					BoundingBox bounds = new BoundingBox();
					int startAngle;
					int sweepAngle;
					this.GetArcGeometry(profile.GetListaLineaArco()[i] as Arco, bounds, out startAngle, out sweepAngle);
					// Sizes and sweeps are truncated to int, so tiny arcs can round to 0. They are
					// forced to 1 so that GDI+ receives a non-empty rectangle and sweep.
					if (sweepAngle == 0)
					{
						sweepAngle = 1;
					}
					int width = (int)bounds.Width();
					if (width == 0)
					{
						width = 1;
					}
					int height = (int)bounds.Height();
					if (height == 0)
					{
						height = 1;
					}
					graphicsPath.AddArc((float)bounds.GetEndPnt().X, (float)bounds.GetStartPoint().Y, width, height, startAngle, sweepAngle);
				}
			}
			// Within one figure, GDI+ joins each added segment to the previous one with a straight
			// line. CloseFigure adds the final edge back to the first point.
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
		/// <summary>
		/// Maps the point in place and returns nothing. Callers therefore pass copies or local
		/// points whenever the model object must keep its coordinates.
		/// </summary>
		private void ToScreen(PuntoDueD point)
		{
			point.X -= this.Origin.X;
			point.Y -= this.Origin.Y;
			point.X *= this.Scale.X;
			point.Y *= this.Scale.Y;
		}
		public void DisegnaLinea(Linea line, Graphics graphics, Pen pen)
		{
			PuntoDueD start = line.GetFirstPoint();
			PuntoDueD end = line.GetLastPoint();
			this.ToScreen(start);
			this.ToScreen(end);
			// Exceptions from the draw call are discarded, so a failing call simply leaves this
			// line undrawn.
			try
			{
				graphics.DrawLine(pen, (float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
			}
			catch (Exception)
			{
			}
		}
		public void RiempiRettangolo(BoundingBox box, Graphics graphics, Brush brush)
		{
			// Copies are made because ToScreen mutates its argument; the caller's box keeps its
			// model coordinates.
			PuntoDueD corner1 = new PuntoDueD(box.GetEndPnt());
			PuntoDueD corner2 = new PuntoDueD(box.GetStartPoint());
			this.ToScreen(corner1);
			this.ToScreen(corner2);
			float left = (float)corner1.X;
			// A mirrored axis swaps the corners' roles: the other corner gives the left edge when X
			// is mirrored, and the top edge when Y is. Width and height are taken as absolute values.
			if (this.Scale.X < 0.0)
			{
				left = (float)corner2.X;
			}
			float top = (float)corner2.Y;
			if (this.Scale.Y < 0.0)
			{
				top = (float)corner1.Y;
			}
			try
			{
				graphics.FillRectangle(brush, left, top, (float)Math.Abs(corner1.X - corner2.X), (float)Math.Abs(corner1.Y - corner2.Y));
			}
			catch (Exception)
			{
			}
		}
		public void DisegnaRettangolo(BoundingBox box, Graphics graphics, Pen pen)
		{
			PuntoDueD corner1 = new PuntoDueD(box.GetEndPnt());
			PuntoDueD corner2 = new PuntoDueD(box.GetStartPoint());
			this.ToScreen(corner1);
			this.ToScreen(corner2);
			float left = (float)corner1.X;
			if (this.Scale.X < 0.0)
			{
				left = (float)corner2.X;
			}
			float top = (float)corner2.Y;
			if (this.Scale.Y < 0.0)
			{
				top = (float)corner1.Y;
			}
			try
			{
				graphics.DrawRectangle(pen, left, top, (float)Math.Abs(corner1.X - corner2.X), (float)Math.Abs(corner1.Y - corner2.Y));
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// The vertices are copied before mapping, so the triangle keeps its model coordinates. The
		/// path is three explicit edges and is disposed after filling.
		/// </summary>
		public void RiempiTriangolo(Triangle triangle, Graphics graphics, Brush brush)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			PuntoDueD vertexA = new PuntoDueD(triangle.VertexA);
			PuntoDueD vertexB = new PuntoDueD(triangle.VertexB);
			PuntoDueD vertexC = new PuntoDueD(triangle.VertexC);
			this.ToScreen(vertexA);
			this.ToScreen(vertexB);
			this.ToScreen(vertexC);
			graphicsPath.AddLine((float)vertexA.X, (float)vertexA.Y, (float)vertexB.X, (float)vertexB.Y);
			graphicsPath.AddLine((float)vertexB.X, (float)vertexB.Y, (float)vertexC.X, (float)vertexC.Y);
			graphicsPath.AddLine((float)vertexC.X, (float)vertexC.Y, (float)vertexA.X, (float)vertexA.Y);
			graphics.FillPath(brush, graphicsPath);
			graphicsPath.Dispose();
		}
		/// <summary>
		/// Each edge is a temporary Linea built from copies of the vertices, and DisegnaLinea maps
		/// only further copies, so the triangle is unchanged.
		/// </summary>
		public void DisegnaTriangolo(Triangle triangle, Graphics graphics, Pen pen)
		{
			this.DisegnaLinea(new Linea(triangle.VertexA, triangle.VertexB), graphics, pen);
			this.DisegnaLinea(new Linea(triangle.VertexB, triangle.VertexC), graphics, pen);
			this.DisegnaLinea(new Linea(triangle.VertexC, triangle.VertexA), graphics, pen);
		}
		public void RiempiPolygonoAncheConIsole(PolygonalShape shape, Graphics graphics, Brush brush)
		{
			if (shape.GetExternPolygon().GetListaLineaArco().Count == 0)
			{
				return;
			}
			// The outer profile and each hole go into one path. With FillMode.Alternate, regions
			// inside a hole are left unfilled. Holes with two or fewer pieces are skipped.
			GraphicsPath graphicsPath = this.BuildPath(shape.GetExternPolygon());
			for (int i = 0; i < shape.GetHoleCount(); i++)
			{
				if (shape.GetHolesProfileAt(i).GetListaLineaArco().Count > 2)
				{
					using (GraphicsPath holePath = this.BuildPath(shape.GetHolesProfileAt(i)))
					{
						graphicsPath.AddPath(holePath, false);
					}
				}
			}
			graphicsPath.FillMode = FillMode.Alternate;
			try
			{
				graphics.FillPath(brush, graphicsPath);
			}
			catch (Exception)
			{
			}
			graphicsPath.Dispose();
		}
		/// <summary>
		/// Outlines the outer profile and then each hole. Unlike filling, holes are drawn whatever
		/// their piece count.
		/// </summary>
		public void DisegnaPolygonoAncheConIsole(PolygonalShape shape, Graphics graphics, Pen pen)
		{
			this.DisegnaProfilo(shape.GetExternPolygon(), graphics, pen);
			for (int i = 0; i < shape.GetHoleCount(); i++)
			{
				this.DisegnaProfilo(shape.GetHolesProfileAt(i), graphics, pen);
			}
		}
		/// <summary>
		/// Fills the region between the arc and its chord. The rectangle size and the sweep get the
		/// same truncation and minimum of 1 as in BuildPath.
		/// </summary>
		public void RiempiSegmentoCircolare(CircularSegment segment, Graphics graphics, Brush brush)
		{
			BoundingBox bounds = new BoundingBox();
			int startAngle;
			int sweepAngle;
			this.GetArcGeometry(segment.GetArc(), bounds, out startAngle, out sweepAngle);
			if (sweepAngle == 0)
			{
				sweepAngle = 1;
			}
			int width = (int)bounds.Width();
			if (width == 0)
			{
				width = 1;
			}
			int height = (int)bounds.Height();
			if (height == 0)
			{
				height = 1;
			}
			GraphicsPath graphicsPath = new GraphicsPath();
			// The arc is closed by the straight line from its end back to its start, so the filled
			// region is the circular segment.
			graphicsPath.AddArc((float)bounds.GetEndPnt().X, (float)bounds.GetStartPoint().Y, width, height, startAngle, sweepAngle);
			// These are the same GetLinea end points that GetArcGeometry uses for the angles; they
			// are mapped here to draw the closing edge from end back to start.
			PuntoDueD start = segment.GetArc().GetLinea().GetFirstPoint();
			PuntoDueD end = segment.GetArc().GetLinea().GetLastPoint();
			this.ToScreen(start);
			this.ToScreen(end);
			graphicsPath.AddLine((float)end.X, (float)end.Y, (float)start.X, (float)start.Y);
			graphics.FillPath(brush, graphicsPath);
			graphicsPath.Dispose();
		}
		/// <summary>
		/// Outline of the same region: the arc plus its chord drawn as a straight line.
		/// </summary>
		public void DisegnaSegmentoCircolare(CircularSegment segment, Graphics graphics, Pen pen)
		{
			this.DisegnaArco(segment.GetArc(), graphics, pen);
			this.DisegnaLinea(segment.GetArc().GetLinea(), graphics, pen);
		}
		public void RiempiCerchio(Circle circle, Graphics graphics, Brush brush)
		{
			BoundingBox bounds = new BoundingBox();
			circle.GetBounds(bounds);
			// The corners returned by the box are mapped in place and then read back through the
			// same getters for the ellipse call, so this local box ends up holding screen
			// coordinates.
			this.ToScreen(bounds.GetStartPoint());
			this.ToScreen(bounds.GetEndPnt());
			try
			{
				graphics.FillEllipse(brush, (float)bounds.GetEndPnt().X, (float)bounds.GetStartPoint().Y, (float)bounds.Width(), (float)bounds.Height());
			}
			catch (Exception)
			{
			}
		}
		public void DisegnaCerchio(Circle circle, Graphics graphics, Pen pen)
		{
			BoundingBox bounds = new BoundingBox();
			circle.GetBounds(bounds);
			this.ToScreen(bounds.GetStartPoint());
			this.ToScreen(bounds.GetEndPnt());
			graphics.DrawEllipse(pen, (float)bounds.GetEndPnt().X, (float)bounds.GetStartPoint().Y, (float)bounds.Width(), (float)bounds.Height());
		}
		/// <summary>
		/// Draws one arc outline. A zero size or sweep is raised to 1 before DrawArc, and a failing
		/// call is ignored.
		/// </summary>
		public void DisegnaArco(Arco arco, Graphics graphics, Pen pen)
		{
			BoundingBox bounds = new BoundingBox();
			int startAngle;
			int sweepAngle;
			this.GetArcGeometry(arco, bounds, out startAngle, out sweepAngle);
			if (sweepAngle == 0)
			{
				sweepAngle = 1;
			}
			int width = (int)bounds.Width();
			if (width == 0)
			{
				width = 1;
			}
			int height = (int)bounds.Height();
			if (height == 0)
			{
				height = 1;
			}
			try
			{
				graphics.DrawArc(pen, (float)bounds.GetEndPnt().X, (float)bounds.GetStartPoint().Y, width, height, startAngle, sweepAngle);
			}
			catch (Exception)
			{
			}
		}
		/// <summary>
		/// Fills the closed path from BuildPath with the default fill mode, considering no holes,
		/// and disposes the path afterwards.
		/// </summary>
		public void RiempiProfilo(OffsetProfilo2D profile, Graphics graphics, Brush brush)
		{
			GraphicsPath graphicsPath = this.BuildPath(profile);
			try
			{
				graphics.FillPath(brush, graphicsPath);
			}
			catch (Exception)
			{
			}
			graphicsPath.Dispose();
		}
		/// <summary>
		/// Draws each line and arc on its own instead of as one path, so no closing edge is added
		/// between the last piece and the first.
		/// </summary>
		public void DisegnaProfilo(OffsetProfilo2D profile, Graphics graphics, Pen pen)
		{
			for (int i = 0; i < profile.GetListaLineaArco().Count; i++)
			{
				if (profile.GetListaLineaArco()[i] as Linea != null)
				{
					this.DisegnaLinea(profile.GetListaLineaArco()[i] as Linea, graphics, pen);
				}
				else if (profile.GetListaLineaArco()[i] as Arco != null)
				{
					this.DisegnaArco(profile.GetListaLineaArco()[i] as Arco, graphics, pen);
				}
			}
		}
		/// <summary>
		/// Writes the arc's screen-space bounding square into bounds and returns the GDI+ start
		/// angle and sweep in whole degrees. The center, the endpoints and the square are all
		/// mapped with ToScreen, so the angles describe the arc as it will appear on screen.
		/// </summary>
		private void GetArcGeometry(Arco arc, BoundingBox bounds, out int startAngle, out int sweepAngle)
		{
			PuntoDueD center = arc.GetCenter();
			// The circle's square is built in model coordinates and then mapped. Afterwards,
			// GetEndPnt supplies the left x and GetStartPoint supplies the top y for GDI+.
			bounds.SetCorners(center.X - arc.Radius, center.Y + arc.Radius, center.X + arc.Radius, center.Y - arc.Radius);
			this.ToScreen(bounds.GetEndPnt());
			this.ToScreen(bounds.GetStartPoint());
			// A negative Scale component swaps which mapped corner is the minimum. Rebuilding the
			// box from one corner and expanding it to the other restores ordered extents, so Width
			// and Height come out non-negative.
			BoundingBox screenBounds = new BoundingBox(bounds.GetEndPnt());
			screenBounds.ExpandTo(bounds);
			bounds.CopyFrom(screenBounds);
			PuntoDueD screenCenter = new PuntoDueD(center);
			this.ToScreen(screenCenter);
			PuntoDueD start = arc.GetLinea().GetFirstPoint();
			PuntoDueD end = arc.GetLinea().GetLastPoint();
			this.ToScreen(start);
			this.ToScreen(end);
			PuntoIncrementale toStart = new PuntoIncrementale(screenCenter, start);
			PuntoIncrementale toEnd = new PuntoIncrementale(screenCenter, end);
			// Only the direction of this reference vector matters for the angle; its length of 100
			// has no effect.
			PuntoIncrementale xAxis = new PuntoIncrementale(100.0, 0.0);
			// The start angle is measured on screen from the +x axis, after the mapping, so it
			// already reflects any axis flip.
			double startDegrees = xAxis.CounterClockwiseAngleTo(toStart) * GeometryConstants.RadiansToDegrees;
			double sweepDegrees;
			// Mirroring exactly one axis reverses the turning direction on screen. The arc's own
			// IsReversed flag is XORed with this to choose a positive or negative sweep.
			bool mirrored = this.Scale.X * this.Scale.Y < 0.0;
			if (arc.IsReversed ^ mirrored)
			{
				sweepDegrees = toStart.CounterClockwiseAngleTo(toEnd) * GeometryConstants.RadiansToDegrees;
			}
			else
			{
				sweepDegrees = -toStart.AngleTo(toEnd) * GeometryConstants.RadiansToDegrees;
			}
			// The angles are truncated to whole degrees, so drawn arcs can be off from the model
			// by up to a degree at each end.
			startAngle = (int)startDegrees;
			sweepAngle = (int)sweepDegrees;
		}
	}
}
