using System;

namespace OffsetPath
{

	/// <summary>
	/// Ordina i punti per distanza crescente dal punto a: il più vicino per primo.
	/// </summary>
	public class DistanceComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public PuntoDueD a;

		// Metodi
		public int Compare(PuntoDueD A, PuntoDueD B)
		{
		if( !Object.ReferenceEquals(A, B) )
		{
			double D1 = a.MethodC(A);
			double D2 = a.MethodC(B);
			if (D1 > D2) return 1;
			if (D1 < D2) return -1;
			}
		return 0;
		}
	}
}
