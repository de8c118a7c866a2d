/*
 * Describes a networked machine by name, comment, IP address, nickname and RPC port, and clones
 * itself through the copy constructor. The parameterless constructor sets the name and comment to
 * empty strings, overriding the static default name, and the port stays 11111 unless the
 * five-argument constructor sets it.
 */
using System;
using TorreNia.LanveMex.common.serialization.attributes;

namespace TorreNia.LanveMex.common.network
{
	[TorreNia.LanveMex.common.serialization.attributes.Serializable()]
	public class Computer : ICloneable
	{
		private static string strDefaultName = TorreNia.LanveMex.common.network.Network.UndefinedPC;
		private string strName   = strDefaultName;
		private string strComment;
		private System.Net.IPAddress ip_addr;
		private string strNickname = String.Empty;
		private int m_nRpcPort = 11111;

		public Computer() : this(String.Empty, String.Empty)
		{
		}

		public Computer(string name, string comment)
		{
			this.strName    = name;
			this.strComment = comment;
		}

		/// <summary>
		/// The clone refers to the same IPAddress object as the source.
		/// </summary>
		public Computer(Computer computer) : this(computer.strName, computer.ip_addr, computer.RpcPort, computer.strNickname, computer.strComment)
		{
		}

		public Computer(string name, System.Net.IPAddress IP, int RpcPort, string nick, string comment)
		{
			this.strName      = name;
			this.ip_addr      = IP;
			this.m_nRpcPort   = RpcPort;
			this.strNickname  = nick;
			this.strComment   = comment;
		}

		public object Clone()
		{
			return new Computer(this);
		}

		public string Name
		{
			get
			{
				return strName;
			}
			set
			{
				strName = value;
			}
		}

		public string Comment
		{
			get
			{
				return strComment;
			}
			set
			{
				strComment = value;
			}
		}

		public static string DefaultName
		{
			get
			{
				return strDefaultName;
			}
		}

		public int RpcPort
		{
			get
			{
				return m_nRpcPort;
			}
			set
			{
				m_nRpcPort   = value;
			}

		}

		public System.Net.IPAddress IP
		{
			get
			{
				return this.ip_addr;
			}
		}

		/// <summary>
		/// Shows the static default name beside the instance's own name and leaves out nickname and
		/// port.
		/// </summary>
		public override string ToString()
		{
			return String.Format("[Computer: strName = {0}, addressIP = {1}, strDefaultName = {2},  strComment = {3}]",
				this.strName,
				this.ip_addr,
				Computer.strDefaultName,
				this.strComment);
		}

	}
}
