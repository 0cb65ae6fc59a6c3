using System;

namespace OffsetPath
{

	/// <summary>
	/// Descrizione di classV.
	/// </summary>
	public class ChainList : System.Collections.Generic.List<SegmentChain>
	{
	// Costruttori
	public ChainList()
		{
		}

		// Metodi
		public void ReorderChains()
		{
		// avvicinando e inserendo in ordine i percorsi di forma errata
		ChainList classV = new ChainList();
		// Chains are taken from the end of the list; an open chain is merged into the first
		// remaining open chain that shares an endpoint, otherwise it is kept.
		while(this.Count>0)
			{
			SegmentChain classO_List_LineArco = this[this.Count-1];
			this.RemoveAt(this.Count-1);
			// verifica direzione percorso
			if(classO_List_LineArco.MethodA(true)==false)
				// se percorso orientato male si riordinano gli elementi
				for(int i=0;i<this.Count;i++)
					{
					// solo se il percorso è errato...
					// verifica direzione percorso
					if(this[i].MethodA(true)==false) // se il percorso rimane orientato male
						// fonde al precedente
						if(this[i].MethodA(classO_List_LineArco))
							{
							classO_List_LineArco = null;
							// Pushing i past Count ends the for loop after the first successful
							// merge.
							i += Count;// uscita forzata per il for
							}//if
					}//for
			if(classO_List_LineArco != null)
				classV.Add(classO_List_LineArco);
			}//while
		// Kept chains come back in reverse order of processing, and classV is emptied.
		AppendAndClear(classV);
		}


		public void AppendAndClear(System.Collections.Generic.List<SegmentChain> A_0)
		{
		int i=0;
		while(i<A_0.Count)
			{
			Add(A_0[i]);
			i++;
			}
		A_0.Clear();
		}

		public SegmentChain TakeAt(int A_0)
		{
		SegmentChain r = this[A_0];
		this.RemoveAt(A_0);
		return (r);
		}


		/// <summary>
		/// Each chain from A_0 is merged into an open chain of this list when it can be; the rest
		/// go back into A_0.
		/// </summary>
		public void ReorderInto(ChainList A_0)
		{ 
		ChainList classV = new ChainList();

		while(A_0.Count>0)
			{
			SegmentChain classO_List_LineArco = A_0.TakeAt(A_0.Count-1);
			for(int i=0; i<this.Count; i++)
				// solo se il percorso è errato...
				// verifica direzione percorso
				if(this[i].MethodA(true) == false)
					// fonde al precedente
					if(this[i].MethodA(classO_List_LineArco))
						{
						classO_List_LineArco = null;
						i += Count; // uscita forzata per il for
						}
			if(classO_List_LineArco != null)
				classV.Add(classO_List_LineArco);
			}//while

		// Taking from the end twice puts the leftover chains back in their original relative
		// order.
		while(classV.Count>0)
			A_0.Add(classV.TakeAt(classV.Count-1));
		}


		/// <summary>
		/// Chains of A_0 that pass MethodA(A_1) move to this list; the others stay in A_0 in their
		/// original order.
		/// </summary>
		public void MoveMatching(ChainList A_0, bool A_1)
		{ 
		ChainList classV = new ChainList();
		while(A_0.Count>0)
			{
			SegmentChain classO_List_LineArco = A_0.TakeAt(A_0.Count-1);

			// verifica direzione percorso
			if(classO_List_LineArco.MethodA(A_1)==true)
				this.Add(classO_List_LineArco);
			else
				classV.Add(classO_List_LineArco);
			}// while

		while(classV.Count>0)
			A_0.Add(classV.TakeAt(classV.Count-1));
		}


		// Distruttori
		~ChainList()
			{
			}

		} // ChainList
	}
