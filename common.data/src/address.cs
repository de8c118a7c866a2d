/*
 * Holds the current settlement and the birthplace settlement, each as an id and a name, plus
 * free-text details. Clone copies all of them through the copy constructor, and instances are
 * ordered by hash code.
 */
namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for Address.
	/// </summary>
	public class Address : System.ICloneable, System.IComparable
	{
		public Address()
		{
		}

		public Address(Address src)
		{
			SettlementID = src.SettlementID;
			SettlementName = src.SettlementName;
		    BirthPlaceSettlementId = src.BirthPlaceSettlementId;
		    BirthPlaceSettlementName = src.BirthPlaceSettlementName;
            Details      = src.Details;
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			// Only the same instance compares as 0; other pairs are ordered by hash code, and a
			// tie gives -1 in both directions.
			Address address = (Address)obj;

			if(this == address)
				return 0;

			if(this.GetHashCode() <= obj.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new Address(this);
		}

		#endregion

		/// <summary>
		/// Ids start at 0 and strings at empty, so an unset address holds no nulls.
		/// </summary>
		public int    SettlementID                       = 0;
		public int    BirthPlaceSettlementId             = 0;
		public string SettlementName                     = string.Empty;
		public string BirthPlaceSettlementName           = string.Empty;
		public string Details                            = string.Empty;
	}
}
