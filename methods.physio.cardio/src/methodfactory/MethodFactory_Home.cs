/*
 * Factory whose CreateMethod returns a new Method_Home on every call, so each caller gets its own
 * method object.
 */
using TorreNia.LanveMex.methods.core.factory;

using TorreNia.LanveMex.methods.physio.cardio.test.home;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	public class MethodFactory_Home : MethodFactory_Base
	{
		public override TorreNia.LanveMex.methods.core.IMethod CreateMethod()
		{
			return new Method_Home();
		}
	}
}
