/*
 * The contract shared by Calc and its callers: addition, a method that throws, and a read-only
 * Name.
 */
namespace TorreNia.LanveMex.common.rpc.usage
{
	public interface ICalc
	{
		int sum(int a, int b);
		int exception();
		string Name{get;}
	}
}
