/*
 * Keeps TestChoiceInfo items in a typed list built on CollectionBase, with typed add, insert,
 * remove, search and index access. Enumeration goes through a small wrapper that forwards to the
 * base list enumerator and casts each item back to TestChoiceInfo.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.methods.core.presentation.script.controls
{
	/// <summary>
	/// Summary description for TestChoiceInfoCollection.
	/// </summary>
	public class TestChoiceInfoCollection : CollectionBase
	{
		public TestChoiceInfo this[int index]
		{
			get
			{
				return (TestChoiceInfo)(List[index]);
			}
			set
			{
				List[index] = value;
			}
		}
		/// <summary>
		/// Returns the index the item was stored at, which is the last position.
		/// </summary>
		public int Add(TestChoiceInfo value)
		{
			return(List.Add(value));
		}
		
		public int IndexOf(TestChoiceInfo value)
		{
			return(List.IndexOf(value));
		}
		
		public void Insert(int index, TestChoiceInfo value)
		{
			List.Insert(index, value);
		}

		public void Remove(TestChoiceInfo value)
		{
			List.Remove(value);
		}

		public bool Contains(TestChoiceInfo value)
		{
			return(List.Contains(value));
		}

		#region IEnumerator and methods
		internal class TestChoiceInfoEnumerator : IEnumerator
		{
			private IEnumerator enumerator;
        
			public TestChoiceInfoEnumerator(TestChoiceInfoCollection collection)
			{
				// Calling through a CollectionBase variable reaches the base enumerator, not this
				// class's GetEnumerator, which would build another wrapper and recurse without
				// end.
				CollectionBase lst=collection;
				this.enumerator = lst.GetEnumerator();
				enumerator.Reset();
			}

			object IEnumerator.Current
			{
				get
				{
					return enumerator.Current;
				}
			}

			/// <summary>
			/// Fails with InvalidCastException if the list holds an object of another type.
			/// </summary>
			public TestChoiceInfo Current
			{
				get
				{
					return (TestChoiceInfo)enumerator.Current;
				}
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
		
		/// <summary>
		/// A foreach over a variable typed as this collection uses this wrapper.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new TestChoiceInfoEnumerator(this);
		}
		#endregion		
	}
}
