/*
 * Sets the current thread's formatting culture for the lifetime of a using block and restores the
 * previous culture on Dispose. An empty name creates the invariant culture, which the
 * configuration code relies on for text that does not depend on the user's locale.
 */
using System;
using System.Threading;
using System.Globalization;

namespace TorreNia.LanveMex.common.utils
{
	public class ThreadCultureChanger : IDisposable
	{
		private CultureInfo m_OldThreadCulture = null;
		private CultureInfo m_NewThreadCulture = null;

		public ThreadCultureChanger(string cultureName) :
			this(CultureInfo.CreateSpecificCulture(cultureName))
		{
		}

		public ThreadCultureChanger(CultureInfo culture)
		{
			m_OldThreadCulture = Thread.CurrentThread.CurrentCulture;
			m_NewThreadCulture = culture;
			Thread.CurrentThread.CurrentCulture = m_NewThreadCulture;
		}

		#region IDisposable Members

		public void Dispose()
		{
			// The old culture is restored only if the thread still has the culture set here, so a
			// culture changed inside the block is left in place.
			if (m_NewThreadCulture.Name == Thread.CurrentThread.CurrentCulture.Name)
				Thread.CurrentThread.CurrentCulture = m_OldThreadCulture;
		}

		#endregion
	}
}
