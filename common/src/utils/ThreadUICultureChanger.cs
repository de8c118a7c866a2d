/*
 * Sets the current thread's UI culture, which controls which localized resources are loaded, for
 * the lifetime of a using block, and restores the previous UI culture on Dispose. Its formatting
 * culture is left unchanged.
 */
using System;
using System.Threading;
using System.Globalization;

namespace TorreNia.LanveMex.common.utils
{
    public class ThreadUICultureChanger : IDisposable
    {
        private CultureInfo m_OldThreadCulture = null;
        private CultureInfo m_NewThreadCulture = null;

        public ThreadUICultureChanger(string cultureName) :
            this(CultureInfo.CreateSpecificCulture(cultureName))
        {
        }

        public ThreadUICultureChanger(CultureInfo culture)
        {
            m_OldThreadCulture = Thread.CurrentThread.CurrentUICulture;
            m_NewThreadCulture = culture;
            Thread.CurrentThread.CurrentUICulture = m_NewThreadCulture;
        }

        #region IDisposable Members

        /// <summary>
        /// Must run on the thread that created the object. The old UI culture is restored only when
        /// that thread's UI culture still has the name set here.
        /// </summary>
        public void Dispose()
        {
            if (m_NewThreadCulture.Name == Thread.CurrentThread.CurrentUICulture.Name)
                Thread.CurrentThread.CurrentUICulture = m_OldThreadCulture;
        }

        #endregion
    }
}
