/*
 * Describes a job position by name and id. All constructors end in the two-argument one, ToString
 * returns the name, and instances are ordered by hash code.
 */
using System;
using TorreNia.LanveMex.common.serialization.attributes;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for Position.
	/// </summary>
	[TorreNia.LanveMex.common.serialization.attributes.Serializable]
	public class Position : System.ICloneable, System.IComparable
	{
		public Position() : this(string.Empty, 0)
		{
		}

		/// <summary>
		/// A position created from a name alone gets id 0.
		/// </summary>
		public Position(string _name): this(_name, 0)
		{
		}

		public Position(Position pos): this(pos.name, pos.id)
		{
		}

		public string name;
		public int    id;

		public Position(string _name, int _id)
		{
			name = _name;
			id   = _id;
		}

		public override string ToString()
		{
			return name;
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			Position pos = (Position) obj;

			if(this == pos)
				return 0;

			// Only the same instance compares as 0; a hash-code tie gives -1 in both directions.
			if(this.GetHashCode() <= obj.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new Position(this);
		}

		#endregion
	}
}
