/*
 * Delegate types for database form events: bool handlers for end-dialog buttons and for the moment
 * before a record id is edited or deleted, with a comment passed by ref, and void notices before
 * and after data changes that carry the modified items.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.database.gui.DbGridFilters;
using TorreNia.LanveMex.security;

namespace TorreNia.LanveMex.database.gui
{
	#region Event definitions

	public delegate bool OnEndDialogButtonClickedDelegate( object sender );

	public delegate bool BeforeEditRecord(object sender, int recordid, ref string comment);
	public delegate bool BeforeDeleteRecord(object sender, int recordid, ref string comment);

	public delegate void BeforeDataChanged(object sender, System.Collections.ICollection modifedList);
	public delegate void AfterDataChanged(object sender, System.Collections.ICollection modifedList);
	#endregion
}
