/*
 * Keeps a most-recently-used list of database selections, newest at index 0, capped at
 * MaxDbHistoryLength. The private fields are XmlIgnore, so XML serialization goes through the
 * MaxDbHistoryLength and DbHistory properties. Setting CurrentDb moves or inserts an entry at the
 * front and drops the oldest one. Reading DbHistory can append a demo database entry, so the
 * getter changes state, and Equals inherits that effect because it reads DbHistory on both
 * objects.
 */
using System;
using System.Collections;
using System.Resources;
using System.Reflection;
using System.IO;
using System.Xml.Serialization;
using log4net;

using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.shell.physio.common.settings {

	public class DatabaseSettings : ISettings
	{
		[XmlIgnore]
		private ArrayList m_db_history;

		[XmlIgnore]
		private int m_MaxDbHistoryLength = 6;

		public DatabaseSettings()
		{
			// The capacity is only a size hint; the cap is enforced by the setters.
			m_db_history = new ArrayList (MaxDbHistoryLength);
		}

		public DatabaseSettings( DatabaseSettings src )
		{
			CopyFrom(src);
		}

		public void CopyFrom( DatabaseSettings src )
		{
			// Copying onto itself would swap in an empty list before the loop reads src's list,
			// which is that same new list, so every entry would be lost.
			if ( (object)this != (object)src )
			{
				m_MaxDbHistoryLength = src.m_MaxDbHistoryLength;
				m_db_history = new ArrayList( m_MaxDbHistoryLength );
				foreach ( db_selection db in src.m_db_history )
				{
					// Each entry goes through the db_selection copy constructor, so the two
					// settings objects do not share entries.
					m_db_history.Add( new db_selection( db ) );
				}
			}
		} 
		
		public DatabaseSettings(int HistoryLength)
		{
			m_MaxDbHistoryLength = HistoryLength;
			m_db_history = new ArrayList (MaxDbHistoryLength);
		}

		[XmlElement("Максимальная_длина_истории")]
		public int MaxDbHistoryLength
		{
			get { return m_MaxDbHistoryLength; }
			set
			{
				// Shrinking cuts the oldest entries from the end: with 6 entries and value 4,
				// indices 4 and 5 are removed. A negative value makes RemoveRange throw
				// ArgumentOutOfRangeException.
				if (value < m_db_history.Count)
				{
					m_db_history.RemoveRange(value, m_db_history.Count - value);
				}
				// ArrayList rejects a Capacity below Count, which the trim above prevents.
				m_db_history.Capacity = m_MaxDbHistoryLength = value;
			}
		}


		[XmlIgnore]
		public db_selection CurrentDb
		{
			get
			{
				if (m_db_history.Count > 0)
				{
					return (db_selection) m_db_history[0];
				}
				else
				{
					// An empty history gives db_selection.empty rather than null.
					return db_selection.empty;
				}
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException();
				}

				// Remove drops the first entry equal to value, so reselecting a known database
				// moves it to the front instead of adding a duplicate. For example, [A,B,C] with
				// max 3: setting C gives [C,A,B]; setting D gives [D,C,A,B], and B is then
				// dropped.
				m_db_history.Remove(value);
				m_db_history.Insert(0, value);
				if (m_db_history.Count > MaxDbHistoryLength)
				{
					m_db_history.RemoveAt(m_db_history.Count - 1);
				}
			}
		}


		[XmlArray("История_выбора_БД")]
		public db_selection[] DbHistory
		{
			get
			{
				// This may append the demo entry before the copy is made.
				CheckAndAddDemoDbToDbHistory();

				db_selection[] result = new db_selection[m_db_history.Count];
				m_db_history.CopyTo(result, 0);
				return result;
			}
			set
			{
				// An incoming array longer than the current capacity raises MaxDbHistoryLength to
				// its length, so none of its entries are lost.
				if (value.Length > m_db_history.Capacity)
				{
					m_db_history.Capacity = MaxDbHistoryLength = value.Length;
				}
				m_db_history.Clear();
				m_db_history.InsertRange(0, value);
				// Capacity can be larger than MaxDbHistoryLength, so an array that fits the
				// capacity can still be too long; its trailing, oldest entries are cut here.
				if (m_db_history.Count > MaxDbHistoryLength)
				{
					m_db_history.RemoveRange(MaxDbHistoryLength, m_db_history.Count - MaxDbHistoryLength);
				}
			}
		}

		private void CheckAndAddDemoDbToDbHistory()
		{
			string demo_dir_name = "demodb";
			string demo_db_file_name = "LanveMex 3.mdb";

			// The demo database is expected under the product's base settings folder, inside the
			// demo directory.
			string config_root = ConfigManager.GetBaseSettingsFolderForCurrentProduct();
			string demo_db_dirpath = Path.Combine(config_root, demo_dir_name);
			string demo_db_filepath = Path.Combine(demo_db_dirpath, demo_db_file_name);

			bool already_exists = false;
			if (File.Exists(demo_db_filepath))
			{
				foreach (db_selection dbsel in m_db_history)
				{
					// Paths are compared as exact strings, so the same file spelled differently
					// counts as a different entry.
					if (dbsel.db_path == demo_db_filepath)
					{
						already_exists = true;
						break;
					}
				}
				if (!already_exists)
				{
					ResourceManager rm = ResourceManagerFactory.GetInstance("TorreNia.LanveMex.shell.physio.common.settings.strings", Assembly.GetExecutingAssembly());
					string demodb_friendly_string = rm.GetString("demo_db_friendly_string");

					// The demo entry is appended as the oldest entry, with no trim, so it becomes
					// CurrentDb only when the history was empty.
					m_db_history.Add(new db_selection(demodb_friendly_string, demo_db_filepath, DatabaseFormat.MSAccess_1));
				}
			}
		}

		#region Methods


		public void ClearDbHistory()
		{
			m_db_history.Clear();
		}

		public int GetDbHistoryLength()
		{
			return m_db_history.Count;
		}

		public void RemoveFromDbHistory( db_selection dbsel )
		{
			if (dbsel == null)
			{
				throw new System.ArgumentNullException();
			}

			// Remove matches with Equals; a selection that is not in the list is ignored.
			m_db_history.Remove(dbsel);
		}

        public override bool Equals(object obj)
        {
            DatabaseSettings ds = obj as DatabaseSettings;
            if (ds == null)
            {
                return false;
            }
            if (MaxDbHistoryLength != ds.MaxDbHistoryLength)
            {
                return false;
            }
            // Both histories are read through DbHistory, so either object may gain the demo entry.
            // Entries are then compared in order with db_selection's != operator.
            db_selection[] dh1 = DbHistory;
            db_selection[] dh2 = ds.DbHistory;
            if (dh1.Length != dh2.Length)
            {
                return false;
            }
            for (int i = 0; i < dh1.Length; i++)
            {
                if (dh1[i] != dh2[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator == (DatabaseSettings obj1, object obj2)
        {
            // Two nulls are equal and a null left side never equals a non-null right side;
            // otherwise the comparison is left to Equals.
            if ((object)obj1 == null)
            {
                if (obj2 == null)
                    return true;
                return false;
            }
            return obj1.Equals(obj2);
        }

        public static bool operator != (DatabaseSettings obj1, object obj2)
        {
            return !(obj1 == obj2);
        }



        public override string ToString()
        {
            string s = base.ToString() + "\n";
            s += "MaxHistoryLength=" + MaxDbHistoryLength.ToString() + "\n";
			// Reads m_db_history directly, so unlike DbHistory it never adds the demo entry.
			for (int i=0;i<m_db_history.Count;i++)
				s+= "  "+m_db_history[i].ToString() + "\n";
			return s;
        }

		public void Update()
		{}

		#endregion

	}

}
