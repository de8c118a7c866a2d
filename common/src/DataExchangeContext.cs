using System.Globalization;
using System.Windows.Forms;
using TorreNia.LanveMex.common.settings;
using TorreNia.LanveMex.methods.core.settings;
using strings = TorreNia.LanveMex.common.settings.strings;

namespace TorreNia.LanveMex
{
	/// <summary>
	/// Moves values between a settings page's controls and its settings (DDX) and checks them
	/// (DDV). m_bSaveAndValidate true: controls to settings, checked; false: settings to controls.
	/// A failed check throws InvalidUserInputException naming the control.
	/// </summary>
	public partial class DataExchangeContext
	{
		public bool m_bSaveAndValidate;

		public void Exchange(TextBox textBox, ref int value)
		{
			if (!m_bSaveAndValidate)
			{
				textBox.Text = value.ToString(CultureInfo.CurrentCulture);
				return;
			}
			int parsed;
			if (!int.TryParse(textBox.Text.Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out parsed))
			{
				Fail(textBox, strings.EnterNumberInteger);
			}
			value = parsed;
		}

		public void Validate(TextBox textBox, int value, int min, int max)
		{
			if (m_bSaveAndValidate && (value < min || value > max))
			{
				Fail(textBox, string.Format(strings.EnterNumberBetweenMinAndMaxIntFormat, min, max));
			}
		}

		public void Fail(Control control, string message)
		{
			throw new InvalidUserInputException(control, message);
		}
	}
}
