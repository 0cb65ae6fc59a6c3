using System;

namespace OffsetPath
{

	/// <summary>
	/// A list of segment chains, with the steps that join open chains sharing an endpoint.
	/// </summary>
	public class ChainList : System.Collections.Generic.List<SegmentChain>
	{
	public ChainList()
		{
		}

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
			// verifica se il percorso è chiuso
			if(chain.IsClosed(true)==false)
				// se il percorso è aperto si cerca un altro percorso aperto a cui unirlo
				for(int i=0;i<this.Count;i++)
					{
					// solo se anche questo percorso è aperto...
					// verifica se il percorso è chiuso
					if(this[i].IsClosed(true)==false) // se il percorso è aperto
						// fonde chain in this[i]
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
		// Kept chains come back in the order they were processed (the reverse of their original
		// order), and kept is emptied.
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
		return result;
		}


		/// <summary>
		/// Each chain from source is merged into an open chain of this list when it can be; the
		/// rest go back into source.
		/// </summary>
		public void MergeFrom(ChainList source)
		{ 
		ChainList leftovers = new ChainList();

		while(source.Count>0)
			{
			SegmentChain chain = source.TakeAt(source.Count-1);
			for(int i=0; i<this.Count; i++)
				// solo se il percorso è aperto...
				// verifica se il percorso è chiuso
				if(this[i].IsClosed(true) == false)
					// fonde chain in this[i]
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
		/// Chains of source that pass IsClosed(endsOnly) move to this list; the others stay in
		/// source in their original order.
		/// </summary>
		public void MoveMatching(ChainList source, bool endsOnly)
		{ 
		ChainList leftovers = new ChainList();
		while(source.Count>0)
			{
			SegmentChain chain = source.TakeAt(source.Count-1);

			// verifica se il percorso è chiuso
			if(chain.IsClosed(endsOnly)==true)
				this.Add(chain);
			else
				leftovers.Add(chain);
			}// while

		while(leftovers.Count>0)
			source.Add(leftovers.TakeAt(leftovers.Count-1));
		}


		~ChainList()
			{
			}

		}
	}
