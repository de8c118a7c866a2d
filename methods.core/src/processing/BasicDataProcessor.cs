/*
 * Provides the shared base for method data processors. ProcessData reads the first input
 * container, fills the subclass-supplied output object with test info, comment, settings and
 * physiological signals grouped by patient, then returns it. Static helpers trim recorded
 * physiological data to the span of the test atoms, find channels by signal type name, and copy a
 * container to an output with one channel replaced. Subclasses supply alias, title and settings
 * handling, and must assign m_ProcessorOutputData, or ProcessData returns null.
 */
using System;
using System.Collections.Generic;
using log4net;

using TorreNia.LanveMex.device;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.hardware.devices;
using TorreNia.LanveMex.math.statistics;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.core.test.tasks;
using TorreNia.LanveMex.monitor;
using TorreNia.LanveMex.monitor.binary;
using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.script;

namespace TorreNia.LanveMex.methods.core.processing
{
	/// <summary>
	/// Processing error type; the three-argument constructor passes a resource name, string id and
	/// assembly on to MethodException.
	/// </summary>
	public class DataProcessingException : MethodException
	{
		public DataProcessingException( string Message ) : base( Message ) { }

		public DataProcessingException( string resources, string string_id, System.Reflection.Assembly assy ) : base( resources, string_id, assy ) { }
	}

	/// <summary>
	/// Класс исключения дл отсутствия требуемых данных
	/// </summary>
	public class RequiredPhysioSignalsNotFoundException : DataProcessingException
	{
		/// <summary>
		/// Names of the channels that were not found; the base message is left empty.
		/// </summary>
		private string[] m_not_found_channels;

		public RequiredPhysioSignalsNotFoundException( string[] not_found_channels ) : base( string.Empty )
		{
			m_not_found_channels = not_found_channels;
		}
	}

	public abstract class BasicDataProcessor : IMethodDataProcessor, ICustomizable, IDisposable
	{
		private log4net.ILog log = log4net.LogManager.GetLogger( typeof( BasicDataProcessor ) );
		/// <summary>
		/// Выходные результаты обработки данных
		/// </summary>
		protected BasicSingleMethodOutData m_ProcessorOutputData;

		#region Abstract Methods
		/// <summary>
		/// Supplies a method alias for a method id; ProcessData calls it only when the TestInfo
		/// alias is an empty string, and uses GetMethodTitle the same way for the title.
		/// </summary>
		protected abstract string GetMethodAlias( string id );
		protected abstract string GetMethodTitle( string id );
		/// <summary>
		/// Settings of this processor; Set(ISettingsPack) forwards the Processing category entry to
		/// Set(ISettings).
		/// </summary>
		public abstract ISettings Get();
        public abstract void Set(ISettings settings);        
		#endregion


		#region IDisposable Members

		public virtual void Dispose()
		{
		}

		#endregion

		#region IMethodDataProcessor Members
		public IOutputData ProcessorOutputData
		{
			get
			{
				return m_ProcessorOutputData;
			}
		}
		/// <summary>
		/// Возвращает информацию о входных данных алгоритма обработки,
		/// как их ожидает увидеть сервер скриптов.
		/// </summary>
		/// <param name="script_data">Информация о входных данных,
		/// передаваемых скриптам.</param>
		public virtual void GetScriptInputData( ParamArray script_data )
		{
			// The script input is the whole output object under the name iData, typed by its
			// runtime type, plus a reference to the assembly holding StatData. Call this only
			// after m_ProcessorOutputData is set, since GetType is called on it.
			script_data.Add( new ParamArray( ParamKind.Dependency, "iData", "Результаты обследования после первичной обработки", m_ProcessorOutputData.GetType(), m_ProcessorOutputData ) );
			script_data.Add(
				ParamArray.MakeAssemblyReference( typeof( StatData ).Assembly )
				);
		}

