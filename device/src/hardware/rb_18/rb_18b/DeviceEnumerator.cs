/*
 * Subclasses the rb_18 DeviceEnumerator and overrides GetProductId to return this class's static
 * product id, 0x000b.
 */
namespace TorreNia.LanveMex.device.hardware.rb_18.rb_18b
{
	public class DeviceEnumerator : rb_18.DeviceEnumerator
	{
		#region Constants
		public static readonly int PRODUCT_ID = 0x000b;
		#endregion
		
		#region Singleton
		private static log4net.ILog log = log4net.LogManager.GetLogger(typeof(DeviceEnumerator));
		#endregion
        #region Constructors
        #endregion

        #region Public

        #endregion
        #region Private

        #endregion

        #region Protected
        /// <summary>
        /// Reads the static PRODUCT_ID field, so changing that field changes what this override
        /// returns.
        /// </summary>
        protected override int GetProductId()
        {
            return DeviceEnumerator.PRODUCT_ID;
        }
		#endregion
	}
}
