using System;

namespace OffsetPath
{

	/// <summary>
	/// Ordina i punti per angolo crescente, in senso antiorario da 0 a 360°, del vettore dal punto Origin.
	/// </summary>
	public class AngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public PuntoDueD Origin;

		public int Compare(PuntoDueD x, PuntoDueD y)
		{
		if( !Object.ReferenceEquals(x, y) )
		{
			double xAngle = Angle(x);
			double yAngle = Angle(y);
			if (xAngle > yAngle) return 1;
			if (xAngle < yAngle) return -1;
			}
		return 0;
		}

		private double Angle(PuntoDueD point)
		{
			double angle = Math.Atan2(point.Y - Origin.Y, point.X - Origin.X);
			return angle < 0 ? angle + GeometryConstants.FullTurn : angle;
		}
	}
}
