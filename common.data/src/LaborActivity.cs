/*
 * Records a period of work at an organization: start and delivery dates, organization id and name.
 * The copy constructor copies these fields, Clone uses it, and instances are ordered by hash code.
 */
using System;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for LaborActivity.
	/// </summary>
	public class LaborActivity : System.ICloneable, System.IComparable
	{
		public LaborActivity()
		{
			
		}

		public LaborActivity(LaborActivity src)
		{
			begin              = src.begin;
			delivery_date      = src.delivery_date;
			organization_id    = src.organization_id;
			organization       = src.organization;
		}

		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			// Equal only for the same instance; distinct instances are ordered by hash code, and a
			// tie gives -1 from either side.
			LaborActivity laborActivity = (LaborActivity)obj;

			if(this == laborActivity)
				return 0;

			if(this.GetHashCode() <= obj.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new LaborActivity(this);
		}

		#endregion

		/// <summary>
		/// Both dates start at DateTime.MinValue and the name at an empty string, so a fresh record
		/// holds no nulls.
		/// </summary>
		public System.DateTime   begin                     = System.DateTime.MinValue;
	    public System.DateTime   delivery_date             = System.DateTime.MinValue;
		public int               organization_id;
		public string            organization              = string.Empty;

	}
}
