/*
 * Defines the schema of a user database as CREATE TABLE bodies: a fixed list plus one table for
 * each enum-backed dictionary. Both creating a new database and upgrading an older one are driven
 * from that single list. Create runs every definition, stamps CurrentVersion under VersionKey in
 * SYSTEM_SETTINGS, then optionally fills the dictionaries and adds security. Update compares each
 * definition with the columns the file reports, creates missing tables, adds missing columns and
 * restamps. Table and column names are parsed back out of the definition strings, so every
 * definition must keep the layout that TableName and Columns expect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using log4net;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.dictionaries;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// The schema of a user database: the tables and columns the SQL of this part reads and
	/// writes, and the schema version kept in SYSTEM_SETTINGS. Column types are the engine's
	/// (INT, NVARCHAR, NTEXT, DATETIME, IMAGE, NCHAR); "INT IDENTITY(1,1) PRIMARY KEY" marks the
	/// ids read back with GetIdentity.
	/// </summary>
	public static class CreateDatabase
	{
		private static ILog log = LogManager.GetLogger(typeof(CreateDatabase));

		/// <summary>
		/// Version of the schema below; a file with a lower stamp (or none) is updated on open.
		/// </summary>
		public const int CurrentVersion = 1;
		/// <summary>
		/// Key of the version row in SYSTEM_SETTINGS: the class's full name plus ".Version".
		/// Renaming the class or namespace changes the key, so the stamp written under the old key
		/// would no longer be found.
		/// </summary>
		public static readonly string VersionKey = typeof(CreateDatabase).FullName + ".Version";

		/// <summary>
		/// Shared id column. Update reads its first word, ID, as the column name, and the comma
		/// inside IDENTITY(1,1) is nested, so Columns does not split there.
		/// </summary>
		private const string ID = "ID INT IDENTITY(1,1) PRIMARY KEY";
		private const string NAME = "NAME NVARCHAR(255)";

		/// <summary>
		/// Each entry is the text that follows CREATE TABLE: the table name, a space, then the
		/// column list in parentheses that closes the string. TableName and Columns rely on that
		/// layout, and Update adds any column listed here that a file lacks.
		/// </summary>
		private static readonly string[] Tables = new string[] {
			"INSPECTIONS (" + ID + ", SET_ID NVARCHAR(255), START_DATE DATETIME, FINISH_DATE DATETIME, MACHINE_ID NVARCHAR(255), TYPE_ID INT, PLACE_ID INT, TYPE INT, COMMENTS NTEXT)",
			"INSPECTIONS_PATIENTS (PATIENT_ID INT, INSPECTIONS_ID INT)",
			"INSPECTIONS_TESTS (" + ID + ", INSPECTIONS_ID INT, METHOD_ID NVARCHAR(255), START_DATE DATETIME, FINISH_DATE DATETIME, TEST_DATA IMAGE, DATA_COMPRESSION_METHOD INT, PROCESSING_RESULTS IMAGE, PROCESSING_RESULTS_COMPRESSION_METHOD INT, COMMENTS NTEXT)",
			"PATIENTS (" + ID + ", " + NAME + ", BIRTHDATE DATETIME, SEX INT, HEIGHT INT, WEIGHT INT, POSITION_ID INT, DEPARTMENT_ID INT, ORGANIZATION_ID INT, "
				+ "SPORT_CATEGORY_ID INT, EDUCATIONAL_LEVEL_ID INT, EDUCATIONAL_INSTITUTION_ID INT, EDUCATION_GRADUATE_DATE DATETIME, FAMILY_STATUS_ID INT, CHILDREN_COUNT INT, "
				+ "DOCUMENT_TYPE_ID INT, DOCUMENT_ISSUE_DATE DATETIME, DOCUMENT_SERIES NVARCHAR(50), DOCUMENT_NUMBER NVARCHAR(50), MILITARY_SERVICE_ID INT, MILITARY_DRAFT_DATE DATETIME, "
				+ "MILITARY_RETIRE_DATE DATETIME, FORCE_ID INT, TROOP_ID INT, MILITARY_RANK_ID INT, LABOR_ACTIVITY_BEGIN_DATE DATETIME, CURRENT_WORK_DELIVERY_DATE DATETIME, "
				+ "ADDRESS_SETTLEMENT_ID INT, ADDRESS_DETAILS NVARCHAR(255), BIRTH_PLACE_SETTLEMENT_ID INT, REMARKS NTEXT, PHOTO IMAGE)",
			"DEPARTMENTS (" + ID + ", " + NAME + ", PARENT_ID INT, ORGANIZATION_ID INT)",
			"ORGANIZATIONS (" + ID + ", " + NAME + ")",
			"POSITIONS (" + ID + ", " + NAME + ")",
			"EDUCATIONAL_INSTITUTIONS (" + ID + ", " + NAME + ")",
			"COUNTRIES (" + ID + ", " + NAME + ")",
			"REGIONS (" + ID + ", " + NAME + ")",
			"SETTLEMENTS (" + ID + ", " + NAME + ")",
			"SPECIALITIES (" + ID + ", " + NAME + ")",
			"SYSTEM_SETTINGS (NAME NVARCHAR(255) PRIMARY KEY, VAL NTEXT)",
			"TEAMLIST (" + ID + ", MACHINE_ID NVARCHAR(255), TEAM IMAGE)",
			"ACTIONS (" + ID + ", UID NVARCHAR(64), Title NVARCHAR(255), Comment NTEXT)",
			"ACCESSRIGHTS (ActionID INT, ObjectID INT, ObjectCode NCHAR(1), Code INT, ReadOnly NCHAR(1))",
			"GROUPS (" + ID + ", UID NVARCHAR(64), TITLE NVARCHAR(255), READONLY NCHAR(1), VISIBLE NCHAR(1), DESCRIPTION NTEXT)",
			"USERS (" + ID + ", UID NVARCHAR(64), LoginName NVARCHAR(255), UserName NVARCHAR(255), PWD NVARCHAR(255), ReadOnly NCHAR(1), Visible NCHAR(1), "
				+ "Description NTEXT, CheckQuestion NVARCHAR(255), CheckReply NVARCHAR(255))",
			"USERGROUPS (UserID INT, GroupID INT)",
		};

		/// <summary>
		/// Dictionaries whose rows are the members of an enum: ID is the member's value.
		/// </summary>
		private static readonly Dictionary<string, Type> EnumDictionaries = new Dictionary<string, Type>();

		/// <summary>
		/// Registers the enum-backed dictionaries; a repeated table name would make Add throw and
		/// the type would fail to initialize.
		/// </summary>
		static CreateDatabase()
		{
			EnumDictionaries.Add("SEX", typeof(Patient.PatientGender));
			EnumDictionaries.Add("INSPECTION_TYPES", typeof(InspectionType));
			EnumDictionaries.Add("INSPECTION_PLACES", typeof(InspectionPlace));
			EnumDictionaries.Add("SPORT_CATEGORIES", typeof(SportCategory));
			EnumDictionaries.Add("FAMILY_STATUSES", typeof(FamilyStatus));
			EnumDictionaries.Add("FORCES", typeof(Forces));
			EnumDictionaries.Add("TROOPS", typeof(Troops));
			EnumDictionaries.Add("DOCUMENT_TYPES", typeof(DocumentType));
			EnumDictionaries.Add("SETTLEMENT_TYPES", typeof(SettlementType));
			EnumDictionaries.Add("EDUCATIONAL_LEVELS", typeof(EducationalLevel));
			EnumDictionaries.Add("MILITARY_SERVICES", typeof(MilitaryServiceType));
			EnumDictionaries.Add("MILITARY_RANKS", typeof(MilitaryRank));
		}

		/// <summary>
		/// Fixed tables come first, then each enum dictionary with a plain ID primary key and no
		/// IDENTITY, because FillDictionaries writes the enum values into that ID.
		/// </summary>
		private static IEnumerable<string> AllTables()
		{
			foreach (string table in Tables)
				yield return table;
			foreach (string name in EnumDictionaries.Keys)
				yield return name + " (ID INT PRIMARY KEY, " + NAME + ")";
		}

		/// <summary>
		/// Builds a fresh list of bare table names on every read, e.g. ORGANIZATIONS, USERGROUPS,
		/// SEX.
		/// </summary>
		public static ICollection TablesList
		{
			get
			{
				ArrayList list = new ArrayList();
				foreach (string table in AllTables())
					list.Add(TableName(table));
				return list;
			}
		}

		private static string TableName(string definition)
		{
			// Takes the text before the first space: "SEX (ID INT PRIMARY KEY, NAME
			// NVARCHAR(255))" gives "SEX".
			return definition.Substring(0, definition.IndexOf(' '));
		}

		/// <summary>
		/// Column definitions of a table, split at the commas outside parentheses.
		/// </summary>
		private static List<string> Columns(string definition)
		{
			// Drops everything up to the first '(' here and the final ')' on the next line. For
			// "ORGANIZATIONS (ID INT IDENTITY(1,1) PRIMARY KEY, NAME NVARCHAR(255))" the comma
			// inside IDENTITY(1,1) is seen at depth 1 and skipped, so two columns result.
			string body = definition.Substring(definition.IndexOf('(') + 1);
			body = body.Substring(0, body.Length - 1);
			List<string> columns = new List<string>();
			int depth = 0, start = 0;
			// Running on to i == body.Length closes the last column, which has no comma after it.
			for (int i = 0; i <= body.Length; i++)
			{
				if (i == body.Length || (body[i] == ',' && depth == 0))
				{
					columns.Add(body.Substring(start, i - start).Trim());
					start = i + 1;
				}
				else if (body[i] == '(')
					depth++;
				else if (body[i] == ')')
					depth--;
			}
			return columns;
		}

		/// <summary>
		/// Fills a new, empty database: tables, version stamp, and what the parameters ask for.
		/// </summary>
		internal static void Create(IDatabaseConnector connector, IDatabaseCreationParameters parameters)
		{
			// The version row can only be written once SYSTEM_SETTINGS exists, so the stamp
			// follows the loop. Dictionaries and security come last because they insert rows into
			// the new tables.
			IDbConnection connection = connector.GetConnection();
			foreach (string table in AllTables())
				DbConnectionFactory.ExecuteNonQuery(connection, "CREATE TABLE " + table);
			DbDataProvider.SetSystemSetting(connection, VersionKey, CurrentVersion.ToString());
			if (parameters.FillDataBaseDictionaries)
				FillDictionaries(connector);
			if (parameters.UseSecurity)
				AddSecurity(connector, parameters.AdminPassword);
		}

		/// <summary>
		/// Stamp of the file: 0 when it has none (a file made before the stamp, or with no tables).
		/// </summary>
		internal static int GetVersion(IDbConnection connection)
		{
			try
			{
				// Any failure, such as a missing SYSTEM_SETTINGS table, lands in the catch and
				// reads as version 0, which OpenDatabase treats as older than the software.
				return DbDataProvider.GetSystemSetting(connection, VersionKey, 0);
			}
			catch (Exception e)
			{
				log.Info("No schema version in the database", e);
				return 0;
			}
		}

		/// <summary>
		/// Brings an older file to the current schema: creates the missing tables, adds the
		/// missing columns, then stamps the current version.
		/// </summary>
		internal static void Update(IDatabaseConnector connector)
		{
			IDbConnection connection = connector.GetConnection();
			foreach (string table in AllTables())
			{
				// Null means the table could not be queried, so it is created whole from its
				// definition and its columns need no check.
				List<string> existing = ExistingColumns(connection, TableName(table));
				if (existing == null)
				{
					DbConnectionFactory.ExecuteNonQuery(connection, "CREATE TABLE " + table);
					continue;
				}
				foreach (string column in Columns(table))
				{
					// The column name is the first word of its definition. It is upper-cased to
					// match ExistingColumns, so "Title" matches a stored TITLE. Columns are only
					// ever added here, never altered or dropped.
					string name = column.Substring(0, column.IndexOf(' '));
					if (!existing.Contains(name.ToUpperInvariant()))
						DbConnectionFactory.ExecuteNonQuery(connection, "ALTER TABLE " + TableName(table) + " ADD " + column);
				}
			}
			// The stamp is written only after every table has gone through. An exception earlier
			// leaves the old stamp, so the next open reports the older version again.
			DbDataProvider.SetSystemSetting(connection, VersionKey, CurrentVersion.ToString());
		}

		/// <summary>
		/// Upper-cased column names of a table, or null when the table does not exist.
		/// </summary>
		private static List<string> ExistingColumns(IDbConnection connection, string table)
		{
			// WHERE 1=0 returns no rows but still gives the reader the column names, so the schema
			// is read without fetching data.
			IDbCommand command = DbConnectionFactory.CreateCommand(connection, "SELECT * FROM " + table + " WHERE 1=0");
			try
			{
				using (IDataReader reader = command.ExecuteReader())
				{
					List<string> names = new List<string>();
					for (int i = 0; i < reader.FieldCount; i++)
						names.Add(reader.GetName(i).ToUpperInvariant());
					return names;
				}
			}
			catch (Exception e)
			{
				// Any exception is taken as a missing table and logged at Info level.
				log.Info("Table " + table + " is missing", e);
				return null;
			}
			finally
			{
				// Disposed in finally so the command is released on both the found and the missing
				// path.
				command.Dispose();
			}
		}

		private static void FillDictionaries(IDatabaseConnector connector)
		{
			IDbConnection connection = connector.GetConnection();
			foreach (KeyValuePair<string, Type> dictionary in EnumDictionaries)
			{
				// The enum's integer value goes straight into the SQL as ID. The name is the
				// member name with '_' turned into spaces, e.g. A_B becomes "A B".
				foreach (object value in Enum.GetValues(dictionary.Value))
					InsertName(connector, "INSERT INTO " + dictionary.Key + " (ID, NAME) VALUES (" + (int)value + ", @name)",
						value.ToString().Replace('_', ' '));
			}
			// The remaining lists come from the helper, and their tables have an IDENTITY ID, so
			// only NAME is inserted. Regions, cities and academies use the keys of what the helper
			// returns; specialities use its values.
			IDbDictionaryFillingHelper helper = HelperFactory.GetHelper();
			string _default = null;
			foreach (string name in helper.GetCountriesList(ref _default))
				InsertName(connector, "INSERT INTO COUNTRIES (NAME) VALUES (@name)", name);
			foreach (string name in helper.GetPositionsList(ref _default))
				InsertName(connector, "INSERT INTO POSITIONS (NAME) VALUES (@name)", name);
			foreach (string name in helper.GetRegionsList(ref _default).Keys)
				InsertName(connector, "INSERT INTO REGIONS (NAME) VALUES (@name)", name);
			foreach (string name in helper.GetSpecialities().Values)
				InsertName(connector, "INSERT INTO SPECIALITIES (NAME) VALUES (@name)", name);
			foreach (string name in helper.GetCitiesList(ref _default).Keys)
				InsertName(connector, "INSERT INTO SETTLEMENTS (NAME) VALUES (@name)", name);
			foreach (string name in helper.GetAcademiesList().Keys)
				InsertName(connector, "INSERT INTO EDUCATIONAL_INSTITUTIONS (NAME) VALUES (@name)", name);
		}

		private static void InsertName(IDatabaseConnector connector, string sql, string name)
		{
			// Each row gets its own command with the name bound as @name, so a quote in a name
			// does not end the SQL literal.
			IDbCommand command = DbConnectionFactory.CreateCommand(connector.GetConnection(), sql);
			connector.AddStringParameter(command, "@name", name, false);
			command.ExecuteNonQuery();
			command.Dispose();
		}

		/// <summary>
		/// The security actions found next to the program, the default groups, and the
		/// administrator with the given password.
		/// </summary>
		private static void AddSecurity(IDatabaseConnector connector, string adminPassword)
		{
			// This provider is built with no machine id.
			DbDataProvider provider = new DbDataProvider(connector, null);
			provider.AddSecurityActions(AccessController.GetAvailableActions(), true);
			foreach (UserGroup group in new UserGroup[] { UserGroup.AllUsers, UserGroup.Operators, UserGroup.Physiologists, UserGroup.Administrators, UserGroup.Developers })
				provider.AddGroup(group);
			User admin = User.DefaultAdmin;
			// A null password becomes an empty string before the administrator is stored.
			admin.Password = adminPassword != null ? adminPassword : string.Empty;
			provider.AddUser(admin);
		}
	}
}
