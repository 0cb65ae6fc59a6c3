using System;

namespace OffsetPath
{

	/// <summary>
	/// Ordina i punti per distanza crescente dal punto Origin: il più vicino per primo.
	/// </summary>
	public class DistanceComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public PuntoDueD Origin;

		public int Compare(PuntoDueD x, PuntoDueD y)
		{
		if( !Object.ReferenceEquals(x, y) )
		{
			double xDistance = Origin.DistanceTo(x);
			double yDistance = Origin.DistanceTo(y);
			if (xDistance > yDistance) return 1;
			if (xDistance < yDistance) return -1;
			}
		return 0;
		}
	}
}
