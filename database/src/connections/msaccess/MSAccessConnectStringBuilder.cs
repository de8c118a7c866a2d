/*
 * Builds an OLE DB connection string for a Jet database file once, in the constructor, and returns
 * that same text from both GetConnectString and ToString. A leading "./" or ".\" in the file name
 * is resolved against the application's startup folder. The database password is always the
 * built-in default code.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

using TorreNia.LanveMex.database.connections.common;

namespace TorreNia.LanveMex.database.connections.msaccess
{
	public class MSAccessConnectStringBuilder : IConnectStringBuilder
	{
        private string m_ConnectString;

		public MSAccessConnectStringBuilder( string filename )
		{
            // A null file name throws ArgumentException before anything is built.
            if( filename == null )
                throw new System.ArgumentException();
        
            string provider = "Microsoft.Jet.OLEDB.4.0";
            String mode = "Share Deny None";
            
            string dbName = filename;
            // Example: ".\data.mdb" becomes StartupPath + separator + "data.mdb"; other relative
            // paths are passed on as written.
            if ( dbName.StartsWith ("./") || dbName.StartsWith (@".\"))
            {
                dbName = Application.StartupPath + Path.DirectorySeparatorChar + dbName.Substring (2);
            }

            System.Text.StringBuilder builder = new StringBuilder(64);
            builder.Append("Provider=").Append(provider).Append(';');
            builder.Append("Data Source=\"").Append(dbName).Append("\";");
            builder.Append("Mode=").Append(mode).Append(';');
            builder.Append("Jet OLEDB:Engine Type=5;");
            // Uses the default code directly, with no user override, unlike the VistaDB connector,
            // which goes through GetDbmsPasswordFromUserPassword.
            builder.Append("Jet OLEDB:Database Password=\"").Append(Utils.DefaultScramblingCode).Append("\";");

			m_ConnectString = builder.ToString();
		} // ctor

		public string GetConnectString()
		{
			return m_ConnectString;
		}// GetConnectString

		public override string ToString()
		{
			return m_ConnectString;
		}// ToString
	} // class MSAccessConnectStringBuilder
} // namespace database.connections.msaccess
