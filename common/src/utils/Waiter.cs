using System;
using System.Threading;
using System.Windows.Forms;
using log4net;

namespace TorreNia.LanveMex.common.utils
{
	/// <summary>
	/// Waits on the GUI thread while keeping its windows alive: the thread's messages are pumped
	/// between short waits. A thread that runs no message loop (a worker) only waits.
	/// </summary>
	public static class Waiter
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(Waiter));
		private const int PumpIntervalMs = 50;

		public static void WaitAsyncCompletionAndDoEvents(IAsyncResult asyncResult)
		{
			WaitAndDoEvents(asyncResult.AsyncWaitHandle);
		}

		public static void WaitAndDoEvents(WaitHandle handle)
		{
			if (!RunsMessageLoop)
			{
				handle.WaitOne();
				return;
			}
			while (!handle.WaitOne(PumpIntervalMs, false))
			{
				DoEventsForCurrentThread(true);
			}
		}

		/// <summary>
		/// WinForms installs its synchronization context on a thread that creates windows; a worker
		/// thread has none, and pumping there would take the GUI thread's events.
		/// </summary>
		private static bool RunsMessageLoop
		{
			get { return SynchronizationContext.Current is WindowsFormsSynchronizationContext; }
		}

		/// <summary>
		/// Processes the messages waiting for the current thread, if it runs a message loop. With
		/// bEatExceptions an exception thrown by a message handler is logged instead of passed on.
		/// </summary>
		public static void DoEventsForCurrentThread(bool bEatExceptions)
		{
			if (!RunsMessageLoop)
			{
				return;
			}
			try
			{
				Application.DoEvents();
			}
			catch (Exception x)
			{
				if (!bEatExceptions)
				{
					throw;
				}
				log.Error(x);
			}
		}
	}
}
