namespace TorreNia.LanveMex.math.statistics
{
	/// <summary>
	/// A histogram over channels of equal width starting at min. channels[i] is the share (0..1) of
	/// all values that fall into [min + i * channel_width, min + (i + 1) * channel_width); the
	/// extra last element holds the values equal to the upper bound.
	/// </summary>
	public class Distribution
	{
		public double min;
		public double channel_width;
		public int channel_count;
		public double[] channels;
		/// <summary>Centre of the channel with the largest share.</summary>
		public double mode;
		/// <summary>Share of the modal channel (0..1).</summary>
		public double mode_amplitude;
	}
}
