/*
 * Keeps Legenda items in CollectionBase's inner list and gives typed access to them. The indexer
 * and the Add, IndexOf, Insert, Remove and Contains methods each pass straight to List.
 * GetEnumerator hands back a nested wrapper that casts each item on the way out.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	// Strongly typed 
	public class LegendaCollection : CollectionBase 
	{
		// Indexer
		public Legenda this[ int index ] 
		{
			// Throws ArgumentOutOfRangeException when index is below zero or not less than Count.
			get { return ( ( Legenda )List[ index ] ); }
			set { List[ index ] = value; }
		}

		// Операции с коллекцией
		public int Add( Legenda value ) { return ( List.Add( value ) ); }
		public int IndexOf( Legenda value ) { return ( List.IndexOf( value ) ); }
		public void Insert( int index, Legenda value ) { List.Insert( index, value ); }
		/// <summary>
		/// CollectionBase throws ArgumentException when the item is not in the list.
		/// </summary>
		public void Remove( Legenda value ) { List.Remove( value ); }
		public bool Contains( Legenda value ) { return ( List.Contains( value ) ); }

		public IEnumerator GetEnumerator()
		{
			return new LegendaEnumerator( this );
		}

		// Реализация IEnumerator
		internal class LegendaEnumerator : IEnumerator 
		{
			private IEnumerator enumerator;

			public LegendaEnumerator( LegendaCollection collection ) : base()
			{
				// The CollectionBase cast avoids calling the typed GetEnumerator, which would
				// recurse.
				enumerator = ( ( CollectionBase )collection ).GetEnumerator();
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get { return enumerator.Current; }
			}

			public Legenda Current
			{
				get { return ( Legenda )enumerator.Current; }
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
