using System;
using System.Drawing;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;

namespace TorreNia.LanveMex.methods.core.presentation.screen.built_in
{
	/// <summary>
	/// Building blocks of the methods' screen and report presentations.
	/// </summary>
	public static class PresentationUtils
	{
		public static IPresentationTreeNode AddNode( IPresentationTreeNode parent, string text )
		{
			return parent.AddNode( text );
		}

		/// <summary>
		/// Two rows of four cells (name and inspection time, gender and age); with the job information three more:
		/// organization, department and position, each value over the three last columns.
		/// </summary>
		public static void Fill_SingePatientInfoTable( ITable table, Patient patient, DateTime inspectionTime, bool bDisplayJobInformation )
		{
			table.ColCount = 4;
			table.RowCount = bDisplayJobInformation ? 5 : 2;
			SetRow( table, 0, "Name", patient.Name, "Inspection", inspectionTime.ToShortDateString() + " " + inspectionTime.ToShortTimeString() );
			SetRow( table, 1, "Gender", patient.GenderString, "Age", patient.GetAgeAtGivenMoment( inspectionTime ).ToString() );
			if ( bDisplayJobInformation )
			{
				SetRow( table, 2, "Organization", patient.OrganizationName, null, null );
				SetRow( table, 3, "Department", patient.DepartmentName, null, null );
				SetRow( table, 4, "Position", patient.PositionName, null, null );
			}
		}

		private static void SetRow( ITable table, int row, string title1, string value1, string title2, string value2 )
		{
			table.GetCell( row, 0 ).Text = title1;
			table.GetCell( row, 0 ).MakeHeaderStyle();
			if ( title2 == null )
			{
				ICell merged = table.GetMerge( row, 1, row, 3 );
				merged.Text = value1;
				merged.TextAlign = ContentAlignment.MiddleLeft;
				return;
			}
			table.GetCell( row, 1 ).Text = value1;
			table.GetCell( row, 2 ).Text = title2;
			table.GetCell( row, 2 ).MakeHeaderStyle();
			table.GetCell( row, 3 ).Text = value2;
		}

		/// <summary>
		/// The values in rows of columnCount cells, with decimals digits after the point and unit after each value.
		/// With bNumbers the first row numbers the columns and the first column gives the number of each row's
		/// first value (counting from 1).
		/// </summary>
		public static void MakeDataTable( string title, double[] values, int decimals, int columnCount, ITable table, bool bNumbers, string unit )
		{
			int offset = bNumbers ? 1 : 0;
			int rows = ( values.Length + columnCount - 1 ) / columnCount;
			table.Title = title;
			table.RowCount = rows + offset;
			table.ColCount = columnCount + offset;
			table.HeaderRows = offset;
			table.HeaderCols = offset;
			if ( bNumbers )
			{
				for ( int c = 0; c < columnCount; ++c )
					table.GetCell( 0, c + 1 ).SetText( c + 1 );
				for ( int r = 0; r < rows; ++r )
					table.GetCell( r + 1, 0 ).SetText( r * columnCount + 1 );
			}
			string format = "F" + decimals;
			for ( int i = 0; i < values.Length; ++i )
			{
				table.GetCell( i / columnCount + offset, i % columnCount + offset ).Text = values[i].ToString( format ) + ( string.IsNullOrEmpty( unit ) ? string.Empty : " " + unit );
			}
		}
	}
}
