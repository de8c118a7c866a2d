/*
 * Looks up a method's raw settings context through a new method set manager built on the main
 * workspace's method factory.
 */
using TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class DefaultMethodSettingsContextProvider : IMethodSettingsContextProvider
	{
		#region IMethodSettingsForMethodProvider

		public Context GetContext (string method_id)
		{
			// A Workspace must be constructed first, because MainInstance stays null until one
			// exists.
			return new MethodSetManager (Workspace.MainInstance.MethodFactory).GetRawContextForMethod(method_id);
		}

		#endregion
	}
}
