/*
 * Defines the exception a patient team raises when it refuses a change, carrying the object that
 * refused it and a reason code. PatientsTeam throws it with TestRunning while a test is running or
 * preparing, and with InspectionWasStarted once an inspection has begun. Callers read TargetObject
 * and LockReason to tell the two cases apart.
 */
#region Using directives

using System;
using TorreNia.LanveMex.methods.core;

#endregion

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
    #region public class CannotModifyObjectNowException : System.Exception

    /// <summary>
    /// Exception thrown by PatientsTeam when any attempt to modify its state is rejected.
    /// </summary>
    public class CannotModifyObjectNowException : System.Exception
    {
        #region public enum Reason
        /// <summary>
        /// Values are distinct bits, and None means no lock reason; PatientsTeam only ever passes
        /// TestRunning or InspectionWasStarted.
        /// </summary>
        public enum Reason
        {
            None                    = 0x0,
            TestRunning             = 0x1,
            InspectionWasStarted    = 0x2,
        }
        #endregion

        #region private data members
        object m_TargetObject;
        Reason m_LockReason;
        #endregion

        #region c-tors
        public CannotModifyObjectNowException(object TargetObject, Reason LockReason)
        {
            m_TargetObject = TargetObject;
            m_LockReason   = LockReason;
        }
        #endregion

        #region Public properties
        public object TargetObject
        {
            get
            {
                return m_TargetObject;
            }
        }

        public Reason LockReason
        {
            get
            {
                return m_LockReason;
            }
        }
        #endregion
    }
    #endregion
}
