/*
 * Access modes for forms; Read is another name for ReadOnly, value 2.
 */
namespace TorreNia.LanveMex.database.gui
{
	public enum GuiAccessMode
	{
		Edit = 1, ReadOnly = 2, AppendOnly = 3, Read = ReadOnly
	}
}
