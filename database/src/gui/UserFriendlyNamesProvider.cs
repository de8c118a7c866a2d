/*
 * Turns table and column names into display names. A provider set through the static
 * ExternalNamesProvider property wins when it returns non-empty text. Otherwise a key is looked up
 * in a resource manager created on first use, and the raw name is the fallback. All state is
 * static and shared by every caller.
 */
using System;
using System.Resources;
using System.Data;

using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.database.gui
{
    public class UserFriendlyNamesProvider
    {
        private static IUserFriendlyNamesProvider m_ExternalNamesProvider = null;

		public static IUserFriendlyNamesProvider ExternalNamesProvider
		{
			get 
			{
				return m_ExternalNamesProvider;
			}
			set
			{
				m_ExternalNamesProvider = value;
			}
		}

        private static ResourceManager m_ResourceManager = null;


		public static string GetUserFriendlyTableName(string table_name)
		{
			if (ExternalNamesProvider != null)
			{
				string name = ExternalNamesProvider.GetTableName(table_name);
				if (name != null && string.Empty != name)
				{
					return name;
				}
			}

			return LoadString(string.Format("Tables.{0}", table_name.ToUpper()), table_name);
		}

		public static string GetUserFriendlyColumnName(System.Data.DataColumn column)
		{
			if (ExternalNamesProvider != null)
			{
				string name = ExternalNamesProvider.GetColumnName(column);
				if (name != null && string.Empty != name)
				{
					return name;
				}
			}

			string column_key = null;
			// A dot after the first character uses the column name alone; otherwise the table name
			// is added, so table "orders" with column "qty" gives the key "Fields.ORDERS.QTY".
			if (column.ColumnName.IndexOf('.') > 0)
			{
				column_key = string.Format("Fields.{0}", column.ColumnName.ToUpper());
			}
			else
			{
				column_key = string.Format("Fields.{0}.{1}", column.Table.TableName.ToUpper(), column.ColumnName.ToUpper());
			}

			string truename = LoadString(column_key, column.ColumnName);

			return truename;
		}


		public static string DefaultDictionaryColumnName
		{
			get 
			{
                return LoadString("DefaultDictionaryColumnName", "DefaultDictionaryColumnName"); 
			}
		}

		/// <summary>
		/// Returns the default when no resource manager could be obtained or the key has no string.
		/// </summary>
		private static string LoadString(string key, string _default)
		{
			init();

			string str = null;
			if (m_ResourceManager != null)
			{
				str = m_ResourceManager.GetString(key);
			}

			if (str == null)
			{
				return _default;
			}

			return str;
		}


		private static void init()
		{
			if (m_ResourceManager == null)
			{
                m_ResourceManager = ResourceManagerFactory.GetInstance("TorreNia.LanveMex.database.gui.UserFriendlyNames");
			}
		}
    }
}
