using System;
using System.Collections.Generic;

namespace OffsetPath
{
	/// <summary>
	/// An ordered path of profile segments (lines and arcs), end to end.
	/// </summary>
	public class SegmentChain : System.Collections.Generic.List<BaseLineaArco>
	{
		public SegmentChain()
			{
			}


		public bool HasSelfIntersection()
		{
		// Every segment gets a wrapper holding its bounding box, filled by GetBounds, so the sort
		// and pruning below work on boxes rather than on curves.
		List<SegmentBox> entries = new List<SegmentBox>();
		int i;
		SegmentBox entry;
		for(i=0; i<this.Count;i++)
			{
			entry = new SegmentBox();
			entry.Segment= this[i];
			entry.Segment.GetBounds(entry.Bounds);
			entries.Add(entry);
			}

		MinXComparer comparer = new MinXComparer();

		entries.Sort(comparer);

		int i1 = 0;
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		bool found = false;
		// Stops at the first pair that really crosses.
		while((i1<entries.Count) && (!found))
			{
			int i2 = i1+1;
			double maxX = entries[i1].Bounds.GetStartX();
			// The box's end corner holds its smallest X, so after the sort the inner loop only
			// advances while a later box starts left of the current box's largest X.
			while( (!found) && (i2<entries.Count) && (entries[i2].Bounds.GetEndX()<maxX) )
				{
				if(entries[i1].Bounds.Intersects(entries[i2].Bounds) && entries[i1].Segment.FindIntersections(entries[i2].Segment, listaInters))
					found = true;
				i2++;
				}
			i1++;
			}

		return found;
		}


		/// <summary>
		/// Adds a copy of the given line or arc rather than the object itself; a segment of any
		/// other type is silently ignored.
		/// </summary>
		public void AddCopy(BaseLineaArco segment)
		{
		if(segment is Linea)
			{
			this.Add(new Linea(segment as Linea));
			return;
			}

		if(segment is Arco)
			{
			this.Add(new Arco(segment as Arco));
			return;
			}
		}


		/// <summary>
		/// Replaces the contents with whatever segments[i].Copy() returns for each element; an
		/// empty input leaves this list empty.
		/// </summary>
		public void CopyFrom(List<BaseLineaArco> segments)
		{
		this.Clear();
		int i = 0;
		while(i<segments.Count)
			{
			this.Add(segments[i].Copy());
			i++;
			}
		}


		// merge
		public bool TryMerge(SegmentChain other)
		{
		// verifichiamo che entrambi i percorsi abbiano elementi
		if(this.Count<1)
			return false;
		// An empty path can never share an endpoint, so no merge is tried.
		if(other.Count<1)
			return false;

		// verifichiamo se gli estremi di uno coincidono
		if(this[0].GetFirstPoint().AlmostEquals(other[0].GetFirstPoint()))
			{
			// Both starts coincide: reversing this path makes its end meet the start of other. This
			// path and other are both changed, and other is emptied on success.
			this.ReverseDirection();
			// percorso other aggiunto in coda a this
			this.AggiungiElementiLineaArco(other);
			return true;
			}
		// Start of this meets end of other: reversing both keeps them in the same order, tail to
		// head.
		if(this[0].GetFirstPoint().AlmostEquals(other[other.Count-1].GetLastPoint()))
			{
			this.ReverseDirection();
			other.ReverseDirection();
			// percorso other aggiunto in coda a this
			this.AggiungiElementiLineaArco(other);
			return true;
			}
		if(this[this.Count-1].GetLastPoint().AlmostEquals(other[0].GetFirstPoint()))
			{
			// aggiungiamo gli elementi di other a this
			this.AggiungiElementiLineaArco(other);
			return true;
			}
		// Both ends coincide, so only other is reversed before appending.
		if(this[this.Count-1].GetLastPoint().AlmostEquals(other[other.Count-1].GetLastPoint()))
			{
			other.ReverseDirection();
			this.AggiungiElementiLineaArco(other);
			return true;
			}
		return false;
		}


		/// <summary>
		/// With endsOnly true, only the first start and the last end are compared, which tests for
		/// a closed path, and an empty list throws. Otherwise each segment must end where the next
		/// one starts, the last wrapping to the first, and an empty list passes.
		/// </summary>
		public bool IsClosed(bool endsOnly)
		{
		int count = this.Count;
		if(endsOnly)
			return this[0].GetFirstPoint().AlmostEquals(this[count-1].GetLastPoint());

		// verifica continuità del percorso
		int i1;
		for(i1=0; i1<count; i1++)
			{
			// The modulo wraps the last segment back to the first, so an open path always fails
			// this full check.
			int next= (i1+1) % count;
			if(!this[i1].GetLastPoint().AlmostEquals(this[next].GetFirstPoint() ))
				return false;
			}
		return true;
		}


		// elimina raccordi troppo piccoli
		public void RemoveShorterThan(double minLength)
		{
		// Segments whose GetLength() is below minLength are removed; i is stepped back so the
		// element shifted into slot i is still checked.
		int i;
		for(i=0;i<this.Count;i++)
			{
			if(this[i].GetLength()<minLength)
				{
				this.RemoveAt(i);
				i--;
				}
			}
		}


		/// <summary>
		/// Removes and returns the element at index; an index out of range throws.
		/// </summary>
		public BaseLineaArco TakeAt(int index)
		{
		BaseLineaArco result = this[index];
		this.RemoveAt(index);
		return result;
		}


