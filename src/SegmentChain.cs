using System;
using System.Collections.Generic;

namespace OffsetPath
{
	/// <summary>
	/// Descrizione di classO_List_LineArco.
	/// </summary>
	public class SegmentChain : System.Collections.Generic.List<BaseLineaArco>
	{
		// Costruttori
		public SegmentChain()
			{
			}


		// Metodi
		public bool MethodA()
		{
		// Every segment gets a wrapper holding its bounding box, filled by f, so the sort and
		// pruning below work on boxes rather than on curves.
		List<SubClassA> R = new List<SubClassA>();
		int i;
		SubClassA r;
		for(i=0; i<this.Count;i++)
			{
			r = new SubClassA();
			r.Line= this[i];
			r.Line.CopyTo(r.Geometry);
			R.Add(r);
			}

		SubClassB subClassB = new SubClassB(); // necessario "new"

		// Sorting
		R.Sort(subClassB);

		// primo for cicla sui percorsi i
		int i1 = 0; // primo contatore
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		object found = false; // bool found
		// Stops at the first pair that really crosses; found is boxed as object, so each test
		// unboxes it back to bool.
		while((i1<R.Count) && (!(bool)found))
			{
			int i2 = i1+1; // secondo contatore
			double maxX = R[i1].Geometry.GetStartX();
			// The box's end corner holds its smallest X, so after the sort the inner loop only
			// advances while a later box starts left of the current box's largest X.
			while( (!(bool)found) && (i2<R.Count) && (R[i2].Geometry.GetEndX()<maxX) )
				{
				// qui gestione doppio for
				if(R[i1].Geometry.Intersects(R[i2].Geometry) && R[i1].Line.MethodB(R[i2].Line, listaInters))
					found = true;
				i2++;
				}
			i1++;
			}

		return (bool)found;
		}


		/// <summary>
		/// Adds a copy rather than the given object; a type that is neither of these two is
		/// silently ignored.
		/// </summary>
		public void MethodA(BaseLineaArco A_0)
		{
		if(A_0 is Linea)
			{
			this.Add(new Linea(A_0 as Linea));
			return;
			}

		if(A_0 is Arco)
			{
			this.Add(new Arco(A_0 as Arco));
			return;
			}
		}


		/// <summary>
		/// Replaces the contents with whatever A_0[i].MethodA() returns for each element; an empty
		/// input leaves this list empty.
		/// </summary>
		public void MethodA(List<BaseLineaArco> A_0)
		{
		this.Clear();
		int i = 0;
		while(i<A_0.Count)
			{
			this.Add(A_0[i].MethodA());
			i++;
			}
		}


		// merge
		public bool MethodA(SegmentChain A_0)
		{
		// verifichiamo che entrambi i percorsi abbiano elementi
		if(this.Count<1)
			return false;
		// An empty path can never share an endpoint, so no merge is tried.
		if(A_0.Count<1)
			return false;

		// verifichiamo se gli estremi di uno coincidono
		if(this[0].GetFirstPoint().MethodB(A_0[0].GetFirstPoint()))
			{
			// Both starts coincide: reversing this path makes its end meet the start of A_0. This
			// path and A_0 are both changed, and A_0 is emptied on success.
			this.ReverseDirection();
			// A_0.percorso aggiunto coda a coda
			this.AggiungiElementiLineaArco(A_0);
			return true;
			}
		// Start of this meets end of A_0: reversing both keeps them in the same order, tail to
		// head.
		if(this[0].GetFirstPoint().MethodB(A_0[A_0.Count-1].GetLastPoint()))
			{
			this.ReverseDirection();
			A_0.ReverseDirection();
			// A_0.percorso aggiunto coda a coda
			this.AggiungiElementiLineaArco(A_0);
			return true;
			}
		if(this[this.Count-1].GetLastPoint().MethodB(A_0[0].GetFirstPoint()))
			{
			// aggiungiamo gli elementi di A_0 a this.percorso
			this.AggiungiElementiLineaArco(A_0);
			return true;
			}
		// Both ends coincide, so only A_0 is reversed before appending.
		if(this[this.Count-1].GetLastPoint().MethodB(A_0[A_0.Count-1].GetLastPoint()))
			{
			A_0.ReverseDirection();
			this.AggiungiElementiLineaArco(A_0);
			return true;
			}
		return false;
		}//MethodA


