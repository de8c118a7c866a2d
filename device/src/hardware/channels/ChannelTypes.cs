namespace TorreNia.LanveMex.device.hardware.channels
{
	// Kinds of physiological signal. Their full names are the signal types kept in settings and recorded data.

	/// <summary>Photoplethysmogram (finger pulse wave).</summary>
	public interface IPPGChannel : IChannel { }

	/// <summary>Electrocardiogram.</summary>
	public interface IECGChannel : IChannel { }

	/// <summary>Skin galvanic reaction.</summary>
	public interface ISGRChannel : IChannel { }

	/// <summary>Electrodermal (skin) resistance.</summary>
	public interface IESRChannel : IChannel { }

	public interface IBreathChannel : IChannel { }

	public interface IAudioChannel : IChannel { }
}