		/// <summary>
		/// Обработка данных.
		/// </summary>
		/// <param name="source_data">Входные данные на обработку.</param>
		/// <returns>Выходные данные обработки.</returns>
		public virtual IOutputData ProcessData( IInputData source_data )
		{
			if ( m_ProcessorOutputData == null )
			{
				return null;
			}

			// Only the first input item is processed; any further items in source_data are not
			// read here.
			ISingleMethodInputData methodInputData = source_data.data[0];
			IContainer container = methodInputData.container;

			TestInfo info = (TestInfo) container.GetFirstObject( typeof( TestInfo ), true );

			//информация о тестируемом
			if ( null == info )
			{
				return null;
			}

			// Alias and title stored in TestInfo take precedence; the abstract lookups fill them
			// only when they are empty.
			if ( info.MethodAlias == string.Empty )
				info.MethodAlias = GetMethodAlias( info.MethodId );
			if ( info.MethodTitle == string.Empty )
				info.MethodTitle = GetMethodTitle( info.MethodId );
			m_ProcessorOutputData.Inspection = info;

			// A non-empty COMMENTS extra field overrides the comment stored in TestInfo; a missing
			// or empty one keeps the TestInfo comment.
			string comment = string.Empty;
			if ( methodInputData.extra_db_fields != null )
			{
				comment = (string) methodInputData.extra_db_fields[ "COMMENTS" ];
			}
			if ( ( comment != null ) && ( string.Empty != comment ) )
			{
				m_ProcessorOutputData.Inspection.Comment = comment;
			}
			else if ( info != null )
			{
				m_ProcessorOutputData.Inspection.Comment = info.Comment;
			}

			TestResults results = (TestResults) container.GetFirstObject( typeof( TestResults ) );
			if ( results != null )
			{
				m_ProcessorOutputData.TestSettings = results.Settings;
			}

			//выходные параметры физиологических измерений
			System.Collections.ICollection physio_data_attributes = methodInputData.container.GetObjects( typeof( PatientPhysioData[] ), true );
			if ( physio_data_attributes != null )
			{
				// Channels are grouped by patient id across all PatientPhysioData arrays in the
				// container. Two arrays both holding patient 7 produce one PatientPhysioSignals
				// for 7, carrying the channels of both.
				Dictionary<long, List<ISignal>> long_list_icoll_map = new Dictionary<long, List<ISignal>>();
				foreach ( PatientPhysioData[] arr in physio_data_attributes )
				{
					foreach ( PatientPhysioData data in arr )
					{
						List<ISignal> icoll = null;
						if ( long_list_icoll_map.ContainsKey( data.patient_id ) )
						{
							icoll = long_list_icoll_map[ data.patient_id ];
						}
						else
						{
							icoll = new List<ISignal>();
							long_list_icoll_map[ data.patient_id ] = icoll;
						}

						foreach ( PhysioData.ChannelData channel_data in data.physio_data.m_channelsData.Values )
						{
							icoll.Add( new PhysioSignal( channel_data ) );
						}
					}
				}
				List<PatientPhysioSignals> physio_data_attr_list = new List<PatientPhysioSignals>( long_list_icoll_map.Keys.Count );
				foreach ( long key in long_list_icoll_map.Keys )
				{
					ISignal[] sig_arr = long_list_icoll_map[ key ].ToArray();
					PatientPhysioSignals data = new PatientPhysioSignals( sig_arr, key );
					physio_data_attr_list.Add( data );
				}
				// Signals are assigned only when the container returns a physio collection;
				// otherwise the output keeps its previous signals.
				m_ProcessorOutputData.signals = physio_data_attr_list.ToArray();
			}

			return m_ProcessorOutputData;
		}

		/// <summary>
		/// Удаление из данных физиологических сигналов тех сигналов, которые
		/// на время проведения не соответствуют началу-концу периода проведения теста
		/// </summary>
		/// <param name="upf_container">Контейнер с данными УПФ</param>
		/// <returns>Сигналы во время исследования</returns>
		public static TorreNia.LanveMex.monitor.PhysioData GetRelevantPhysioDataForSinglePatient( IContainer upf_container )
		{
			// Both TestResults and a PatientPhysioData array must be present, since neither lookup
			// is null-checked. Only the first patient's data is trimmed.
			TestResults results = upf_container.GetFirstObject( typeof( TestResults ), false ) as TestResults;
			Atom[] atoms = results.Atoms == null ? null : Array.ConvertAll( results.Atoms, a => (Atom) a );

			PatientPhysioData[] physio_data_arr = (PatientPhysioData[]) upf_container.GetFirstObject( typeof( PatientPhysioData[] ), false );
			if ( physio_data_arr.Length == 0 )
			{
				return null;
			}
			return GetRelevantPhysioData( physio_data_arr[ 0 ].physio_data, atoms );
		}

