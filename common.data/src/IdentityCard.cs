/*
 * Holds the type code, issue date, series, number and issuer of an identity document. Clone builds
 * a field-by-field copy through the copy constructor, and CompareTo orders two cards by their hash
 * codes.
 */
using System;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for IdentityCard.
	/// </summary>
	public class IdentityCard : System.ICloneable, System.IComparable
	{
		public IdentityCard()
		{
			
		}

		public IdentityCard(IdentityCard src)
		{
			Type               = src.Type;
			IssueDate          = src.IssueDate;
			Series             = src.Series;
			Number             = src.Number;
			Issuer             = src.Issuer;
		}

		#region IComparable Members

		/// <summary>
		/// Returns 0 only when obj is this very instance. Otherwise it returns -1 when this hash
		/// code is not greater than obj's, and 1 if it is. A tie therefore gives -1 from both
		/// sides, and a null obj throws when its GetHashCode is called.
		/// </summary>
		int System.IComparable.CompareTo(object obj)
		{
			IdentityCard ic = (IdentityCard)obj;

			if(this == ic)
				return 0;

			if(this.GetHashCode() <= obj.GetHashCode()) 
				return -1;

			return 1;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			return new IdentityCard(this);
		}

		#endregion

		public System.DateTime                  IssueDate  = System.DateTime.MinValue;
		public string                           Series     = string.Empty;
		public string                           Number     = string.Empty;
		public string                           Issuer     = string.Empty;
	    public int                              Type;

	}
}
