/*
 * Keeps Profile objects in a CollectionBase list with typed access. Prepare first sorts the list
 * with Profile.CompareTo, which puts histograms first ordered by name. It then numbers the
 * histograms so each one knows the bar count and its own slot.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	// Strongly typed 
	public class ProfileCollection : CollectionBase 
	{
		// Indexer
		public Profile this[ int index ] 
		{
			get { return ( ( Profile )List[ index ] ); }
			set { List[ index ] = value; }
		}

		// Операции с коллекцией
		public int Add( Profile value ) { return ( List.Add( value ) ); }
		public int IndexOf( Profile value ) { return ( List.IndexOf( value ) ); }
		public void Insert( int index, Profile value ) { List.Insert( index, value ); }
		public void Remove( Profile value ) { List.Remove( value ); }
		public bool Contains( Profile value ) { return ( List.Contains( value ) ); }

		public IEnumerator GetEnumerator()
		{
			return new ProfileEnumerator( this );
		}

		public void Prepare()
		{
			Sort();
			NumerateHist();
		}

		// Упорядочить коллекцию для последующей корректной отрисовки
		private void Sort()
		{
			Profile[] profiles = new Profile[ List.Count ];
			List.CopyTo( profiles, 0 );
			Array.Sort( profiles );
			// Writes the sorted order back into the same list in place. Array.Sort is not stable,
			// so same-kind profiles with equal names may change places.
			for( int i=0; i<List.Count; i++ ) List[ i ] = profiles[ i ];
		}
		// Вставить правильные информацию о кол-нстве и позиции гистограмм
		// Предпологается, что гистограммы находятся вблизи друг друга
		private void NumerateHist()
		{
			// Collects distinct histogram names in list order, and profiles sharing a name share a
			// slot; e.g. histograms named A, A, B get TotalBars 2 and CurrentBar 0, 0, 1. Line
			// profiles are left unchanged.
			ArrayList histNames = new ArrayList();
			foreach( Profile prof in List )
				if( prof.IsHistogram )
					if( !histNames.Contains( prof.Name ) ) histNames.Add( prof.Name );
			foreach( Profile prof in List )
				if( prof.IsHistogram )
				{
					prof.TotalBars = histNames.Count;
					prof.CurrentBar = histNames.IndexOf( prof.Name );
				}
		}

		// Реализация IEnumerator
		internal class ProfileEnumerator : IEnumerator 
		{
			private IEnumerator enumerator;

			public ProfileEnumerator( ProfileCollection profiles ) : base()
			{
				// The cast calls CollectionBase's own GetEnumerator; without it the call would
				// reach ProfileCollection.GetEnumerator, which creates another ProfileEnumerator
				// and recurses without end.
				enumerator = ( ( CollectionBase )profiles ).GetEnumerator();
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get { return enumerator.Current; }
			}

			public Profile Current
			{
				get { return ( Profile )enumerator.Current; }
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