		/// <summary>
		/// Удаление из данных физиологических сигналов тех сигналов, которые
		/// на время проведения не соответствуют началу-концу периода проведения теста
		/// </summary>
		/// <param name="atoms">Тесты</param>
		/// <param name="data">Сигналы</param>
		/// <returns>Сигналы во время исследований</returns>
		public static TorreNia.LanveMex.monitor.PhysioData GetRelevantPhysioData( TorreNia.LanveMex.monitor.PhysioData data, Atom[] atoms )
		{
			// Without atoms there is no test span, so the data is returned untrimmed.
			if ( ( atoms == null ) || ( atoms.Length == 0 ) )
			{
				return data;
			}
			if ( data == null )
			{
				return null;
			}

			// The span runs from the begin sync id of the first atom's stimulus to the end sync id
			// of the last atom's stimulus. Both ids must be keys of m_markersHash, and the start
			// marker supplies the start time.
			Stimulus fst_stim = (Stimulus) atoms[ 0 ].stimulus;
			Stimulus lst_stim = (Stimulus) atoms[ atoms.Length - 1 ].stimulus;
			long start_ph_syn = fst_stim.PhSyncBegin;
			long finish_ph_syn = lst_stim.PhSyncEnd;

			TorreNia.LanveMex.monitor.PhysioData.Marker start_marker = (TorreNia.LanveMex.monitor.PhysioData.Marker) data.m_markersHash[ start_ph_syn ];
			TorreNia.LanveMex.monitor.PhysioData.Marker finish_marker = (TorreNia.LanveMex.monitor.PhysioData.Marker) data.m_markersHash[ finish_ph_syn ];

			TorreNia.LanveMex.monitor.PhysioData new_data = new TorreNia.LanveMex.monitor.PhysioData();

			// create new channel data
			foreach ( TorreNia.LanveMex.monitor.PhysioData.ChannelData channel_data in data.m_channelsData.Values )
			{
				// Each channel is cut to the samples between the two sync markers and stored under
				// its channel name.
				new_data.m_channelsData.Add(
					channel_data.ChannelName,
					data.GetChannelDataFromLeftToRight( channel_data, start_ph_syn, finish_ph_syn ) );
			}

			long start_time_mks = start_marker.m_microseconds;

			// Markers earlier than the start marker are dropped; kept ones are copied with their
			// time made relative to the start.
			foreach ( TorreNia.LanveMex.monitor.PhysioData.Marker marker in data.m_markersHash.Values )
			{
				if ( marker.m_microseconds >= start_time_mks )
				{
					TorreNia.LanveMex.monitor.PhysioData.Marker tmp_marker = new TorreNia.LanveMex.monitor.PhysioData.Marker( marker );
					tmp_marker.m_microseconds = marker.m_microseconds - start_time_mks;
					foreach ( string key in tmp_marker.m_channelMarks.Keys )
					{
						TorreNia.LanveMex.monitor.PhysioData.Marker.ChannelMark start_o_marker = (TorreNia.LanveMex.monitor.PhysioData.Marker.ChannelMark)start_marker.m_channelMarks[ key ];
						TorreNia.LanveMex.monitor.PhysioData.Marker.ChannelMark o_marker = (TorreNia.LanveMex.monitor.PhysioData.Marker.ChannelMark)tmp_marker.m_channelMarks[ key ];
						TorreNia.LanveMex.monitor.PhysioData.ChannelData chanel_data = (TorreNia.LanveMex.monitor.PhysioData.ChannelData)new_data.m_channelsData[ key ];
						double rate = chanel_data.SamplingRate;
						// Each channel mark's sample count is shifted by the whole samples before
						// the start, and its microsecond offset by the fractional remainder. At
						// 1000 Hz with a start at 2,500,500 microseconds, full_count_offset is
						// 2500.5, so count drops by 2500 and offset by 500.
						double full_count_offset = rate * start_time_mks / 1000000.0;
						// remainder
						double r = full_count_offset - Math.Floor( full_count_offset );
						double offset_err = r / rate;
						o_marker.count -= (long) Math.Floor( full_count_offset );
						o_marker.offset -= (long) System.Math.Round( offset_err * 1000000 );
						// A mark falling before the first kept sample is clamped to count 0, and
						// the missing samples are converted to microseconds and added to the
						// offset. For example, count -3 at 1000 Hz adds 3000.
						if ( o_marker.count < 0 )
						{
							o_marker.offset += (long) ( ( Math.Abs( o_marker.count ) / rate ) * 1000000 );
							o_marker.count = 0;
						}
					}
					new_data.m_markersHash.Add( tmp_marker.m_id, tmp_marker );
				}

			}
			return new_data;
		}

