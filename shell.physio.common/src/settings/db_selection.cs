/*
 * Describes a chosen database as a format, a path and a display string, each mapped to a named XML
 * element. Two selections are equal when all three values match, and == and != go through Equals,
 * with two nulls counted as equal.
 */
using System;
using System.Xml.Serialization;

using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.shell.physio.common.settings
{
	/// <summary>
	/// Summary description for db_selection.
	/// </summary>
	public class db_selection
	{
		// --- public data --------------------------------
		public static readonly db_selection empty = new db_selection();

		// --- public "serializable" data -----------------
		[XmlElement("DatabaseType")]
		public DatabaseFormat db_type = DatabaseFormat.Binary;
		[XmlElement("DatabasePath")]
		public string db_path = String.Empty;
		[XmlElement("UserFriendlyString")]
		public string friendly_string = String.Empty;

		// --- construction -------------------------------
		public db_selection()
		{
			// Create an empty, invalid object
		}

		/// <summary>
		/// Store a pair of selection data.
		/// </summary>
		public db_selection(
			string friendly_string
			, string db_path
			, DatabaseFormat db_type
			)
		{
			this.db_path = db_path;
			this.friendly_string = friendly_string;
			this.db_type = db_type;
		}

		/// <summary>
		/// Copies all three values, giving an equal but separate object.
		/// </summary>
		public db_selection( db_selection src )
		{
			this.db_path = src.db_path;
			this.db_type = src.db_type;
			this.friendly_string = src.friendly_string;
		}

		public override String ToString()
		{
			// Both strings empty gives "db_selection: empty"; a friendly string "Main" with any
			// other path gives "Main".
			if(friendly_string.Length == 0 && db_path.Length == 0)
				return "db_selection: empty";

			if(friendly_string == db_path)
				return db_path;

			return friendly_string;
		}

		// ---- comparing ----
		public static bool operator !=( db_selection obj1, object obj2 )
		{
			return !(obj1 == obj2);
		}
	
		public static bool operator ==( db_selection obj1, object obj2 )
		{
			// The cast to object keeps this comparison from calling this overloaded operator
			// again.
			if (((object)obj1) == null)
			{
				if (obj2 == null) return true; else return false;
			} 
			else return obj1.Equals(obj2);
		}
			
		/// <summary>
		/// Any argument that is not a db_selection, including null, makes the is test fail and
		/// returns false.
		/// </summary>
		public override bool Equals( object obj )
		{
			return (obj is db_selection) && ( (this.db_path.Equals(((db_selection)obj).db_path)) && (this.friendly_string.Equals(((db_selection)obj).friendly_string)) && ((this.db_type).Equals(((db_selection)obj).db_type)) );
		}
		
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
