/*
 * Exposes a work-level element placed in a report through IWorkLevel by forwarding each property,
 * unchanged, to the IWorkLevel found on the control's DrawControl.
 */
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;

using System.Drawing;
using System.Drawing.Drawing2D;
using TorreNia.LanveMex.methods.core.presentation.script.controls;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Обертка для элемента отображения уровня работы в отчете.
	/// </summary>
	public class WorkLevelWrapper :	DrawControlWrapper,
									IWorkLevel,
									IVisualElement
	{
		private IWorkLevel m_WorkLevel;
		
		public WorkLevelWrapper( ReportControlComponentWrapper control,
								 float x, float y,
								 float width, float height,
								 Document doc)
								 : base( control, x, y, width, height, doc)							
		{
			// Null when the drawn control does not implement IWorkLevel; no member checks for
			// that, so each one would then throw NullReferenceException.
			m_WorkLevel = control.DrawControl as IWorkLevel;
		}

		#region IWorkLevel Members

		public string ConclusionText
		{
			get
			{
				return m_WorkLevel.ConclusionText;
			}
			set
			{
				m_WorkLevel.ConclusionText = value;
			}
		}

		/// <summary>
		/// Write-only, as in the interface; the blend goes straight to the drawn control.
		/// </summary>
		public ColorBlend SetColorBlend
		{
			set
			{
				m_WorkLevel.SetColorBlend = value;
			}
		}

		public float State
		{
			get
			{
				return m_WorkLevel.State;
			}
			set
			{
				m_WorkLevel.State = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return m_WorkLevel.BackColor;
			}
			set
			{
				m_WorkLevel.BackColor = value;
			}
		}

		#endregion
	}
}
