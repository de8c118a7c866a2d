/*
 * Exposes a state matrix as a report element by forwarding every IStateMatrix member to the
 * wrapped report control's draw control.
 */
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using System.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements	{
	public class StateMatrixWrapper : DrawControlWrapper, IStateMatrix, IVisualElement
	{
		IStateMatrix m_Matrix;

		public StateMatrixWrapper(ReportControlComponentWrapper control,
				float x, float y, float width, float height, Document doc)
			: base(control, x, y, width, height, doc)
		{
			// The draw control must implement IStateMatrix; otherwise the cast gives null and
			// every member of this wrapper will throw when it is used.
			m_Matrix = control.DrawControl as IStateMatrix;
		}

		public void SetMatrixParams(int rows, int cols, Color[,] colors)
		{
			m_Matrix.SetMatrixParams(rows, cols, colors);
		}

		public void SetClass(int row, int col)
		{
			m_Matrix.SetClass(row, col);
		}

		public Font SubTitleFont
		{
			get
			{
				return m_Matrix.SubTitleFont;
			}
			set
			{
				m_Matrix.SubTitleFont = value;
			}
		}
		public string colsSubTitle
		{
			get
			{
				return m_Matrix.colsSubTitle;
			}
			set
			{
				m_Matrix.colsSubTitle = value;
			}
		}
		public string rowsSubTitle
		{
			get
			{
				return m_Matrix.rowsSubTitle;
			}
			set
			{
				m_Matrix.rowsSubTitle = value;
			}
		}

		/// <summary>
		/// These write-only properties have no getter, so the values cannot be read back through
		/// the wrapper.
		/// </summary>
		public double[] RowClassBoundary { set { m_Matrix.RowClassBoundary = value; } }
		public double[] ColClassBoundary { set { m_Matrix.ColClassBoundary = value; } }
		public string[] ColClassNames { set { m_Matrix.ColClassNames = value; } }
		public string[] RowClassNames { set { m_Matrix.RowClassNames = value; } }
		public void SetState(int x, int y)
		{
			m_Matrix.SetState(x, y);
		}

		public StateMatrixIndicatorImage IndicatorImage
		{
			get
			{
				return m_Matrix.IndicatorImage;
			}
			set
			{
				m_Matrix.IndicatorImage = value;
			}
		}

		/// <summary>
		/// Arguments are passed on unchanged, so the order here (cols, rows) is what the wrapped
		/// matrix receives.
		/// </summary>
		public void SetMatrixParams(int cols, int rows)
		{
			m_Matrix.SetMatrixParams(cols, rows);
		}

		public StateMatrixStyle Style
		{
			get
			{
				return m_Matrix.Style;
			}
			set
			{
				m_Matrix.Style = value;
			}
		}

		public Color[] BlendColors { set { m_Matrix.BlendColors = value; } }
		public float[] BlendRate { set { m_Matrix.BlendRate = value; } }
		public bool DrawClassNames { set { m_Matrix.DrawClassNames = value; } }
		public bool DrawClassValue { set { m_Matrix.DrawClassValue = value; } }

		#region IStateMatrix members

		public Color StateColor
		{
			get
			{
				return m_Matrix.StateColor;
			}
			set
			{
				m_Matrix.StateColor = value;
			}
		}

		public SizeF StateSize
		{
			get
			{
				return m_Matrix.StateSize;
			}
			set
			{
				m_Matrix.StateSize = value;
			}
		}

		public Color BackColor
		{
			get
			{
				return m_Matrix.BackColor;
			}
			set
			{
				m_Matrix.BackColor = value;
			}
		}
		#endregion
	}
}
