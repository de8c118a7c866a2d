/*
 * Network helpers for the RPC layer: a cached local host name and IPv4 resolution for a host
 * string.
 */
using System;
using System.Net;
using System.Net.Sockets;

using log4net;

namespace TorreNia.LanveMex.common.rpc
{
	public static class RpcHelper
	{
        private static string s_hostName = String.Empty;
        public static string HostName
        {
            get
            {
                // Resolved once and cached. It tries Dns.GetHostName first, then
                // Environment.MachineName if that fails or is empty, and finally the localized
                // not_available string.
                if (String.IsNullOrEmpty(s_hostName))
                {
                    try
                    {
                        s_hostName = Dns.GetHostName();
                    }
                    catch (SocketException) { }
                    catch (System.Security.SecurityException) { }

                    if (String.IsNullOrEmpty(s_hostName))
                    {
                        try
                        {
                            s_hostName = Environment.MachineName;
                        }
                        catch (InvalidOperationException) { }
                        catch (System.Security.SecurityException) { }
                    }
                    if (String.IsNullOrEmpty(s_hostName))
                    {
                        s_hostName = strings.not_available;
                    }
                }
                return s_hostName;
            }
        } // HostName

	    private static ILog log = LogManager.GetLogger(typeof(RpcHelper));

		/// <summary>
		/// Returns the first InterNetwork entry in DNS order, skipping IPv6 addresses. If there is
		/// none, or resolution raises SocketException, it throws a NotSupportedException naming the
		/// host, with the socket error as its inner exception.
		/// </summary>
		public static IPAddress FindFirstIPv4Address(String host)
		{
			try
			{
				IPHostEntry ipHost = Dns.GetHostEntry(host);
				foreach (IPAddress ipAddr in ipHost.AddressList)
				{
					if (ipAddr.AddressFamily == AddressFamily.InterNetwork)
					{
						return ipAddr;
					}
				}
				throw new NotSupportedException(string.Format(strings.NoIPv4PAddressesFoundForHost_Template, host));
			}
			catch (SocketException e)
			{
				log.Error(e);
				throw new NotSupportedException(string.Format(strings.NoIPv4PAddressesFoundForHost_Template, host), e);
			}
		}
	}
}
