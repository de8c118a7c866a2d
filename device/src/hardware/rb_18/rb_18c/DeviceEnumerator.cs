/*
 * Specializes the base device enumerator by overriding GetProductId to return the fixed product id
 * held in PRODUCT_ID.
 */
using log4net;
using log4net.Layout;
using log4net.Appender;
using log4net.Config;

namespace TorreNia.LanveMex.device.hardware.rb_18.rb_18c
{
	public class DeviceEnumerator: rb_18.DeviceEnumerator
	{	
		private static ILog log = LogManager.GetLogger(typeof(DeviceEnumerator));

		/// <summary>
		/// Static readonly, so every instance reports the same id of 8.
		/// </summary>
		public static readonly int PRODUCT_ID = 8;

		protected override int GetProductId()
		{
			return PRODUCT_ID;
		}

		public DeviceEnumerator()
			:base()
		{

		}
	}
}
