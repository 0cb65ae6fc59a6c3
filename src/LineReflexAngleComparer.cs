using System;

namespace OffsetPath
{

	/// <summary>
	/// Descrizione di classP.
	/// </summary>
	public class LineReflexAngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public Linea classA;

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
			PuntoIncrementale clsAtPuI0 = new PuntoIncrementale(classA.Start, P1);
			PuntoIncrementale clsAtPuI1 = new PuntoIncrementale(classA.Start, P2);
			double D1=classA.Direction.ReflexAngleTo(clsAtPuI0);
			double D2=classA.Direction.ReflexAngleTo(clsAtPuI1);

			if (D1 > D2) return 1;
			if (D1 < D2) return -1;
			}
		return 0;
		}
	}
}
