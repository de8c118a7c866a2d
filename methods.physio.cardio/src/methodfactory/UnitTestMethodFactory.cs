/*
 * IMethodFactory that knows only the cardio method. Rescan, registration and unregistration do
 * nothing, and each lookup compares the id with MethodID.CardioMethodID, building a new method
 * through StaticMethodFactory for every match.
 */
using TorreNia.LanveMex.methods.core.factory;

using TorreNia.LanveMex.methods.physio.cardio.test.home;
using TorreNia.LanveMex.methods.physio.cardio.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	public class UnitTestMethodFactory : IMethodFactory
	{
		public void Rescan()
		{
		}

		public void RegisterMethod(string method_id, string registration_info)
		{
		}

		public void UnregisterMethod(string method_id, string registration_info)
		{
		}

		TorreNia.LanveMex.methods.core.IMethod GetCardioMethod()
		{
			return StaticMethodFactory.CreateMethod();
		}

		public TorreNia.LanveMex.methods.core.IMethod CreateMethod(string method_id)
		{
			if (TorreNia.LanveMex.methods.core.MethodID.CardioMethodID == method_id)
				return GetCardioMethod();
			return null;
		}

		public TorreNia.LanveMex.methods.core.IMethodInfo GetMethodInfo(string method_id)
		{
			// Any other id yields null, and a whole method object is created just to read its
			// info.
			if (TorreNia.LanveMex.methods.core.MethodID.CardioMethodID == method_id)
				return GetCardioMethod().GetMethodInfo();
			return null;
		}

		public TorreNia.LanveMex.methods.core.IMethodInfo[] GetAvailableMethods()
		{
			// Always returns a one-element array; each call builds a fresh method to obtain its
			// info.
			return new TorreNia.LanveMex.methods.core.IMethodInfo[] { GetCardioMethod().GetMethodInfo() };
		}
	}
}
