using System;


namespace OffsetPath
{

	/// <summary>
	/// Descrizione di classR.
	/// </summary>
	public class ClassR : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public ForseLineaClassA classA;

	// Costruttori
	public ClassR()
		{
		}

		// Metodi
		public int Compare(PuntoDueD P1, PuntoDueD P2)
		{
		if( !Object.ReferenceEquals(P1, P2) )
		{
			// calcolo punti sulla linea rispetto al punto classA.Start
			ClassAtPuntoIncrementale clsAtPuI0 = new ClassAtPuntoIncrementale(classA.Start, P1);
			ClassAtPuntoIncrementale clsAtPuI1 = new ClassAtPuntoIncrementale(classA.Start, P2);
			// Same as ClassP but ranked with AngleTo instead of ReflexAngleTo; classA must be set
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
