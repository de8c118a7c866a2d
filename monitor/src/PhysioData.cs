/*
 * Stores recorded samples per channel together with synchronisation markers, and cuts single
 * channels or the whole recording to the stretch between two markers. Each ChannelData collects
 * incoming blocks in a pending list, merges them into one array on demand, and records for every
 * block the total sample count it ended at and when it arrived. CreateMarker turns the current
 * time into, for each channel, the count at its last block plus the microseconds since that block
 * arrived. The moving and cutting methods convert these marks between samples and microseconds
 * using the channel's sampling rate. CreateMarker locks this instance before each channel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using log4net;
using TorreNia.LanveMex.common.verification;

namespace TorreNia.LanveMex.monitor
{
    /// <summary>
    /// Summary description for PhysioData.
    /// </summary>
    public class PhysioData
    {
        /// <summary>
        /// Last marker id handed out. It is incremented before use, so ids start at 1 and id 0 is
        /// never present; the range methods use 0 to mean no bound.
        /// </summary>
        [NonSerialized]
        private long m_markerId = 0;

		/// <summary>
		/// Channel name to ChannelData. The name is also the key into each marker's channel marks,
		/// so the two must match.
		/// </summary>
		public Hashtable /*<string , PhysioData.ChannelData>*/ m_channelsData =
			new Hashtable();
		/// <summary>
		/// Marker id to Marker.
		/// </summary>
		public Hashtable /*<long, PhysioData.Marker>*/ m_markersHash =
			new Hashtable();

        /// <summary>
        /// Device time in microseconds taken by ResetStartTicks. Marker times are measured from it,
        /// so it must be set before CreateMarker; until then it is long.MaxValue.
        /// </summary>
        [NonSerialized]
        private long m_startMicroseconds = long.MaxValue;

        /// <summary>
        /// Merges each channel's pending samples into its single array, locking each channel in
        /// turn.
        /// </summary>
        public void ReBufferReceivedData()
        {
            foreach (ChannelData channel_data in m_channelsData.Values)
            {
                lock (channel_data)
                {
                    channel_data.ReBufferReceivedData();
                }
            }
        }

        public PhysioData()
        {
        }
    
        /// <summary>
        /// Drops all channels and markers and restarts marker ids; the start time is left
        /// unchanged.
        /// </summary>
        public void Reset()
        {
			m_channelsData.Clear();
			m_markersHash.Clear();
            m_markerId = 0;
        }

        #region Functions operating on markers

        public bool ContainsMarker(long marker_id)
        {
			return this.m_markersHash.ContainsKey(marker_id);
        }

        /// <summary>
        /// Converts microseconds to TimeSpan ticks at 10 per microsecond (10,000 ticks per
        /// millisecond divided by 1000). For example, 1,500 µs becomes 15,000 ticks, i.e. 1.5 ms.
        /// </summary>
        public TimeSpan GetAbsoluteTimeForMarker(long marker_id)
        {
			Marker marker = m_markersHash[marker_id] as Marker;

            return new TimeSpan(marker.m_microseconds * (TimeSpan.TicksPerMillisecond / 1000));
        }

        public TimeSpan GetChannelTimeForMarker(long marker_id, ChannelData channel)
        {
			Marker marker = m_markersHash[marker_id] as Marker;
            
			Marker.ChannelMark channelMark = marker.m_channelMarks[channel.ChannelName] as Marker.ChannelMark;
            // A channel added after the marker has no mark: the marker lies before its first sample.
            if (channelMark == null)
                return TimeSpan.Zero;
            
			// Length of the channel's data in microseconds; the mark's time is capped at it.
			double time = (double)channel.GetDataCount() / channel.SamplingRate * 1000000;
            double time_mark = channelMark.count;
            // Example at 250 Hz: count 500 and offset 1,200 µs give 2,001,200 µs. That value
            // stands if the channel holds 600 samples (2,400,000 µs).
            time_mark = time_mark / channel.SamplingRate * 1000000 + channelMark.offset;
            if (time_mark < 0)
            {
                time_mark = 0;
            }
			return new TimeSpan((long)Math.Floor(Math.Min(time_mark, time)) * (TimeSpan.TicksPerMillisecond / 1000));
        }

        /// <summary>
        /// Records a marker at the current device time. It stores the marker's time relative to the
        /// start time and, for each channel, the count at that channel's last received block plus
        /// the microseconds elapsed since that block arrived. A channel that has received nothing
        /// gets offset long.MaxValue and count long.MinValue. Holding this instance's lock keeps
        /// ids unique among concurrent callers.
        /// </summary>
        public Marker CreateMarker()
        {
            long microseconds;
            Marker marker;
            Marker.ChannelMark channelMark;

            lock (this)
            {
                ++m_markerId;
                // One clock reading serves both the absolute time and every channel's offset, so
                // all channel marks refer to the same instant.
                microseconds = DeviceSupport.GetCurrentMicroseconds();

                marker = new Marker(m_markerId);
				m_markersHash[m_markerId] = marker;
                marker.m_microseconds = microseconds - m_startMicroseconds;

				foreach (ChannelData data in m_channelsData.Values)
                {
                    lock (data)
                    {
                        channelMark = null;

                        channelMark = new Marker.ChannelMark(data.GetTimeSinceLastTimestamp(microseconds), data.GetDataCountForLastTimestamp());

                        marker.m_channelMarks[data.ChannelName] = channelMark;
                    }
                }

                return marker;
            }
        }

        /// <summary>
        /// Shifts a marker and each of its channel marks by marker_offset microseconds; unknown ids
        /// are ignored. The offset is first clamped so the absolute time cannot go below zero.
        /// </summary>
        public void MoveMarker(long marker_id, long marker_offset)
        {
            if (!ContainsMarker(marker_id))
            {
                return;
            }
			Marker marker = m_markersHash[marker_id] as Marker;
            if (marker.m_microseconds + marker_offset < 0)
            {
                marker_offset = -marker.m_microseconds;
            }
            foreach (string channelName in marker.m_channelMarks.Keys)
            {
				Marker.ChannelMark channelMark = marker.m_channelMarks[channelName] as Marker.ChannelMark;
				ChannelData data = m_channelsData[channelName] as ChannelData;
                // The channel mark is clamped to the channel's data, and whatever part of the
                // shift did not take effect is added to the offset. Count stays inside the data
                // while count plus offset follows the full shift. Example at 1000 Hz with 2,000
                // samples: count 1,500 moved by +1,000,000 µs is clamped to count 2,000, offset 0,
                // returning 500,000. The residual 500,000 then becomes the offset.
                double current_offset = MoveChannelMarker(channelMark, marker_offset, data);
                double residual_offset = marker_offset - current_offset;
                channelMark.offset += (long)(Math.Floor(residual_offset) );
            }
            // The absolute time moves by the full clamped offset, whatever clamping each channel
            // needed.
            marker.m_microseconds += marker_offset;
        }
        /// <summary>
        /// Moves one channel's mark of a marker and returns the shift that took effect in
        /// microseconds. It returns 0 when the marker, its mark for that channel or the channel
        /// itself is missing.
        /// </summary>
        public double MoveChannelMarker(long marker_id, long marker_offset, string channel_name)
        {
            if (!ContainsMarker(marker_id))
            {
                return 0;
            }
			Marker marker = m_markersHash[marker_id] as Marker;
            if (marker == null)
            {
                return 0;
            }
			Marker.ChannelMark channelMark = marker.m_channelMarks[channel_name] as Marker.ChannelMark;
            if (channelMark == null)
            {
                return 0;
            }
            ChannelData data = GetChannelData(channel_name);
            if (data == null)
            {
                return 0;
            }
            return MoveChannelMarker(channelMark, marker_offset, data);
        }
        /// <summary>
        /// Same as the name-based overload, but takes the ChannelData directly; its ChannelName
        /// selects the mark.
        /// </summary>
        public double MoveChannelMarker(long marker_id, long marker_offset, ChannelData channel)
        {
            if (!ContainsMarker(marker_id))
            {
                return 0;
            }
			Marker marker = m_markersHash[marker_id] as Marker;
            if (marker == null)
            {
                return 0;
            }
			Marker.ChannelMark channelMark = marker.m_channelMarks[channel.ChannelName] as Marker.ChannelMark;
            if (channelMark == null)
            {
                return 0;
            }
            return MoveChannelMarker(channelMark, marker_offset, channel);
        }

        /// <summary>
        /// Moves channel mark by given offset
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="offset">time offset in microseconds</param>
        /// <param name="channel"></param>
        /// <returns></returns>
        protected double MoveChannelMarker(Marker.ChannelMark marker, long offset, ChannelData channel)
        {
            // Works on the mark's time in microseconds, count / rate × 1,000,000 + offset. That
            // time is clamped between zero and the end of the channel's current data.
            double sampling_rate = channel.SamplingRate;
            double channel_buffer_size = channel.GetDataCount();

            double channel_buffer_time_limit = channel_buffer_size * 1000000 / sampling_rate;

            double mark_time = marker.count / sampling_rate * 1000000;
            mark_time += marker.offset;
            double new_mark_time = mark_time + offset;
            if (new_mark_time < 0)
            {
                new_mark_time = 0;
            }
            else if (new_mark_time > channel_buffer_time_limit ) 
            {
                new_mark_time = channel_buffer_time_limit;
            }

            // Splits the clamped time back into whole samples and a floored remainder in
            // microseconds. Example at 250 Hz (4,000 µs per sample): count 10, offset 500 is
            // 40,500 µs. Adding 3,000 gives 43,500, so count = floor(10.875) = 10 and offset =
            // 3,500.
            marker.count = (long)Math.Floor(new_mark_time * sampling_rate / 1000000);
            marker.offset = (long)Math.Floor(new_mark_time - (double)marker.count / sampling_rate * 1000000);

            new_mark_time = marker.count / sampling_rate * 1000000 + marker.offset;

            // The returned shift is what the mark actually moved. It is smaller than requested
            // when clamping applied and can differ slightly because of flooring; MoveMarker uses
            // it to compute the residual.
            return new_mark_time - mark_time;
        }
        #endregion Functions operating on markers

        #region Functions operating on channels

        /// <summary>
        /// Replaces any existing channel of the same name. The name becomes the key used by
        /// markers, cuts and the dispatcher.
        /// </summary>
        public void AddChannelData(string channelName, string deviceTypeName, double frequency, double bitsPerSample, string physio_signal_type_name)
        {
			m_channelsData[channelName] = new ChannelData(channelName, deviceTypeName, frequency, bitsPerSample, physio_signal_type_name);
        }
        public ChannelData GetChannelData(string channelName)
        {
			return m_channelsData[channelName] as ChannelData;
        }

        /// <summary>
        /// Converts a marker's mark into a sample index for this channel: count plus the offset
        /// turned into samples, truncated toward zero. Example at 500 Hz: count 100 and offset
        /// 6,000 µs give 100 + 3 = 103. Returns -1 when the marker or its mark for the channel is
        /// missing.
        /// </summary>
        public long GetChannelDataCountForMarker(ChannelData data, long marker_id)
        {
			Marker marker = (Marker)m_markersHash[marker_id];
            if (marker != null)
            {
                Marker.ChannelMark channelMark = (Marker.ChannelMark)marker.m_channelMarks[data.ChannelName];
                if (channelMark != null)
                {
                    return channelMark.count + (long)(channelMark.offset * data.SamplingRate / 1000000);
                }
            }
            return -1;
        }

        public PhysioData.ChannelData GetChannelDataFromLeftToRight(string channelName, long left_marker_id, long right_marker_id)
        {
            return GetChannelDataFromLeftToRight(GetChannelData(channelName), left_marker_id, 0, right_marker_id, 0);
        }
        public PhysioData.ChannelData GetChannelDataFromLeftToRight(string channelName, long left_marker_id, long left_offset, long right_marker_id, long right_offset)
        {
            return GetChannelDataFromLeftToRight(GetChannelData(channelName), left_marker_id, left_offset, right_marker_id, right_offset);
        }

        public PhysioData.ChannelData GetChannelDataFromLeftToRight(PhysioData.ChannelData channel_data, long left_marker_id, long right_marker_id)
        {
            return GetChannelDataFromLeftToRight(channel_data, left_marker_id, 0, right_marker_id, 0);
        }
        public PhysioData.ChannelData GetChannelDataFromLeftToRight(PhysioData.ChannelData channel_data, long left_marker_id, long left_marker_offser, long right_marker_id, long right_marker_offset)
        {
			// Only channels held by this instance are cut. ChannelData does not override equality,
			// so the match is by reference. An id with no marker gives null, which leaves that
			// side unbounded.
			if (channel_data == null || !this.m_channelsData.ContainsValue(channel_data))
            {
                return null;
            }
			Marker left_marker = m_markersHash[left_marker_id] as Marker;
			Marker right_marker = m_markersHash[right_marker_id] as Marker;

            return CutChannelDataFromLeftToRight(channel_data, left_marker, right_marker);
        }
        #endregion Functions operating on channels

        #region Functions operating on complete physiodata

        /// <summary>
        /// Marker id 0 never exists, so it stands for no bound on the right; GetToRight uses it the
        /// same way for the left.
        /// </summary>
        public PhysioData GetFromLeft(long left_marker_id)
        {
            return GetFromLeftToRight(left_marker_id, 0);
        }
        public PhysioData GetToRight(long right_marker_id)
        {
            return GetFromLeftToRight(0, right_marker_id);
        }
        /// <summary>
        /// Returns a new PhysioData holding copies of every channel's samples between the markers.
        /// It also holds the markers lying in that range, rebased to the left marker.
        /// </summary>
        public PhysioData GetFromLeftToRight(long left_marker_id, long right_marker_id)
        {
			Marker left_marker = m_markersHash[left_marker_id] as Marker;
			Marker right_marker = m_markersHash[right_marker_id] as Marker;

            return CutPhysioDataFromLeftToRight(this, left_marker, right_marker);
        }
        /// <summary>
        /// Null when no channel has that type. Which channel comes first follows Hashtable
        /// enumeration order, not the order channels were added.
        /// </summary>
        public PhysioData.ChannelData GetFirstChannelDataByPhysioSignalTypeName(string physio_signal_type_name)
        {
            PhysioData.ChannelData[] rc = GetChannelDataByPhysioSignalTypeName(physio_signal_type_name);
            PhysioData.ChannelData first_channel_data = null;
            if (rc.Length > 0)
            {
                first_channel_data = rc[0];
            }
            return first_channel_data;
        }

        public ChannelData[] GetChannelDataByPhysioSignalTypeName(string physio_signal_type_name)
        {
            ArrayList data_col = new ArrayList();
			foreach (ChannelData data in this.m_channelsData.Values)
            {
                // A null type name matches every channel.
                if (physio_signal_type_name == null || data.PhysioSignalTypeName == physio_signal_type_name)
                {
                    data_col.Add(data);
                }
            }
            return (data_col.ToArray(typeof(ChannelData)) as ChannelData[]);
        }
        /// <summary>
        /// Cuts every channel of the given type to the range between two markers; ids with no
        /// marker leave that side unbounded.
        /// </summary>
        public ChannelData[] GetChannelDataByPhysioSignalTypeName(string physio_signal_type_name,
            long left_marker_id, 
            long right_marker_id)
        {
            ChannelData[] rc = GetChannelDataByPhysioSignalTypeName(physio_signal_type_name);
			Marker left_marker = m_markersHash[left_marker_id] as Marker;
			Marker right_marker = m_markersHash[right_marker_id] as Marker;
            ArrayList list = new ArrayList();
            foreach (ChannelData data in rc)
            {
                list.Add(CutChannelDataFromLeftToRight(data, left_marker, right_marker));
            }
            return (list.ToArray(typeof(ChannelData)) as ChannelData[]);
        }

        /// <summary>
        /// Each bound is the mark's count plus its offset in samples, floored, minus one, then
        /// clamped: the left index to at least 0, the right to at most the last sample and at least
        /// -1. Example at 100 Hz: left mark count 50, offset 25,000 µs gives floor(52.5) - 1 = 51.
        /// Right mark count 80, offset 0 gives 79, so samples 51 to 79 (29 samples) are copied.
        /// </summary>
        protected static ChannelData CutChannelDataFromLeftToRight(
            ChannelData channel_data, 
            Marker left_marker,
            Marker right_marker)
        {
            lock (channel_data)
            {
                int left_index = 0;
                // Without markers the whole channel is taken; an empty channel gives 0 to -1, i.e.
                // a copy with no samples.
                int right_index = channel_data.GetDataCount() - 1;

                if (left_marker != null)
                {
                    Marker.ChannelMark mark =
                        left_marker.m_channelMarks[channel_data.ChannelName] as
                        Marker.ChannelMark;
                    // A channel with no mark in this marker (added after it was created) leaves
                    // the bound unchanged.
                    if (mark != null)
                    left_index = (int)Math.Max(
                        Math.Floor((double)mark.count + mark.offset / 1000000d * channel_data.SamplingRate) - 1, 
                        left_index);
                }

                if (right_marker != null)
                {
                    Marker.ChannelMark mark =
                        right_marker.m_channelMarks[channel_data.ChannelName] as
                        Marker.ChannelMark;
                    if (mark != null)
                    right_index = (int)Math.Max(Math.Min(
                        Math.Floor((double)mark.count + mark.offset / 1000000d * channel_data.SamplingRate) - 1, 
                        right_index), -1);
                }

                return new ChannelData(channel_data, left_index, right_index);
            }
        }
        /// <summary>
        /// Builds the cut recording by copying each channel with CutChannelDataFromLeftToRight.
        /// Each marker whose absolute time lies from the left marker's time up to and including the
        /// right marker's time is deep-copied into the result.
        /// </summary>
        protected static PhysioData CutPhysioDataFromLeftToRight(
            PhysioData physio_data, 
            Marker left_marker,
            Marker right_marker)
        {
            PhysioData rc = new PhysioData();
            foreach (ChannelData channel_data in physio_data.m_channelsData.Values)
            {
                rc.m_channelsData.Add(
                    channel_data.ChannelName,
                    CutChannelDataFromLeftToRight(channel_data, left_marker, right_marker));
            }
            long left_microseconds = 0;
            if (left_marker != null)
            {
                left_microseconds = left_marker.m_microseconds;
            }
			foreach (Marker marker in physio_data.m_markersHash.Values)
            {
                if (marker.m_microseconds >= left_microseconds &&
                    (right_marker == null || right_marker.m_microseconds >= marker.m_microseconds))
                {
                    Marker marker_copy = new Marker(marker);
					rc.m_markersHash.Add(marker_copy.m_id, marker_copy);
                    // Shifts the copy's time and channel marks so the left marker becomes time
                    // zero. This runs on the result, so channel marks are clamped against the cut
                    // channels, and the deep copy leaves the source markers unchanged.
                    rc.MoveMarker(marker_copy.m_id, -left_microseconds);
                }
            }
            return rc;
        }

        /// <summary>
        /// PhysioDataDispatcher.Start calls this just before starting the device, so marker times
        /// count from the start of acquisition.
        /// </summary>
        public void ResetStartTicks()
        {
            this.m_startMicroseconds = DeviceSupport.GetCurrentMicroseconds();
        }
        #endregion Functions operating on complete physiodata

		// Marker object holds references to offsets of each channel
		public class Marker
		{
			/// <summary>
			/// Assigned by CreateMarker; also the key in m_markersHash.
			/// </summary>
			public long m_id = 0;
			/// <summary>
			/// Microseconds from ResetStartTicks to the moment the marker was created; MoveMarker
			/// keeps it at or above zero.
			/// </summary>
			public long m_microseconds = 0;

			// Offset of each channel from absolute time in microseconds
			public Hashtable /*<string, Marker.ChannelMark>*/ m_channelMarks = new Hashtable();

			public Marker()
			{
			}
			public Marker(long id)
			{
				m_id = id;
			}
			/// <summary>
			/// Deep copy: each channel mark is new, so moving the copy leaves the source marker
			/// unchanged, which CutPhysioDataFromLeftToRight depends on.
			/// </summary>
			public Marker(Marker src)
			{
				m_id = src.m_id;
				m_microseconds = src.m_microseconds;
				m_channelMarks = new Hashtable();
				foreach (string channelName in src.m_channelMarks.Keys)
				{
					m_channelMarks[channelName] =
						new Marker.ChannelMark(
							src.m_channelMarks[channelName] as Marker.ChannelMark);
				}
			}

			// Channel mark holds the offset in microseconds and the number of samples
			// of one channel.
			public class ChannelMark
			{
				/// <summary>
				/// Microseconds after the block that ends at count was received. A move reduces it
				/// to the remainder below one sample, plus any residual MoveMarker adds.
				/// </summary>
				public long offset; //microseconds
				/// <summary>
				/// Total samples the channel had received at its last block before the marker;
				/// long.MinValue if none had arrived.
				/// </summary>
				public long count; //number of samples

				public ChannelMark()
				{
				}
				public ChannelMark(long offset, long count)
				{
					this.offset = offset;
					this.count = count;
				}
				public ChannelMark(Marker.ChannelMark src)
				{
					this.offset = src.offset;
					this.count = src.count;
				}
			}
		}


		/// <summary>
		/// Samples of one channel, kept as a merged array plus a list of newly received samples;
		/// methods that touch both lock the instance.
		/// </summary>
		public class ChannelData
		{
			private string m_channelName;
			private string m_deviceTypeName;
			private string m_physioSignalTypeName;
			private double m_frequency;
			private double m_bitsPerSample;

			/* Why row data are kept in just one array?
			 * 1. Some events for the beginning of the signal can be lost. It would lead
			 *    to situation, when the new array's beginning does not point to the first sample
			 *    and total time offset increases and increases.
			 * 2. The buffer should be locked everytime a new data are added - it would burden the
			 *    main thread during scrolling.
			 */ 
			[NonSerialized]
			private System.Collections.Generic.List<int> m_data = new System.Collections.Generic.List<int>(); // <int>

			/// <summary>
			/// Merged samples. Unlike m_data it is not marked NonSerialized, so it is the sample
			/// store serialization keeps; ReBufferReceivedData moves pending samples into it.
			/// </summary>
			private int[] m_data_buffer = new int[0];
			/// <summary>
			/// Float copy of m_data_buffer. It is rebuilt when the total sample count differs from
			/// its length, or on DataBufferModified.
			/// </summary>
			[NonSerialized]
			private float[] m_data_float = new float[0];

			/// <summary>
			/// Block timestamp mapped to the total sample count after that block was added.
			/// </summary>
			[NonSerialized]
			public Hashtable m_timestamps = new Hashtable();
			/// <summary>
			/// Device time in microseconds when the last block arrived; long.MinValue until the
			/// first one.
			/// </summary>
			[NonSerialized]
			private long m_last_timestamp_pc_time = long.MinValue;
			/// <summary>
			/// Total sample count after the last block; long.MinValue until the first one.
			/// </summary>
			[NonSerialized]
			private long m_last_timestamp_data_count = long.MinValue;

			[NonSerialized]
			private ILog log = LogManager.GetLogger(typeof(PhysioData));

			/// <summary>
			/// The values in m_timestamps and the last-timestamp count are positions in all data
			/// received, so they stay valid after a rebuffer.
			/// </summary>
			public void ReBufferReceivedData()
			{
				lock (this)
				{
					// A new array is built only when there is pending data, so repeated calls cost
					// little.
					if (m_data.Count > 0)
					{
						m_data_buffer = JoinBuffers();
						m_data.Clear();
					}
				}
			}

			/// <summary>
			/// GetDataCount
			/// </summary>
			/// <returns>data count</returns>
			public int GetDataCount()
			{
				lock (this)
				{
					// Counts pending samples too, so the result is correct before any rebuffer.
					return m_data_buffer.Length + m_data.Count; 
				}
			}
			/// <summary>
			/// This method is not thread-safe.
			/// It must be called within lock (this) block.
			/// </summary>
			/// <returns>joined data</returns>
			private int[] JoinBuffers()
			{
				// Allocates a new array on each call; m_data is not cleared here.
				int[] added = m_data.ToArray();
				int[] original = m_data_buffer;
				int[] joint = new int[original.Length + added.Length];
				Array.Copy(original, 0, joint, 0, original.Length);
				Array.Copy(added, 0, joint, original.Length, added.Length);
				return joint;
			}

			public ChannelData()
			{
			}
			/// <summary>
			/// Copies samples left_index to right_index inclusive, right_index - left_index + 1 of
			/// them, from the merged and pending data. Last-block time and count are not copied, so
			/// they stay long.MinValue.
			/// </summary>
			public ChannelData(ChannelData src, int left_index, int right_index)
			{
				lock (src)
				{
					this.m_bitsPerSample = src.m_bitsPerSample;
					this.m_channelName = src.m_channelName;
					this.m_frequency = src.m_frequency;
					this.m_deviceTypeName = src.m_deviceTypeName;
					this.m_physioSignalTypeName = src.m_physioSignalTypeName;
					int count = right_index - left_index + 1;
					this.m_data_buffer = new int[count];
					int [] src_data = src.GetData();
					Array.Copy(src_data, left_index, this.m_data_buffer, 0, count);
					this.m_timestamps = new Hashtable();
                    // A null timestamp table is skipped.
                    if (src.m_timestamps != null)
                    {
                        foreach (long timestamp in src.m_timestamps.Keys)
                        {
                            object obj = src.m_timestamps[timestamp];
                            if (obj == null)
                            {
                                String msg = String.Format(StringsVerifier.AssertionComment("DataCount is (null) for timestamp {0}."), timestamp);
                                log.Warn(msg);
                            }
                            else
                            {
                                long dataCount = (long)obj;
                                // Keeps a timestamp only if its block ended inside the range,
                                // rebasing its count to the copy. Example with left 10, right 19:
                                // count 15 becomes 5 and count 20 becomes 10. Count 10, a block
                                // that ended before sample 10, is dropped.
                                if (left_index < dataCount
                                    && dataCount <= right_index + 1)
                                {
                                    this.m_timestamps[timestamp] = dataCount - left_index;
                                }
                            }
                        }
                    }
				}
			}

			/// <summary>
			/// Full copy of samples, float cache and timestamp table, leaving the source unchanged;
			/// last-block time and count are not copied.
			/// </summary>
			public ChannelData(ChannelData src)
			{
				lock (src)
				{
					m_bitsPerSample = src.m_bitsPerSample;
					m_channelName = src.m_channelName;
					m_deviceTypeName = src.m_deviceTypeName;
					m_frequency = src.m_frequency;
					m_physioSignalTypeName = src.m_physioSignalTypeName;
					m_data = new System.Collections.Generic.List<int>(src.m_data);
					m_data_buffer = new int[src.m_data_buffer.Length];
					Array.Copy(src.m_data_buffer, m_data_buffer, src.m_data_buffer.Length);
					m_data_float = new float[src.m_data_float.Length];
					Array.Copy(src.m_data_float, m_data_float, src.m_data_float.Length);
					m_timestamps = new Hashtable(src.m_timestamps);
				}
			}

			public ChannelData(string channelName, string deviceTypeName, double frequency, double bitsPerSample, string physioSignalTypeName)
			{
				// The name is the key in PhysioData and in markers, so it must not be null.
				if (channelName == null)
				{
					throw new ArgumentException("channelName is null");
				}
				this.m_physioSignalTypeName = physioSignalTypeName;
				this.m_channelName = channelName;
				this.m_deviceTypeName = deviceTypeName;
				this.m_frequency = frequency;
				this.m_bitsPerSample = bitsPerSample;
				this.m_timestamps = new Hashtable();
			}

			public string ChannelName
			{
				get { return this.m_channelName; }
				set { this.m_channelName = value; }
			}
			public string DeviceTypeName
			{
				get { return this.m_deviceTypeName; }
			}
			public string PhysioSignalTypeName
			{
				get { return this.m_physioSignalTypeName; }
				set { this.m_physioSignalTypeName = value; }
			}
			public double SamplingRate
			{
				get { return this.m_frequency; }
				set { this.m_frequency = value; }
			}
			/// <summary>
			/// Stored as double; the getter truncates to int.
			/// </summary>
			public int BitsPerSample
			{
				get { return (int)this.m_bitsPerSample; }
				set { this.m_bitsPerSample = value; }
			}

			/// <summary>
			/// Returns a fresh array with all samples without merging them into the buffer.
			/// </summary>
			public int[] GetData()
			{
				lock (this)
				{
					return JoinBuffers();
				}
			}

			/// <summary>
			/// Merges pending samples and returns the internal array itself, not a copy. A caller
			/// that edits it must call DataBufferModified so the float copy follows.
			/// </summary>
			public int[] GetDataBuffer()
			{
				this.ReBufferReceivedData();
				return m_data_buffer;
			}

			public void DataBufferModified()
			{
				this.UpdateFloatBuffer();
			}
			/// <summary>
			/// Reallocates the float array only when the length changed, then converts every
			/// sample.
			/// </summary>
			private void UpdateFloatBuffer()
			{
				this.ReBufferReceivedData();
				if (m_data_float.Length != m_data_buffer.Length)
				{
					this.m_data_float = new float[m_data_buffer.Length];
				}
				for (int i = 0; i < m_data_buffer.Length; ++i)
				{
					this.m_data_float[i] = m_data_buffer[i];
				}
			}

			public float[] GetDataAsFloat()
			{
				float[] rc;
				lock (this)
				{
					// The cache is refreshed only when the sample count changed, so edits to
					// existing samples show only after DataBufferModified. The returned array is
					// the cache itself.
					if (GetDataCount() != this.m_data_float.Length)
					{
						UpdateFloatBuffer();
					}
					rc = m_data_float;
				}
				return rc;
			}

			public void AddData(int[] data, long timestamp)
			{
				// Empty blocks are ignored and leave no timestamp.
				if (data.Length == 0)
				{
					return;
				}
				lock (this)
				{
					this.m_data.AddRange(data);
					// The value is the total count including this block, i.e. the position just
					// after its last sample. A repeated timestamp overwrites the earlier entry.
					m_timestamps[timestamp] = (long)(m_data_buffer.Length + m_data.Count);
					// Arrival time by the PC clock, so CreateMarker can measure a marker's
					// distance from this block in microseconds.
					this.m_last_timestamp_pc_time = DeviceSupport.GetCurrentMicroseconds();
					this.m_last_timestamp_data_count = this.m_data_buffer.Length + this.m_data.Count;
				}
			}

			public long GetTimeSinceLastTimestamp(long current_time)
			{
				long pc_time;
				lock (this)
				{
					// long.MaxValue signals that no block has arrived yet.
					if (this.m_last_timestamp_pc_time == long.MinValue)
					{
						return long.MaxValue;
					}
					pc_time = current_time - this.m_last_timestamp_pc_time;
				}
				return pc_time;
			}
			public long GetDataCountForLastTimestamp()
			{
				long rc;
				lock (this)
				{
					rc = this.m_last_timestamp_data_count;
				}
				return rc;
			}
		}
    }
}
