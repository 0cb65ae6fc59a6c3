using System;

namespace OffsetPath
{

	/// <summary>
	/// Descrizione di classP.
	/// </summary>
	public class LineReflexAngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public Linea Line;

	// Costruttori
	public LineReflexAngleComparer()
		{
		}

		// Metodi
		public int Compare(PuntoDueD P1, PuntoDueD P2)
		{
		// Points are ranked by ReflexAngleTo, from the direction of classA to the vector from
		// classA.Start to each point; classA must be set before sorting.
		if( !Object.ReferenceEquals(P1, P2) )
		{
			// calcolo punti sulla linea rispetto al punto classA.Start
			PuntoIncrementale toP1 = new PuntoIncrementale(Line.Start, P1);
			PuntoIncrementale toP2 = new PuntoIncrementale(Line.Start, P2);
			double angle1=Line.Direction.ReflexAngleTo(toP1);
			double angle2=Line.Direction.ReflexAngleTo(toP2);

			if (angle1 > angle2) return 1;
			if (angle1 < angle2) return -1;
			}
		return 0;
		}
	}
}
