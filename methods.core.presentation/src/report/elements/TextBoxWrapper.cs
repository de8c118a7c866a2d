/*
 * Exposes a hosted text drawing control as ITextBox within a report. The base DrawControlWrapper
 * handles placement. Each ITextBox property reads or writes straight through to the control held
 * in m_TextBox.
 */
using C1.Win.C1Chart;
using System.Windows.Forms;
using System.Drawing;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using TorreNia.LanveMex.methods.core.presentation.script.controls;


namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	public class TextBoxWrapper : DrawControlWrapper, ITextBox
	{
		protected ITextBox m_TextBox;

		public TextBoxWrapper(ReportControlComponentWrapper control)
			:
			base(control)
		{
			// DrawControl must already be set and implement ITextBox; otherwise m_TextBox stays
			// null and any property access throws NullReferenceException.
			m_TextBox = control.DrawControl as ITextBox;
		}

		public TextBoxWrapper(ReportControlComponentWrapper control, float x, float y, float width, float height, Document doc)
			: 
			base(control, x, y, width, height, doc)
		{
			m_TextBox = control.DrawControl as ITextBox;
		}

		#region ITextBox Members

		public string Text
		{
			get
			{
				return m_TextBox.Text;
			}
			set
			{
				m_TextBox.Text = value;
			}
		}

		public bool ReduceFontSizeIfTextDoesNotFit
		{
			get
			{
				return m_TextBox.ReduceFontSizeIfTextDoesNotFit;
			}
			set
			{
				m_TextBox.ReduceFontSizeIfTextDoesNotFit = value;
			}
		}

		public ContentAlignment TextAlign
		{
			get
			{
				return m_TextBox.TextAlign;
			}
			set
			{
				m_TextBox.TextAlign = value;
			}
		}

		public Font TextFont
		{
			get
			{
				return m_TextBox.TextFont;
			}
			set
			{
				m_TextBox.TextFont = value;
			}
		}

		#endregion
	}
}