		/// <summary>
		/// With A_0 true, only the first start and the last end are compared, which tests for a
		/// closed path; an empty list throws here.
		/// </summary>
		public bool MethodA(bool A_0)
		{
		int i = this.Count;
		if(A_0)
			return this[0].GetFirstPoint().MethodB(this[i-1].GetLastPoint());

		// verifica direzione percorso
		int i1;
		for(i1=0; i1<i; i1++)
			{
			// The modulo wraps the last segment back to the first, so an open path always fails
			// this full check.
			int ii1= (i1+1) % i;
			if(!this[i1].GetLastPoint().MethodB(this[ii1].GetFirstPoint() ))
				return false;
			}
		return true;
		}//MethodA


		// elimina raccordi troppo piccoli
		public void MethodA(double A_0)
		{
		// Segments whose g() is below A_0 are removed; i is stepped back so the element shifted
		// into slot i is still checked.
		int i;
		for(i=0;i<this.Count;i++)
			{
			if(this[i].GetLength()<A_0)
				{
				this.RemoveAt(i);
				i--;
				}
			}
		}


		/// <summary>
		/// Removes and returns the element at A_0; an index out of range throws.
		/// </summary>
		public BaseLineaArco MethodA(int A_0)
		{
		BaseLineaArco r = this[A_0];
		this.RemoveAt(A_0);
		return (r);
		}


		/// <summary>
		/// Each intersection point found is appended to A_0, with the indices of both segments
		/// added to A_1 and A_2 in step, so the three lists stay parallel.
		/// </summary>
		public void MethodA(List<PuntoDueD> A_0, List<int> A_1, List<int> A_2)
		{
		List<SubClassA> R = new List<SubClassA>();
		int i;
		SubClassA r;
		for(i=0; i<this.Count;i++)
			{
			r = new SubClassA();
			r.Line= this[i];
			r.Line.CopyTo(r.Geometry);
			// The original position is kept because sorting reorders the wrappers.
			r.Index = i;
			R.Add(r);
			}

		SubClassB subClassB = new SubClassB(); // necessario "new"

		// Sorting
		R.Sort(subClassB);

		// primo for cicla sui percorsi i
		int i1 = 0; // primo contatore
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		while(i1<R.Count)
			{
			int i2 = i1+1; // secondo contatore
			double maxX = R[i1].Geometry.GetStartX();
			while( (i2<R.Count) && (R[i2].Geometry.GetEndX()<maxX) )
				{
				// qui gestione doppio for
				if(R[i1].Geometry.Intersects( R[i2].Geometry ))
				 if(R[i1].Line.MethodB(R[i2].Line, listaInters))
					{
					// The shared buffer is drained completely here so points from one pair never
					// carry over into the next.
					while(listaInters.Count>0)
						{
						A_0.Add(listaInters[listaInters.Count-1]);
						listaInters.RemoveAt(listaInters.Count-1);
						A_1.Add(R[i1].Index); // indici curve sx
						A_2.Add(R[i2].Index); // indici curve dx
						}
					}
				i2++;
				}
			i1++;
			}
		}


