/*
 * Stores MarkerLine objects in a CollectionBase and exposes them through typed wrappers, each of
 * which forwards to the inherited List. Enumeration goes through a nested class that reads from
 * the base list's enumerator and casts each item to MarkerLine.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	// Strongly typed 
	public class MarkerLineCollection : CollectionBase 
	{
		// Indexer
		public MarkerLine this[ int index ] 
		{
			get { return ( ( MarkerLine )List[ index ] ); }
			set { List[ index ] = value; }
		}

		// Операции с коллекцией
		public int Add( MarkerLine value ) { return ( List.Add( value ) ); }
		public int IndexOf( MarkerLine value ) { return ( List.IndexOf( value ) ); }
		/// <summary>
		/// An index equal to Count appends; anything above Count or below zero throws
		/// ArgumentOutOfRangeException.
		/// </summary>
		public void Insert( int index, MarkerLine value ) { List.Insert( index, value ); }
		public void Remove( MarkerLine value ) { List.Remove( value ); }
		public bool Contains( MarkerLine value ) { return ( List.Contains( value ) ); }

		public IEnumerator GetEnumerator()
		{
			return new MarkerLineEnumerator( this );
		}

		// Реализация IEnumerator
		internal class MarkerLineEnumerator : IEnumerator 
		{
			private IEnumerator enumerator;

			public MarkerLineEnumerator( MarkerLineCollection collection ) : base()
			{
				// Casting to CollectionBase gets the underlying list's enumerator and avoids
				// calling this collection's GetEnumerator again.
				enumerator = ( ( CollectionBase )collection ).GetEnumerator();
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get { return enumerator.Current; }
			}

			public MarkerLine Current
			{
				// Valid only after MoveNext returns true. The cast throws InvalidCastException for
				// any item that is not a MarkerLine, such as one added through the untyped IList.
				get { return ( MarkerLine )enumerator.Current; }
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
