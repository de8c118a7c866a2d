/*
 * Abstract base whose Default throws NotSupportedException unless a subclass overrides it; every
 * subclass must build its own settings UI.
 */
using System;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// Summary description for ProcessingSettingsSupport_Base.
	/// </summary>
	public abstract class ProcessingSettingsSupport_Base : ISettingsSupport
	{
		#region Interface implementation

		public virtual void Default(ISettings s)
		{
			throw new NotSupportedException();
		}

		public abstract ISettingsUI CreateUI(UILevel level);
		#endregion
	}
}
