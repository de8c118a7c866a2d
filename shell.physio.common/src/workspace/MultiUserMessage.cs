/*
 * Shows the same message on every patient workplace at once, using one thread per workplace that
 * obtains a PatientGuiHelper from that workplace's object factory. Show blocks until all threads
 * finish, polling a shared counter every 50 ms while pumping UI events.
 */
using System.Windows.Forms;
using System.Threading;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.patient.common.gui;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	public class MultiUserMessage
	{
		private class Counter
		{
			public int count = 0;
		}

		public static void Show(
			PatientWithWorkplace[] users,
			string message,
			int timeout
			)
		{
			
			Counter counter = new Counter();
			foreach (PatientWithWorkplace pww in users)
			{
				SingleUserMessageThread suit = new SingleUserMessageThread();
				suit.message = message;
				suit.timeout = timeout;
				suit.finished_counter = counter;
				suit.remote_object_factory = pww.patient_object_factory;
			
				Thread t = new Thread(new ThreadStart(suit.DoWork));
				
				// The counter is raised before Start, so a thread's decrement can never come
				// before its own increment.
				Interlocked.Increment( ref counter.count );
				t.Start();
			}
			

			// An empty users array leaves the counter at zero, so Show returns at once.
			while (counter.count > 0)
			{
				Thread.Sleep(50);
				Application.DoEvents();
			}
		}

		private class SingleUserMessageThread
		{
			public string message = string.Empty;
			public int timeout;
			public IPatientSideObjectFactory remote_object_factory;
			public Counter finished_counter;
			public void DoWork()
			{
				try
				{
					PatientGuiHelper helper = (PatientGuiHelper)remote_object_factory.CreateInstance(typeof(PatientGuiHelper));
					helper.ShowMessage(message, timeout);
				}
				catch (System.Exception)
				{
					// A workplace that cannot show the message must not end the application.
				}
				finally
				{
					// The decrement sits in finally so failing workplaces still count as finished;
					// otherwise Show would never leave its wait loop.
					Interlocked.Decrement(ref finished_counter.count);
				}
			}

			public SingleUserMessageThread()
			{
			}
		}
	}
}
