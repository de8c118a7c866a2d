using System;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.settings
{
	/// <summary>
	/// A settings page rejected what the user entered; the message says what is expected.
	/// </summary>
	public class InvalidUserInputException : Exception
	{
		public Control m_FailingControl;
		public string m_ErrorMessage = string.Empty;

		public InvalidUserInputException(Control FailingControl, string ErrorMessage) : base(ErrorMessage)
		{
			this.m_FailingControl = FailingControl;
			this.m_ErrorMessage = ErrorMessage;
		}
	}
}