		/// <summary>
		/// Segments of this path (subA true) are kept only if they touch box A_5, and those of A_0
		/// only if they touch A_4; this pre-filters before the pairwise search.
		/// </summary>
		public void MethodA(List<BaseLineaArco> A_0, List<PuntoDueD> A_1, List<int> A_2, List<int> A_3, BoundingBox A_4, BoundingBox A_5)
		{
		List<SubClassA> R = new List<SubClassA>();
		int i;
		SubClassA r;
		for(i=0; i<this.Count;i++)
			{
			r = new SubClassA();
			r.Line = this[i];
			r.Line.CopyTo(r.Geometry);
			r.Index = i;
			r.subA = true;
			if(A_5.Intersects(r.Geometry))
				R.Add(r);
			}
		for(i=0; i<A_0.Count;i++)
			{
			r = new SubClassA();
			r.Line= A_0[i];
			r.Line.CopyTo(r.Geometry);
			r.Index = i;
			r.subA = false;
			if(A_4.Intersects(r.Geometry))
				R.Add(r);
			}

		SubClassB subClassB = new SubClassB(); // necessario "new"

		// Sorting
		R.Sort(subClassB);

		// primo for cicla sui percorsi i
		int i1 = 0; // primo contatore
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		while(i1<R.Count)
			{
			int i2 = i1+1; // secondo contatore
			double maxX = R[i1].Geometry.GetStartX();
			while( (i2<R.Count) && (R[i2].Geometry.GetEndX()<maxX) )
				{
				// qui gestione doppio for
				if((R[i1].subA ^ R[i2].subA) && (R[i1].Geometry.Intersects(R[i2].Geometry)) )
				if(R[i1].Line.MethodB(R[i2].Line, listaInters))
					{
					while(listaInters.Count>0)
						{
						A_1.Add(listaInters[listaInters.Count-1]);
						listaInters.RemoveAt(listaInters.Count-1);
						// A_2 always gets the index from this path and A_3 the index from A_0,
						// whatever order the sort gave them.
						if(R[i1].subA)
							A_2.Add(R[i1].Index);
						else
							A_2.Add(R[i2].Index);
						if(R[i1].subA)
							A_3.Add(R[i2].Index);
						else
							A_3.Add(R[i1].Index);
						}
					}
				i2++;
				}
			i1++;
			}
		}


		/// <summary>
		/// Reversing the list alone leaves each segment pointing the old way; m() is called on each
		/// element so start and end follow the new order.
		/// </summary>
		public void ReverseDirection()
		{
		this.Reverse();

		int i;
		for(i=0;i<this.Count;i++)
			{
			this[i].Reverse();
			}
		}


		public void ReplaceItems(List<BaseLineaArco> A_0)
		{
		this.Clear();
		int i=0;
		while(i<A_0.Count)
			{
			this.Add(A_0[i]);
			i++;
			}
		}


		/// <summary>
		/// The appended elements are shared, not copied, and A_0 is emptied afterwards.
		/// </summary>
		public void AggiungiElementiLineaArco(List<BaseLineaArco> A_0)
		{
		int i = 0;
		while(i<A_0.Count)
			{
			Add(A_0[i]);
			i++;
			}
		//distrugge elementi
		A_0.Clear();
		}


		// Distruttori
		~SegmentChain()
			{
			}


		//classe interna
		public class SubClassA
			{
			public BaseLineaArco Line; // campo classe
			public bool subA = true; // campo per distinguere sub-percorso (A)
			public BoundingBox Geometry = new BoundingBox(); // campo classe
			public int Index;

			public SubClassA() {;}

			} // SubClassA

		
		//classe interna
		public class SubClassB: IComparer<SubClassA>
			{
			// Costruttori
			public SubClassB() {;}


			// Metodi
			public int Compare(SubClassA l1, SubClassA l2)
			{
			// The same instance compares equal; otherwise the order is by the X of the box end
			// point only.
			if( Object.ReferenceEquals(l1, l2) )
				return (0);

			double d=l1.Geometry.GetEndPnt().X;
			double d1=l2.Geometry.GetEndPnt().X;
			if(d>d1)
				return (1);
			if(d==d1)
				return (0);
			return (-1);
			}
		} //SubClassB
	}
}
