/*
 * Stores and reads inspections, tests, patients, users, groups, access rights and system settings
 * over one database connection, which is taken from an IDatabaseConnector at construction. Many
 * instance methods forward to static counterparts that take a connection or connector explicitly,
 * so the same logic also runs without a provider instance. Test blobs are written as a 4-byte
 * uncompressed length followed by data compressed with the shared m_CompressionMethod, and the
 * method number is saved beside each blob so readers can undo it. An inspection row is created by
 * BeginInspection, gets its tests through SaveTestData or SaveTestResults, and has its finish date
 * set by FinishInspection; CancelInspection deletes it together with its links and tests. Security
 * edits collect several SQL statements in one StringBuilder and run them together through
 * DbBlockOperations.ExecuteBlock, after any reader on the connection has been closed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;

using TorreNia.LanveMex.common.compression;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.database.collections;
using TorreNia.LanveMex.database.collections.security;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.security;
using Action = TorreNia.LanveMex.security.Action;

namespace TorreNia.LanveMex.database {
	/// <summary>
	/// Every instance and every static writer in this class shares the static m_CompressionMethod
	/// declared near the end of the class.
	/// </summary>
	public class DbDataProvider : IDbDataProvider, IDisposable {
		protected IDatabaseConnector m_Connector;
		protected IDbConnection m_Connection;
		protected string m_MachineId;

		/// <summary>
		/// The connection is fetched from the connector once and stored in m_Connection, and most
		/// instance methods use that stored connection. Methods that hand m_Connector to static
		/// helpers, and UpdatePatient, ask the connector for its connection again.
		/// </summary>
		internal DbDataProvider(IDatabaseConnector connector, string MachineId) {
			m_Connector = connector;
			m_Connection = connector.GetConnection();
			m_MachineId = MachineId;
		}

		#region IDbDataProvider Members

		/// <summary>
		/// Only drops the stored connection reference; nothing is closed here.
		/// </summary>
		public virtual void Dispose() {
			m_Connection = null;
		}

		#region Working with Inspections

		public int BeginInspection(DateTime start, string setID, bool bComplex,
			InspectionType type, InspectionPlace place, ICollection patients, string machine_id) {
			// Set id, machine id, type and place go into the SQL text as literals: text is quoted
			// through EscapeSql, enums are written as their integer value, and none becomes null.
			// Only the start date is a parameter. TYPE is 1 for a complex inspection and null
			// otherwise, which is what IsInspectionExists matches. Example: setID "A", a null
			// machine id, type and place none, and bComplex true give "VALUES ('A',
			// @begin_date,null, null, null, 1)".
			string str1 = "INSERT INTO INSPECTIONS (SET_ID, START_DATE, MACHINE_ID, TYPE_ID, PLACE_ID, TYPE) VALUES ({0}, @begin_date,{1}, {2}, {3}, {4})";
			string str = string.Format(str1,
				setID != null ? "\'" + EscapeSql(setID) + '\'' : "null",
				machine_id != null ? "\'" + EscapeSql(machine_id) + '\'' : "null",
				type != InspectionType.none ? ((int)type).ToString() : "null",
				place != InspectionPlace.none ? ((int)place).ToString() : "null",
				bComplex ? "1" : "null");

			IDbCommand comm = DbConnectionFactory.CreateCommand(m_Connection, str);
			m_Connector.AddDateTimeParameter(comm, "@begin_date", start, false);
			comm.ExecuteNonQuery();
			// The new inspection id comes from the connector's identity lookup on this same
			// command, so the lookup has to run before the command is disposed.
			int inspection_id = (int)(m_Connector.GetIdentity(comm));
			comm.Dispose();
			// Each element must be a Patient whose dbID is already set, as AddPatient does; any
			// other element type makes the foreach cast throw. One link row is inserted per
			// patient, and a null or empty collection links nothing.
			if (patients != null && patients.Count != 0) {
				foreach (Patient p in patients) {
					DbConnectionFactory.ExecuteNonQuery(m_Connection, string.Format("INSERT INTO INSPECTIONS_PATIENTS(PATIENT_ID, INSPECTIONS_ID) VALUES ({0},{1})", p.dbID, inspection_id));
				}
			}
			return inspection_id;
		}

		/// <summary>
		/// Uses the machine id that was given at construction.
		/// </summary>
		public int BeginInspection(DateTime start,
			string setID, bool bComplex, InspectionType type, InspectionPlace place, ICollection patients) {
			return BeginInspection(start, setID, bComplex, type, place, patients, m_MachineId);
		}

		public int SaveTestData(int inspection_id, string method_id,
			DateTime start, DateTime finish, string comment, byte[] raw_data, byte[] processed_data) {
			return SaveTestDataInternal(inspection_id, method_id, 
				start, finish, comment, raw_data, processed_data, m_Connector);
		}

		/// <summary>
		/// Rewrites only the processed results of an existing test row and returns the same id it
		/// was given. A null array stores NULL, but the compression method column is still written.
		/// </summary>
		public int SaveProcessedTestData(int inspections_tests_id, byte[] processed_data) {
			IDbCommand comm = m_Connection.CreateCommand();
			string comm_text = "UPDATE INSPECTIONS_TESTS " +
				"SET PROCESSING_RESULTS = " + (processed_data != null ? "@processed_data" : "null") + ", " +
				"PROCESSING_RESULTS_COMPRESSION_METHOD = @compression_method " + 
				"WHERE ID=@iid";
			comm.CommandText = comm_text;
			m_Connector.AddIntParameter(comm, "@compression_method", (int)m_CompressionMethod, false);
			m_Connector.AddIntParameter(comm, "@iid", inspections_tests_id, false);

			// Same blob layout as SaveTestDataInternal. Closing the compressing stream flushes its
			// last bytes into ms, so ToArray has to come after Close; MemoryStream.ToArray still
			// works even if the compressor also closed ms.
			if (processed_data != null) {
				MemoryStream ms = new MemoryStream();
				byte[] data_len = BitConverter.GetBytes(processed_data.Length);
				ms.Write(data_len, 0, data_len.Length);
				Stream compressed_stream = CompressionHelper.GetCompressedOutputStream(ms, m_CompressionMethod);
				compressed_stream.Write(processed_data, 0, processed_data.Length);
				compressed_stream.Close();
				m_Connector.AddBinaryParameter(comm, "@processed_data", ms.ToArray(), false);
			}
			comm.ExecuteNonQuery();
			comm.Dispose();

			return inspections_tests_id;
		}

		/// <summary>
		/// Static, so it can run with any connector. It inserts one INSPECTIONS_TESTS row and
		/// returns that row's identity. Both compression columns get m_CompressionMethod even when
		/// the matching blob is null. method_id is inlined as a quoted literal, and all other
		/// values are parameters.
		/// </summary>
		public static int SaveTestDataInternal(int inspection_id, string method_id,
			DateTime start, DateTime finish, string comment,
			byte[] raw_data, byte[] processed_data, IDatabaseConnector connector) {
			string str = string.Format("INSERT INTO "
				+ "INSPECTIONS_TESTS (INSPECTIONS_ID, METHOD_ID, START_DATE, FINISH_DATE, "
				+ "TEST_DATA, DATA_COMPRESSION_METHOD, PROCESSING_RESULTS, "
				+ "PROCESSING_RESULTS_COMPRESSION_METHOD, COMMENTS) VALUES "
				+ "({0}, '{1}', @begin_date, @end_date, {2}, @compression_method, {3}, @compression_method_2, @comment)"
				, inspection_id, EscapeSql(method_id),
				raw_data != null ? "@data" : "null",
				processed_data != null ? "@processed_data" : "null"
			);
			IDbCommand comm = connector.GetConnection().CreateCommand();
			comm.CommandText = str;

			connector.AddDateTimeParameter(comm, "@begin_date", start, false);
			connector.AddDateTimeParameter(comm, "@end_date", finish, false);
			connector.AddIntParameter(comm, "@compression_method", (int)m_CompressionMethod, false);
			connector.AddIntParameter(comm, "@compression_method_2", (int)m_CompressionMethod, false);
			connector.AddStringParameter(comm, "@comment", comment, false);

			// Example: a 1000-byte raw array is stored as BitConverter.GetBytes(1000), which is
			// four bytes in the machine's byte order, followed by its compressed bytes.
			// DecompressData reads those four bytes back as the output length.
			if (raw_data != null) {
				MemoryStream ms = new MemoryStream();
				byte[] data_len = BitConverter.GetBytes(raw_data.Length);
				ms.Write(data_len, 0, data_len.Length); 
				Stream compressed_stream = CompressionHelper.GetCompressedOutputStream(ms, m_CompressionMethod);
				compressed_stream.Write(raw_data, 0, raw_data.Length);
				compressed_stream.Close();
				connector.AddBinaryParameter(comm, "@data", ms.ToArray(), false);
			}
			if (processed_data != null) {
				MemoryStream ms = new MemoryStream();
				byte[] data_len = BitConverter.GetBytes(processed_data.Length);
				ms.Write(data_len, 0, data_len.Length);
				Stream compressed_stream = CompressionHelper.GetCompressedOutputStream(ms, m_CompressionMethod);
				compressed_stream.Write(processed_data, 0, processed_data.Length);
				compressed_stream.Close();
				connector.AddBinaryParameter(comm, "@processed_data", ms.ToArray(), false);
			}
			comm.ExecuteNonQuery();

			int inspections_tests_id = (int)connector.GetIdentity(comm);
			comm.Dispose();
			return inspections_tests_id;
		}

		/// <summary>
		/// Reads the whole file into TEST_DATA; a null filename stores NULL there. Processed
		/// results are always left NULL by this method.
		/// </summary>
		public int SaveTestResults(int inspection_id, string method_id,
			DateTime start, DateTime finish, string comment, string filename) {
			byte[] data = null;
			if (filename != null) {
				data = ReadFile(filename);
			}
			return SaveTestDataInternal(inspection_id, method_id, start, finish, comment, data, null, m_Connector);
		}

		/// <summary>
		/// Same as the instance overload, but with an explicit connector so no provider instance is
		/// needed.
		/// </summary>
		public static int SaveTestResults(int inspection_id, string method_id,
			DateTime start, DateTime finish, string comment, string filename, IDatabaseConnector connector) {
			byte[] data = null;
			if (filename != null) {
				data = ReadFile(filename);
			}
			return SaveTestDataInternal(inspection_id, method_id, start, finish, comment, data, null, connector);
		}

		/// <summary>
		/// Sets the finish date and overwrites MACHINE_ID with this provider's m_MachineId,
		/// whatever machine id BeginInspection was given. Returns the id passed in.
		/// </summary>
		public int FinishInspection(int openInspectionId, DateTime finish) {
			IDbCommand comm = m_Connection.CreateCommand();
			string comm_text = "UPDATE INSPECTIONS SET " +
				" FINISH_DATE = @end_date, " +
				"MACHINE_ID = @machine_id WHERE ID=@iid";
			comm.CommandText = comm_text;
			m_Connector.AddDateTimeParameter(comm, "@end_date", finish, false);
			m_Connector.AddIntParameter(comm, "@iid", openInspectionId, false);
			m_Connector.AddStringParameter(comm, "@machine_id", m_MachineId, false);
			comm.ExecuteNonQuery();
			comm.Dispose();

			return openInspectionId;
		}

		/// <summary>
		/// Counts inspections with the same start, finish and set id whose TYPE matches the complex
		/// flag: 1 for complex, NULL otherwise, as BeginInspection writes it. Example: setID null
		/// and bComplex false build "... SET_ID IS NULL AND TYPE  is null".
		/// </summary>
		public static bool IsInspectionExists(IDatabaseConnector connector,
			DateTime start, DateTime finish, string setID, bool bComplex) {
			StringBuilder str = new StringBuilder(128);
			str.Append("SELECT COUNT(*) FROM INSPECTIONS WHERE ");
			str.Append(" START_DATE = @Start AND FINISH_DATE = @finish AND SET_ID ");
			if (setID != null) {
				str.Append("= '").Append(EscapeSql(setID)).Append('\'');
			}
			else {
				str.Append("IS NULL");
			}
			str.Append(" AND TYPE ");
			str.Append(bComplex ? "=1" : " is null");
			int res = 0;
			IDbCommand comm = DbConnectionFactory.CreateCommand(connector.GetConnection(), str.ToString());
			connector.AddDateTimeParameter(comm, "@Start", start, false);
			connector.AddDateTimeParameter(comm, "@finish", finish, false);
			// The (int) unbox below expects COUNT(*) to come back as a boxed int; a NULL or
			// missing result leaves res at 0, so the method returns false.
			object o = comm.ExecuteScalar();
			comm.Dispose();
			if (o != null && DBNull.Value != o) {
				res = (int)o;
			}
			return res > 0;
		}

		/// <summary>
		/// The link rows and tests are deleted before the inspection row itself, so no child rows
		/// are left pointing at a removed inspection id.
		/// </summary>
		public void CancelInspection(int inspectionId) {
			DbConnectionFactory.ExecuteNonQuery(m_Connection, "DELETE FROM " +
				" INSPECTIONS_PATIENTS WHERE INSPECTIONS_ID = " + inspectionId);
			DbConnectionFactory.ExecuteNonQuery(m_Connection, "DELETE FROM " +
				" INSPECTIONS_TESTS WHERE INSPECTIONS_ID = " + inspectionId);
			DbConnectionFactory.ExecuteNonQuery(m_Connection, "DELETE FROM " +
				" INSPECTIONS WHERE ID = " + inspectionId);
		}
		#endregion Working with Inspections


		/// <summary>
		/// Builds an in-memory table with CODE as its primary key. A null array yields the empty
		/// table with its columns. Two entries with the same id make Rows.Add throw a
		/// ConstraintException.
		/// </summary>
		public static DataTable MakeMethodicsTable(DbMethodData[] methodsInfo, string tableName) {
			DataTable res = new DataTable(tableName);
			DataColumnCollection dcc = res.Columns;
			int i;
			dcc.AddRange(new DataColumn[] {
				new DataColumn("CODE", typeof(string)),
				new DataColumn("NAME", typeof(string)),
				new DataColumn("IS_COMPLEX", typeof(bool))
			});
			res.PrimaryKey = new DataColumn[] { res.Columns["CODE"] };
			if (methodsInfo == null) {
				return res;
			}
			for (i = 0; i < methodsInfo.Length; i++) {
				res.Rows.Add(new object[]{
						methodsInfo[i].id,
						methodsInfo[i].alias,
						methodsInfo[i].bComplex});
			}
			return res;
		}

		#region Working with patients

		/// <summary>
		/// The collection is built for a single id and disposed before returning. The result is its
		/// Current cast to Patient, or null if Current is not a Patient.
		/// </summary>
		public Patient GetPatient(int patientId) {
			Patient pat = null;
			PatientsDataCollection pdc = new PatientsDataCollection(m_Connector, patientId);
			pat = pdc.Current as Patient;
			pdc.Dispose();
			return pat;
		}

		/// <summary>
		/// Returned without being disposed, unlike the single-patient lookup above, so disposing it
		/// is left to the caller.
		/// </summary>
		public IDataCollection GetPatients(PatientFilterSettings pfs) {
			return new PatientsDataCollection(m_Connector, pfs);
		}
		#endregion Working with patients

		public IDataCollection GetDepartments(int nMasterDepID) {
			return new DepartmentsDataCollection(m_Connector, nMasterDepID);
		}

		public IDataCollection GetPositions() {
			return new PositionsDataCollection(m_Connector);
		}

		#region Working with Inspection Tests Data

		/// <summary>
		/// Runs two single-value queries: one for the blob column and one for its
		/// compression-method column. A missing or NULL blob gives null. A NULL or 0 method returns
		/// the stored bytes unchanged. Any other value is cast to CompressionMethod and
		/// decompressed, which also strips the 4-byte length prefix. The column names are spliced
		/// into the SQL text; the wrappers below pass fixed names.
		/// </summary>
		private static byte[] GetDataByteArray(string data_field_name,
			string compression_method_field_name, int inspection_test_id,
			IDbConnection connection) {
			string comm_text = "SELECT {0} FROM INSPECTIONS_TESTS WHERE ID = {1}";
			object data = DbConnectionFactory.SelectSingleValue(connection,
				string.Format(comm_text, data_field_name, inspection_test_id));
			object compression_method = DbConnectionFactory.SelectSingleValue(connection,
				string.Format(comm_text, compression_method_field_name, inspection_test_id));
			if (data == null) {
				return null;
			}
			if (DBNull.Value == data) {
				return null;
			}
			if (compression_method == null || (int)compression_method == 0) {
				return data as byte[];
			}
			return DecompressDataToArray(data as byte[], (CompressionMethod)(int)compression_method);
		}

		/// <summary>
		/// Returns a stream positioned just after the length prefix, with the uncompressed length
		/// passed out through length. For None there is no prefix: the whole array is the data, and
		/// length is the array's size.
		/// </summary>
		internal static Stream DecompressData(byte[] compressed_data,
			CompressionMethod compression_method, out int length) {
			MemoryStream ms = new MemoryStream(compressed_data);
			if (compression_method == CompressionMethod.None) {
				length = compressed_data.Length;
				return ms;
			}
			byte[] tmp = new byte[4];
			ms.Read(tmp, 0, 4);
			length = BitConverter.ToInt32(tmp, 0);
			return CompressionHelper.GetDecompressedInputStream(ms, compression_method);
		}

		/// <summary>
		/// Read may return fewer bytes than asked, so the loop keeps reading until data_length
		/// bytes are in or the stream ends. If the stream ends early, the rest of the array stays
		/// zero. Example: for 10000 bytes delivered as 4096, 4096 and 1808, offset goes 4096, 8192,
		/// 10000.
		/// </summary>
		internal static byte[] DecompressDataToArray(byte[] compressed_data,
			CompressionMethod compression_method) {
			if (compression_method == CompressionMethod.None) {
 				return compressed_data;
            }
            int data_length = 0;
			Stream strm = DecompressData(compressed_data, compression_method, out data_length);
            byte[] res = new byte[data_length];
            int offset = 0;
            int read;
            while (offset < data_length && (read = strm.Read(res, offset, data_length - offset)) > 0) {
                offset += read;
            }
            return res;
        }

		public static byte[] GetRawDataByteArray(int inspection_test_id, IDbConnection connection) {
			return GetDataByteArray("TEST_DATA", "DATA_COMPRESSION_METHOD", inspection_test_id, connection);
        }

		public static byte[] GetProcessedDataByteArray(int inspection_test_id, IDbConnection connection) {
			return GetDataByteArray("PROCESSING_RESULTS", "PROCESSING_RESULTS_COMPRESSION_METHOD", inspection_test_id, connection);
        }

		/// <summary>
		/// Wraps the decoded bytes in a read-only MemoryStream whose buffer is publicly visible.
		/// Returns null when the test has no raw data; the processed variant below works the same
		/// way.
		/// </summary>
		public static Stream GetRawDataStream(int inspection_test_id, IDbConnection connection) {
			byte[] arr = GetRawDataByteArray(inspection_test_id, connection);
			if (arr == null) {
				return null;
			}
			return new MemoryStream(arr, 0, arr.Length, false, true);
		}

		public static Stream GetProcessedDataStream(int inspection_test_id, IDbConnection connection) {
			byte[] arr = GetProcessedDataByteArray(inspection_test_id, connection);
			if (arr == null) {
				return null;
			}
			return new MemoryStream(arr, 0, arr.Length, false, true);
		}

		public System.IO.Stream GetRawDataStream(int inspection_test_id) {
			return GetRawDataStream(inspection_test_id, m_Connection);
			
		}
		
		public System.IO.Stream GetProcessedDataStream(int inspection_test_id) {
			return GetProcessedDataStream(inspection_test_id, m_Connection);
		}
		#endregion  Working with Inspection Tests Data

		#region Working with photos
		/// <summary>
		/// Returns null for a null patient, a missing row or a NULL photo.
		/// </summary>
		public Bitmap GetPhoto(Patient patient) {
			if (patient == null) {
				return null;
			}
			object o = DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT PHOTO FROM PATIENTS WHERE ID = " + patient.dbID);
			if (o == null) {
				return null;
			}
			if (DBNull.Value == o) {
				return null;
			}
			byte[] data = o as byte[];
			Bitmap photo = null;
			if (data != null) {
				// Decoding is tried with 78 first and then with 0 if that gives no image; both
				// values are passed to ImageHelpers unchanged.
				photo = ImageHelpers.ReadImage(data, 78);
				if (photo == null) {
					photo = ImageHelpers.ReadImage(data, 0);
				}
				// The image is redrawn into a new bitmap of the same size and pixel format and the
				// decoded one is disposed, so the caller gets a separate copy.
				if (photo != null) {
					Bitmap img = new Bitmap(photo.Width, photo.Height, photo.PixelFormat);
					Graphics g = Graphics.FromImage(img);
					g.DrawImage(photo, 0, 0, photo.Width, photo.Height);
					g.Dispose();
					photo.Dispose();
					photo = img;
				}
			}
			return photo;
        }
        #endregion Working with photos

		#region Methods for Inspections collection with filters
		public IDataCollection GetInspections(InspectionsFilterSettings ifs) {
			return new InspectionsDataCollection(m_Connector, ifs);
		}
		#endregion

		#region Working with Security

		public IDataCollection GetUsers() {
			return new UsersDataCollection(m_Connector, null);
		}
		/// <summary>
		/// A null login returns null without running a query. Otherwise the result is the Current
		/// of a one-login collection cast to User, and that collection is disposed before
		/// returning.
		/// </summary>
		public User GetUser(string strLogin) {
			if (strLogin == null) {
				return null;
			}
			User u = null;
			UsersDataCollection udc = new UsersDataCollection(m_Connector, strLogin);
			u = udc.Current as User;
			udc.Dispose();
			return u;
		}

		public void SetDbProperties(DbProperties properties) {
			SetDbProperties(properties, m_Connection);
		}
		/// <summary>
		/// Writes every public string field of the object's runtime type as a system setting keyed
		/// "&lt;full type name&gt;.&lt;field name&gt;". Fields of other types are skipped. A null
		/// field writes nothing, because SetSystemSetting ignores null values. Example: a field Foo
		/// in type A.B.DbProperties is stored under "A.B.DbProperties.Foo".
		/// </summary>
		public static void SetDbProperties(DbProperties properties, IDbConnection connection) {
			Type t = properties.GetType();
			System.Reflection.FieldInfo[] fields = t.GetFields();
			foreach (System.Reflection.FieldInfo fi in fields) {
				if (fi.IsSpecialName) {
					continue; //if hidden (like constant) field
				}
				if (fi.FieldType != typeof(string)) {
					continue;
				}
				object o = fi.GetValue(properties);
				SetSystemSetting(connection, fi.ReflectedType.FullName +
					'.' + fi.Name, o != null ? o.ToString() : null);
			}
		}
		/// <summary>
		/// Load the object with data from table:
		/// all fields of string type will get value from system settings.
		/// field is a string description in form: 
		///  namespace.classname.fieldname.
		/// </summary>
		public DbProperties GetDbProperties() {
			return GetDbProperties(m_Connection);
		}
		/// <summary>
		/// Mirror of SetDbProperties: each public string field is looked up under the same key. The
		/// value the new object already holds serves as the default when the setting is absent or
		/// NULL. A null connection returns null.
		/// </summary>
		public static DbProperties GetDbProperties(IDbConnection connection) {
			if (connection == null) {
				return null;
			}
			DbProperties properties = new DbProperties();
			Type t = properties.GetType();
			System.Reflection.FieldInfo[] fields = t.GetFields();
			foreach (System.Reflection.FieldInfo fi in fields) {
				if (fi.IsSpecialName) {
					continue; //if hidden (like constant) field
				}
				if (fi.FieldType != typeof(string)) {
					continue;
				}
				object ss = fi.GetValue(properties);
				string sDefault = ss != null ? ss.ToString() : null;
				object o = GetSystemSetting(connection, 
					fi.ReflectedType.FullName +
					'.' + fi.Name, sDefault);
				fi.SetValue(properties, o);
			}
			return properties;
		}

		/// <summary>
		/// Brings the ACTIONS table in line with the given list, matching each row's UID against
		/// each Action's id. Matched rows get their title and comment updated when they differ.
		/// Unmatched rows are deleted with their access rights only when bDeleteActionsNotInList is
		/// set. List entries left over are inserted. actions must not be null, and two actions with
		/// the same id make Hashtable.Add throw.
		/// </summary>
		public void AddSecurityActions(ICollection actions, bool bDeleteActionsNotInList) {
			Hashtable htbl = new Hashtable(actions.Count);
			foreach (Action a in actions) {
				htbl.Add(a.id, a);
			}
			IDbCommand comm = m_Connection.CreateCommand();
			comm.CommandText = "select * from actions order by uid";
			StringBuilder sb = new StringBuilder(256);
			// While the reader is open, changes are only collected in sb. They run as one block
			// after the reader and command are closed, since a connection generally cannot run
			// another command while its reader is open.
			IDataReader rdr = comm.ExecuteReader();
			while (rdr.Read()) {
				int id = DbConnectionFactory.GetInt32(rdr, "ID", 0);
				string UID = DbConnectionFactory.GetString(rdr, "UID");
				string Title = DbConnectionFactory.GetString(rdr, "Title");
				string Comment = DbConnectionFactory.GetString(rdr, "Comment");
				Action a = htbl[UID] as Action;
				if (a == null) {
					if (bDeleteActionsNotInList) {
						// Access rights are deleted before the action itself, so no AccessRights
						// row is left naming a removed action id.
						sb.Append("delete from AccessRights where ActionID=").Append(id).Append(';');
						sb.Append("delete from actions where id=").Append(id).Append(';');
					}
					continue;
				}
				// Removing each matched entry leaves only new actions in htbl for the insert loop
				// below.
				htbl.Remove(UID);
				if (a.Title != Title || a.Comment != Comment) {
					sb.Append("update actions set title='").Append(EscapeSql(a.Title)).Append("', comment = '")
						.Append(EscapeSql(a.Comment)).Append("' where id=").Append(id).Append(';');
				}
			}
			rdr.Close();
			rdr.Dispose();
			comm.Dispose();
			// Example: list {a1,a2} against table {a2,a3}. a3 is deleted when the flag is set, a2
			// is updated if its text changed, and a1 is inserted here.
			foreach (Action a in htbl.Values) {
				sb.Append(" INSERT INTO Actions  ");
				sb.Append(" (UID, Title, Comment) ");
				sb.Append("  VALUES(");
				sb.Append('\'').Append(EscapeSql(a.id)).Append("',");
				sb.Append('\'').Append(EscapeSql(a.Title)).Append("',");
				sb.Append('\'').Append(EscapeSql(a.Comment)).Append("');\n");
			}
			if (sb.Length > 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
			}
		}

		/// <summary>
		/// The groups are materialised through GetCollection, and the data collection is disposed
		/// before returning.
		/// </summary>
		public GroupCollection GetUserGroups() {
			GroupsDataCollection gdc = new GroupsDataCollection(m_Connector, null);
			GroupCollection res = gdc.GetCollection();
			gdc.Dispose();
			return res;
		}

		//RETURN  :  IDataCollection of Action
		public IDataCollection GetActions() {
			return new ActionsDataCollection(m_Connector);
		}

		//RETURN : Available for User Actions
		public IDataCollection GetUserAvailableActions(string loginName) {
			// The second argument is SQL text for a subquery that resolves the login name to a
			// user id, and 'U' goes with it. GetGroupAvailableActions passes 'G' with a group-UID
			// subquery in the same way.
			return new ActionsDataCollection(m_Connector,
				'U', "(select Users.id from Users where LoginName='" + EscapeSql(loginName) + "')");
		}

		//RETURN : Available for group Actions
		public IDataCollection GetGroupAvailableActions(string uid) {
			return new ActionsDataCollection(m_Connector,
				'G', "(select Groups.id from Groups where uid='" + EscapeSql(uid) + "')");
		}

		/// <summary>
		/// The lookup does not find read-only groups, so they are left untouched; a group that is
		/// not found is a no-op.
		/// </summary>
		public void DeleteGroup(string uid) {
			object o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM GROUPS WHERE UID='" + EscapeSql(uid) + "' and (not ReadOnly = 'Y')");
			if (o == null) {
				return;
			}
			DeleteGroupInternal(o.ToString());
		}

		/// <summary>
		/// Users are collected before the membership rows go, because this query finds them through
		/// UserGroups. The block then deletes, in order: the group's rights, its membership rows,
		/// its non-read-only members and the group row. Example: members 4 and 7 produce "delete
		/// from Users where id in (4,7);".
		/// </summary>
		protected void DeleteGroupInternal(string id) {
			StringBuilder sb = new StringBuilder(128);

			sb.Append("delete from AccessRights where ObjectID=").Append(id)
				.Append(" and ObjectCode ='G';");
			//remove users that belongs to group
			IDbCommand c = m_Connection.CreateCommand();
			c.CommandText = "select id from Users where (not (ReadOnly ='Y') ) and ID in (select UserID from UserGroups " +
				" where GroupID=" + id + ")";
			StringBuilder sb2 = new StringBuilder();
			IDataReader rdr = c.ExecuteReader();
			while (rdr.Read()) {
				int userID = DbConnectionFactory.GetInt32(rdr, "ID", 0);
				if (userID != 0) {
					sb2.Append(userID).Append(',');
				}
			}
			rdr.Close();
			rdr.Dispose();
			c.Dispose();
			if (sb2.Length > 0) {
				// Drops the trailing comma the loop leaves, so "4,7," becomes "4,7".
				sb2.Remove(sb2.Length - 1, 1);
			}
			sb.Append("delete from UserGroups where GroupID=").Append(id).Append(';');
			if (sb2.Length > 0) {
				sb.Append("delete from Users where id in (").Append(sb2).Append(");");
			}
			sb.Append("delete from Groups where ID=").Append(id).Append(';');
			DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
		}
		/// <summary>
		/// All three DeleteUser overloads look up the id by id, login or UID. They skip read-only
		/// users and do nothing when no row matches.
		/// </summary>
		public void DeleteUser(int id) {
			object o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM USERS WHERE ID=" + id + " and (not ReadOnly = 'Y')");
			if (o == null) {
				return;
			}
			DeleteUserInternal(o.ToString());
		}

		public void DeleteUser(string loginName) {
			object o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM USERS WHERE LoginName='" + EscapeSql(loginName) + "' and (not ReadOnly = 'Y')");
			if (o == null) {
				return;
			}
			DeleteUserInternal(o.ToString());
		}

		public void DeleteUserByUID(string uid) {
			object o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM USERS WHERE UID='" + EscapeSql(uid) + "' and (not ReadOnly = 'Y')");
			if (o == null) {
				return;
			}
			DeleteUserInternal(o.ToString());
		}

		/// <summary>
		/// Membership and access rights are deleted before the user row, so none of them is left
		/// pointing at a removed user id.
		/// </summary>
		protected void DeleteUserInternal(string id) {
			StringBuilder sb = new StringBuilder(128);
			sb.Append("delete from UserGroups where UserID=").Append(id).Append(';');
			sb.Append("delete from AccessRights where ObjectID=").Append(id)
				.Append(" and ObjectCode ='U';");
			sb.Append("delete from Users where ID=").Append(id).Append(';');
			DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
		}

		#region SQL generators for userGroups AccessRight list access

		//CParam : object_id  - "1", object type - "G"(group)   excluded actions list "'a1','a2'"
		protected void DeleteActionsGenerateSQL(string object_id, string object_type,
			StringBuilder sb, string excluded_actions_list) {
			// Example: object_id "1", object_type "G" and list "'a1','a2'" give "delete from
			// AccessRights  where ObjectID = 1 and ObjectCode ='G' AND ActionID  NOT IN (select id
			// from actions where uid in ('a1','a2'))". A null or empty list deletes every right of
			// that object.
			sb.Append("delete from AccessRights ");
			sb.Append(" where ObjectID = ");
			sb.Append(object_id);
			sb.Append(" and ObjectCode =");
			sb.Append('\'').Append(object_type).Append('\'');
			if (excluded_actions_list != null && excluded_actions_list.Length > 0) {
				sb.Append(" AND ActionID "
					+ " NOT IN (");
				sb.Append("select id from actions where uid in ("). //start of subselect statement
				Append(excluded_actions_list).Append("))");//end of subselect statement
			}
		}

		/// <param name="ids">StringBuilder must be filled by id's of actions that are 
		/// registered  for the object and that must not be deleted!!!</param>
		protected void MakeActionIDList(Action[] actions, StringBuilder ids) {
			// Appends the quoted, escaped ids, separated by commas, after whatever ids already
			// holds. The final comma is trimmed only when something was appended. Example: a1 and
			// a2 give "'a1','a2'"; an empty array leaves ids as it was.
			int i;
			int iInitLenght = ids.Length;
			for (i = 0; i < actions.Length; i++) {
				ids.Append('\'').Append(EscapeSql(actions[i].id)).Append('\'').Append(',');
			}
			if (iInitLenght != ids.Length) {
				ids.Length -= 1;
			}
		}

		//CParam : Actions - List of Actions to add ,object_id  - "1", object type - "G"(group)
		protected void AddActionsGenerateSQL(Action[] actions,
			string object_id, string object_type, StringBuilder sb, string where_condition) {
			// Appends one INSERT ... SELECT per action, which takes the action's id from ACTIONS
			// by UID, so an unknown UID inserts nothing. Code is always 1, and ReadOnly follows
			// the action's flag. where_condition is ANDed onto the SELECT, for example to skip
			// rights that already exist.
			int i;
			for (i = 0; i < actions.Length; i++) {
				sb.Append(" INSERT INTO AccessRights  ");
				sb.Append(" (ActionID, ObjectID, ObjectCode, Code, ReadOnly) ");
				sb.Append(" SELECT id ").Append(',').Append(object_id).Append(',');
				sb.Append('\'').Append(object_type).Append('\'').Append(',').Append(1).Append(',');
				sb.Append(!actions[i].ReadOnly ? "'N'" : "'Y'");
				sb.Append(" FROM ACTIONS WHERE ");
				sb.Append("UID = '").Append(EscapeSql(actions[i].id)).Append('\'');
				if (where_condition != null && where_condition.Length > 0) {
					sb.Append(" AND ").Append(where_condition);
				}
				sb.Append(';');
			}
		}
		#endregion

		/// <summary>
		/// Stores only name, birth date, sex, height and weight. The new identity is written back
		/// into patient.dbID, which BeginInspection later uses for its link rows.
		/// </summary>
		public void AddPatient(Patient patient) {
			if (patient == null) {
				throw new ArgumentNullException();
			}
			StringBuilder sb = new StringBuilder();
			sb.Length = 0;
			sb.Append("INSERT INTO PATIENTS(NAME, BirthDate, SEX, HEIGHT, WEIGHT) ");
			sb.Append("VALUES (@NAME, @BirthDate, @SEX, @HEIGHT, @WEIGHT);");
			IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
			m_Connector.AddStringParameter(c, "@NAME", patient.Name, false);
			m_Connector.AddDateTimeParameter(c, "@BirthDate", patient.BirthDate, false);
			m_Connector.AddIntParameter(c, "@SEX", (int)patient.Gender, false);
			m_Connector.AddIntParameter(c, "@HEIGHT", patient.Height, false);
			m_Connector.AddIntParameter(c, "@WEIGHT", patient.Weight, false);
			c.ExecuteNonQuery();
			patient.dbID = (int)m_Connector.GetIdentity(c);
			c.Dispose();
		}

		/// <summary>
		/// Inserts the user with literal values. Then, in one block, it grants the user's listed
		/// actions and adds the user to each listed group that exists, looked up by UID. An empty
		/// UID, description, question or reply is stored as NULL.
		/// </summary>
		public void AddUser(User user) {
			if (user == null) {
				throw new ArgumentNullException();
			}
			if (user.LoginName == null || user.LoginName.Length == 0) {
				throw new ArgumentException("Login Name is empty");
			}
			StringBuilder sb = new StringBuilder(128);
			sb.Append(" INSERT INTO USERS(UID, LoginName, UserName, PWD, ReadOnly, Visible, Description, CheckQuestion, CheckReply)");
			sb.Append("  VALUES(");
			if (user.Uid != null && user.Uid.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.Uid)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(',');
			sb.Append('\'').Append(EscapeSql(user.LoginName)).Append("',");
			sb.Append('\'').Append(EscapeSql(user.RealName)).Append("',");
			sb.Append('\'').Append(EscapeSql(user.Password)).Append("',");
			sb.Append(!user.ReadOnly ? "'N'," : "'Y',");
			sb.Append(!user.Visible ? "'N'," : "'Y',");
			if (user.Description != null && user.Description.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.Description)).Append("',");
			}
			else {
				sb.Append("null,");
			}
			if (user.CheckQuestion != null && user.CheckQuestion.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.CheckQuestion)).Append("',");
			}
			else {
				sb.Append("null,");
			}
			if (user.CheckReply != null && user.CheckReply.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.CheckReply)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(')');
			IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
			c.ExecuteNonQuery();
			string userID = null; //no new user info in db
			// The new id is kept as text because it is spliced into the generated SQL; it stays
			// null if the connector returns no identity.
			object o = m_Connector.GetIdentity(c);
			if (o != null) {
				userID = o.ToString();
			}
			c.Dispose();
			sb.Length = 0;
			//---insert into db available actions
			Action[] actions = user.AvailableActions;
			StringBuilder condition = new StringBuilder(64);
			if (actions != null && actions.Length != 0) {
				AddActionsGenerateSQL(actions, userID, "U", sb, null);
			}
			//---insert all users groups actions
			condition.Length = 0;
			// Example: groups with UIDs g1 and g2 build the condition "'g1','g2'", so only groups
			// whose UID is in ('g1','g2') get a membership row.
			if (user.Groups != null && user.Groups.Count > 0) {
				foreach (UserGroup g in user.Groups) {
					condition.Append('\'').Append(EscapeSql(g.Uid)).Append('\'').Append(',');
				}
				if (condition.Length > 0) {
					condition.Length -= 1;
				}
			}
			if (condition.Length > 0) {
				//make additional condition to fight wiht group removement
				AddUserIntoGroupsGenerateSQL(sb, userID, "UID in (" + condition + ")");
			}

			if (sb.Length != 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
			}
		}

		/// <summary>
		/// Runs its query right away and appends one INSERT per matching group id; those inserts
		/// run later, in the caller's block. Rows whose ID reads as 0 are skipped.
		/// </summary>
		protected void AddUserIntoGroupsGenerateSQL(StringBuilder sb,
			string user_id, string where_condition) {
			IDbCommand c = m_Connection.CreateCommand();
			string commText = "select id from Groups";
			if (where_condition != null && where_condition.Length > 0) {
				commText = commText + " where " + where_condition;
			}
			c.CommandText = commText;
			IDataReader rdr = c.ExecuteReader();
			while (rdr.Read()) {
				int groupID = DbConnectionFactory.GetInt32(rdr, "ID", 0);
				if (groupID != 0) {
					sb.Append(" INSERT INTO UserGroups(UserID, GroupID) Values(");
					sb.Append(user_id).Append(',');
					sb.Append(groupID).Append(");");
				}
			}
			rdr.Close();
			rdr.Dispose();
			c.Dispose();
		}

		/// <summary>
		/// Inserts the group, then grants its available actions in a separate block that uses the
		/// new identity. A null or empty title or description is stored as NULL.
		/// </summary>
		public void AddGroup(UserGroup group) {
			StringBuilder sb = new StringBuilder(128);
			sb.Append(" INSERT INTO GROUPS ");
			sb.Append(" (UID, TITLE, READONLY, VISIBLE, DESCRIPTION) ");
			sb.Append("  VALUES(");
			sb.Append('\'').Append(EscapeSql(group.Uid)).Append("',");
			if (group.Title != null && group.Title.Length > 0) {
				sb.Append('\'').Append(EscapeSql(group.Title)).Append("',");
			}
			else {
				sb.Append("null,");
			}
			sb.Append(!group.ReadOnly ? "'N'," : "'Y',");
			sb.Append(!group.Visible ? "'N'," : "'Y',");
			if (group.Description != null && group.Description.Length > 0) {
				sb.Append('\'').Append(EscapeSql(group.Description)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(')');
			IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
			c.ExecuteNonQuery();
			string groupID = null; //no new group info in db
			object o = m_Connector.GetIdentity(c);
			if (o != null) {
				groupID = o.ToString();
			}
			c.Dispose();
			sb.Length = 0;
			//---insert into db available actions
			Action[] actions = group.AvailableActions;
			StringBuilder condition = new StringBuilder(64);
			if (actions != null && actions.Length != 0) {
				AddActionsGenerateSQL(actions, groupID, "G", sb, null);
			}
			if (sb.Length != 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
			}
		}

		/// <summary>
		/// Updates the group by UID, then reads its id by UID for the rights queries. Rights are
		/// synced in two steps: first the delete of rights missing from the list runs on its own,
		/// then the inserts for listed actions not yet granted run as one block.
		/// </summary>
		public void ModifyGroup(UserGroup group) {
			StringBuilder sb = new StringBuilder(128);
			sb.Append(" UPDATE Groups SET");
			sb.Append(" Title =");
			if (group.Title != null && group.Title.Length > 0) {
				sb.Append('\'').Append(EscapeSql(group.Title)).Append("',");
			}
			else {
				sb.Append("null,");
			}
			sb.Append(" ReadOnly =");
			sb.Append(!group.ReadOnly ? "'N'," : "'Y',");
			sb.Append(" Visible =");
			sb.Append(!group.Visible ? "'N'," : "'Y',");
			sb.Append(" Description =");
			if (group.Description != null && group.Description.Length > 0) {
				sb.Append('\'').Append(EscapeSql(group.Description)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(" WHERE UID='").Append(EscapeSql(group.Uid)).Append('\'');
			IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
			c.ExecuteNonQuery();
			string groupID = null; //no group info in db
			c.Dispose();
			object o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM GROUPS WHERE UID='" + EscapeSql(group.Uid) + '\'');
			if (o != null) {
				groupID = o.ToString();
			}
			sb.Length = 0;
			//---fill with excluded action-list
			Action[] actions = group.AvailableActions;
			// Example: list a1,a2 against stored rights a2,a3. The delete removes a3, and the
			// insert adds a1 while leaving a2 as it was. An empty list deletes all of the group's
			// rights and inserts none.
			MakeActionIDList(actions, sb);
			string id_list = sb.ToString();
			sb.Length = 0;
			DeleteActionsGenerateSQL(groupID, "G", sb, id_list);
			if (sb.Length != 0) {
				DbConnectionFactory.ExecuteNonQuery(m_Connection, sb.ToString());
			}
			sb.Length = 0;
			//---insert into db available actions that are not in database yet!
			if (id_list != null && id_list.Length != 0) {
				AddActionsGenerateSQL(group.AvailableActions, groupID, "G", sb,
					"   (ID not in (select ActionID from AccessRights"
					+ " where ObjectID=" + groupID + " and ObjectCode ='G'))");
			}
			if (sb.Length != 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
			}
		}

		/// <summary>
		/// Updates by ID when user.ID is non-zero and otherwise by UID. The same choice then picks
		/// the id used to sync access rights and group membership.
		/// </summary>
		public void ModifyUser(User user) {
			StringBuilder sb = new StringBuilder(128);
			sb.Append(" UPDATE USERS SET ");
			sb.Append(" LoginName = '").Append(EscapeSql(user.LoginName)).Append("' , ");
			sb.Append(" UserName  = '").Append(EscapeSql(user.RealName)).Append("' , ");
			sb.Append(" PWD       = '").Append(EscapeSql(user.Password)).Append("' , ");
			sb.Append(" ReadOnly  = '").Append(!user.ReadOnly ? 'N' : 'Y').Append("' , ");
			sb.Append(" Visible   = '").Append(!user.Visible ? 'N' : 'Y').Append("' , ");
			sb.Append(" Description  = ");
			if (user.Description != null && user.Description.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.Description)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(" , ");
			sb.Append(" CheckQuestion  =");
			if (user.CheckQuestion != null && user.CheckQuestion.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.CheckQuestion)).Append("'");
			}
			else {
				sb.Append("null");
			}
			sb.Append(" , ");
			sb.Append(" CheckReply =");
			if (user.CheckReply != null && user.CheckReply.Length > 0) {
				sb.Append('\'').Append(EscapeSql(user.CheckReply)).Append('\'');
			}
			else {
				sb.Append("null");
			}
			sb.Append(" WHERE ");
			if (user.ID != 0) {
				sb.Append(" ID = ").Append(user.ID);
			}
			else {
				sb.Append(" UID = ").Append('\'').Append(EscapeSql(user.Uid)).Append('\'');
			}
			IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
			c.ExecuteNonQuery();
			string userID = null; //no new user info in db
			c.Dispose();
			if (user.ID == 0) {
				object o = DbConnectionFactory.SelectSingleValue(m_Connection,
					"SELECT ID FROM USERS WHERE UID='" + EscapeSql(user.Uid) + '\'');
				if (o != null) {
					userID = o.ToString();
				}
			}
			else {
				userID = user.ID.ToString();
			}

			sb.Length = 0;
			//---fill with excluded action-list
			Action[] actions = user.AvailableActions;
			// Rights are synced the same way as in ModifyGroup, but with ObjectCode 'U'.
			MakeActionIDList(actions, sb);
			string id_list = sb.ToString();
			sb.Length = 0;
			DeleteActionsGenerateSQL(userID, "U", sb, id_list);
			if (sb.Length != 0) {
				DbConnectionFactory.ExecuteNonQuery(m_Connection, sb.ToString());
			}
			sb.Length = 0;
			//---insert into db available actions that are not in database yet!
			if (id_list != null && id_list.Length != 0) {
				AddActionsGenerateSQL(user.AvailableActions, userID, "U", sb,
					" (ID not in (select ActionID from AccessRights"
					+ " where ObjectID=" + userID + " and ObjectCode ='U'))");
			}
			//insert into db availible groups
			StringBuilder groups = new StringBuilder();
			// Group membership is synced by UID in the same block: memberships in groups outside
			// the list are deleted, and listed groups the user is not yet in are added. Example:
			// list g1,g2 against stored g2,g3 removes g3 and adds g1. A null or empty list removes
			// every membership.
			if (user.Groups != null) {
				foreach (UserGroup g in user.Groups) {
					groups.Append('\'').Append(EscapeSql(g.Uid)).Append('\'').Append(',');
				}
				if (groups.Length > 0) {
					groups.Length -= 1;
				}
			}
			if (groups.Length > 0) {
				//removes groups that are not in list of user
				sb.Append("delete from UserGroups where UserID=").Append(userID);
				sb.Append(" and (GroupID not in (select id from groups where uid in (" + groups + ")));");
				//insertu into db groups that are not in db yet
				AddUserIntoGroupsGenerateSQL(sb, userID,
					" (uid in (" + groups + ")) and (id not in (select GroupID from UserGroups where UserID=" + userID + "))");
			}
			else if (groups.Length == 0) {
				sb.Append("delete from UserGroups where UserID=").Append(userID).Append(';');
			}
			if (sb.Length != 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
			}
		}
		#endregion Working with Security

		#region Working with Test Data

		/// <summary>
		/// Fills the database with sample data: an optional wipe, an organization, three
		/// departments, four patients and four inspections, each with one test. Every inspection
		/// links all four patients. Inspections at even positions (0 and 2) are saved as complex.
		/// </summary>
		public void AddTestPatientsAndInspections(bool bClear) {
			StringBuilder sb = new StringBuilder(128);
			// Child tables are cleared before the tables they refer to.
			if (bClear) {
				sb.Append("DELETE FROM INSPECTIONS_TESTS;");
				sb.Append("DELETE FROM INSPECTIONS_PATIENTS;");
				sb.Append("DELETE FROM INSPECTIONS;");
				sb.Append("DELETE FROM PATIENTS;");
				sb.Append("DELETE FROM DEPARTMENTS;");
			}
			int organization_id = -1;
			// The highest existing organization id is used; if there is none, a row with id 1 is
			// queued for insertion.
			object tmp = DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT MAX(ID) FROM ORGANIZATIONS");
			if (tmp != null && tmp != DBNull.Value) {
				organization_id = (int)tmp;
			}
			if (organization_id <= 0) {
				organization_id = 1;
				sb.Append("INSERT INTO ORGANIZATIONS(ID,NAME) VALUES(1, 'Рога и копыта');");
			}

			int dep_id = 0;
			tmp = DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT MAX(ID) FROM DEPARTMENTS");
			if (tmp != null && tmp != DBNull.Value) {
				dep_id = (int)tmp;
			}
			// The queued deletes and the organization insert run before the departments are
			// inserted. dep_id was read before those deletes, so new department ids continue after
			// the old maximum even when the table was cleared.
			if(sb.Length > 0) {
				DbBlockOperations.ExecuteBlock(m_Connection, sb.ToString());
				sb.Length = 0;
			}

			// Example: with dep_id 5, the departments get ids 6, 7 and 8, and the third has parent
			// 6.
			Department[] Deps = new Department[] { new Department("Отдел снабжения", dep_id + 1, 0, organization_id),
				new Department("Бухгалтерия", dep_id + 2, 0, organization_id),
				new Department("Подотдел снабжения", dep_id + 3, dep_id + 1, organization_id)};
			int i;
			for (i = 0; i < Deps.Length; i++) {
				sb.Length = 0;
				sb.Append("INSERT INTO DEPARTMENTS(");
				sb.Append("  ID   ");
				sb.Append(" ,NAME ");
				sb.Append(" ,PARENT_ID");
				sb.Append(" ,ORGANIZATION_ID");
				sb.Append(")  VALUES(");
				sb.Append(Deps[i].id);
				sb.Append(',');
				sb.Append('\'').Append(Deps[i].name).Append('\'').Append(',');
				if (Deps[i].parent_id != 0) {
					sb.Append(Deps[i].parent_id);
				}
				else {
					sb.Append("null");
				}
				sb.Append(',').Append(Deps[i].organization_id);
				sb.Append(')');
				IDbCommand cmd_insert = DbConnectionFactory.CreateCommand(m_Connection, sb.ToString());
				cmd_insert.ExecuteNonQuery();
				// The identity the connector returns replaces the id in the array, and those
				// Department objects are the ones given to the patients.
				Deps[i].id = (int)m_Connector.GetIdentity(cmd_insert);
				cmd_insert.Dispose();
			}
			sb.Length = 0;
			Patient[] patients = new Patient[]{
				new Patient(1, "Иванов Иван Иванович", Patient.PatientGender.Male, new DateTime(1966, 3, 11), Deps[0], null)
				, new Patient(2, "Петров Петр Иванович",Patient.PatientGender.Male, DateTime.Now.AddYears(-41), Deps[1], null)
				, new Patient(3, "Сидоров Сидр Сидорович", Patient.PatientGender.Male, DateTime.Now.AddYears(-42), Deps[2], null)
				, new Patient(4, "Сидоров Александр Петрович", Patient.PatientGender.Male, DateTime.Now.AddYears(-24), Deps[1], null)
				};
			// AddPatient sets each patient's dbID, which BeginInspection needs for the link rows.
			foreach (Patient pat in patients) {
				AddPatient(pat);
			}
			Inspection[] inspections = new Inspection[] {
				new Inspection(0,
					DateTime.Now,
					DateTime.Now,
					"0",
					false,
					8,
					1,
					new InspectionTest[] {
						new InspectionTest(0,
							DateTime.Now.AddMinutes(-10),
							DateTime.Now.AddMinutes(-1),
							"TorreNia.LanveMex.methods.operators.cvmr",
							String.Empty)
					})
				, new Inspection(0,
					DateTime.Now.AddDays(-1),
					DateTime.Now.AddDays(-1),
					"TorreNia.LanveMex.methods.operators.mov_obj",
					false,
					5,
					5,
					new InspectionTest[] { new InspectionTest(0,
							DateTime.Now.AddDays(-1).AddMinutes(-20),
							 DateTime.Now.AddMinutes(-1),
							"TorreNia.LanveMex.methods.operators.svmr",
							String.Empty)})
				, new Inspection(0,
					DateTime.Now.AddDays(-3),
					DateTime.Now.AddDays(-3),
					"TorreNia.LanveMex.methods.operators.svmr",
					false,
					(int)InspectionType.none,
					(int)InspectionPlace.none,
					new InspectionTest[] { new InspectionTest(0,
							DateTime.Now.AddDays(-3).AddMinutes(-30),
							DateTime.Now.AddDays(-3).AddMinutes(-3),
							"TorreNia.LanveMex.methods.physio.cardio",
							String.Empty)})
				, new Inspection(0,
					DateTime.Now.AddDays(-4),
					DateTime.Now.AddDays(-4).AddHours(4),
					"TorreNia.LanveMex.methods.operators.svmr",
					false,
					(int)InspectionType.none,
					(int)InspectionPlace.none,
					new InspectionTest[] { new InspectionTest(0,
							DateTime.Now.AddDays(-4).AddMinutes(-40),
							DateTime.Now.AddDays(-4).AddMinutes(-4),
							"TorreNia.LanveMex.methods.physio.cardio",
							String.Empty)})
				};

			sb.Length = 0;
			for (i = 0; i < inspections.Length; i++) {
				Inspection insp = inspections[i];
				int inspection_id = BeginInspection(insp.start, insp.set_id, (0 == i % 2), 
					(InspectionType)insp.type, (InspectionPlace)insp.place, 
					patients, m_MachineId);
				if (insp.tests != null) {
					for (int j = 0; j < insp.tests.Length; j++) {
						InspectionTest t = insp.tests[j];
						// Each test reads the file "(j+1).pds" from the current directory. With
						// one test per inspection, every test loads "1.pds", and that file must
						// exist or ReadFile throws.
						SaveTestResults(inspection_id, t.method_id, t.start, t.finish,
							"test comment", (j + 1) + ".pds");
					}
				}
				FinishInspection(inspection_id, insp.finish);
			}
		}

		/// <summary>
		/// A null machine id is matched against an empty string. Returns null when there is no row
		/// or TEAM is NULL.
		/// </summary>
		public byte[] LoadTeamList(string machine_id) {
			object o = DbConnectionFactory.SelectSingleValue(m_Connection, "SELECT TEAM FROM TEAMLIST WHERE MACHINE_ID='" +
				(machine_id != null ? EscapeSql(machine_id) : "") + '\'');
			if (o == null) {
				return null;
			}
			if (DBNull.Value == o) {
				return null;
			}
			byte[] data = o as byte[];
			return data;
		}

		/// <summary>
		/// A null machine id writes nothing. Otherwise the existing row's TEAM is updated by id, or
		/// a new row is inserted. The ID has to come back as an int for the cast.
		/// </summary>
		public void SaveTeamList(string machine_id, byte[] data) {
			object o = null;
			if (machine_id == null) {
				return;
			}
			o = DbConnectionFactory.SelectSingleValue(m_Connection,
				"SELECT ID FROM TeamList WHERE machine_id = '" + EscapeSql(machine_id) + '\'');
			if (o == null) {
				//insert
				string comm_text = "INSERT INTO TeamList(MACHINE_ID,TEAM) VALUES (@machineid,@data);";
				IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, comm_text);
				m_Connector.AddBinaryParameter(c, "@data", data, false);
				m_Connector.AddStringParameter(c, "@machineid", machine_id, false);
				c.ExecuteNonQuery();
				c.Dispose();
			}
			else {
				//update
				int iTeamID = (int)o;
				string comm_text = "UPDATE TeamList SET TEAM = @data WHERE ID = @id";
				IDbCommand c = DbConnectionFactory.CreateCommand(m_Connection, comm_text);
				m_Connector.AddBinaryParameter(c, "@data", data, false);
				m_Connector.AddIntParameter(c, "@id", iTeamID, false);
				c.ExecuteNonQuery();
				c.Dispose();
			}
		}

		/// <summary>
		/// Returns the ids of inspections with no finish date, skipping any id of 0. Returns null
		/// rather than an empty array when there are none.
		/// </summary>
		public int[] GetOpenInspections() {
			IDbCommand comm = m_Connection.CreateCommand();
			comm.CommandText = "SELECT ID FROM INSPECTIONS WHERE FINISH_DATE IS NULL";
			IDataReader rdr = comm.ExecuteReader();
			ArrayList l = null;
			while (rdr.Read()) {
				int id = DbConnectionFactory.GetInt32(rdr, "ID", 0);
				if (id != 0) {
					if (l == null) {
						l = new ArrayList();
					}
					l.Add(id);
				}
			}
			rdr.Close();
			rdr.Dispose();
			comm.Dispose();
			if (l == null) {
				return null;
			}
			return (int[])l.ToArray(typeof(int));
		}

		#endregion Working with Test Data

		#region SystemSettings

		public void SetSystemSetting(string key, string _value) {
			SetSystemSetting(m_Connection, key, _value);
		}

		/// <summary>
		/// A null value returns at once, leaving any stored setting unchanged. Key and value are
		/// trimmed. An UPDATE is tried first, and an INSERT runs only when the UPDATE changed no
		/// row, so a second call with the same key updates instead of inserting. Example: key "
		/// Size " and value " 42 " store VAL '42' under NAME 'Size'.
		/// </summary>
		public static void SetSystemSetting(IDbConnection connection, string key, string _value) {
			if (_value == null) {
				return;
			}
			StringBuilder sb = new StringBuilder(64);
			string _key = key.Trim();
			sb.Append("UPDATE SYSTEM_SETTINGS SET VAL =");
			if (_value == null) {
				sb.Append("NULL");
			}
			else {
				sb.Append('\'').Append(EscapeSql(_value.Trim())).Append('\'');
			}
			sb.Append(" WHERE NAME = '").Append(EscapeSql(_key)).Append('\'');
			IDbCommand c = DbConnectionFactory.CreateCommand(connection, sb.ToString());
			int changes = c.ExecuteNonQuery();
			c.Dispose();
			if (changes != 0) {
				return;
			}
			sb.Length = 0;
			sb.Append("INSERT INTO SYSTEM_SETTINGS(NAME, VAL) VALUES(");
			sb.Append('\'').Append(EscapeSql(_key)).Append("',");
			if (_value == null) {
				sb.Append("NULL");
			}
			else {
				sb.Append('\'').Append(EscapeSql(_value.Trim())).Append('\'');
			}
			sb.Append(')');
			c = DbConnectionFactory.CreateCommand(connection, sb.ToString());
			changes = c.ExecuteNonQuery();
			c.Dispose();
		}

		public string GetSystemSetting(string key, string _default) {
			return GetSystemSetting(m_Connection, key, _default);
		}

		/// <summary>
		/// The key is trimmed to match how SetSystemSetting stores it; a missing row or a NULL
		/// value gives the default.
		/// </summary>
		public static string GetSystemSetting(IDbConnection connection, string key, string _default) {
			object o = DbConnectionFactory.SelectSingleValue(connection,
				"SELECT VAL FROM SYSTEM_SETTINGS WHERE NAME='" + EscapeSql(key.Trim()) + "';");
			if (o == null || DBNull.Value == o) {
				return _default;
			}
			return o.ToString();
		}

		public int GetSystemSetting(string key, int _default) {
			return GetSystemSetting(m_Connection, key, _default);
		}
		/// <summary>
		/// Parse failures are swallowed and the default is returned; a stored "12a", for example,
		/// gives _default.
		/// </summary>
		public static int GetSystemSetting(IDbConnection connection, string key, int _default) {
			string s = GetSystemSetting(connection, key, null);
			int retval = _default;
			if (s != null) {
				try {
					retval = int.Parse(s);
				}
				catch (Exception) {
					;
				}
			}
			return retval;
		}

		public float GetSystemSetting(string key, float _default) {
			return GetSystemSetting(m_Connection, key, _default);
		}

		/// <summary>
		/// float.Parse uses the current culture's number format; text it cannot parse gives the
		/// default.
		/// </summary>
		public static float GetSystemSetting(IDbConnection connection, string key, float _default) {
			string s = GetSystemSetting(connection, key, null);
			float retval = _default;
			if (s != null) {
				try {
					retval = float.Parse(s);
				}
				catch (Exception) {
					;
				}
			}
			return retval;
		}


		public IDictionary GetDictionary(DictionaryType type) {
			return GetDictionary(m_Connection, type.ToString(), "ID", "NAME");
		}

		/// <summary>
		/// Table and column names go into the SQL text; the instance overload uses the
		/// DictionaryType name as the table, with ID and NAME columns. Rows go into a SortedList
		/// keyed by the int key, where a NULL key reads as 0 and a NULL name as empty. A duplicate
		/// key makes Add throw. Returns null for a null connection or when there are no rows.
		/// </summary>
		public static IDictionary GetDictionary(IDbConnection connection,
			string tablename, string keyname, string valuename) {
			if (connection == null) {
				return null;
			}
			SortedList l = null;
			IDbCommand c = connection.CreateCommand();
			c.CommandText = "SELECT " + keyname + ',' + valuename + " FROM " + tablename
				+ " ORDER BY " + keyname;
			IDataReader rdr = c.ExecuteReader();
			while (rdr.Read()) {
				if (l == null) {
					l = new SortedList();
				}
				l.Add(DbConnectionFactory.GetInt32(rdr, keyname, 0), DbConnectionFactory.GetString(rdr, valuename, String.Empty));
			}
			rdr.Close();
			rdr.Dispose();
			c.Dispose();
			return l;
		}
		#endregion SystemSettings

		public string GetMachineId() {
			return m_MachineId;
		}

		#region helpful static methods
		/// <summary>
		/// Reads the whole file; its length is cast to int, so a file must fit in a single byte
		/// array.
		/// </summary>
		private static byte[] ReadFile(string filename) {
			FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
			BinaryReader br = new BinaryReader(fs);
			byte[] data = br.ReadBytes((int)fs.Length);
			br.Close();
			fs.Close();
			return data;
		}

		/// <summary>
		/// Doubles single quotes for use inside a quoted SQL literal, so "it's" becomes "it''s".
		/// null stays null, which StringBuilder.Append writes as nothing.
		/// </summary>
		private static string EscapeSql(string value) {
			if (value == null) {
				return null;
			}
			return value.Replace("'", "''");
		}

		public static bool SetTestData(int inspection_test_id, string filename, IDatabaseConnector connector) {
			byte[] data = null;
			if (filename != null) {
				data = ReadFile(filename);
			}
			return SetTestData(inspection_test_id, data, connector);
		}

		/// <summary>
		/// Replaces TEST_DATA of an existing test with a freshly compressed blob in the same
		/// length-prefixed layout, and records the compression method. data must not be null, since
		/// its Length is read first. Returns true whenever no exception is thrown.
		/// </summary>
		public static bool SetTestData(int inspection_test_id, byte[] data, IDatabaseConnector connector) {

			MemoryStream ms = new MemoryStream();
			byte[] data_len = BitConverter.GetBytes(data.Length);
			ms.Write(data_len, 0, data_len.Length);
			Stream compressed_stream = CompressionHelper.GetCompressedOutputStream(ms, m_CompressionMethod);
			compressed_stream.Write(data, 0, data.Length);
			compressed_stream.Close();

			IDbCommand comm = connector.GetConnection().CreateCommand();
			comm.CommandText = "UPDATE INSPECTIONS_TESTS SET TEST_DATA=@data, DATA_COMPRESSION_METHOD=@compression WHERE ID=@iid";
			connector.AddBinaryParameter(comm, "@data", ms.ToArray(), false);
			connector.AddIntParameter(comm, "@compression", (int)m_CompressionMethod, false);
			connector.AddIntParameter(comm, "@iid", inspection_test_id, false);
			comm.ExecuteNonQuery();
			comm.Dispose();
			return true;
		}

		public bool SetTestData(int inspection_test_id, string filename) {
			return SetTestData(inspection_test_id, filename, m_Connector);
		}

		/// <summary>
		/// Updates only name, birth date and gender, by dbID; height and weight keep their stored
		/// values.
		/// </summary>
		public void UpdatePatient(Patient ModifiedPatient) {
			//получить соединение
			IDbCommand DbCommand = m_Connector.GetConnection().CreateCommand();
			//текст команды
			DbCommand.CommandText = "UPDATE PATIENTS SET NAME=@name, BirthDate=@birthdate, SEX=@gender WHERE ID=@iid";
			//параметры команды
			m_Connector.AddStringParameter(DbCommand, "@name", ModifiedPatient.Name, false);
			m_Connector.AddDateTimeParameter(DbCommand, "@birthdate", ModifiedPatient.BirthDate, false);
			m_Connector.AddIntParameter(DbCommand, "@gender", (int)ModifiedPatient.Gender, false);
			m_Connector.AddIntParameter(DbCommand, "@iid", ModifiedPatient.dbID, false);
			//выполнить команду
			DbCommand.ExecuteNonQuery();
			DbCommand.Dispose();
		}

		/// <summary>
		/// The one compression method every writer in this class uses. Each blob's method is stored
		/// beside it and readers follow that stored value, so changing this affects only new
		/// writes.
		/// </summary>
		private static CompressionMethod m_CompressionMethod = CompressionMethod.BZip2;
		#endregion helpful static methods
		#endregion IDbDataProvider Members
	}
}
