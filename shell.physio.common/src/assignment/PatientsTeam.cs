/// <summary>
/// Summary description for PatientsTeam.
/// </summary>

using System;
using System.Collections;
using System.Runtime.CompilerServices ;

using log4net;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.network;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.shell.physio.common.methods;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
    /// <summary>
    /// Contains list of Patients, executed methods and methods set.
    /// </summary>
    public abstract class PatientsTeam : ICloneable, ICollection
    {
        /// <summary>
        /// Starts as the resource-supplied default team name; the Name setter replaces it under the
        /// instance lock.
        /// </summary>
        protected string          m_Name        = DefaultName;
        /// <summary>
        /// Maps each member Patient, stored as a clone of what the caller passed, to its assigned
        /// Computer, or to null when none was given; only the keys are exposed by enumeration,
        /// indexing and CopyTo.
        /// </summary>
        protected Hashtable       m_PatientsList = new Hashtable();
        /// <summary>
        /// Null until AssignMethodSet or the copy constructor provides a set; AddTest returns false
        /// while it is null.
        /// </summary>
        protected AssignedMethodSet m_MethodSet;
        protected bool            m_bTeam;

        /// <summary>
        /// NonSerialized keeps the logger out of a serialized team.
        /// </summary>
        [NonSerialized]
        private ILog m_log = LogManager.GetLogger(typeof(PatientsTeam));

        /// <summary>
        /// The current inspection's record id in DB.
        /// </summary>
        private int   m_nDbInspectionId;
        /// <summary>
        /// Set once an inspection begins; while true, IsEditable is false and AssertNeverStarted
        /// throws, which blocks most edits until ResetInspectionState or ResetTestState clears it.
        /// </summary>
        private bool  m_bInspectionEverStarted;

        #region ICloneable interface
        public abstract object Clone();
        #endregion

        #region c-tors
        public PatientsTeam()
        {
        }

        /// <summary>
        /// Carries over only the name, a new table holding the same patient keys and computer
        /// values, and a new AssignedMethodSet built from the source's; the inspection id and
        /// started flag keep their defaults.
        /// </summary>
        protected PatientsTeam(PatientsTeam team)
        {
            m_Name = team.Name;
            m_PatientsList = new Hashtable(team.m_PatientsList);
            m_MethodSet = new AssignedMethodSet(team.m_MethodSet);
        }
        #endregion

        #region IEnumerable interface
        /// <summary>
        /// Returns the IEnumerator interface for the
        /// Patients.
        /// </summary>
        /// <returns>the IEnumerator</returns>
        public IEnumerator GetEnumerator()
        {
            // Enumerates the table keys, so a foreach over a team yields Patient objects and never
            // the computers; no lock is taken here.
            return m_PatientsList.Keys.GetEnumerator();
        }
        #endregion

        #region indexing property
        public int Count
        {
            get
            {
                return m_PatientsList.Count;
            }
        }

        public Patient this
        [
            int index
        ]
        {
            get
            {
                // Valid indexes run from 0 to Count-1; anything else throws before the enumerator
                // is touched.
                if (index < 0 || index >= Count)
                    throw new IndexOutOfRangeException();

                // Reaches the item by stepping an enumerator index+1 times, so each access is
                // linear in Count; for index 2 MoveNext runs three times and Current is the third
                // key, in the Hashtable's key order rather than insertion order.
                IEnumerator enm = GetEnumerator();
                enm.Reset();
                for (int i = 0; i <= index; i++)
                    enm.MoveNext();

                return enm.Current as Patient;
            }
        }
        #endregion

        #region Locking control
        public bool IsEditable
        {
            get
            {
                if (m_bInspectionEverStarted)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Editing methods call this after AdjustStateBeforeEditing, so an inspection whose tests
        /// were all finished has already been reset and no longer trips it.
        /// </summary>
        public void AssertNeverStarted()
        {
            if (InspectionEverStarted)
                throw new CannotModifyObjectNowException(this, CannotModifyObjectNowException.Reason.InspectionWasStarted);
        }

        /// <summary>
        /// Running and Preparing both count as running here, through IsAnyTestRunning.
        /// </summary>
        public void AssertNotRunning()
        {
            if (IsAnyTestRunning)
                throw new CannotModifyObjectNowException(this,
                                                         CannotModifyObjectNowException.Reason.TestRunning);
        }
        #endregion

        #region Public properties

        public int DbInspectionId
        {
             get
             {
                 return m_nDbInspectionId;
             }
             set
             {
                 m_nDbInspectionId = value;
             }
        }

        public bool InspectionEverStarted
        {
            get
            {
                return m_bInspectionEverStarted;
            }
            set
            {
                m_bInspectionEverStarted = value;
            }
        }

        /// <summary>
        /// True only when every test is Finished; an empty method set counts as finished, while a
        /// null one does not.
        /// </summary>
        public bool IsInspectionFinished
        {
            get
            {
                if (Tests == null) return false;
                foreach (AssignedMethodInfo info in Tests)
                    if (info.State != AssignState.Finished)
                        return false;

                return true;
            }
        }

        /// <summary>
        /// Compares by reference, so an equal but distinct AssignedMethodInfo is not found.
        /// </summary>
        public bool ContainsTest(AssignedMethodInfo ami)
        {
            foreach (object ami2 in Tests)
                if ((object)ami == ami2)
                    return true;

            return false;
        }

        public bool IsAnyTestRunning
        {
            get
            {
                if (Tests == null) return false;
                foreach (AssignedMethodInfo info in Tests)
                    if (info.State == AssignState.Running || info.State == AssignState.Preparing)
                        return true;
                
                return false;
            }
        }

        public bool IsAnyTestInterrupted
        {
            get
            {
                if (Tests != null)
                {
                    foreach (AssignedMethodInfo info in Tests)
                        if (info.State == AssignState.InterruptedButStateSaved ||
                            info.State == AssignState.Suspended)
                            return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the first test in set order that is Running or Preparing, using the same
        /// condition as IsAnyTestRunning, or null when there is none.
        /// </summary>
        public AssignedMethodInfo RunningTest
        {
            get
            {
                if (Tests != null)
                {
                    foreach (AssignedMethodInfo ami in Tests)
                    {
                        if (ami.State == AssignState.Running || ami.State == AssignState.Preparing)
                            return ami;
                    }
                }
                
                return null;
            }
        }

        /// <summary>
        /// Returns the first test in set order that is interrupted with saved state or suspended,
        /// or null when there is none.
        /// </summary>
        public AssignedMethodInfo InterruptedTest
        {
            get
            {
                foreach (AssignedMethodInfo ami in Tests)
                {
                    if (ami.State == AssignState.InterruptedButStateSaved ||
                        ami.State == AssignState.Suspended)
                        return ami;
                }
                
                return null;
            }
        }
        #endregion

        #region ICollection interface
        /// <summary>
        /// Reports synchronized because members that touch the patient table lock on this object,
        /// which SyncRoot returns; GetEnumerator itself takes no lock.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return true;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Copies patients only, starting at index, so the array needs room for Count elements from
        /// that position.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            lock (this)
                foreach (DictionaryEntry pair in m_PatientsList)
                    array.SetValue(pair.Key, index++);
        }
        #endregion

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Hashes the name plus the member names: a team "Red" with patients "Ann" and "Bob" hashes
        /// "Red, AnnBob" or "Red, BobAnn", following table order.
        /// </summary>
        public override int GetHashCode()
        {
            lock (this)
            {
                string temp = string.Copy(m_Name) + ", ";
                foreach (Patient patient in m_PatientsList.Keys)
                    temp += patient.Name;

                return temp.GetHashCode();
            }
        }

        public static string DefaultName
        {
            get
            {
                return m_DefaultName;
            }
        }

        public int PatientsCount
        {
            get
            {
                return m_PatientsList.Count;
            }
        }

        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                lock (this)
                    m_Name = value;
            }
        }

        public abstract bool IsTeam{get;}

        public AssignedMethodSet Tests
        {
            get
            {
                return m_MethodSet;
            }
        }

        #region Implementation

        private void UpdateTeam()
        {
            lock (this)
            {
            }
        }
        #endregion

        /// <summary>
        /// Before an edit, an inspection whose tests are all finished is reset so the edit can go
        /// ahead; if the reset is refused, the exception is only logged and the caller's own
        /// assertions decide.
        /// </summary>
        public void AdjustStateBeforeEditing()
        {
            m_log.Debug("Inspection state will be set to 'Was never run'!");
            if (IsInspectionFinished)
            {
                try
                {
                    ResetInspectionState();
                }
                catch (CannotModifyObjectNowException e)
                {
                    // looks like it is not editable, so....
                    m_log.Debug(e);
                }
            }
        }

        /// <summary>
        /// Throws while a test runs; otherwise it clears the DB id, the started flag and every
        /// test's state, which makes the team editable again.
        /// </summary>
        public void ResetInspectionState()
        {
            AssertNotRunning();
            DbInspectionId = 0;

            m_bInspectionEverStarted = false;
            foreach (AssignedMethodInfo ami in Tests)
                ami.ResetState();
        }

        /// <summary>
        /// Resets only the first test that is interrupted with saved state or suspended, and throws
        /// first if any test is running.
        /// </summary>
        public void ResetTestState()
        {
            AssertNotRunning();

            int testNumbIter = 0;
            foreach (AssignedMethodInfo ami in Tests)
            {
                if (ami.State == AssignState.InterruptedButStateSaved ||
                    ami.State == AssignState.Suspended)
                {
                    ami.ResetState();
                    // The whole inspection counts as never started only when the reset test is
                    // first in the set: for [A suspended, B] the id and flag are cleared, while
                    // for [A finished, B suspended] only B is reset.
                    if (0 == testNumbIter)
                    {
                        DbInspectionId = 0;

                        m_bInspectionEverStarted = false;
                    }
                    // Stops at the first match, so a later interrupted test keeps its state.
                    break;
                }
                ++testNumbIter;
            }
        }

        /// <summary>
        /// Verifies if patient is present in this team.
        /// </summary>
        public bool Contains(Patient patient)
        {
            // Because the stored keys are clones, the lookup relies on Patient's Equals and
            // GetHashCode rather than on reference identity.
            lock (this)
                return m_PatientsList.ContainsKey(patient);
        }

        /// <summary>
        /// Linear search by dbID; returns the first match or null.
        /// </summary>
        public Patient GetPatient(int ID)
        {
            lock (this)
                foreach (Patient patient in m_PatientsList.Keys)
                    if (ID == patient.dbID)
                        return patient;

            return null;
        }

        public virtual void AddPatient(Patient patient)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Stores a clone with no computer; an equal existing key is overwritten rather
                // than duplicated.
                m_PatientsList[patient.Clone()] = null;
                UpdateTeam();
            }
        }

        /// <summary>
        /// Unlike the one-argument overload, this one only checks that no test is running, so it
        /// succeeds even after an inspection has started.
        /// </summary>
        public virtual void AddPatient(Patient patient, Computer computer)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();

                m_PatientsList[patient.Clone()] = computer;
                UpdateTeam();
            }
        }

        public void AssignComputer(Patient patient, Computer computer)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // If an equal patient is present, its computer is replaced; otherwise a clone of
                // the patient is added with that computer.
                m_PatientsList[patient.Clone()] = computer;
            }
        }

        public void RemovePatient(Patient patient)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Removes the entry whose stored clone equals the given patient; an absent patient
                // changes nothing.
                m_PatientsList.Remove(patient);
            }
        }

        public void RemoveAllPatients()
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                m_PatientsList.Clear();
            }
        }

        public bool AssignMethodSet(AssignedMethodSet ams)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Rejects an empty set; a team needs a Custom set whose first method is not
                // Single, and a single-patient owner rejects a first method of Group cohort. Only
                // ams[0] is inspected, so a Custom set starting with a Group method is accepted
                // for a team.
                if (ams.Count == 0 ||
                    IsTeam && ams.Type != MethodSetType.Custom ||
                    IsTeam && ams[0].MethodCohortType == CohortType.Single ||
                    !IsTeam && ams[0].MethodCohortType == CohortType.Group)
                    return false;

                // Keeps the caller's set object itself, not a copy, and makes this team its owner.
                m_MethodSet = ams;
                m_MethodSet.Owner = this;
                return true;
            }
        }

        public bool AddTest(AssignedMethodInfo ami)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                if (m_MethodSet == null)
                    return false;

                // Only a single-patient owner with a Custom set accepts extra tests, and only
                // tests of Single cohort.
                if (IsTeam || m_MethodSet.Type != MethodSetType.Custom ||
                    ami.MethodCohortType != CohortType.Single)
                    return false;

                // Ownership is set before the add, so the test already points at the set when Add
                // runs.
                ami.Owner = m_MethodSet;
                int nRet = m_MethodSet.Add(ami);
                // Success is a non-negative position returned by Add.
                return (nRet>=0);
            }
        }

        public bool InsertTest(int index, AssignedMethodInfo ami)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Same acceptance rules as AddTest; true is reported once Insert returns.
                if (IsTeam || m_MethodSet.Type != MethodSetType.Custom ||
                    ami.MethodCohortType != CohortType.Single)
                    return false;

                ami.Owner = m_MethodSet;
                m_MethodSet.Insert(index, ami);
                return true;
            }
        }


        public bool RemoveTest(AssignedMethodInfo ami)
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Only Custom sets lose tests; true is returned after the Remove call whether or
                // not ami was in the set.
                if (m_MethodSet.Type == MethodSetType.Custom)
                {
                    m_MethodSet.Remove(ami);
                    return true;
                }
                return false;
            }
        }

        public bool RemoveAllTests()
        {
            lock (this)
            {
                AdjustStateBeforeEditing();
                AssertNotRunning();
                AssertNeverStarted();

                // Only a Custom set is emptied; any other type is left untouched and false is
                // returned.
                if (m_MethodSet.Type == MethodSetType.Custom)
                {
                    m_MethodSet.Clear();
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns null for a null patient, for a patient not in the table, and for one added
        /// without a computer.
        /// </summary>
        public Computer GetPatientComputer(Patient patient)
        {
            lock (this)
                if (patient != null)
                    return (Computer)m_PatientsList[patient];
            return null;
        }

        /// <summary>
        /// Loaded from the assembly's Assignment resources when the class is first used, before any
        /// instance takes it as its initial name.
        /// </summary>
        protected static string m_DefaultName =
				ResourceManagerFactory.GetString(
				System.Reflection.Assembly.GetExecutingAssembly(),
				"TorreNia.LanveMex.shell.physio.common.assignment.Assignment",
				"DefaultTeamName");
    }
}
