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
		public void MergeOpenChains()
		{
		// avvicinando e inserendo in ordine i percorsi di forma errata
		ChainList kept = new ChainList();
		// Chains are taken from the end of the list; an open chain is merged into the first
		// remaining open chain that shares an endpoint, otherwise it is kept.
		while(this.Count>0)
			{
			SegmentChain chain = this[this.Count-1];
			this.RemoveAt(this.Count-1);
			// verifica direzione percorso
			if(chain.IsClosed(true)==false)
				// se percorso orientato male si riordinano gli elementi
				for(int i=0;i<this.Count;i++)
					{
					// solo se il percorso è errato...
					// verifica direzione percorso
					if(this[i].IsClosed(true)==false) // se il percorso rimane orientato male
						// fonde al precedente
						if(this[i].TryMerge(chain))
							{
							chain = null;
							// Pushing i past Count ends the for loop after the first successful
							// merge.
							i += Count;// uscita forzata per il for
							}//if
					}//for
			if(chain != null)
				kept.Add(chain);
			}//while
		// Kept chains come back in reverse order of processing, and classV is emptied.
		AppendAndClear(kept);
		}


		public void AppendAndClear(System.Collections.Generic.List<SegmentChain> chains)
		{
		int i=0;
		while(i<chains.Count)
			{
			Add(chains[i]);
			i++;
			}
		chains.Clear();
		}

		public SegmentChain TakeAt(int index)
		{
		SegmentChain result = this[index];
		this.RemoveAt(index);
		return (result);
		}


		/// <summary>
		/// Each chain from A_0 is merged into an open chain of this list when it can be; the rest
		/// go back into A_0.
		/// </summary>
		public void MergeFrom(ChainList source)
		{ 
		ChainList leftovers = new ChainList();

		while(source.Count>0)
			{
			SegmentChain chain = source.TakeAt(source.Count-1);
			for(int i=0; i<this.Count; i++)
				// solo se il percorso è errato...
				// verifica direzione percorso
				if(this[i].IsClosed(true) == false)
					// fonde al precedente
					if(this[i].TryMerge(chain))
						{
						chain = null;
						i += Count; // uscita forzata per il for
						}
			if(chain != null)
				leftovers.Add(chain);
			}//while

		// Taking from the end twice puts the leftover chains back in their original relative
		// order.
		while(leftovers.Count>0)
			source.Add(leftovers.TakeAt(leftovers.Count-1));
		}


		/// <summary>
		/// Chains of A_0 that pass MethodA(A_1) move to this list; the others stay in A_0 in their
		/// original order.
		/// </summary>
		public void MoveMatching(ChainList source, bool endsOnly)
		{ 
		ChainList leftovers = new ChainList();
		while(source.Count>0)
			{
			SegmentChain chain = source.TakeAt(source.Count-1);

			// verifica direzione percorso
			if(chain.IsClosed(endsOnly)==true)
				this.Add(chain);
			else
				leftovers.Add(chain);
			}// while

		while(leftovers.Count>0)
			source.Add(leftovers.TakeAt(leftovers.Count-1));
		}


		// Distruttori
		~ChainList()
			{
			}

		} // ChainList
	}