		/// <summary>
		/// Метод, выделяющий сигналы, снятые во время теста из пришедших на обработку данных.
		/// Данные эти сохранены в УПФ-файл в начале работы метода.
		/// </summary>
		/// <param name="container">Исходные данные</param>
		/// <returns>Физиологические сигналы, снятые во время проведения теста.</returns>
		public static PatientPhysioData[] GetRelevantPhysioData( IContainer container )
		{
			// Returns null when the container has no TestResults or no PatientPhysioData array.
			// Each patient's data is trimmed with the same atom span and keeps its patient id.
			TestResults results = container.GetFirstObject( typeof( TestResults ), false ) as TestResults;
			if ( results == null )
			{
				return null;
			}
			Atom[] atoms = results.Atoms == null ? null : Array.ConvertAll( results.Atoms, a => (Atom) a );
			PatientPhysioData[] data_attributes = (PatientPhysioData[]) container.GetFirstObject( typeof( PatientPhysioData[] ), false );

			if ( data_attributes == null )
			{
				return null;
			}

			System.Collections.ArrayList new_list = new System.Collections.ArrayList();
			foreach ( PatientPhysioData data in data_attributes )
			{
				new_list.Add( new PatientPhysioData( data.patient_id, GetRelevantPhysioData( data.physio_data, atoms ) ) );
			}
			return (PatientPhysioData[]) new_list.ToArray( typeof( PatientPhysioData ) );
		}

		/// <summary>
		/// Получить сигнал по Type типу
		/// </summary>
		/// <param name="container">Исходные данные</param>
		/// <param name="t">Тип канала-сигнала</param>
		/// <returns>Данные канала-сигнала</returns>
		public static PhysioData.ChannelData GetChannelData( IContainer container, Type t )
		{
			// Matches on the full name of the channel type.
			return GetChannelData( container, t.FullName );
		}

		/// <summary>
		/// Получить сигнал по имени типа сигнала
		/// </summary>
		/// <param name="container">Исходные данные</param>
		/// <param name="signalTypeName">Имя типа канала-сигнала</param>
		/// <returns>Данные канала-сигнала</returns>
		public static PhysioData.ChannelData GetChannelData( IContainer container, string signalTypeName )
		{ 
			#region Find ECG Channel

			// Searches the trimmed data patient by patient and returns the first channel whose
			// signal type name compares equal, or null when none matches.
			PatientPhysioData[] physio_data_arr = GetRelevantPhysioData( container );
			if ( physio_data_arr == null )
			{
				return null;
			}
			for ( int ci = 0; ci < physio_data_arr.Length; ci++ )
			{
				foreach ( PhysioData.ChannelData data in physio_data_arr[ ci ].physio_data.m_channelsData.Values )
				{
					if ( data.PhysioSignalTypeName.CompareTo( signalTypeName ) == 0 )
					{
						return data;
					}
				}
			}
			return null;

			#endregion
		}

