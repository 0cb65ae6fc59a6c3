using System.Drawing;

namespace OffsetPath
{
	/// <summary>
	/// Descrizione di classT.
	/// </summary>
	public class ViewTransform
	{
	// Attributi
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

	// Costruttori
	public ViewTransform()
		{
		}


	// Metodi
	public void MethodA()
	{
	float d3 = Viewport.Width;
	float d4 = Viewport.Height;
	// A Viewport of height zero, or a Source of height zero, gives an infinite or undefined ratio.
	float d5 = d3 / d4;

	// questa è l'area finestra in unità delle distanze
	Target.CopyFrom(Source);

	// d3 e d4 sono il width e height dell'immagine definitiva
	// Scale.X,Scale.Y servono per la trasformazione INCREMENTALE

	// res è il rapporto d'aspetto dell'area di partenza in unità delle distanze
	float res = (float)Source.Width() / (float)Source.Height();
	// The fit is decided by the wider aspect; e.g. a Source of 200x100 (2.0) in a 400x400 viewport
	// (1.0) gives Scale 2 and grows Target in Y by a factor of 2.
	if (res >= d5) // d5 rapp. aspetto immagine definitiva
		{
		// High will fit, determine how much to increase the width in order to maintain the aspect ratio
		Scale.X = d3 / (float)Source.Width();
		Scale.Y = Scale.X;
		Target.ScaleY((double)(res / d5));
		}
	else
		{
		// Width will fit, determine how much to increase the height in order to maintain the aspect ratio
		Scale.Y = d4 / (float)Source.Height();
		Scale.X = Scale.Y;
		Target.MethodB((double)(d5 / res));
		}

	if(FlipX)
		Scale.X = -Scale.X;
	if(FlipY)
		Scale.Y = -Scale.Y;


	// re-centra la finestra (in coordinate estese a pieno schermo)
	PuntoDueD r = Source.MethodB();

	// centro dell'area grafica dello schermo
	Point pnt2 = new Point(Viewport.X+Viewport.Width/2, Viewport.Y+Viewport.Height/2);

	// posiziona CentPunRif (punto centr.rif.) dati i fatt. Z.I.
	Origin.X = r.X - (double)pnt2.X/Scale.X;

	// Origin is placed so that the Source centre maps to the viewport centre; the scale sign is
	// already included here, so flips move Origin too.
	Origin.Y = r.Y - (double)pnt2.Y/Scale.Y;
	}


	/// <summary>
	/// A_0 is a pixel offset, turned into drawing units through Scale before the Source is moved.
	/// </summary>
	public void MethodA(PuntoIncrementale A_0)
	{
	Source.ApplyPointOffset(new PuntoIncrementale(A_0.X/this.Scale.X, A_0.Y/this.Scale.Y));
	}


	public void MethodA(double A_0)
	{
	this.Source.ScaleAboutCenter(A_0);
	}


	public PuntoDueD MethodA(Point A_0)
	{
	// Inverse of the mapping below: pixel / Scale + Origin.
	PuntoDueD puntoDueD = new PuntoDueD(this.Origin.X+(double)A_0.X/this.Scale.X, this.Origin.Y+(double)A_0.Y/this.Scale.Y, false);
	return (puntoDueD);
	}


	public Point MethodA(PuntoDueD A_0)
	{
	// Casting to int truncates toward zero, so values are not rounded to the nearest pixel.
	Point pnt = new Point((int)((A_0.X - this.Origin.X)*this.Scale.X), (int)((A_0.Y - this.Origin.Y)*this.Scale.Y));
	return (pnt);
	}


	public void MethodB(PuntoIncrementale A_0)
	{
	this.Source.ApplyPointOffset(A_0);
	}


	// Distruttori
	~ViewTransform()
		{
		}
	}//ViewTransform
}
