/*
 * Holds the time of the last inspection for the whole process. The static constructor starts it at
 * DateTime.MinValue and calls Load, and Dispose calls Store. Both Load and Store are empty, so the
 * value is kept only in memory.
 */
using System;

namespace TorreNia.LanveMex.shell.personal.reminder
{
    internal static class LastInspectionDateTimeStorage
    {
        #region Construction

        static LastInspectionDateTimeStorage()
        {
            m_LastInspectionDateTime = DateTime.MinValue;
            Load();
        }

        public static void Dispose()
        {
            Store();
        }

        private static void Load()
        {
        }

        private static void Store()
        {
        }

        #endregion

        #region Class Properties

        public static DateTime LastInspectionDateTime
        {
            get { return m_LastInspectionDateTime; }
            set { m_LastInspectionDateTime = value; }
        }

        #endregion

        #region Data

        private static DateTime m_LastInspectionDateTime;

        #endregion
    }
}
