using System.Windows.Forms;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.shell.physio.common.assignment;

namespace TorreNia.LanveMex.shell.personal.helpers
{
	/// <summary>
	/// Shows the live plotter of each device of the test in one container; the personal edition
	/// has a single patient, so there is nothing to choose between.
	/// </summary>
	public class PhysioMonitorHelper : TorreNia.LanveMex.shell.physio.common.workspace.PhysioMonitorHelper
	{
		Control m_Container;

		public PhysioMonitorHelper(Control container)
		{
			m_Container = container;
		}

		public override void SelectPhysioMonitorForCurrentTeam(AssignedMethodInfo ami, Patient patient)
		{
		}

		public override void ConstructPhysioMonitors(AssignedMethodInfo ami)
		{
			foreach (TestDeviceData data in ami.m_RunningTestData.m_TestDeviceDataHashtable)
			{
				Control plotter = data.physio_data_dispatcher.GetMonitor().GetPlotterControl();
				if (plotter != null)
				{
					plotter.Dock = DockStyle.Fill;
					m_Container.Controls.Add(plotter);
					data.physio_monitor_page = plotter;
				}
			}
		}

		/// <summary>
		/// The plotter belongs to the device's dispatcher, which disposes it; it is only removed here.
		/// </summary>
		public override void DestroyPhysioMonitors(AssignedMethodInfo ami)
		{
			foreach (TestDeviceData data in ami.m_RunningTestData.m_TestDeviceDataHashtable)
			{
				if (data.physio_monitor_page != null)
				{
					m_Container.Controls.Remove(data.physio_monitor_page);
					data.physio_monitor_page = null;
				}
			}
		}
	}
}
