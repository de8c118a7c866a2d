/*
 * Subclasses the rb_20 DeviceEnumerator, overriding its two hooks to return a fixed product id and
 * physio interface number.
 */
using TorreNia.LanveMex.device.hardware.rb_20;
using log4net;

namespace TorreNia.LanveMex.device.hardware.rb_20.rb_20x
{
    public class DeviceEnumerator : TorreNia.LanveMex.device.hardware.rb_20.DeviceEnumerator
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(rb_20x.DeviceEnumerator));
        /// <summary>
        /// Public and static, so code can read the id without an instance; GetProductId returns
        /// this field.
        /// </summary>
        public static readonly int PRODUCT_ID = 0x0010;

        protected override int GetProductId()
        {
            return PRODUCT_ID;
        }
        protected override int GetPhysioInterfaceNumber()
        {
            return 0;
        }
    }
}
