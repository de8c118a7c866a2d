namespace TorreNia.LanveMex.methods.physio.cardio.settings
{
	/// <summary>
	/// Same fields and defaults as TestSettings; only the type differs.
	/// </summary>
	public class TestSettings_Home : TestSettings
	{
		/// <summary>
		/// Adds nothing to the base constructor, so defaults come from TestSettings.
		/// </summary>
		public TestSettings_Home(): base()
		{
		}
	}
}
