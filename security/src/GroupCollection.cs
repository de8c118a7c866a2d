/*
 * Holds UserGroup objects in a CollectionBase list and rejects any other type on insertion.
 * Lookup, removal and Contains go through UserGroup.Equals, so distinct group objects with the
 * same uid count as one entry.
 */
using System;
using System.Collections;

namespace TorreNia.LanveMex.security
{
	/// <summary>
	/// Коллекция групп
	/// </summary>
	public class GroupCollection : CollectionBase, IDisposable
	{
		public GroupCollection() {}

		/// <summary>
		/// This constructor and the ICollection one throw on null input, while Add and Insert
		/// taking a collection simply ignore null.
		/// </summary>
		public GroupCollection(UserGroup[] groups)
		{
			for (int i=0;i<groups.Length;i++)
				List.Add(groups[i]);
		}

		public GroupCollection(ICollection groups)
		{
			foreach (UserGroup gr in groups)
				List.Add(gr);
		}

		public virtual void Dispose()
		{
			List.Clear();
		}

		public UserGroup this[int index]
		{
			get
			{
				return (UserGroup)this.List[index];
			}
			set
			{
				this.List[index]=value;
			}
		}

		public int Add(UserGroup group)
		{
			return List.Add(group);
		}

		public void Add(ICollection collection)
		{
			if (collection == null) return;

			foreach (UserGroup gr in collection)
			{
				List.Add(gr);
			}
		}

		public int IndexOf(UserGroup group)
		{
			return List.IndexOf(group);
		}

		public void Insert(int index, UserGroup group)
		{
			List.Insert(index,group);
		}

		public void Insert(int index, ICollection collection)
		{
			if (collection == null) return;

			foreach (UserGroup gr in collection)
			{
				// Incrementing index keeps the source order: inserting [a, b] at 1 into [x, y]
				// gives [x, a, b, y].
				List.Insert(index++,gr);
			}
		}

		public void Remove(UserGroup group)
		{
			List.Remove(group);
		}

		public Boolean Contains(UserGroup group)
		{
			return List.Contains(group);
		}

		protected override void OnInsert(int index, Object value)
		{

		}

		protected override void OnValidate(Object value)
		{
			// Runs on every add, insert and set; null is not a UserGroup, so it also fails here.
			if (value is UserGroup == false)
				throw new ArgumentException("value must be of type TorreNia.LanveMex.security.UserGroup", "value");
		}
	}
}
