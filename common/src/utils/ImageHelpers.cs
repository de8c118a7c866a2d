using System;
using System.Drawing;
using System.IO;

namespace TorreNia.LanveMex.common.utils
{
	/// <summary>
	/// Reading pictures stored as bytes, for example a photo kept in a database column.
	/// </summary>
	public static class ImageHelpers
	{
		/// <summary>
		/// The picture that starts headerOffset bytes into data (a stored object may carry a
		/// header before it), or null when there is none there.
		/// </summary>
		public static Bitmap ReadImage(byte[] data, int headerOffset)
		{
			if (data == null || headerOffset < 0 || headerOffset >= data.Length)
				return null;
			try
			{
				using (MemoryStream stream = new MemoryStream(data, headerOffset, data.Length - headerOffset))
				using (Image image = Image.FromStream(stream))
				{
					return new Bitmap(image);
				}
			}
			catch (ArgumentException)
			{
				return null;
			}
		}
	}
}
