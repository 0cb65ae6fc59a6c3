using System.Drawing;

namespace OffsetPath
{
	/// <summary>
	/// Maps drawing coordinates to screen pixels: pixel = (point - Origin) * Scale. FitToViewport
	/// sets Scale and Origin so that Source fits Viewport, centred, and Target is the drawing area
	/// shown.
	/// </summary>
	public class ViewTransform
	{
	public bool FlipX = false;
	/// <summary>
	/// FlipY defaults to true so that drawing Y grows upward while screen Y grows downward.
	/// </summary>
	public bool FlipY = true;

	public PuntoDueD Origin = new PuntoDueD(0, 0, false);
	public BoundingBox Source = new BoundingBox(0, 0, 0, 0);

	// rett window in unità delle distanze
	public BoundingBox Target = new BoundingBox(0, 0, 0, 0);
	// fattori di ingrandimento (ZOOM in ingresso)
	public PuntoDueD Scale = new PuntoDueD(0, 0, false);
	public Rectangle Viewport = new Rectangle(0, 0, 0, 0);

	public ViewTransform()
		{
		}


	public void FitToViewport()
	{
	float viewportWidth = Viewport.Width;
	float viewportHeight = Viewport.Height;
	// A Viewport of height zero, or a Source of height zero, gives an infinite or undefined ratio.
	float viewportAspect = viewportWidth / viewportHeight;

	// questa è l'area finestra in unità delle distanze
	Target.CopyFrom(Source);

	// viewportWidth e viewportHeight sono il width e height dell'immagine definitiva
	// Scale.X,Scale.Y servono per la trasformazione INCREMENTALE

	// sourceAspect è il rapporto d'aspetto dell'area di partenza in unità delle distanze
	float sourceAspect = (float)Source.Width() / (float)Source.Height();
	// The fit is decided by the wider aspect; e.g. a Source of 200x100 (2.0) in a 400x400 viewport
	// (1.0) gives Scale 2 and grows Target in Y by a factor of 2.
	if (sourceAspect >= viewportAspect) // viewportAspect: rapp. aspetto immagine definitiva
		{
		// Width will fit, determine how much to increase the height in order to maintain the aspect ratio
		Scale.X = viewportWidth / (float)Source.Width();
		Scale.Y = Scale.X;
		Target.ScaleY(sourceAspect / viewportAspect);
		}
	else
		{
		// Height will fit, determine how much to increase the width in order to maintain the aspect ratio
		Scale.Y = viewportHeight / (float)Source.Height();
		Scale.X = Scale.Y;
		Target.ScaleX(viewportAspect / sourceAspect);
		}

	if(FlipX)
		Scale.X = -Scale.X;
	if(FlipY)
		Scale.Y = -Scale.Y;


	// re-centra la finestra (in coordinate estese a pieno schermo)
	PuntoDueD sourceCenter = Source.GetCenter();

	// centro dell'area grafica dello schermo
	Point viewportCenter = new Point(Viewport.X+Viewport.Width/2, Viewport.Y+Viewport.Height/2);

	// posiziona Origin (punto centr.rif.) dati i fatt. Z.I.
	Origin.X = sourceCenter.X - viewportCenter.X/Scale.X;

	// Origin is placed so that the Source centre maps to the viewport centre; the scale sign is
	// already included here, so flips move Origin too.
	Origin.Y = sourceCenter.Y - viewportCenter.Y/Scale.Y;
	}


	/// <summary>
	/// pixelOffset is a pixel offset, turned into drawing units through Scale before the Source is moved.
	/// </summary>
	public void TranslateByPixels(PuntoIncrementale pixelOffset)
	{
	Source.Translate(new PuntoIncrementale(pixelOffset.X/this.Scale.X, pixelOffset.Y/this.Scale.Y));
	}


	public void Zoom(double factor)
	{
	this.Source.ScaleAboutCenter(factor);
	}


	public PuntoDueD FromScreen(Point pixel)
	{
	// Inverse of the mapping below: pixel / Scale + Origin.
	PuntoDueD point = new PuntoDueD(this.Origin.X+pixel.X/this.Scale.X, this.Origin.Y+pixel.Y/this.Scale.Y, false);
	return point;
	}


	public Point ToScreen(PuntoDueD point)
	{
	// Casting to int truncates toward zero, so values are not rounded to the nearest pixel.
	Point pixel = new Point((int)((point.X - this.Origin.X)*this.Scale.X), (int)((point.Y - this.Origin.Y)*this.Scale.Y));
	return pixel;
	}


	public void Translate(PuntoIncrementale offset)
	{
	this.Source.Translate(offset);
	}


	~ViewTransform()
		{
		}
	}
}
