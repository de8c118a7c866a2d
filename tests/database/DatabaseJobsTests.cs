/*
 * Creates, opens, compacts, fills and upgrades database files in the VistaDB format through
 * DbManager and checks what each job leaves in the file. DatabaseFixture gives each test its own
 * file in a shared temporary folder. It creates and opens files with fixed parameters: the given
 * password, security off and no dictionary filling. Open returns a DbManager that the caller must
 * dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Text;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.database.connections.vistadb;
using TorreNia.LanveMex.database.gui.home;
using Xunit;

namespace TorreNia.LanveMex.tests.database
{
	/// <summary>
	/// Jobs of database on files of the VistaDB stand-in.
	/// </summary>
	public class DatabaseJobsTests
	{
		static DatabaseJobsTests()
		{
			DatabaseFixture.MakeFolder();
		}

		/// <summary>
		/// xUnit builds a new instance for each test, so each test gets its own file.
		/// </summary>
		private readonly string m_File = DatabaseFixture.NewFile();

		[Fact]
		public void CreatedDatabaseHasEveryTableAndChecksItsPassword()
		{
			DatabaseFixture.Create(m_File, "secret");
			Assert.True(File.Exists(m_File));
			using (DbManager manager = DatabaseFixture.Open(m_File, "secret"))
			{
				foreach (string table in CreateDatabase.TablesList)
				{
					// Each listed table only has to answer a query; a missing table makes the
					// query throw.
					DbConnectionFactory.ExecuteScalar(manager.GetConnector().GetConnection(), "SELECT COUNT(*) FROM " + table);
				}
			}
			Assert.Throws<IncorrectDbmsPasswordException>(() => DatabaseFixture.Open(m_File, "wrong"));
			// Creating again over an existing file is refused, not overwritten.
			Assert.Throws<DatabaseAlreadyExistsException>(() => DatabaseFixture.Create(m_File, "secret"));

			// parameters with no password given create and open the file with the default one
			VistaDbCreationParameters plain = new VistaDbCreationParameters();
			plain.DatabaseFileName = DatabaseFixture.NewFile();
			plain.UseSecurity = false;
			plain.FillDataBaseDictionaries = false;
			using (DbManager manager = new DbManager(typeof(DbFormManagerHome)))
			{
				manager.CreateDatabase(DatabaseFormat.FormatVistaDB, plain);
			}
			// Opening with an empty password works because the file was created with the default
			// password.
			DatabaseFixture.Open(plain.DatabaseFileName, string.Empty).Dispose();
		}

		[Fact]
		public void CompactAndRepairChangesThePasswordAndBackupIsWritten()
		{
			DatabaseFixture.Create(m_File, "old");
			IDatabaseMaintainer maintainer;
			using (DbManager manager = DatabaseFixture.Open(m_File, "old"))
			{
				maintainer = manager.GetConnector().GetMaintainer();
			}
			VistaDbMaintenanceParameters parameters = (VistaDbMaintenanceParameters)maintainer.CreateParameters();
			parameters.NewPassword = "new";
			// NewPassword differs from the old one, so the compaction also changes the password.
			maintainer.CompactAndRepairDatabase(parameters);

			// After the compaction the old password is refused and the new one opens the file.
			Assert.Throws<IncorrectDbmsPasswordException>(() => DatabaseFixture.Open(m_File, "old"));
			using (DbManager manager = DatabaseFixture.Open(m_File, "new"))
			{
				manager.GetConnector().GetMaintainer().BackupDatabaseToFile(m_File + ".backup");
			}
			Assert.True(File.Exists(m_File + ".backup"));
		}

		[Fact]
		public void DataProviderKeepsPatientsTestsSettingsAndTeamList()
		{
			DatabaseFixture.Create(m_File, string.Empty);
			using (DbManager manager = DatabaseFixture.Open(m_File, string.Empty))
			{
				IDbDataProvider data = manager.GetDataInterface();
				Patient patient = new Patient();
				patient.Name = "Ann Smith";
				patient.BirthDate = new DateTime(1980, 5, 17);
				patient.Gender = Patient.PatientGender.Female;
				data.AddPatient(patient);
				Assert.Equal("Ann Smith", data.GetPatient(patient.dbID).Name);
				patient.Name = "Ann Brown";
				data.UpdatePatient(patient);
				Patient read = data.GetPatient(patient.dbID);
				Assert.Equal("Ann Brown", read.Name);
				Assert.Equal(new DateTime(1980, 5, 17), read.BirthDate);
				Assert.Equal(Patient.PatientGender.Female, read.Gender);

				byte[] raw = Encoding.ASCII.GetBytes("raw pulse wave data");
				byte[] processed = Encoding.ASCII.GetBytes("processed results");
				int inspection = data.BeginInspection(DateTime.Now, "cardio", false, InspectionType.none, InspectionPlace.none, new Patient[] { patient });
				// While the inspection is not finished it is the only open one; once finished, the
				// list is null rather than empty.
				Assert.Equal(new int[] { inspection }, data.GetOpenInspections());
				int test = data.SaveTestData(inspection, "cardio", DateTime.Now.AddMinutes(-5), DateTime.Now, "first", raw, processed);
				data.FinishInspection(inspection, DateTime.Now);
				Assert.Null(data.GetOpenInspections());
				// Reading up to 100 bytes takes the whole payload, as both are shorter than that.
				Assert.Equal(raw, new BinaryReader(data.GetRawDataStream(test)).ReadBytes(100));
				Assert.Equal(processed, new BinaryReader(data.GetProcessedDataStream(test)).ReadBytes(100));
				// stored compressed
				object stored = DbConnectionFactory.SelectSingleValue(manager.GetConnector().GetConnection(), "SELECT DATA_COMPRESSION_METHOD FROM INSPECTIONS_TESTS");
				// A nonzero compression method shows the test data was stored compressed.
				Assert.NotEqual(0, (int)stored);

				data.SetSystemSetting("last.login", "ann");
				Assert.Equal("ann", data.GetSystemSetting("last.login", "none"));
				data.SaveTeamList("machine-1", new byte[] { 1, 2, 3 });
				data.SaveTeamList("machine-1", new byte[] { 4, 5 });
				// A second save under the same machine name replaces the first list.
				Assert.Equal(new byte[] { 4, 5 }, data.LoadTeamList("machine-1"));
			}
		}

		[Fact]
		public void OlderDatabaseIsUpdatedAndNewerOneIsReported()
		{
			DatabaseFixture.Create(m_File, string.Empty);
			using (DbManager manager = DatabaseFixture.Open(m_File, string.Empty))
			{
				IDbConnection connection = manager.GetConnector().GetConnection();
				// Dropping a table and clearing the settings, which hold the version value, makes
				// the file look like one from an older version.
				DbConnectionFactory.ExecuteNonQuery(connection, "DROP TABLE TEAMLIST");
				DbConnectionFactory.ExecuteNonQuery(connection, "DELETE FROM SYSTEM_SETTINGS");
			}
			DbManager older = new DbManager(typeof(DbFormManagerHome));
			// The exception leaves the manager connected, so its connector can still back up and
			// update the file.
			IncorrectDBVersionException e = Assert.Throws<IncorrectDBVersionException>(() => older.OpenDatabase(DatabaseFormat.FormatVistaDB, DatabaseFixture.Parameters(m_File, string.Empty), "m"));
			Assert.Equal(IncorrectDBVersionException.VersionsRelation.VERSION_IN_DB_OLDER_THAN_SOFTWARE, e.VersionRelation);
			// what the login does (shell.personal DatabaseHelper.GetLoginDbManager)
			older.GetConnector().GetMaintainer().BackupDatabaseToFile(m_File + ".backup");
			older.UpdateDatabaseToCurrentVersion(older.GetConnector());
			older.GetDataInterface().SaveTeamList("m", new byte[] { 7 });
			// Writing a version value of "99" makes the same file look newer than the software.
			older.GetDataInterface().SetSystemSetting(CreateDatabase.VersionKey, "99");
			older.Dispose();
			Assert.True(File.Exists(m_File + ".backup"));

			DbManager newer = new DbManager(typeof(DbFormManagerHome));
			e = Assert.Throws<IncorrectDBVersionException>(() => newer.OpenDatabase(DatabaseFormat.FormatVistaDB, DatabaseFixture.Parameters(m_File, string.Empty), "m"));
			Assert.Equal(IncorrectDBVersionException.VersionsRelation.DataNewerThanEngine, e.VersionRelation);
			// The newer file still serves data after the version exception, so the update above
			// kept the team list.
			Assert.Equal(new byte[] { 7 }, newer.GetDataInterface().LoadTeamList("m"));
			newer.Dispose();
		}
	}

	internal static class DatabaseFixture
	{
		private static string s_Folder;

		internal static void MakeFolder()
		{
			// Both test classes call this from their static constructors; the first call wins, so
			// all files share one folder for the process.
			if (s_Folder != null)
				return;
			s_Folder = Path.Combine(Path.GetTempPath(), "lanvemex-tests-database-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(s_Folder);
		}

		internal static string NewFile()
		{
			return Path.Combine(s_Folder, Guid.NewGuid().ToString("N") + ".vdb3");
		}

		internal static VistaDbCreationParameters Parameters(string file, string password)
		{
			VistaDbCreationParameters parameters = new VistaDbCreationParameters();
			parameters.DatabaseFileName = file;
			// The password given here is set as the override password for the file; security is
			// off and dictionaries are not filled, which keeps files small and opening simple.
			parameters.FileDbmsPasswordOverride = password;
			parameters.UseSecurity = false;
			parameters.FillDataBaseDictionaries = false;
			return parameters;
		}

		internal static void Create(string file, string password)
		{
			using (DbManager manager = new DbManager(typeof(DbFormManagerHome)))
			{
				manager.CreateDatabase(DatabaseFormat.FormatVistaDB, Parameters(file, password));
			}
		}

		/// <summary>
		/// The manager is returned still open, and the caller owns it and must dispose it;
		/// "test-machine" is passed as the machine name.
		/// </summary>
		internal static DbManager Open(string file, string password)
		{
			DbManager manager = new DbManager(typeof(DbFormManagerHome));
			manager.OpenDatabase(DatabaseFormat.FormatVistaDB, Parameters(file, password), "test-machine");
			return manager;
		}
	}
}
