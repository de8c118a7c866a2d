/*
 * Holds TextCellsSquare items in the inherited CollectionBase list, with typed wrappers around it.
 * Each member is a single forwarding call, so ordering, index checks and null checks come from
 * CollectionBase. Enumeration is a nested class that reads the base list's enumerator.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	// Strongly typed 
	public class TextCellsSquareCollection : CollectionBase 
	{
		// Indexer
		public TextCellsSquare this[ int index ] 
		{
			get { return ( ( TextCellsSquare )List[ index ] ); }
			set { List[ index ] = value; }
		}

		// Операции с коллекцией
		public int Add( TextCellsSquare value ) { return ( List.Add( value ) ); }
		public int IndexOf( TextCellsSquare value ) { return ( List.IndexOf( value ) ); }
		public void Insert( int index, TextCellsSquare value ) { List.Insert( index, value ); }
		public void Remove( TextCellsSquare value ) { List.Remove( value ); }
		/// <summary>
		/// Contains and IndexOf compare with Equals, so a separate but equal object also counts as
		/// found.
		/// </summary>
		public bool Contains( TextCellsSquare value ) { return ( List.Contains( value ) ); }

		public IEnumerator GetEnumerator()
		{
			return new TextCellsSquareEnumerator( this );
		}

		// Реализация IEnumerator
		internal class TextCellsSquareEnumerator : IEnumerator 
		{
			private IEnumerator enumerator;

			public TextCellsSquareEnumerator( TextCellsSquareCollection collection ) : base()
			{
				// Casting to CollectionBase reaches the list's own enumerator rather than the
				// typed GetEnumerator, which would call itself.
				enumerator = ( ( CollectionBase )collection ).GetEnumerator();
				// Leaves the enumerator before the first item, so Current is valid only after
				// MoveNext returns true.
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get { return enumerator.Current; }
			}

			public TextCellsSquare Current
			{
				get { return ( TextCellsSquare )enumerator.Current; }
			}
			public void Reset()
			{
				enumerator.Reset();
			}
			public bool MoveNext()
			{
				return enumerator.MoveNext();
			}
		}
	}
}
