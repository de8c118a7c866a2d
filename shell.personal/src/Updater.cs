using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using log4net;

using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.gui.status;
using TorreNia.LanveMex.shell.physio.common.settings;
using TorreNia.LanveMex.update.core;
using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

namespace TorreNia.LanveMex.shell.personal
{
	/// <summary>
	/// Asks update.core's UpdateManager (and through it the update.win plug-in) whether the update location
	/// holds a newer version of the program, and posts the answer on the status strip. Nothing is
	/// checked while the settings forbid updates. The location is the "UpdateLocation" value of this
	/// class's node in the settings file; by default the "updates" folder of the installation folder.
	/// </summary>
	class Updater : IDisposable
	{
		static ILog log = LogManager.GetLogger(typeof(Updater));

		const string ProductId = "5b0f4f3e-6c1a-4d7e-9a51-3f2d8c7e1a90";

		IAdvancedStatusIndicator m_StatusIndicator;
		UpdateManager m_UpdateManager;
		string m_UpdateLocation;

		public Updater(IAdvancedStatusIndicator status_indicator)
		{
			m_StatusIndicator = status_indicator;

			INode node = ConfiguratorFactory.SharedConfigurator.GetNodeForType(typeof(Updater));
			m_UpdateLocation = node.GetValue("UpdateLocation", Path.Combine(ConfigManager.GetInstallationFolder(), "updates"));
			node.SetValue("UpdateLocation", m_UpdateLocation);

			m_UpdateManager = new UpdateManager(ProductId, ProductVersion);
			// A folder given as a URI with a closing slash, so the plug-in's platform subfolder lands
			// inside it.
			m_UpdateManager.UpdateSources = new UpdateSourceInfo[] {
				new UpdateSourceInfo(new Uri(Path.GetFullPath(m_UpdateLocation).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar).AbsoluteUri,
					m_UpdateLocation, true, true) };
		}

		static Version ProductVersion
		{
			get { return Assembly.GetExecutingAssembly().GetName().Version; }
		}

		static bool IsItTime
		{
			get { return Settings.WorkInstance.update_settings.AllowUpdates; }
		}

		public void BeginCheckForUpdatesInBackgroundIfItsTime()
		{
			if (IsItTime)
			{
				ThreadPool.QueueUserWorkItem(delegate { CheckForUpdates(); });
			}
		}

		public void UpdateInteractiveIfItsTime()
		{
			if (IsItTime)
			{
				m_UpdateManager.UpdateInteractive();
			}
		}

		/// <summary>
		/// Runs on a pool thread; every failure becomes an error message on the status strip.
		/// </summary>
		void CheckForUpdates()
		{
			ConfigManager.SetUserSelectedCultureForCurrentThread();
			string product = ConfigManager.DefaultMessageBoxCaption;
			string version = ProductVersion.ToString(2);
			try
			{
				if (m_UpdateManager.IsUpdateAvailable())
				{
					m_StatusIndicator.AddMessage(new StatusStripMessage(
						string.Format(UpdaterResources.UpdateAvailableClickToInstall, product, version),
						string.Format(UpdaterResources.UpdateAvailableDetail, product, version, m_UpdateLocation),
						StatusState.Warning, new ProcessStatusBarMessageDelegate(InstallUpdate), null));
				}
				else
				{
					m_StatusIndicator.AddMessage(new StatusStripMessage(
						string.Format(UpdaterResources.UpdateNotAvailable, product),
						string.Format(UpdaterResources.UpdateNotAvailableDetail, product, m_UpdateLocation),
						StatusState.OK, null, null));
				}
			}
			catch (Exception ex)
			{
				log.Error(ex);
				m_StatusIndicator.AddMessage(new StatusStripMessage(
					UpdaterResources.UpdateErrorClickToViewDetails,
					string.Format("{0}{1}{1}{2}{1}{3}{1}{1}{4}", UpdaterResources.UpdateErrorDetail, Environment.NewLine,
						UpdaterResources.PossibleReasons, ex.Message, UpdaterResources.FixTheProblemAndRetryOKCancel),
					StatusState.Error, new ProcessStatusBarMessageDelegate(RetryAfterError), null));
			}
		}

		void InstallUpdate(StatusStripMessage message)
		{
			m_UpdateManager.UpdateInteractive();
		}

		void RetryAfterError(StatusStripMessage message)
		{
			if (DialogResult.OK == MessageBox.Show(message.DetailText, MessageBoxButtons.OKCancel,
				MessageBoxDefaultButton.Button1, MessageBoxIcon.Error))
			{
				BeginCheckForUpdatesInBackgroundIfItsTime();
			}
		}

		public void Dispose()
		{
			m_UpdateManager.Dispose();
		}
	}
}
