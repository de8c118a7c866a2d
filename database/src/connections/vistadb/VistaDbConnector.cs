/*
 * Opens a VistaDB database file and supplies the engine-specific pieces the database layer asks
 * for: typed command parameters, data adapters, command builders, date conversions and a
 * maintainer. Connect records the file name and engine password, opens the connection, and turns
 * the engine's "cannot open" error into password, directory or file-not-found exceptions.
 * GetMaintainer reuses the values stored by Connect. Dispose closes and clears the connection, so
 * GetConnection fails afterwards.
 */
using System;
using System.Globalization;
using System.Data;
using System.Data.Common;
using System.IO;

using VistaDB;
using VistaDB.Diagnostic;
using VistaDB.Provider;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.database.connections.vistadb
{
    public class VistaDbConnector : IDatabaseConnector
    {
        // field
        private VistaDBConnection m_Connection;
        /// <summary>
        /// Filled by Connect and read by GetMaintainer; it stays empty until Connect runs.
        /// </summary>
        private string m_DatabaseFileName = String.Empty;
        /// <summary>
        /// Engine password set in Connect: the user's override, or the built-in default code when
        /// the override is empty.
        /// </summary>
        private string m_ScramblingCode = String.Empty;

        public void Dispose()
        {
            // After this the field is null, so GetConnection throws InvalidOperationException.
            m_Connection.Close();
            m_Connection.Dispose();
            m_Connection = null;
        }// Dispose

        public void Connect(IDatabaseConnectionParameters parameters)
        {
            VistaDbConnectionParameters connection_properties = null;
            try
            {
                // Parameters of any other type throw InvalidCastException, which the catch below
                // does not handle.
                connection_properties = (VistaDbConnectionParameters)parameters;
                // Both fields are stored before Open, so they hold the requested file and password
                // even when opening fails.
                m_DatabaseFileName = connection_properties.DatabaseFileName;
                m_ScramblingCode = common.Utils.GetDbmsPasswordFromUserPassword(
                                                   connection_properties.FileDbmsPasswordOverride);

                VistaDBConnectionStringBuilder ConnectionBuilder = new VistaDBConnectionStringBuilder();
                ConnectionBuilder.Password = this.m_ScramblingCode;
                ConnectionBuilder.DataSource = connection_properties.DatabaseFileName;

                m_Connection = new VistaDBConnection(ConnectionBuilder.ConnectionString);
                m_Connection.Open();
            }
            catch (VistaDBException e)
            {
                long errorId = e.ErrorId;
                // Only error id 116 is translated; the default case rethrows any other id
                // unchanged.
                switch (errorId)
                {
                    // cannot open database
                    case 116:
                        {
                            // The message text tells the cases apart: text that begins with the
                            // engine's error 115 means the password was wrong.
                            if (e.Message.StartsWith("\r\nError 115:")) // In the ADO.NET you would check for SqlErrorCollection[index].ErrorId
                            {
                                throw new IncorrectDbmsPasswordException(e);
                            }
                            else
                                if (e.LevelMessage.StartsWith("Error 116:"))
                                {
                                    if (connection_properties != null)
                                    {
                                        // A missing folder is reported as a missing directory; if
                                        // the folder exists, the file itself is reported as
                                        // missing.
                                        string DirectoryName = System.IO.Path.GetDirectoryName(
                                                             connection_properties.DatabaseFileName);
                                        if (!Directory.Exists(DirectoryName))
                                        {
                                            throw new DirectoryNotFoundException(string.Format(strings.DirectoryNotFoundExceptionMessageFormat, DirectoryName));
                                        }
                                        else
                                        {
                                            throw new System.IO.FileNotFoundException(string.Format(strings.FileNotFoundExceptionMessageFormat, connection_properties.DatabaseFileName));
                                        }
                                    }
                                    else
                                    {
                                        throw new System.IO.FileNotFoundException(string.Empty);
                                    }
                                }
                                else
                                {
                                    // An error 116 with other detail text is rethrown as is,
                                    // keeping its original stack.
                                    throw;
                                }
                        }// case 116
                    default:
                        throw;
                }//switch
            }// catch
        }//Connect

        public IDbConnection GetConnection()
        {
            if (m_Connection == null)
                throw new InvalidOperationException(StringsVerifier.ExceptionComment("Connect() must be called before GetConnection()"));
            return m_Connection;
        }

        public DateTime GetDateTimeFromSQLString(string sql)
        {
            // Reads day-month-year with hyphens, while GetDateFromSQLString reads year-month-day;
            // input that does not match throws FormatException.
            string format = "dd-MM-yyyy";
            CultureInfo culture = System.Windows.Forms.Application.CurrentCulture;

            return DateTime.ParseExact(sql, format, culture);
        }

        /// <summary>
        /// Returns the date in year-month-day form wrapped in single quotes, ready to put into SQL
        /// text or a row filter (read the same in any culture); the time part is dropped.
        /// </summary>
        public string GetDateAsSQLString(DateTime dt)
        {
            string date = '\'' + dt.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + '\'';
            return date;
        }

        public object GetIdentity(IDbCommand command)
        {
            // Replaces the command's text with an @@IDENTITY query and returns the raw scalar,
            // unconverted.
            command.CommandText = "select @@IDENTITY";
            object identity = command.ExecuteScalar();
            return identity;
        }

        /// <summary>
        /// Reads back what GetDateAsSQLString writes (without the quotes).
        /// </summary>
        public DateTime GetDateFromSQLString(string sql)
        {
            string format = "yyyy-MM-dd";
            CultureInfo culture = System.Windows.Forms.Application.CurrentCulture;
            // Text that is not in year-month-day form throws FormatException; the time of day in
            // the result is midnight.
            DateTime date = DateTime.ParseExact(sql, format, culture);

            return date;
        }

        public void AddBinaryParameter(IDbCommand command, string name, byte[] data, bool Output)
        {
            // An output parameter gets only a direction and no value, while an input parameter
            // carries the given value. The three methods below follow the same pattern with Int,
            // DateTime and Text types.
            VistaDBParameter param = new VistaDBParameter(name, VistaDBType.VarBinary);
            if (Output)
                param.Direction = ParameterDirection.Output;
            else
                param.Value = data;
            command.Parameters.Add(param);
        }// AddBinaryParameter

        public void AddIntParameter(IDbCommand command, string name, int _value, bool Output)
        {
            VistaDBParameter param = new VistaDBParameter(name, VistaDBType.Int);
            if (Output)
                param.Direction = ParameterDirection.Output;
            else
                param.Value = _value;
            command.Parameters.Add(param);
        } // AddIntParameter

        public void AddDateTimeParameter(IDbCommand command, string name, DateTime date, bool Output)
        {
            VistaDBParameter param = new VistaDBParameter(name, VistaDBType.DateTime);
            if (Output)
                param.Direction = ParameterDirection.Output;
            else
                param.Value = date;
            command.Parameters.Add(param);
        }//AddDateTimeParameter

        public void AddStringParameter(IDbCommand command, string name, string text, bool Output)
        {
            VistaDBParameter param = new VistaDBParameter(name, VistaDBType.Text);
            if (Output)
                param.Direction = ParameterDirection.Output;
            else
                param.Value = text;
            command.Parameters.Add(param);
        } // AddStringParameter

        public System.Data.Common.DbDataAdapter GetDataAdapter(IDbCommand selectcmd, bool makeModifyCommands, bool missingSchemaAction)
        {
            // The command must be a VistaDBCommand, or the cast throws; the adapter starts with
            // only this select command.
            VistaDBDataAdapter adapter = new VistaDBDataAdapter((VistaDBCommand)selectcmd);// VistaDb DataAdapter
            // With AddWithKey, Fill also loads primary-key information into the schema.
            if (missingSchemaAction)
                adapter.MissingSchemaAction = System.Data.MissingSchemaAction.AddWithKey;

            // Insert, update and delete commands are not set here; GetCommandBuilder can generate
            // them from this adapter.
            return adapter; // it's uninitialized VistaDB DataAdapter
        }// GetDataAdapter

        public string GetTypeNameForSQL(DbDataType type)
        {
            // Only NVarChar has a name; every other type throws NotSupportedException.
            switch (type)
            {
                case DbDataType.NVarChar:
                    return "NVarChar";
            }
            throw new NotSupportedException();
        }

        public DbCommandBuilder GetCommandBuilder(DbDataAdapter adapter)
        {
            // The adapter must be a VistaDBDataAdapter, such as one returned by GetDataAdapter, or
            // the cast throws.
            return new VistaDBCommandBuilder((VistaDBDataAdapter)adapter);
        }

        public IDatabaseMaintainer GetMaintainer()
        {
            // Before Connect, both the file name and the password are empty strings.
            return new VistaDbMaintainer(m_DatabaseFileName, m_ScramblingCode);
        }
    }// end of class
}// end of namespace
