/*
 * Wraps one channel of sampled physiological data as an ISignal, holding its samples, sampling
 * rate and bits per sample, plus the smallest and largest sample found at construction. The signal
 * kind and a localized display name both come from the full name of the channel interface type,
 * through the two static lookup methods. The ChannelData constructor feeds its values through the
 * main constructor, so both paths compute the same fields.
 */
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.methods.core.data;

namespace TorreNia.LanveMex.methods.core.data
{
	/// <summary>
	/// Summary description for PhysioSignal.
	/// </summary>
	public class PhysioSignal : ISignal
	{
		/// <summary>
		/// The array is stored as the reference passed in, and min and max describe its contents at
		/// construction time.
		/// </summary>
		private float[] m_data;
		private float m_sampling_rate;
		private int m_bitsPerSample;

		/// <summary>
		/// Both stay 0 when the sample array is empty.
		/// </summary>
		private float m_min;
		private float m_max;

		private SignalTypeEnum m_signal_type;
		private string m_signal_type_name = string.Empty;

		#region Constructor
		/// <summary>
		/// Пустой конструктор
		/// </summary>
		public PhysioSignal()
		{
		}


		/// <summary>
		/// Конструктор из массива данных сигнала
		/// </summary>
		/// <param name="Data">Массив данных сигнала</param>
		/// <param name="BPS">Битов на отсчет</param>
		/// <param name="DevicePhysioSignalTypeName">Имя типа сигнала</param>
		/// <param name="SamplingRate">Частота дискретизации</param>
		public PhysioSignal( float[] Data, int BPS, float SamplingRate,
                                            		string DevicePhysioSignalTypeName )
		{
			m_bitsPerSample = BPS;
			m_sampling_rate = SamplingRate;
			m_data = Data;

			m_signal_type = SignalTypeFromSignalTypeName( DevicePhysioSignalTypeName );
			m_signal_type_name = FriendlyTypeNameFromSignalTypeName( DevicePhysioSignalTypeName );


			// Data must not be null because its Length is read. One pass, seeded with the first
			// sample, tracks the extremes; samples 3, 1, 5 give min 1 and max 5.
			if ( m_data.Length > 0 )
			{
				m_min = m_max = m_data[ 0 ];

				for ( int i = 1; i < m_data.Length; ++i )
				{
					if ( m_data[ i ] < m_min )
					{
						m_min = m_data[ i ];
					}
					else if ( m_data[ i ] > m_max )
					{
						m_max = m_data[ i ];
					}
				}
			}

		}

		/// <summary>
		/// Конструктор из ChannelData.
		/// </summary>
		/// <param name="data">Данные канала-сигнала</param>
		public PhysioSignal( TorreNia.LanveMex.monitor.PhysioData.ChannelData data )
			: this( data.GetDataAsFloat(),
            data.BitsPerSample,
                                       (float) data.SamplingRate,
                                       data.PhysioSignalTypeName )
		{
		}
		#endregion

		/// <summary>
		/// Maps the full type name of a channel interface to its SignalTypeEnum value by exact
		/// string comparison. Any name outside the six listed interfaces, including null, yields
		/// Undefined.
		/// </summary>
		public static SignalTypeEnum   SignalTypeFromSignalTypeName(  string signal_type_name  )
		{
			if (                    typeof( IPPGChannel  ).FullName ==  signal_type_name )
			{
				return SignalTypeEnum.PPG;
			}
			else if ( typeof( IECGChannel ).FullName ==  signal_type_name )
			{
				return SignalTypeEnum.ECG;
			}
			else if ( typeof( IESRChannel ).FullName ==  signal_type_name )
			{
				return SignalTypeEnum.ESR;
			}
			else if ( typeof( ISGRChannel ).FullName ==  signal_type_name )
			{
				return SignalTypeEnum.SGR;
			}
			else if ( typeof (IOscChannel ).FullName == signal_type_name )
			{
			    return SignalTypeEnum.Osc;
			}
			else if ( typeof( IAudioChannel ).FullName == signal_type_name )
			{
				return SignalTypeEnum.Audio;
			}
			else
			{
				return SignalTypeEnum.Undefined;
			}
		}


		/// <summary>
		/// Applies the same six type-name checks as SignalTypeFromSignalTypeName, but returns the
		/// matching string from this assembly's strings resource. The resource manager is requested
		/// on every call, and unknown names get the undefined entry.
		/// </summary>
		public static string   FriendlyTypeNameFromSignalTypeName(  string signal_type_name  )
		{
			System.Resources.ResourceManager resources = TorreNia.LanveMex.common.utils.ResourceManagerFactory.GetInstance("TorreNia.LanveMex.methods.core.data.strings", System.Reflection.Assembly.GetExecutingAssembly());

			if (                    typeof( IPPGChannel  ).FullName ==  signal_type_name )
			{
				return resources.GetString("ppg");
			}
			else if ( typeof( IECGChannel ).FullName ==  signal_type_name )
			{
				return resources.GetString("ecg");
			}
			else if ( typeof( IESRChannel ).FullName ==  signal_type_name )
			{
				return resources.GetString("esr");
			}
			else if ( typeof( ISGRChannel ).FullName ==  signal_type_name )
			{
				return resources.GetString("sgr");
			}
			else if ( typeof (IOscChannel ).FullName == signal_type_name )
			{
				return resources.GetString("osc");
			}
			else if ( typeof( IAudioChannel ).FullName == signal_type_name )
			{
				return resources.GetString("audio");
			}
			else
			{
				return resources.GetString("undefined");
			}
		}

		#region ISignal Members
		/// <summary>
		/// Тип сигнала
		/// </summary>
		public SignalTypeEnum SignalType
		{
			get
			{
				return m_signal_type;
			}
		}

		/// <summary>
		/// Имя типа сигнала
		/// </summary>
		public string SignalTypeName
		{
			get
			{
				return m_signal_type_name;
			}
		}

		/// <summary>
		/// Вообщем, Данные канала сигнала
		/// </summary>
		public float[] data
		{
			get
			{
				return m_data;
			}
		}

		/// <summary>
		/// минимум
		/// </summary>
		public float min
		{
			get
			{
				return m_min;
			}
		}

		/// <summary>
		/// максимум
		/// </summary>
		public float max
		{
			get
			{
				return m_max;
			}
		}

		/// <summary>
		/// Частота замеров
		/// </summary>
		public float SamplingRate
		{
			get
			{
				return m_sampling_rate;
			}
		}
		#endregion
	}
}
