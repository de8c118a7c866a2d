/*
 * IDbForm exposes its WinForms Form, a changed-data check, and events for record edit and delete,
 * for the moments before and after data changes, and for OK and Cancel clicks.
 * IUserFriendlyNamesProvider returns a string name for a DataColumn and for a table name.
 */
using System.Data;
using System.Windows.Forms;

using TorreNia.LanveMex.database.gui.DbGridFilters;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui
{
	public interface IDbForm
	{
		event BeforeDeleteRecord OnDeleteRecord;
		event BeforeEditRecord OnEditRecord;
		event BeforeDataChanged OnBeforeDataChanged;
		event AfterDataChanged OnAfterDataChanged;

		event OnEndDialogButtonClickedDelegate OkClicked;
		event OnEndDialogButtonClickedDelegate CancelClicked;

		bool IsDataChanged();
		Form Form { get; }
	}

	public interface IUserFriendlyNamesProvider
	{
		string GetColumnName( DataColumn column );
		string GetTableName( string tableName );
	}
}
