/*
 * Pairs one stimulus with its reaction as a settable unit of a test.
 */
using TorreNia.LanveMex.common.rpc;
using TorreNia.LanveMex.common.diagnostics;
using TorreNia.LanveMex.common.rpc.registry;

namespace TorreNia.LanveMex.methods.core.test 
{
	public interface IAtom
	{
		IStimulus stimulus
		{
			get;
			set;
		}
	
		IReaction reaction 
		{
			get;
			set;
		}
	}
}
