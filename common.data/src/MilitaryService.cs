/*
 * Holds draft and retire dates plus four integer codes for service, force, troops and rank. The
 * class is marked with the project's Serializable attribute. Clone copies it through the copy
 * constructor, and instances are ordered by hash code.
 */
using System;
using TorreNia.LanveMex.common.serialization.attributes;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for MilitaryService.
	/// </summary>
	[TorreNia.LanveMex.common.serialization.attributes.Serializable]
	public class MilitaryService : System.ICloneable, System.IComparable
	{
		public MilitaryService()
		{
			
		}

		public MilitaryService(MilitaryService src)
		{
			serviceType        = src.serviceType;
			draft              = src.draft;
			retire             = src.retire;
			forceType          = src.forceType;
			troopsType         = src.troopsType;
			rank               = src.rank;
		}


		#region IComparable Members

		int System.IComparable.CompareTo(object obj)
		{
			// Reference-equal instances give 0; any other pair gives -1 when this hash code is
			// less than or equal to obj's, else 1.
			MilitaryService ms = (MilitaryService)obj;

			if(this == ms)
				return 0;

			if(this.GetHashCode() <= obj.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new MilitaryService(this);
		}

		#endregion

		/// <summary>
		/// All six fields are value types, so the copy constructor yields a copy that shares
		/// nothing with its source.
		/// </summary>
		public System.DateTime   draft     = System.DateTime.MinValue;
		public System.DateTime   retire    = System.DateTime.MinValue;
	    public int              serviceType;
	    public int              forceType;
	    public int              troopsType;
	    public int              rank;
	}
}
