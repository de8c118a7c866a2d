/*
 * Builds the client side of a pipe-separated text protocol. The header holds the protocol version,
 * the client kind and the client name, and GetAnsToServer turns each server message into a reply.
 */
using System;

namespace TorreNia.LanveMex.common.network.NetworkScannerProtocol
{
    public class ClientProtocol:ScannerProtocol
    {
        #region "Constructor"
            /// <summary>
            /// PC clients are tagged with ClientFF_ID and every other ClientType with ClientCF_ID;
            /// ServerProtocol.GetClientInfo maps these back to PC and PDA. The RPC port is sent
            /// only in the welcome reply.
            /// </summary>
            public ClientProtocol(string ClientName, int PortRPC, ClientType ct)
            {
                if (ct == ClientType.PC)
                {
                    strClientHead = string.Join("|", new string[] { ProtocolVersion, ClientFF_ID,ClientName });
                }
                else
                {
                    strClientHead = string.Join("|", new string[] { ProtocolVersion, ClientCF_ID,ClientName });
                }
                RPC = PortRPC;
            }
        #endregion

        #region "Конструирование строк"
            //Данные для отправки в технологический SSID "для Оффлайн текущего пользователя"
        private string strClientHead;
        private int RPC;

            public string GetPingString()
            {
                return string.Join("|", new string[] { strClientHead, Client_MesPing });
            }
          

            /// <summary>
            /// Fields are version|server id|server name|message. Example:
            /// 1.0|BioServer|S|Server_MesWelcome yields header|Client_AnsWelcome|port, and the
            /// server ping message yields header|Client_MesPing. A version mismatch yields only the
            /// version and Client_AnsBadProtocol, and any other input yields an empty string.
            /// </summary>
            public string GetAnsToServer(string ServerString)
            {
                string[] strings= ServerString.Split('|');
                if (strings[0] != ProtocolVersion)//неверная версия протокола
                {
                    return string.Join("|", new string[] { strClientHead.Split('|')[0], Client_AnsBadProtocol });
                }
                if (strings.Length > 3 && strings[1] == Server_ID)
                {
                    if (strings[3] == Server_MesWelcome)
                    {
                        return string.Join("|", new string[] { strClientHead,Client_AnsWelcome, RPC.ToString() });
                    }
                    if (strings[3] == Server_MesPing)
                    {
                        return string.Join("|", new string[] { strClientHead, Client_MesPing });
                    }
                } 
                return "";
            }
        #endregion
    }
}
