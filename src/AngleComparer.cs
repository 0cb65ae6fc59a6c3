using System;

namespace OffsetPath
{

	/// <summary>
	/// Ordina i punti per angolo crescente, in senso antiorario da 0 a 360°, del vettore dal punto a.
	/// </summary>
	public class AngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public PuntoDueD a;

		// Metodi
		public int Compare(PuntoDueD A, PuntoDueD B)
		{
		if( !Object.ReferenceEquals(A, B) )
		{
			double D1 = Angle(A);
			double D2 = Angle(B);
			if (D1 > D2) return 1;
			if (D1 < D2) return -1;
			}
		return 0;
		}

		private double Angle(PuntoDueD P)
		{
			double angle = Math.Atan2(P.Y - a.Y, P.X - a.X);
			return angle < 0 ? angle + GeometryConstants.ad : angle;
		}
	}
}
