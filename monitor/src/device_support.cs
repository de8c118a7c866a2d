/*
 * Lazily created singleton that turns devices and channels into display text, colours and default
 * filters for the monitor. Names and locations are built from resource descriptors joined with
 * commas. A friendly type name gains the channel's location only when its device has another
 * channel of the same data type. Colour and filter choice both key on SignalNameProvider's data
 * type string.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using log4net;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.math.psa.ppg;
using TorreNia.LanveMex.math.psa.wavelets;

namespace TorreNia.LanveMex.monitor
{
    public class DeviceSupport
    {
	private static DeviceSupport instance = null;
	/// <summary>
	/// Keyed by channel interface full name, the same form GetStandardFilter compares the data type
	/// string against.
	/// </summary>
	private static Dictionary<string, Color> channel_colors = new Dictionary<string, Color>();

	/// <summary>
	/// DateTime ticks are 100 ns, so dividing by 10 gives local time in microseconds since the
	/// start of year 1.
	/// </summary>
	public static long GetCurrentMicroseconds()
	{
	    return DateTime.Now.Ticks / 10;
	}

	public static DeviceSupport GetInstance()
	{
	    // The colour table is filled before the instance exists, and GetSignalColor needs an
	    // instance, so it never sees an empty table.
	    if (instance == null)
	    {
		InitNamesAndColors();
		instance = new DeviceSupport();
	    }
	    return instance;
	}

	private DeviceSupport() {}

	private static void InitNamesAndColors()
	{
	    //write channel types
	    channel_colors[typeof(IPPGChannel).FullName] = Color.Red;
	    channel_colors[typeof(IECGChannel).FullName] = Color.Yellow;
	    channel_colors[typeof(ISGRChannel).FullName] = Color.Blue;
	    channel_colors[typeof(IESRChannel).FullName] = Color.LightGreen;
	    channel_colors[typeof(IOscChannel).FullName] = Color.MediumAquamarine;
	    channel_colors[typeof(IBreathChannel).FullName] = Color.LightBlue;
	    channel_colors[typeof(IAudioChannel).FullName] = Color.White;
	}

	/// <summary>
	/// Skips the channel itself by reference and stops at the first other channel with the same
	/// data type, so a second ECG channel gives true; a null device gives false.
	/// </summary>
	private bool DeviceContainsMoreThanOneChannelOfThisType(IDevice device, IChannel channel)
	{
	    if (device == null) 
		return false;

	    foreach (IChannel chn in device.GetChannels())
	    {
		if (!Object.ReferenceEquals(channel, chn))
		{
		    string ctype = SignalNameProvider.GetPhysioDataType(channel);
		    string cctype = SignalNameProvider.GetPhysioDataType(chn);
		    if (ctype == cctype)
			return true;
		}
	    }

	    return false;
	}

	public string GetUniqueName(IChannel channel)
	{
	    // Form is device name, slash, channel name, dot, then the channel's native resource names
	    // joined by comma and space.
	    return String.Format("{0}/{1}.{2}", channel.GetDevice().GetName(), channel.GetName(),
		GetChannelLocationDescription(channel));
	}

	public string GetChannelLocationDescription(IChannel channel)
	{
	    ResourceDescriptor[] resources = channel.GetResources();
	    string ret = String.Empty;
	    // Joins native names with ", "; a channel with no resources gives an empty string.
	    foreach (ResourceDescriptor r in resources)
	    {
		if (ret.Length > 0)
		    ret += ", ";
		ret += r.GetNativeName();
	    }
	    return ret;
	}

	public string GetFriendlyName(IDevice device)
	{
	    if (device == null)
		return "NULL";
	    string dev_desc = device.GetDescription();
	    // A null device gives "NULL"; a null or empty description falls back to the version
	    // string.
	    if (String.IsNullOrEmpty(dev_desc))
		return device.GetVersion();
	    else
		return dev_desc;
	}

	public string GetFriendlyDataTypeName(string dataTypeName)
	{		
	    return SignalNameProvider.GetUserFriendlySignalTypeName(dataTypeName);
	}

	public string GetFriendlyDataTypeName(IChannel channel)
	{
	    string ext = string.Empty;
	    // The location is appended only to tell apart two channels of one type on the same device.
	    if (DeviceContainsMoreThanOneChannelOfThisType(channel.GetDevice(),channel))
		ext = string.Format(" {0}", GetChannelLocationDescription(channel));
	    return SignalNameProvider.GetUserFriendlySignalTypeName(channel) + ext;
	}

	/// <summary>
	/// Both overloads join friendly resource names with ", " and return an empty string when there
	/// are no resources.
	/// </summary>
	public string GetShortLocationDescription(IDevice device)
	{
	    string ret = string.Empty;
	    ResourceDescriptor[] resources = device.GetResources();
	    foreach (ResourceDescriptor r in resources)
	    {
		if (ret != string.Empty)
		    ret += ", ";
		ret += string.Format("{0}", r.GetFriendlyName());
	    }

	    return ret;
	}

	public string GetShortLocationDescription(IChannel channel)
	{
	    string ret = string.Empty;
	    ResourceDescriptor[] resources = channel.GetResources();
	    foreach (ResourceDescriptor r in resources)
	    {
		if (ret != string.Empty)
		    ret += ", ";
		ret += string.Format("{0}", r.GetFriendlyName());
	    }

	    return ret;

	}

	/// <summary>
	/// Result has the form '&lt;channel resources&gt;' на '&lt;device description&gt;' на
	/// '&lt;device resources&gt;'; without a device the text after the last на is empty, and a null
	/// channel gives an empty string.
	/// </summary>
	public string GetFullLocationDescription(IChannel channel)
	{
	    if (channel == null)
		return string.Empty;

	    string channel_location = string.Empty;
	    ResourceDescriptor[] resources = channel.GetResources();
	    foreach (ResourceDescriptor r in resources)
	    {
		if (channel_location != string.Empty)
		    channel_location += ", ";

		channel_location += string.Format("{0}", r.GetFriendlyName());
	    }

	    string device_location = string.Empty;
	    if (channel.GetDevice() != null)
	    {
		string dev_desc = channel.GetDevice().GetDescription();
		ResourceDescriptor[] dev_resources = channel.GetDevice().GetResources();
		foreach (ResourceDescriptor r in dev_resources)
		{
		    if (device_location != string.Empty)
			device_location += ", ";

		    device_location += string.Format("{0}", r.GetFriendlyName());
		}

		device_location = String.Format("'{0}' на '{1}'", dev_desc, device_location);
	    }

	    string location_info = GetDeviceLocationInformation(channel.GetDevice());

	    return string.Format("'{0}' на {1}", channel_location, device_location, location_info);
	}

	public string GetDeviceLocationInformation(IDevice device)
	{
	    // A remoting proxy yields its object URI, or an empty string if that cannot be read; a
	    // local object yields the machine name.
	    if (System.Runtime.Remoting.RemotingServices.IsTransparentProxy(device))
	    {
		System.MarshalByRefObject ref_device = device as System.MarshalByRefObject;
		if (ref_device != null)
		    try
		    {
			return System.Runtime.Remoting.RemotingServices.GetObjectUri(ref_device);
		    }
		    catch (Exception) { }
	    }
	    else
		return System.Environment.MachineName;

	    return String.Empty;
	}

	public Color GetSignalColor(IChannel channel)
	{
	    string type = SignalNameProvider.GetPhysioDataType(channel);
	    // The indexer throws KeyNotFoundException for a data type outside the seven registered in
	    // InitNamesAndColors.
	    return channel_colors[type];
	}

	public IFilter GetStandardFilter(IChannel channel)
	{
	    string type = SignalNameProvider.GetPhysioDataType(channel);
	    // Only PPG and ECG channels get a filter; every other type, ESR and SGR included, gets
	    // null, so callers must handle having no filter.
	    if (type == typeof(IPPGChannel).FullName)	    
		return new PPGDenoiser(channel.GetSamplingRate(), channel.GetBitsPerSample());

	    if (type == typeof(IECGChannel).FullName)
		return new AutoDenoiserWrapper(channel.GetSamplingRate());

	    if (type == typeof(IESRChannel).FullName)
		return null;

	    if (type == typeof(ISGRChannel).FullName)
		return null;

	    return null;

	}
	/// <summary>
	/// Wraps the wavelet ECG denoiser; only the in-place int path works, and the other three
	/// members throw NotSupportedException.
	/// </summary>
	internal class AutoDenoiserWrapper : IFilter
	{
	    private EcgWaveletAutoDenoiser autodenoiser;

	    public AutoDenoiserWrapper(double sampling_rate)
	    {
		this.autodenoiser = new EcgWaveletAutoDenoiser();
	    }

	    public int[] FilterData(int[] data)
	    {
		throw new NotSupportedException();
	    }

	    float[] IFilter.FilterData(float[] data)
	    {
		throw new NotSupportedException();
	    }

	    public void FilterDataDestructive(ref int[] data)
	    {
		try
		{
		    autodenoiser.FilterDestructive(data);
		}
		catch (Exception e)
		{
		    // Denoiser failures are logged, not rethrown, leaving the data as the denoiser left
		    // it.
		    LogManager.GetLogger(this.GetType()).Error(e);
		}
		
	    }

	    void IFilter.FilterDataDestructive(ref float[] data)
	    {
		throw new NotSupportedException();
	    }
	}

	/// <summary>
	/// Adapts the PPG dispersion normalizer, built from the sampling rate and bits per sample; only
	/// in-place int filtering is supported.
	/// </summary>
	internal class PPGDenoiser : IFilter
	{
	    private PpgDispersionNormalizer m_Normalizer;
	    public PPGDenoiser(double sampling_rate, int BitsPerSample)
	    {
		m_Normalizer = new PpgDispersionNormalizer(sampling_rate, BitsPerSample);
	    }

	    public int[] FilterData(int[] data)
	    {
		throw new NotSupportedException();
	    }

	    public float[] FilterData(float[] data)
	    {
		throw new NotSupportedException();
	    }

	    public void FilterDataDestructive(ref int[] data)
	    {
		this.m_Normalizer.NormalizeDataInPlace(data);
	    }

	    public void FilterDataDestructive(ref float[] data)
	    {
		throw new NotSupportedException();
	    }
	}
    }
}
