/*
 * Exception that records how the database version differs from the software's version and exposes
 * it read-only through VersionRelation; one constructor also passes a message to the base
 * Exception.
 */
using System;

namespace TorreNia.LanveMex.database
{
    public class IncorrectDBVersionException : Exception
    {
        public IncorrectDBVersionException(VersionsRelation versionRelation)
        {
            m_VersionRelation = versionRelation;
        }
        public IncorrectDBVersionException(VersionsRelation versionRelation, string message)
            : base(message)
        {
            m_VersionRelation = versionRelation;
        }

        /// <summary>
        /// The values are 1 and 2 explicitly, so no member has the value 0.
        /// </summary>
        public enum VersionsRelation
        {
            VERSION_IN_DB_OLDER_THAN_SOFTWARE = 1,
            DataNewerThanEngine = 2
        }

        public VersionsRelation VersionRelation
        {
            get { return m_VersionRelation; }
        }
        private VersionsRelation m_VersionRelation;
    }
}