		/// <summary>
		/// Writes every object of source to target in order, closes target and returns true; an
		/// empty source returns false without writing or closing.
		/// </summary>
		public static bool WriteUpfDataAndAddOrReplaceDataChannel( IContainer source, IObjectOutput target, PhysioData.ChannelData channel_data, bool replaceFirstOnly )
		{
			object[] objs = source.GetAllObjects();

			if ( ( objs == null ) || ( objs.Length == 0 ) )
			{
				return false;
			}

			bool replaced = false;

			System.Type Type_PatientPhysioData = typeof( PatientPhysioData[] );
			for ( int i = 0; i < objs.Length; i++ )
			{
				object obj = objs[ i ];
				// Replacement happens only when replaceFirstOnly is true, and only in the first
				// PatientPhysioData array holding a channel of the same signal type; with false,
				// all objects are written unchanged.
				if ( obj != null && replaceFirstOnly && !replaced && ( obj.GetType().Equals( Type_PatientPhysioData ) ) )
				{
					PatientPhysioData[] pp_data_arr = (PatientPhysioData[]) objs[ i ];
					foreach ( PatientPhysioData data in pp_data_arr )
					{
						System.Collections.Hashtable channelsHash = data.physio_data.m_channelsData;
						foreach ( PhysioData.ChannelData cData in channelsHash.Values )
						{
							if ( cData.PhysioSignalTypeName.CompareTo( channel_data.PhysioSignalTypeName ) == 0 )
							{

								// The new channel is stored under its own channel name, so it
								// replaces the matched channel only when the names agree and is
								// otherwise added beside it. The loop breaks right after this
								// write to the hashtable.
								channelsHash[ channel_data.ChannelName ] = channel_data;

								if ( replaceFirstOnly )
								{
									replaced = true;
									break;
								}
							}
						}
						if ( replaceFirstOnly )
						{
							if ( replaced )
								break;
						}
					}
				}
				target.WriteObject( obj );
			}
			target.Close();
			return true;
		}

		/// <summary>
		/// Получить сигнал по имени типа сигнала
		/// </summary>
		/// <param name="ismid">Входные данные метода</param>
		/// <param name="PhysioSignalTypeName">Имя типа канала-сигнала</param>
		/// <returns>Данные канала-сигнала</returns>
		protected static PhysioData.ChannelData GetPhysioData( ISingleMethodInputData ismid, string PhysioSignalTypeName )
		{

			// Reads the untrimmed data of the first patient in the first PatientPhysioData array,
			// which must exist.
			PatientPhysioData[] data_attributes = (PatientPhysioData[]) ismid.container.GetFirstObject( typeof( PatientPhysioData[] ), false );
			PhysioData physio_data = data_attributes[ 0 ].physio_data;
			return GetPhysioData( physio_data, PhysioSignalTypeName );
		}

		/// <summary>
		/// Получить сигнал по имени типа сигнала
		/// </summary>
		/// <param name="physio_data">Физиологические данные</param>
		/// <param name="PhysioSignalTypeName">Имя типа канала-сигнала</param>
		/// <returns>Данные канала-сигнала</returns>
		protected static PhysioData.ChannelData GetPhysioData( PhysioData physio_data, string PhysioSignalTypeName )
		{

			#region Find ChannelData in physio_data

			PhysioData.ChannelData[] channel_datas = null;

			channel_datas = physio_data.GetChannelDataByPhysioSignalTypeName( PhysioSignalTypeName );

			// When several channels share the signal type, the first one returned by
			// GetChannelDataByPhysioSignalTypeName is used; no match yields null.
			if ( channel_datas.Length == 0 )
			{
				return null;
			}
			return channel_datas[ 0 ];
			#endregion
		}

		public TorreNia.LanveMex.methods.core.settings.Category GetCategory()
		{
			return Category.Processing;
		}

		public virtual void Set( ISettingsPack pack )
		{
			// Picks the Processing entry from the pack and passes it to the subclass's
			// Set(ISettings).
			Set(pack[ GetCategory() ]);
		}

		public virtual IMethodDataConverter GetDataConverter( object param )
		{
			// Default converter bound to this processor; param is not used.
			return new BasicDataConverter( this );
		}
		#endregion

		#region IMethodDataProcessor Members

		public virtual int Version
		{
			get
			{
				// The base version is 0; subclasses can override it.
				return 0;
			}
		}

		#endregion
    }
}
