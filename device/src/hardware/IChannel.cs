using TorreNia.LanveMex.device.logical;

namespace TorreNia.LanveMex.device.hardware
{
	/// <summary>
	/// One signal of a hardware device. Its kind is told by the channel interface it implements (channels.IPPGChannel, ...).
	/// </summary>
	public interface IChannel
	{
		string				GetName();
		double				GetSamplingRate();
		int					GetBitsPerSample();
		IDevice				GetDevice();
		ResourceDescriptor[] GetResources();

		/// <summary>
		/// The listener gets every block of samples of this channel, on the device's delivery thread.
		/// </summary>
		void				RegisterDataListener( IDataListener listener );
		void				UnregisterDataListener( IDataListener listener );
	}
}
