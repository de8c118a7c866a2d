using log4net;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.rb_20.rb_20c;

namespace TorreNia.LanveMex.device.hardware.rb_20.rb_20c {
	/// <summary>
	/// Device enumerator for the RB20C device.
	/// </summary>
	public class DeviceEnumerator : rb_20.DeviceEnumerator {

		/// <summary>
		/// Supplies this model's product number to the shared discovery logic in the base
		/// enumerator, so devices reporting 15 are treated as RB20C.
		/// </summary>
		protected override int GetProductId() {
			return PRODUCT_ID;
		}

		/// <summary>
		/// Sensor data for this model is read from interface 1.
		/// </summary>
		protected override int GetPhysioInterfaceNumber() {
			return 1;
		}

		static readonly ILog log = LogManager.GetLogger(typeof (DeviceEnumerator));

		// Device specific configuration information
		
		public static readonly int PRODUCT_ID = 15; 
		
	}
}
