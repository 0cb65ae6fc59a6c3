using System;

namespace OffsetPath
{

	/// <summary>
	/// Orders points by CounterClockwiseAngleTo from the direction of Line to the
	/// vector from Line.Start to each point.
	/// </summary>
	public class LineCounterClockwiseAngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public Linea Line;

	public LineCounterClockwiseAngleComparer()
		{
		}

		public int Compare(PuntoDueD P1, PuntoDueD P2)
		{
		// Points are ranked by CounterClockwiseAngleTo, from the direction of Line to the vector from
		// Line.Start to each point; Line must be set before sorting.
		if( !Object.ReferenceEquals(P1, P2) )
		{
			// calcolo vettori dal punto Line.Start ai due punti
			PuntoIncrementale toP1 = new PuntoIncrementale(Line.Start, P1);
			PuntoIncrementale toP2 = new PuntoIncrementale(Line.Start, P2);
			double angle1=Line.Direction.CounterClockwiseAngleTo(toP1);
			double angle2=Line.Direction.CounterClockwiseAngleTo(toP2);

			if (angle1 > angle2) return 1;
			if (angle1 < angle2) return -1;
			}
		return 0;
		}
	}
}
