using System;
using System.Net;
using System.Windows.Forms;
using log4net;

using TorreNia.LanveMex.common.network;
using TorreNia.LanveMex.common.rpc;

namespace TorreNia.LanveMex.shell.patient.common.workspace
{
	/// <summary>
	/// The patient's workplace: the window that patient-side objects (messages, patient GUIs) show on. With
	/// bStartRpcServer it also serves PatientSideObjectFactory to a physiologist's computer over RPC, on the
	/// default workplace port, on every network interface or (bListenOnAllInterfaces false) on 127.0.0.1 only.
	/// </summary>
	public class Workspace : IDisposable
	{
		private static ILog log = LogManager.GetLogger(typeof(Workspace));

		private static Workspace m_MainInstance = null;

		private Form m_MainForm;
		private RpcServer m_RpcServer = null;

		public Workspace(Form mainForm, bool bStartRpcServer, bool bListenOnAllInterfaces)
		{
			m_MainForm = mainForm;
			m_MainInstance = this;

			if (bStartRpcServer)
			{
				// remote calls reach the same factory as the local ones
				ReferenceRepository.AddServant(ReferenceRepository.GetServantReference(typeof(PatientSideObjectFactory)),
					PatientSideObjectFactory.GetLocalInstance(), null);
				m_RpcServer = new RpcServer(bListenOnAllInterfaces ? IPAddress.Any : IPAddress.Loopback, new Computer().RpcPort);
				m_RpcServer.Start();
				log.Info("Patient workplace serves at " + m_RpcServer);
			}
		}

		/// <summary>
		/// The last constructed patient workspace.
		/// </summary>
		public static Workspace MainInstance
		{
			get { return m_MainInstance; }
		}

		public Form MainForm
		{
			get { return m_MainForm; }
		}

		public void Dispose()
		{
			if (m_RpcServer != null)
			{
				m_RpcServer.Stop();
				m_RpcServer = null;
			}
		}
	}
}
