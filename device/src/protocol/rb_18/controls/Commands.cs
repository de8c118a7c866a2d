using System.Text;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.lanvemex;
using TorreNia.LanveMex.device.hardware.rb_18;

namespace TorreNia.LanveMex.device.protocol.rb_18.controls
{
	/// <summary>Asks the sensor's firmware version (text).</summary>
	public class GetVersion : Command, ICommandDescriptor
	{
		public GetVersion() : base((byte)BM_COMMAND.GET_VERSION) { }

		public override IReply MakeReply(bool success, byte[] data)
		{
			return new GetVersionReply(success, Encoding.ASCII.GetString(data));
		}
	}

	/// <summary>Starts the stream of samples.</summary>
	public class Start : Command, ICommandDescriptor
	{
		public Start() : base((byte)BM_COMMAND.START) { }
	}

	/// <summary>Stops the stream of samples.</summary>
	public class Stop : Command, ICommandDescriptor
	{
		public Stop() : base((byte)BM_COMMAND.STOP) { }

		public override IReply MakeReply(bool success, byte[] data)
		{
			return new StopReply(success);
		}
	}

	/// <summary>Asks the PWM value that drives the sensor's light diode (one byte).</summary>
	public class GetPwmValue : Command, ICommandDescriptor
	{
		public GetPwmValue() : base((byte)BM_COMMAND.GET_PWM_VALUE) { }

		public override IReply MakeReply(bool success, byte[] data)
		{
			return new CommandReply(success, data.Length > 0 ? (int)data[0] : 0);
		}
	}
}
