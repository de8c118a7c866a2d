/*
 * Builds server messages as version|BioServer|server name|message, and parses a client's welcome
 * reply into a ClientInfo.
 */
using System;

namespace TorreNia.LanveMex.common.network.NetworkScannerProtocol
{
    public class ServerProtocol:ScannerProtocol
    {
        #region "Constructor"
            public ServerProtocol(string ServerName)
            {
                strServerHead = string.Join("|", new string[] { ProtocolVersion, Server_ID, ServerName });
            }
        #endregion

        #region "Конструирование строк"
            //Данные для отправки в технологический SSID "для Оффлайн текущего пользователя"
        private string strServerHead;
     
            public string GetWelcomeString()
            {
                return string.Join("|", new string[] { strServerHead, Server_MesWelcome });
            }
            public string GetPingString()
            {
                return string.Join("|", new string[] { strServerHead, Server_MesPing });
            }

            /// <summary>
            /// Reads fields by position: index 1 gives the client kind, 2 the name and 4 the RPC
            /// port. Missing fields leave the ClientInfo defaults, an unrecognized kind gives
            /// Unknown, and a port that isn't an integer is skipped. Example:
            /// 1.0|ClientFF|PC1|Client_AnsWelcome|5000 gives PC, PC1 and 5000.
            /// </summary>
            public ClientInfo GetClientInfo(string ClientAnsWelcome)
            {
                ClientInfo clInfo = new ClientInfo();
                string[] strings = ClientAnsWelcome.Split('|');
                if (strings.Length > 1 && strings[1] == ClientFF_ID)
                {
                    clInfo.Type = ClientType.PC;
                }
                else if (strings.Length > 1 && strings[1] == ClientCF_ID)
                {
                    clInfo.Type = ClientType.PDA;
                }
                else
                {
                    clInfo.Type = ClientType.Unknown;
                }
                if (strings.Length > 2)
                {
                    clInfo.Name = strings[2];
                }
                int portRPC;
                if (strings.Length > 4 && int.TryParse(strings[4], out portRPC))
                {
                    clInfo.PortRPC = portRPC;
                }

                return clInfo;
            }
        #endregion

    }
}
