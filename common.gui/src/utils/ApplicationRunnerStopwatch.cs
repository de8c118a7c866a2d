using System;
using System.Windows.Forms;

namespace TorreNia.LanveMex.common.gui.utils
{
	/// <summary>
	/// Opens a window until timeout, avoing a end user to close the application.
	/// When timeout is reached, this application is closed.
	/// This class is useful to inform a message and then, to close message when timeout is expired.
	/// </summary>
	public class ApplicationRunnerStopwatch
	{
		/// <summary>
		/// Internal form.
		/// </summary>
		Form m_Form;

		/// <summary>
		/// Stopwatch uses a timer to increment counter.
		/// </summary>
		Timer t;

		/// <summary>
		/// Open a window until timeout is reached (stopwatch timeout).
		/// Mostly useful to inform an user that the message will not be read, and then
		/// close the message.
		/// </summary>
		/// <param name="form">Window to be displayed</param>
		/// <param name="timeout">Timeout in miliseconds</param>
		public static void Run(Form form, int timeout)
		{
			(new ApplicationRunnerStopwatch(form)).Run(timeout);
		}

		public ApplicationRunnerStopwatch(Form form)
		{
			m_Form = form;
		}

		public void Run(int timeout)
		{
			// A zero or negative timeout creates no timer, so the form stays open until closed
			// some other way.
			if(timeout>0)
			{
				t = new Timer();
				t.Enabled = false;
				t.Interval = timeout> 0 ? timeout : 3000;
				t.Tick += new EventHandler(t_Tick);
			}

			m_Form.Load += new EventHandler(m_Form_Load);
			m_Form.ShowInTaskbar = true;

			// Blocks until the form closes; it throws InvalidOperationException if a message loop
			// already runs on this thread.
			Application.Run(m_Form);
		}

		/// <summary>
		/// The timer starts on Load, so the countdown begins only once the form is being shown.
		/// </summary>
		void m_Form_Load(object sender, EventArgs e)
		{
			if(t!=null)
				t.Enabled = true;

			m_Form.Activate();
			m_Form.BringToFront();
		}

		private void t_Tick(object sender, EventArgs e)
		{
			if(sender!=null && sender==t)
			{
				// Stopped before closing, so the tick never fires a second time.
				t.Enabled = false;
				if(m_Form!=null)
				{
					m_Form.Close();
				}
			}
		}
	}
}
