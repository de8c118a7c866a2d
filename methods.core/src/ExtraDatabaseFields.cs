using System.Collections.Generic;

namespace TorreNia.LanveMex.methods.core
{
	/// <summary>
	/// Bag of extra database fields, keyed by field name.
	/// </summary>
	public class ExtraDatabaseFields : IExtraDatabaseFields
	{
		private Dictionary< string, object > m_ex_fields = new Dictionary<string,object>(10);

		#region IExtraDatabaseFields Members

		/// <summary>
		/// Key - the field name, value - the field value
		/// </summary>
		public object this[string field_name]
		{
			get
			{
				// An absent name returns null instead of throwing, so a stored null and a missing
				// field read the same.
				if (m_ex_fields.ContainsKey(field_name) == true)
					return m_ex_fields[field_name];
				else
					return null;
			}
			set
			{
				// if the key is already there - assign, otherwise - add the field
				if (m_ex_fields.ContainsKey(field_name) == true)
					m_ex_fields[field_name] = value;
				else
					m_ex_fields.Add(field_name, value);
			}
		}

		#endregion
	}
}
