using System;

namespace OffsetPath
{

	/// <summary>
	/// Orders points by their X coordinate.
	/// </summary>
	public class XComparer : System.Collections.Generic.IComparer<PuntoDueD>
	{
	public XComparer()
		{
		}

		public int Compare(PuntoDueD A, PuntoDueD B)
		{
		if( !Object.ReferenceEquals(A, B) )
		{
			// Orders points by X only; points with equal X compare as equal whatever their Y.
			if (A.X > B.X) return 1;
			if (A.X < B.X) return -1;
			}
		return 0;
		}
	}
}