		/// <summary>
		/// Each intersection point found is appended to points, with the indices of both segments
		/// added to firstIndices and secondIndices in step, so the three lists stay parallel.
		/// </summary>
		public void FindSelfIntersections(List<PuntoDueD> points, List<int> firstIndices, List<int> secondIndices)
		{
		List<SegmentBox> entries = new List<SegmentBox>();
		int i;
		SegmentBox entry;
		for(i=0; i<this.Count;i++)
			{
			entry = new SegmentBox();
			entry.Segment= this[i];
			entry.Segment.GetBounds(entry.Bounds);
			// The original position is kept because sorting reorders the wrappers.
			entry.Index = i;
			entries.Add(entry);
			}

		MinXComparer comparer = new MinXComparer();

		entries.Sort(comparer);

		int i1 = 0;
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		while(i1<entries.Count)
			{
			int i2 = i1+1;
			double maxX = entries[i1].Bounds.GetStartX();
			while( (i2<entries.Count) && (entries[i2].Bounds.GetEndX()<maxX) )
				{
				if(entries[i1].Bounds.Intersects( entries[i2].Bounds ))
				 if(entries[i1].Segment.FindIntersections(entries[i2].Segment, listaInters))
					{
					// The shared buffer is drained completely here so points from one pair never
					// carry over into the next.
					while(listaInters.Count>0)
						{
						points.Add(listaInters[listaInters.Count-1]);
						listaInters.RemoveAt(listaInters.Count-1);
						firstIndices.Add(entries[i1].Index); // indici curve sx
						secondIndices.Add(entries[i2].Index); // indici curve dx
						}
					}
				i2++;
				}
			i1++;
			}
		}


		/// <summary>
		/// Segments of this path (InThisChain true) are kept only if they touch otherBounds, the
		/// box of other, and those of other only if they touch thisBounds; this pre-filters before
		/// the pairwise search.
		/// </summary>
		public void FindIntersections(List<BaseLineaArco> other, List<PuntoDueD> points, List<int> thisIndices, List<int> otherIndices, BoundingBox thisBounds, BoundingBox otherBounds)
		{
		List<SegmentBox> entries = new List<SegmentBox>();
		int i;
		SegmentBox entry;
		for(i=0; i<this.Count;i++)
			{
			entry = new SegmentBox();
			entry.Segment = this[i];
			entry.Segment.GetBounds(entry.Bounds);
			entry.Index = i;
			entry.InThisChain = true;
			if(otherBounds.Intersects(entry.Bounds))
				entries.Add(entry);
			}
		for(i=0; i<other.Count;i++)
			{
			entry = new SegmentBox();
			entry.Segment= other[i];
			entry.Segment.GetBounds(entry.Bounds);
			entry.Index = i;
			entry.InThisChain = false;
			if(thisBounds.Intersects(entry.Bounds))
				entries.Add(entry);
			}

		MinXComparer comparer = new MinXComparer();

		entries.Sort(comparer);

		int i1 = 0;
		List<PuntoDueD> listaInters = new List<PuntoDueD>();
		while(i1<entries.Count)
			{
			int i2 = i1+1;
			double maxX = entries[i1].Bounds.GetStartX();
			while( (i2<entries.Count) && (entries[i2].Bounds.GetEndX()<maxX) )
				{
				if((entries[i1].InThisChain ^ entries[i2].InThisChain) && (entries[i1].Bounds.Intersects(entries[i2].Bounds)) )
				if(entries[i1].Segment.FindIntersections(entries[i2].Segment, listaInters))
					{
					while(listaInters.Count>0)
						{
						points.Add(listaInters[listaInters.Count-1]);
						listaInters.RemoveAt(listaInters.Count-1);
						// thisIndices always gets the index from this path and otherIndices the
						// index from other, whatever order the sort gave them.
						if(entries[i1].InThisChain)
							thisIndices.Add(entries[i1].Index);
						else
							thisIndices.Add(entries[i2].Index);
						if(entries[i1].InThisChain)
							otherIndices.Add(entries[i2].Index);
						else
							otherIndices.Add(entries[i1].Index);
						}
					}
				i2++;
				}
			i1++;
			}
		}


		/// <summary>
		/// Reversing the list alone leaves each segment pointing the old way; Reverse() is called
		/// on each element so start and end follow the new order.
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


		public void ReplaceItems(List<BaseLineaArco> segments)
		{
		this.Clear();
		int i=0;
		while(i<segments.Count)
			{
			this.Add(segments[i]);
			i++;
			}
		}


		/// <summary>
		/// The appended elements are shared, not copied, and segments is emptied afterwards.
		/// </summary>
		public void AggiungiElementiLineaArco(List<BaseLineaArco> segments)
		{
		int i = 0;
		while(i<segments.Count)
			{
			Add(segments[i]);
			i++;
			}
		//svuota la lista sorgente
		segments.Clear();
		}


		~SegmentChain()
			{
			}


		// A segment with its bounding box and its position, for the sweeps over boxes.
		public class SegmentBox
			{
			public BaseLineaArco Segment;
			public bool InThisChain = true; // true for a segment of this path, false for the other
			public BoundingBox Bounds = new BoundingBox();
			public int Index;

			public SegmentBox() {}

			}

		
		// Orders the boxed segments by the X of their box end corner (the smallest X).
		public class MinXComparer: IComparer<SegmentBox>
			{
			public MinXComparer() {}


			public int Compare(SegmentBox l1, SegmentBox l2)
			{
			// The same instance compares equal; otherwise the order is by the X of the box end
			// point only.
			if( Object.ReferenceEquals(l1, l2) )
				return 0;

			double x1=l1.Bounds.GetEndPnt().X;
			double x2=l2.Bounds.GetEndPnt().X;
			if(x1>x2)
				return 1;
			if(x1==x2)
				return 0;
			return -1;
			}
		}
	}
}
