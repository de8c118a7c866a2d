/*
 * Gives a ScatterGram-typed face to CollectionBase: reads, writes, searches and removals all
 * forward to the inherited List. GetEnumerator wraps that list's enumerator in a nested class that
 * adds a ScatterGram-typed Current.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	// Strongly typed 
	public class ScatterGramCollection : CollectionBase 
	{
		// Indexer
		public ScatterGram this[ int index ] 
		{
			get { return ( ( ScatterGram )List[ index ] ); }
			set { List[ index ] = value; }
		}

		// Операции с коллекцией
		public int Add( ScatterGram value ) { return ( List.Add( value ) ); }
		/// <summary>
		/// Returns -1 when the item is absent; matching uses Equals, so the first equal item is the
		/// one found.
		/// </summary>
		public int IndexOf( ScatterGram value ) { return ( List.IndexOf( value ) ); }
		public void Insert( int index, ScatterGram value ) { List.Insert( index, value ); }
		public void Remove( ScatterGram value ) { List.Remove( value ); }
		public bool Contains( ScatterGram value ) { return ( List.Contains( value ) ); }

		public IEnumerator GetEnumerator()
		{
			return new ScatterGramEnumerator( this );
		}

		// Реализация IEnumerator
		internal class ScatterGramEnumerator : IEnumerator 
		{
			private IEnumerator enumerator;

			public ScatterGramEnumerator( ScatterGramCollection collection ) : base()
			{
				// The cast reaches CollectionBase's enumerator instead of the typed GetEnumerator,
				// which would recurse into itself.
				enumerator = ( ( CollectionBase )collection ).GetEnumerator();
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get { return enumerator.Current; }
			}

			public ScatterGram Current
			{
				get { return ( ScatterGram )enumerator.Current; }
			}
			public void Reset()
			{
				enumerator.Reset();
			}
			public bool MoveNext()
			{
				// Returns false once past the last item; changing the collection while enumerating
				// makes the next call throw InvalidOperationException.
				return enumerator.MoveNext();
			}
		}
	}
}
