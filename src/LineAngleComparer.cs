using System;


namespace OffsetPath
{

	/// <summary>
	/// Descrizione di classR.
	/// </summary>
	public class LineAngleComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public Linea classA;

	// Costruttori
	public LineAngleComparer()
		{
		}

		// Metodi
		public int Compare(PuntoDueD P1, PuntoDueD P2)
		{
		if( !Object.ReferenceEquals(P1, P2) )
		{
			// calcolo punti sulla linea rispetto al punto classA.Start
			PuntoIncrementale clsAtPuI0 = new PuntoIncrementale(classA.Start, P1);
			PuntoIncrementale clsAtPuI1 = new PuntoIncrementale(classA.Start, P2);
			// Same as LineReflexAngleComparer but ranked with AngleTo instead of ReflexAngleTo; classA must be set
			// before use.
			double D1=classA.Direction.AngleTo(clsAtPuI0);
			double D2=classA.Direction.AngleTo(clsAtPuI1);

			if (D1 > D2) return 1;
			if (D1 < D2) return -1;
			}
		return 0;
		}
	}
}
