using System;

namespace TorreNia.LanveMex.common.settings
{
	/// <summary>
	/// Interface to present more flexible way to create settings without created classes derived from CSettings.
	/// <seealso cref="CSettings"/>
	/// </summary>
	public interface ISettings : ICloneable
	{
		void Default();
		void CopyFrom(ISettings src);
		/// <summary>
		/// The level chooses between the usual page and the expert page for the same settings.
		/// </summary>
		ISettingsUI CreateUI(UILevel uiLevel);
	}

	public enum UILevel
	{
		Default, // Ui for usual user or default level.
		Expert	 // Expert ui. It may differ from default Ui
	}

	/// <summary>
	/// Signature for callbacks that move settings values through a data exchange context.
	/// </summary>
	public delegate void DataExchangeDelegate(DataExchangeContext dx, ISettings data);
}
