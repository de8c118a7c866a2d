/*
 * A cloneable test state that exposes a read-only Progress value.
 */
using System;
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.diagnostics;
using TorreNia.LanveMex.common.rpc.registry;

namespace TorreNia.LanveMex.methods.core.test 
{
	public interface ITestState : ICloneable
	{
		float Progress
		{
			get;
		}
	}
}
