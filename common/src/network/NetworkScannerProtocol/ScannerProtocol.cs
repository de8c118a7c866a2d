/*
 * Holds the protocol tokens that the client and server subclasses join with '|' and compare by
 * exact string equality, so both sides must carry the same values; the client checks the version
 * field first.
 */
namespace TorreNia.LanveMex.common.network.NetworkScannerProtocol
{
    public class ScannerProtocol
    {
        #region "const and Protocols description"

        // Строки Описывающие протокол (должны быть у cline и сервера)
        protected const string ProtocolVersion = "1.0";
        protected const string Client_MesGroup = "Client_MesGroup";

        protected const string Server_ID ="BioServer";

        protected const string ClientFF_ID = "ClientFF";
        protected const string ClientCF_ID ="ClientCF";

        /// <summary>
        /// Incoming messages are matched against these values, not against the constant names;
        /// Client_AnsPing and Client_MesPing hold the same text.
        /// </summary>
        protected const string Server_MesPing = "Server_AnsPing";
        protected const string Client_AnsPing = "Client_MesPing";
        protected const string Client_MesPing = "Client_MesPing";

        protected const string Server_MesWelcome = "Server_MesWelcome";
        protected const string Client_AnsWelcome = "Client_AnsWelcome";
        protected const string Client_AnsBadProtocol = "Client_AnsBadProtocol";
        // end Строки Описывающие протокол
        #endregion
    }
}
