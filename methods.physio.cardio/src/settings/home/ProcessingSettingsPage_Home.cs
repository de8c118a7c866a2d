using System;
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.methods.physio.cardio.settings.home
{
	/// <summary>
	/// Shows the personal norm (heart rate at rest) of the processing settings. The rate is changed
	/// outside the page, on the settings object the page hands out, so saving keeps it.
	/// </summary>
	public class ProcessingSettingsPage_Home : UserControl
	{
		public BasicSettingsUI m_BasicSettingsUI;

		private Label labelNormalHeartRate;

		public ProcessingSettingsPage_Home()
		{
			labelNormalHeartRate = new Label();
			labelNormalHeartRate.Dock = DockStyle.Fill;
			labelNormalHeartRate.Name = "labelNormalHeartRate";
			Controls.Add(labelNormalHeartRate);
			Name = "ProcessingSettingsPage_Home";
			Size = new System.Drawing.Size(420, 60);
			m_BasicSettingsUI = new BasicSettingsUI(this, MyDataExchange);
		}

		public void MyDataExchange(DataExchangeContext dx, ISettings _data)
		{
			m_BasicSettingsUI.CheckArgumentType(_data, typeof(ProcessingSettings));
			ProcessingSettings TheSettings = _data as ProcessingSettings;

			labelNormalHeartRate.Text = string.Format(strings.NormalHeartRateAtRestFormat,
				Math.Round(TheSettings.PersonalNorm.NormalHeartRate));
		}
	}
}
