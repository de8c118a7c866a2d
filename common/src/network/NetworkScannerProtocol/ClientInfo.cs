/*
 * Describes one client found by the network scanner as a value holding its address, type, name and
 * RPC port, compared field by field.
 */
using System;
using System.Net;

namespace TorreNia.LanveMex.common.network.NetworkScannerProtocol
{
    public struct ClientInfo
    {
        public IPAddress IP;
        public ClientType Type;
        public string Name;
        public int PortRPC;

        #region Override equals operation
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Equal only when all four fields match; Name compares string values, and null or any
        /// non-ClientInfo object gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(ClientInfo)) return false;

            ClientInfo ci = (ClientInfo)obj;
            if (IP.Equals(ci.IP) && ci.Name == Name && ci.Type == Type && ci.PortRPC == PortRPC) return true;
            return false;
        }

        /// <summary>
        /// Both operators defer to Equals, so they follow the same four-field rule.
        /// </summary>
        public static bool operator ==(ClientInfo ci1, ClientInfo ci2)
        {
            return ci1.Equals(ci2);
        }

        public static bool operator !=(ClientInfo ci1, ClientInfo ci2)
        {
            return !ci1.Equals(ci2);
        }
        #endregion
    }
}
