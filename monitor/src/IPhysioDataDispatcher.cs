/*
 * Contract pairing a monitor with a device, adding synchronisation marks, giving the physio data
 * to save and handling start, stop and close.
 */
using TorreNia.LanveMex.device.logical;
namespace TorreNia.LanveMex.monitor
{
    public interface IPhysioDataDispatcher
    {
	IMonitor GetMonitor();
	IDevice GetDevice();
	long AddSynchroMark();
	PhysioData GetPhysioDataToSave();
	void Start();
	void Stop();
	void Close();
    }
}
