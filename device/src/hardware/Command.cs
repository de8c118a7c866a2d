namespace TorreNia.LanveMex.device.hardware
{
	public interface ICommandDescriptor
	{
		string GetName();
	}

	/// <summary>
	/// A command sent to a device by its code; Retries is the number of attempts while it times out.
	/// </summary>
	public abstract class Command
	{
		private readonly byte m_code;
		public int Retries = 3;

		protected Command(byte code)
		{
			m_code = code;
		}

		public byte GetCode()
		{
			return m_code;
		}

		public virtual string GetName()
		{
			return GetType().Name;
		}

		/// <summary>
		/// Builds the reply from the device's answer (success flag and payload bytes).
		/// </summary>
		public virtual IReply MakeReply(bool success, byte[] data)
		{
			return new CommandReply(success, data);
		}
	}

	public interface IControllable
	{
		ICommandDescriptor[] GetCommandSet();
		ICommandDescriptor GetCommandDescriptor(string name);
		IReply execute(Command command);
	}
}
