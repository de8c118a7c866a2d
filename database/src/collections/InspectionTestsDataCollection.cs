/*
 * Reads the INSPECTIONS_TESTS rows picked by a caller's clause and maps each one to an
 * InspectionTest. The constructor opens the reader through DataCollection.OpenReader, and
 * GetObject builds one test from the current row, including its raw and processed data streams.
 */
using System;
using System.Data;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.database.connections;

namespace TorreNia.LanveMex.database.collections
{
	/// <summary>
	/// The tests of INSPECTIONS_TESTS selected by a WHERE clause (e.g. " WHERE INSPECTIONS_ID =5"),
	/// in start order, each with its raw data and processed results already decompressed.
	/// </summary>
	public class InspectionTestsDataCollection : DataCollection
	{
		public InspectionTestsDataCollection(IDatabaseConnector connector, string whereClause)
		{
			// A null clause selects every test; otherwise the text goes in as is between the table
			// name and ORDER BY, so it must be a whole clause.
			OpenReader(connector, "SELECT ID, INSPECTIONS_ID, METHOD_ID, START_DATE, FINISH_DATE, COMMENTS FROM INSPECTIONS_TESTS "
				+ (whereClause != null ? whereClause : string.Empty) + " ORDER BY START_DATE");
		}

		protected override object GetObject(IDataReader reader)
		{
			InspectionTest test = new InspectionTest();
			test.dbId = DbConnectionFactory.GetInt32(reader, "ID", 0);
			test.method_id = DbConnectionFactory.GetString(reader, "METHOD_ID", string.Empty);
			// The fallback is the value the field has after new InspectionTest(), so a missing
			// date leaves it as it is.
			test.start = DbConnectionFactory.GetDateTime(reader, "START_DATE", test.start);
			test.finish = DbConnectionFactory.GetDateTime(reader, "FINISH_DATE", test.finish);
			test.comment = DbConnectionFactory.GetString(reader, "COMMENTS", string.Empty);
			// Both streams are looked up by the row's ID over the connector's connection.
			IDbConnection connection = m_Connector.GetConnection();
			test.data = DbDataProvider.GetRawDataStream(test.dbId, connection);
			test.cached_results = DbDataProvider.GetProcessedDataStream(test.dbId, connection);
			return test;
		}
	}
}
