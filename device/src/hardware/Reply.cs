using System;

namespace TorreNia.LanveMex.device.hardware
{
	public interface Reply
	{
	}

	public interface IReply : Reply
	{
	}

	/// <summary>
	/// A device's answer to a command: whether it succeeded and the value it returned.
	/// </summary>
	public class CommandReply : IReply
	{
		private readonly bool m_success;
		private readonly object m_value;

		public CommandReply(bool success, object value)
		{
			m_success = success;
			m_value = value;
		}

		public bool IsSuccess()
		{
			return m_success;
		}

		public object GetValue()
		{
			return m_value;
		}

		public virtual string GetName()
		{
			return GetType().Name;
		}

		public virtual Type GetParameterType()
		{
			return m_value == null ? null : m_value.GetType();
		}
	}
}
