/*
 * Specializes the rb_20 device enumerator for this model by overriding its product ID and physio
 * interface number with fixed values.
 */
using TorreNia.LanveMex.device.hardware.rb_20;

namespace TorreNia.LanveMex.device.hardware.rb_20.rb_20b
{
    public class DeviceEnumerator : rb_20.DeviceEnumerator
    {
		/// <summary>
		/// Static and public, so it can be read without an instance; GetProductId returns this
		/// value.
		/// </summary>
		public static readonly int PRODUCT_ID = 0x000E;

		private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(DeviceEnumerator));

		protected override int GetProductId()
		{
			return DeviceEnumerator.PRODUCT_ID;
		}

		protected override int GetPhysioInterfaceNumber()
		{
			//Device has 2 interfaces... so current usb_enum_info does not work!
			return 0x0001;
		}
    }
}
