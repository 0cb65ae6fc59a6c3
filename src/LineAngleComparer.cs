using System;


namespace OffsetPath
{

	/// <summary>
	/// Orders points by the angle (AngleTo) from the direction of Line to the vector from
	/// Line.Start to each point.
	/// </summary>
	public class LineAngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public Linea Line;

	public LineAngleComparer()
		{
		}

		public int Compare(PuntoDueD P1, PuntoDueD P2)
		{
		if( !Object.ReferenceEquals(P1, P2) )
		{
			// calcolo vettori dal punto Line.Start ai due punti
			PuntoIncrementale toP1 = new PuntoIncrementale(Line.Start, P1);
			PuntoIncrementale toP2 = new PuntoIncrementale(Line.Start, P2);
			// Same as LineCounterClockwiseAngleComparer but ranked with AngleTo instead of CounterClockwiseAngleTo;
			// Line must be set before use.
			double angle1=Line.Direction.AngleTo(toP1);
			double angle2=Line.Direction.AngleTo(toP2);

			if (angle1 > angle2) return 1;
			if (angle1 < angle2) return -1;
			}
		return 0;
		}
	}
}
