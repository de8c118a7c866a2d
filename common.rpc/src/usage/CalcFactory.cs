/*
 * A client entry point and remote factory for Calc objects in the RPC example.
 */
using System;

namespace TorreNia.LanveMex.common.rpc.usage
{
	/// <summary>
	/// Используется для получения Proxy на Calc
	/// </summary>
	public class CalcFactory : MarshalByRefObject, IServant
	{
        /// <summary>
        /// Connects to the given host on port 10000, or reuses an existing connection, and
        /// addresses the servant by its type name, which matches the key FindServants registers for
        /// IServant types.
        /// </summary>
        public static CalcFactory getInstance(string address)
        {
            return (CalcFactory) RpcClientSupport.CreateProxy(address,
                10000,
                ReferenceRepository.GetServantReference(typeof (CalcFactory)),
                typeof (CalcFactory));
        }

		public CalcFactory()
		{
		}

        /// <summary>
        /// Returns a new Calc on every call.
        /// </summary>
        public ICalc createCalc()
        {
            return new Calc();
		}
	}
}
