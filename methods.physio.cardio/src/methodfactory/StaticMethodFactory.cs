/*
 * Static entry points for the cardio method: CreateMethod returns a new Method_Home per call, and
 * MethodId asks Method_Utils.GetMethodID on every read.
 */
using TorreNia.LanveMex.methods.core.factory;

using TorreNia.LanveMex.methods.physio.cardio.test.home;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	public class StaticMethodFactory
	{
		public static TorreNia.LanveMex.methods.core.IMethod CreateMethod()
		{
			return new Method_Home();
		}

		public static string MethodId
		{
			get
			{
				return TorreNia.LanveMex.methods.physio.cardio.methodfactory.Method_Utils.GetMethodID();
			}
		}
	}
}
