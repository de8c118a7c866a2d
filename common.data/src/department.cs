/*
 * Describes a department by name, id, parent id and owning organization. Its constructors chain to
 * one another, ToString builds a display string, and instances are ordered by hash code.
 */
namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for Department.
	/// </summary>
	public class Department : System.ICloneable, System.IComparable
	{
		public Department() : this(string.Empty, 0, 0)
		{
		}

		/// <summary>
		/// Chains to the three-argument constructor for the name and ids, then copies the two
		/// organization fields that constructor does not set.
		/// </summary>
		public Department(Department dep) : this(dep.name, dep.id, dep.parent_id)
		{
			organization_name = dep.organization_name;          
			organization_id   = dep.organization_id;
		}

		public string name;
		public string organization_name = string.Empty;
		public int    id;
		public int    parent_id;
		public int    organization_id;

		public Department(string _name, int _id, int _parent_id)
		{
			name      = _name;
			id        = _id;
			parent_id = _parent_id;
		}

		/// <summary>
		/// Does not chain; organization_name keeps its empty-string initializer.
		/// </summary>
		public Department(string _name, int _id, int _parent_id, int _organization_id)
		{
			name            = _name;
			id              = _id;
			parent_id       = _parent_id;
			organization_id = _organization_id;
		}

		#region ICloneable Members

		public object Clone()
		{
			return new Department(this);
		}

		#endregion

		public override string ToString()
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder(64);
			
			builder.Append(name);

			// The organization is appended only when it is non-empty. Name Shop with organization
			// North gives "Shop [ North ]", while an empty organization gives just "Shop".
			if(organization_name != null && organization_name.Length > 0)
				builder.Append(" [ ").Append(organization_name).Append(" ]");

			return builder.ToString();
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			Department dep = (Department) obj;

			if(this == dep)
				return 0;

			// A hash-code tie returns -1 from both sides; only the same instance returns 0.
			if(this.GetHashCode() <= dep.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion
	}
}
