/*
 * Internal class with only an empty constructor and no state.
 */
using TorreNia.LanveMex.methods.core;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	internal class ModuleMethodBrowser
	{
		public ModuleMethodBrowser()
		{
		}
	}
}
