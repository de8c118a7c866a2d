/// <summary>
/// Summary description for TeamList.
/// </summary>

using System;
using System.Collections;
using System.IO;

using log4net;

using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.io;
using TorreNia.LanveMex.common.network;
using TorreNia.LanveMex.common.verification;
using TorreNia.LanveMex.database;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
    /// <summary>
    /// A collection of patient teams.
    /// </summary>
    public class TeamList : CollectionBase
    {
        private static ILog log = LogManager.GetLogger(typeof(TeamList));

        public delegate void TeamsChangedDelegate(object sender);

        private TeamsChangedDelegate m_DataChanged;
        /// <summary>
        /// Add and remove are Synchronized, so subscription changes lock on the list instance;
        /// DataChanged is raised only by the Add overloads, not by removals, CopyFrom or Clear.
        /// </summary>
        public event TeamsChangedDelegate DataChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                m_DataChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                m_DataChanged -= value;
            }
        }
        /// <summary>
        /// Called from the Add overloads while List.SyncRoot is still held, so handlers run on the
        /// adding thread inside that lock.
        /// </summary>
        private void OnDataChanged()
        {
            if (m_DataChanged != null)
            {
                m_DataChanged(this);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public TeamList()
        {
        }

        /// <summary>
        /// Copies list of teams
        /// </summary>
        /// <param name="group"></param>
        public TeamList(TeamList group)
        {
            // Shares the same team objects with the source; teams are not cloned, and no
            // duplicate-patient check runs.
            InnerList.InsertRange(0, group.List);
        }

        /// <summary>
        /// Copies list of teams
        /// </summary>
        /// <param name="group"></param>
        public void CopyFrom(TeamList group)
        {
            // Replaces the contents with the source's team references; DataChanged is not raised.
            Clear();
            InnerList.InsertRange(0, group.List);
        }

        public void Dispose()
        {
            // Only empties the list; the team objects themselves are left as they are.
            lock (List.SyncRoot)
            {
                List.Clear();
            }
        }

        public PatientsTeam this[int index]
        {
            get
            {
                return (PatientsTeam)List[index];
            }
        }

        /// <summary>
        /// Verifies if patient is present in some team.
        /// </summary>
        public bool Contains(Patient patient)
        {
            // True if any team holds an equal patient; the Add overloads use this to keep each
            // patient in at most one team.
            lock (List.SyncRoot)
            {
                foreach (PatientsTeam team in List)
                    if (team.Contains(patient))
                        return true;

                return false;
            }
        }

        public bool Add(PatientsTeam team)
        {
            // A null team, or a team sharing any patient with a listed team, is rejected; a team
            // with no patients always passes the check.
            if (team != null)
            {
                lock (List.SyncRoot)
                {
                    // Contains takes List.SyncRoot again on this thread, which the reentrant
                    // monitor allows.
                    foreach (Patient patient in team)
                        if (Contains(patient))
                            return false;

                    List.Add(team);
                    OnDataChanged();
                    return true;
                }
            }
            else
                return false;
        }

        public bool Add(Patient patient, out PatientsTeam team)
        {
            lock (List.SyncRoot)
            {
                // A patient already in some team is refused, and team comes back null.
                if (!Contains(patient))
                {
                    team = new SinglePatientTeam(patient);
                    List.Add(team);
                    OnDataChanged();
                    return true;
                }
            }

            team = null;
            return false;
        }

        public bool Add(Patient patient, Computer computer, out PatientsTeam team)
        {
            lock (List.SyncRoot)
            {
                if (!Contains(patient))
                {
                    team = new SinglePatientTeam(patient, computer);
                    List.Add(team);
                    OnDataChanged();
                    return true;
                }
            }

            team = null;
            return false;
        }

        public bool Add(PatientsTeam team, Patient patient)
        {
            // With no team given, falls back to creating a new single-patient team.
            if (team == null)
                return Add(patient, out team);

            try
            {
                lock (List.SyncRoot)
                {
                    // The team must already be listed and the patient absent from every team;
                    // NotSupportedException from AddPatient yields false, while
                    // CannotModifyObjectNowException propagates to the caller.
                    if (!Contains(patient) && List.Contains(team))
                    {
                        team.AddPatient(patient);

                        OnDataChanged();
                        return true;
                    }
                }
            }
            catch (NotSupportedException)
            {
                return false;
            }

            return false;
        }

        public bool Add(PatientsTeam team, Patient patient, Computer computer)
        {
            if (team == null)
                return Add(patient, computer, out team);

            try
            {
                lock (List.SyncRoot)
                {
                    // Same checks as the two-argument overload, with the computer passed on to the
                    // team's AddPatient.
                    if (!Contains(patient) && List.Contains(team))
                    {
                        team.AddPatient(patient, computer);
                        OnDataChanged();
                        return true;
                    }
                }
            }
            catch (NotSupportedException)
            {
                return false;
            }

            return false;
        }

        public void AssignComputer(Patient patient, Computer computer)
        {
            lock (List.SyncRoot)
            {
                // A patient in no team is ignored; the team's own edit assertions can still throw.
                PatientsTeam team = GetTeamByPatient(patient);
                if (team != null)
                    team.AssignComputer(patient, computer);
            }
        }

        private Patient GetPatientByName(string strName)
        {
            lock (List.SyncRoot)
            {
                // Returns the first patient, in team then key order, whose name matches exactly.
                foreach (PatientsTeam team in this.List)
                {
                    foreach (Patient check in team)
                    {
                        if (check.Name == strName)
                        {
                            return check;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a team that holds the testing method.
        /// </summary>
        public PatientsTeam GetTeamByTest(ITest test)
        {
            lock (List.SyncRoot)
            {
                foreach (PatientsTeam team in this.List)
                {
                    if (team != null && team.Tests != null)
                    {
                        foreach (AssignedMethodInfo checkTest in team.Tests)
                        {
                            // Matches by reference against each test's running data; only tests
                            // whose running data is set can match.
                            if (checkTest != null && checkTest.m_RunningTestData != null &&
                                checkTest.m_RunningTestData.m_Test == test)
                            {
                                return team;
                            }
                        }
                    }
                }
            }
            return null;
        }

        public PatientsTeam GetTeamByPatient(Patient patient)
        {
            lock (List.SyncRoot)
            {
                // Returns the first team containing an equal patient, or null.
                foreach (PatientsTeam team in List)
                    if (team.Contains(patient))
                        return team;
            }

            return null;
        }

        public Computer GetPatientComputer(Patient patient)
        {
            lock (List.SyncRoot)
            {
                // Null when the patient is in no team or has no computer.
                PatientsTeam team = GetTeamByPatient(patient);
                if (team != null)
                    return team.GetPatientComputer(patient);
            }

            return null;
        }

        public void RemoveTeam(PatientsTeam team)
        {
            lock (List.SyncRoot)
            {
                // Throws while the team runs a test, leaving the list unchanged.
                team.AssertNotRunning();

                List.Remove(team);
            }
        }

        public void RemovePatient(Patient patient)
        {
            lock (List.SyncRoot)
            {
                PatientsTeam team = GetTeamByPatient(patient);

                if (team != null)
                {
                    team.AssertNotRunning();

                    // A multi-patient team only loses the patient, subject to its own edit
                    // assertions; a single-patient team is removed entirely.
                    if (team.IsTeam)
                        team.RemovePatient(patient);
                    else
                        RemoveTeam(team);
                }
            }
        }

        public void RemoveAllPatients()
        {
            lock (List.SyncRoot)
            {
                // Every team is checked before clearing, so a running test anywhere leaves the
                // whole list untouched.
                foreach (PatientsTeam team in List)
                    team.AssertNotRunning();

                List.Clear();
            }
        }

        public Patient PatientById(int id)
        {
            lock (List.SyncRoot)
            {
                // Returns the first patient with that dbID across teams, in list order.
                foreach (PatientsTeam team in List)
                {
                    Patient patient = team.GetPatient(id);
                    if (patient != null)
                        return patient;
                }
            }

            return null;
        }

        /// <summary>
        /// Conditional on DEBUG, so calls to this method are compiled away in other builds.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DEBUG_DumpTestAndDeviceSettings(PatientsTeam team)
        {
            if (team == null)
                return;

            // Dump patient list
            string strPatients = StringsVerifier.LoggedString("Patients: ");
            foreach (Patient patient in team)
                strPatients += patient.Name + ", ";
            strPatients.Remove(strPatients.Length-1, 1);
            log.Info(strPatients);

            // Dump recorded channel list
            try
            {
                if (null != team.Tests && team.Tests.Count > 0)
                {
                    // Reads only the first test's Basic settings; any failure is logged, so the
                    // dump never throws.
                    object o=team.Tests[0].m_Settings[Category.Basic];
                    BasicTestSettings settings =
                        o as BasicTestSettings;
                    if (settings != null)
                    {
                        log.Info(StringsVerifier.LoggedString("Recorded channels: "));
                        foreach (string str in settings.DeviceSettings.SignalTypes)
                            log.Info("    " + str);
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }

        /// <summary>
        /// Writes a sequence of records, each a 32-bit length followed by that many bytes of one
        /// team written with the two overriders; for teams of 120 and 80 bytes the buffer is
        /// 4+120+4+80 = 208 bytes.
        /// </summary>
        public void Serialize(IDbDataProvider provider, string machine_id)
        {
            // Create intermediate stream to save individual team objects.
            MemoryStream whole_physio_data = new MemoryStream(); // data of every team we have to save
            MemoryStream each_team_data    = new MemoryStream(); // data of current team we need to save

            BinaryWriter writer = new BinaryWriter(whole_physio_data);
            foreach (PatientsTeam team in List)
            {
                try {
                    // A new object output per team over the reused buffer keeps each record to
                    // exactly one team.
                    IObjectOutput objOutput = ObjectStreamFactory.GetObjectOutput(each_team_data, SerializationMode.Binary);
                    objOutput.AddOverrider(typeof(AssignedMethodSetOverrider));
        		    objOutput.AddOverrider(typeof(AssignedMethodInfoOverrider));
                    objOutput.WriteObject(team);
                    // A team that fails to serialize is logged and skipped; its partial bytes are
                    // discarded.
                    writer.Write((int)each_team_data.Length);
                    // The length goes in before the team bytes, matching the order Deserialize
                    // reads them in.
                    each_team_data.WriteTo(whole_physio_data);
                    each_team_data.SetLength(0);
                } catch (Exception e) { each_team_data.SetLength(0); log.Warn(e); }
            }
            // write the whole buffer to permanent storage
            writer.Flush();
            // The provider gets the whole buffer even if some teams were skipped; a failed save is
            // logged, not thrown.
            try { provider.SaveTeamList(machine_id, whole_physio_data.ToArray()); }
            catch (Exception e) { log.Warn(e); }
            writer.Close();
            each_team_data.Close();
            if (whole_physio_data != null)
                whole_physio_data.Close();
        }

        public void Deserialize(IDbDataProvider provider, string machine_id)
        {
            // Clears first, so missing data or a failure leaves the list empty or only partly
            // filled.
            Clear();

            // Deserialize teams
            BinaryReader fsr = null;
            MemoryStream ms = new MemoryStream();
            try
            {
                byte[] buffer = provider.LoadTeamList(machine_id);
                // No stored data leaves an empty list.
                if (buffer == null) return; // No data

                fsr = new BinaryReader(new MemoryStream(buffer, 0, buffer.Length, false, false));
                // Each pass consumes one length-prefixed record until the buffer is used up.
                while (fsr.BaseStream.Position < fsr.BaseStream.Length)
                {
                    try
                    {
                        int length = fsr.ReadInt32();
                        byte[] buf = new byte[length];
                        // Read and prepare one team object
                        length = fsr.Read(buf, 0, length);
                        ms.Write(buf, 0, length);
                        ms.Seek(0, SeekOrigin.Begin);
            			IObjectInput objInput = ObjectStreamFactory.GetObjectInput(ms, SerializationMode.Binary);
						objInput.AddOverrider(typeof(AssignedMethodSetOverrider));
						objInput.AddOverrider(typeof(AssignedMethodInfoOverrider));
                        // Teams are added through Add, so a team sharing a patient with one
                        // already loaded is dropped, and each accepted team raises DataChanged.
                        PatientsTeam team = (PatientsTeam)objInput.ReadObject();
                        ms.SetLength(0);
                        // Add team object to our container object
                        if (team != null)
                            Add(team);
                    }
                    catch (StreamFailureException e)
                    {
                        // A stream failure ends reading and keeps the teams loaded so far.
                        log.Error(e);
                        break;
                    }
                    catch (Exception e)
                    {
                        // Any other error discards the partial buffer and moves on to the next
                        // record.
                        ms.SetLength(0);
                        log.Error(e);
                        continue;
                    }
                }
                fsr.Close();
                ms.Close();
            }
            catch (Exception e)
            {
                log.Error(e);
            }
        }
    }
}
