/*
 * Filters sample arrays, either returning a result or replacing the caller's array in place.
 */
namespace TorreNia.LanveMex.monitor
{
    public interface IFilter
    {
	int[] FilterData(int[] data);
	float[] FilterData(float[] data);
	void FilterDataDestructive(ref int[] data);
	void FilterDataDestructive(ref float[] data);
    }
}
