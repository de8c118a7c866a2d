/*
 * Opens method set editing over an owner form, either for all sets or for one method's settings.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.shell.physio.common.methods
{
	/// <summary>
	/// Summary description for IMethodSetEditor.
	/// </summary>
	public interface IMethodSetEditor
	{
		void EditMethodSets(Form Owner);
		void EditSettings(Form owner, MethodSet ms, MethodInfo mi);
	}
}
