/*
 * Adapts a table drawn inside a report control to the script-facing ITable interface. Every member
 * forwards to the ITable found on the control's DrawControl. Sizes pass through the base class's
 * convert on the way in and back_convert on the way out, while counts, fonts, text and cells pass
 * through unchanged. Rows and columns are handed out in small wrappers that apply the same
 * conversion through the parent element with Unit.InternalUnit.
 */
using System;
using System.Drawing;

using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using PerpetuumSoft.Reporting.DOM;
using TorreNia.LanveMex.methods.core.presentation.script.report.controls;
using PerpetuumSoft.Framework.Drawing;

namespace TorreNia.LanveMex.methods.core.presentation.script.report.elements
{
	/// <summary>
	/// Обертка для елемента формирования отчетной таблицы.
	/// </summary>
	/// <seealso cref="TorreNia.LanveMex.methods.core.presentation.script.interfaces.ITable"/>
	public class TableWrapper : DrawControlWrapper, ITable, IVisualElement
	{
		#region ReportElementRowWrapper class

		/// <summary>
		/// Обертка для строки таблицы.
		/// </summary>
		private class ReportElementRowWrapper : IRow
		{
			/// <summary>
			/// The inner row plus the parent element, whose convert and back_convert map the row
			/// height to and from the internal unit.
			/// </summary>
			IRow m_iRow;
			ReportElementWrapper m_ParentElement;

			public ReportElementRowWrapper(IRow iRow, ReportElementWrapper ParentElement)
			{
				this.m_iRow = iRow;
				this.m_ParentElement = ParentElement;
			}

			#region IRow Members

			public float Height
			{
				get
				{
					return m_ParentElement.back_convert(m_iRow.Height, Unit.InternalUnit);

				}
				set
				{
					m_iRow.Height = m_ParentElement.convert(value, Unit.InternalUnit);
				}
			}

			/// <summary>
			/// sets header-like style for this row
			/// </summary>
			public void MakeHeaderStyle()
			{
				m_iRow.MakeHeaderStyle();
			}
			#endregion
		}
		#endregion

		#region ReportElementColWrapper class

		/// <summary>
		/// Обертка для колонки таблицы.
		/// </summary>
		private class ReportElementColWrapper : ICol
		{
			/// <summary>
			/// Same pattern as the row wrapper, applied to column width.
			/// </summary>
			ICol m_iCol;
			ReportElementWrapper m_ParentElement;

			public ReportElementColWrapper(ICol iCol, ReportElementWrapper ParentElement)
			{
				this.m_iCol = iCol;
				this.m_ParentElement = ParentElement;
			}

			#region ICol Members

			public float Width
			{
				get
				{
					return m_ParentElement.back_convert(m_iCol.Width, Unit.InternalUnit);
				}
				set
				{
					m_iCol.Width = m_ParentElement.convert(value, Unit.InternalUnit);
				}
			}

			/// <summary>
			/// sets header-like style for this col
			/// </summary>
			public void MakeHeaderStyle()
			{
				m_iCol.MakeHeaderStyle();
			}
			#endregion
		}

		#endregion

		protected ITable	 m_Table;

		public TableWrapper(ReportControlComponentWrapper control)
			: base (control)
		{
			// The cast yields null when the drawn control is not an ITable. Only DefaultRowHeight
			// and DefaultColWidth check for that, throwing NotImplementedException; the other
			// members use it directly.
			m_Table = control.DrawControl as ITable;
		}

		public TableWrapper(ReportControlComponentWrapper control, 
							float x, float y,
							float width, float height,
							Document doc)
			: base (control, x, y, width, height, doc)
		{
			m_Table = control.DrawControl as ITable;
		}
		
		#region ITable Members

		public int HeaderRows 
		{
			get
			{
				return m_Table.HeaderRows;
			}
			set
			{
				m_Table.HeaderRows = value;
			}
		}

		public int HeaderCols 
		{
			get
			{
				return m_Table.HeaderCols;
			}
			set
			{
				m_Table.HeaderCols = value;
			}
		}

		public Font HeaderFont 
		{
			get
			{
				return m_Table.HeaderFont;
			}
			set
			{
				m_Table.HeaderFont = value;
			}
		}

		public Font CellFont 
		{
			get
			{
				return m_Table.CellFont;
			}
			set
			{
				m_Table.CellFont = value;
			}
		}

		public float DefaultRowHeight
		{
			get
			{
				if (m_Table != null)
				{
					return back_convert(m_Table.DefaultRowHeight);
				}
				else
				{
					throw new System.NotImplementedException("Свойство 'DefaultRowHeight' не реализовано.");
				}
			}
			set
			{
				if (m_Table != null)
				{
					m_Table.DefaultRowHeight = convert(value);
				}
				else
				{
					throw new System.NotImplementedException("Свойство 'DefaultRowHeight' не реализовано.");
				}
			}
		}

		public float DefaultColWidth 
		{
			get
			{
				if (m_Table != null)
				{
					return back_convert(m_Table.DefaultColWidth);
				}
				else
				{
					throw new System.NotImplementedException("Свойство 'DefaultColWidth' не реализовано.");
				}
			}
			set
			{
				if (m_Table != null)
				{
					m_Table.DefaultColWidth = convert(value);
				}
				else
				{
					throw new System.NotImplementedException("Свойство 'DefaultColWidth' не реализовано.");
				}
			}
		}


		/// <summary>
		/// Fitting runs on the inner table, and the size it returns is converted with back_convert.
		/// </summary>
		public float AutoFitRowsHeight()
		{
			return back_convert(m_Table.AutoFitRowsHeight());
		}

		public float AutoFitColsWidth()
		{
			return back_convert(m_Table.AutoFitColsWidth());
		}

		/// <summary>
		/// Always throws NotImplementedException, whatever bResizeTable is.
		/// </summary>
		public float AutoFitRowsData(bool bResizeTable)
		{
			throw new System.NotImplementedException("Отчет не поддерживает метод 'AutoFitRowsData.");
		}

		public int RowCount 
		{
			get { return m_Table.RowCount; }
			set { m_Table.RowCount = value; }
		}

		public int ColCount 
		{
			get { return m_Table.ColCount; }
			set { m_Table.ColCount = value; }
		}

		/// <summary>
		/// Each call creates a new wrapper around the inner row, so two calls for the same index
		/// give different objects over the same row.
		/// </summary>
		public IRow GetRow(int row) 
		{
			return new ReportElementRowWrapper(m_Table.GetRow(row), this);
		}

		public ICol GetCol(int col) 
		{
			return new ReportElementColWrapper(m_Table.GetCol(col), this);
		}


		/// <summary>
		/// Cells, ranges and merges are the inner table's own objects, returned without wrapping or
		/// unit conversion.
		/// </summary>
		public ICell GetCell(int row, int col)  
		{
			return m_Table.GetCell(row, col);
		}

		public ICell GetRange(int row1, int col1, int row2, int col2) 
		{
			return m_Table.GetRange(row1, col1, row2, col2);
		}

		public ICell GetMerge(int row1, int col1, int row2, int col2) 
		{
			return m_Table.GetMerge(row1, col1, row2, col2);
		}

		public string this[int row, int col] 
		{
			get { return m_Table[row, col]; }
			set { m_Table[row, col] = value; }
		}

		public TableWidthResizeStyle WidthResizeStyle 
		{
			get { return m_Table.WidthResizeStyle; }
			set { m_Table.WidthResizeStyle = value; }
		}
		#endregion
	}

}
