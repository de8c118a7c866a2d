/*
 * Two kinds of patient team built on PatientsTeam: a named team that can hold several patients,
 * and a team that holds at most one. Each kind clones through its copy constructor while locked on
 * the instance, and IsTeam tells the two kinds apart.
 */
using System;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.network;
using log4net;

namespace TorreNia.LanveMex.shell.physio.common.assignment
{
	public class MultiPatientTeam : PatientsTeam
	{
		public MultiPatientTeam(String TeamName) {
            m_Name = TeamName;
		}

		protected MultiPatientTeam(MultiPatientTeam src) : base(src) { }

		override public bool IsTeam { get { return true; } }
		override public Object Clone()
		{
			// Copying under the lock keeps other operations that lock this team from changing it
			// in the middle of the copy.
			lock (this) { return new MultiPatientTeam(this); }
		}

	}

	public class SinglePatientTeam : PatientsTeam
	{
		[NonSerialized()]
		private ILog m_log = LogManager.GetLogger(typeof(PatientsTeam));

		public SinglePatientTeam() { }
		public SinglePatientTeam(SinglePatientTeam src) : base(src) { }
		/// <summary>
		/// These constructors go through the overridden AddPatient, so the one-patient limit
		/// applies from the start.
		/// </summary>
		public SinglePatientTeam(Patient patient) { AddPatient(patient); }
		public SinglePatientTeam(Patient patient, Computer computer) { AddPatient(patient, computer); }
		override public Object Clone()
		{
			lock (this) { return new SinglePatientTeam(this); }
		}

		override public bool IsTeam { get { return false; } }
		public override void AddPatient(Patient patient, Computer c)
		{
			lock (this)
			{
				// The count check and the add happen inside one lock, so two concurrent callers
				// cannot both see an empty list; a second patient throws NotSupportedException.
				if (m_PatientsList.Count > 0)
					throw new NotSupportedException("Only one patient is allowed!");
				base.AddPatient(patient, c);
			}
		}
		public override void AddPatient(Patient patient)
		{
			lock (this)
			{
				if (m_PatientsList.Count > 0)
					throw new NotSupportedException("Only one patient is allowed!");
				base.AddPatient(patient);
			}
		}
	}
}
