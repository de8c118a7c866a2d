using System;
using System.Threading;
using System.Windows.Forms;
using log4net;

using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.log;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.shell.physio.common.settings;

namespace TorreNia.LanveMex.shell.personal
{
	static class Program
	{
		static ILog log = LogManager.GetLogger(typeof(Program));

		/// <summary>
		/// The splash runs on its own STA thread, because LoggedInState waits on this thread until
		/// it has closed. A cancelled login at start ends the program without showing the main form.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			ConfigManager.SetUserSelectedCultureForCurrentThread();

			LogHelper.ConfigureLogFileForCurrentExecutable();
			LogHelper.LogSessionBegin(log);
			Application.ThreadException += delegate(object sender, ThreadExceptionEventArgs e)
			{
				log.Error(e.Exception);
				ErrorMessageBox.ReportFatalError(e.Exception, true, true);
			};

			MainForm.bDisplayBackgroundImage = true;

			Thread splash = new Thread(SplashForm.Run);
			splash.IsBackground = true;
			splash.SetApartmentState(ApartmentState.STA);
			splash.Start();
			// Text is drawn by one thread at a time (Mono's libgdiplus fails otherwise): the splash is
			// painted before the main form is built, and its later lines are painted while the logging
			// thread waits (SplashForm.ShowLogMessage).
			while (SplashForm.instance == null || !SplashForm.instance.Visible)
			{
				Thread.Sleep(10);
			}
			SplashForm.instance.Invoke(new MethodInvoker(SplashForm.instance.Update));

			try
			{
				// The settings are read before the main form is built, so it takes the chosen font size
				// when it loads.
				Settings.WorkInstance.shell_settings.Update();
				using (MainForm form = new MainForm())
				{
					try
					{
						form.Init(args);
					}
					catch (UserCancelledException)
					{
						log.Info("Login cancelled");
						return;
					}
					Application.Run(form);
				}
			}
			finally
			{
				// Disposing the configurator writes the settings file.
				ConfiguratorFactory.SharedConfigurator.Dispose();
				LogHelper.LogSessionEnd(log);
				LogHelper.ShutdownLogSystem();
			}
		}
	}
}
