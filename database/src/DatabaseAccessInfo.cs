using System;

using TorreNia.LanveMex.database;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.database
{
	/// <summary>
	/// Support structure used in interchange of filtering criteria between model cell editor and database (used in Database.SearchForPatients).
	/// </summary>
	public class DbMethodData
	{
		/// <summary>
		/// alias is the text shown for this entry, because ToString returns it. id and bComplex are
		/// only carried along.
		/// </summary>
		public string id, alias;
		public bool bComplex;
		public DbMethodData(string id, string alias, bool bComplex)
		{
			this.id = id;
			this.alias = alias;
			this.bComplex = bComplex;
		}
		/// <summary>
		/// List and combo controls display items through ToString, so the alias is what the user
		/// sees.
		/// </summary>
		public override string ToString() {return alias;}
	}
	
	/// <summary>
	/// Support structure used in interchange of filtering criteria between model cell editor and database (used in Database.SearchForPatients).
	/// </summary>
	/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.GetPatients"/>
	public class PatientFilterSettings
	{
		/// <summary>
		/// General constructor, sets all fields with the maximum "opened" state.
		/// </summary>
		public PatientFilterSettings()
		{
			// Tick 0 is the earliest representable DateTime. Together with MaxValue, the birth
			// date range admits every date.
			m_dtBirthDateMin = new DateTime(0);
			m_dtBirthDateMax = DateTime.MaxValue;
		}

		/// <summary>
		/// Creates the object and fills it with specified parameters.
		/// </summary>
		/// <param name="department">department by which to search</param>
		/// <param name="position">position by which to search</param>
		/// <param name="name">a prefix of patient name by which to search</param>
		/// <param name="gender">patient gender by which to search</param>
		/// <param name="minBirthDate">minimal birth date</param>
		/// <param name="maxBirthDate">maximal birth date</param>
		public PatientFilterSettings(Department department, Position position, string name, Patient.PatientGender gender, DateTime minBirthDate, DateTime maxBirthDate)
		{
			// A null department or position gives id 0. That is the same value the parameterless
			// constructor leaves, its "opened" state.
			m_nIdDepartment = department != null? department.id : 0;
			m_nIdPosition = position != null? position.id : 0;
			// name is stored as given, so a null argument replaces the string.Empty default.
			m_strNameOrPart = name;
			m_gender = gender;
			// The two dates are stored as given. Nothing checks that the minimum is not after the
			// maximum.
			m_dtBirthDateMin = minBirthDate;
			m_dtBirthDateMax = maxBirthDate;
		}

		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public int m_nIdDepartment;
		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public int m_nIdPosition;
		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public Patient.PatientGender m_gender;
		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public DateTime m_dtBirthDateMin;
		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public DateTime m_dtBirthDateMax;
		/// <summary>
		/// Filter for the patient list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForPatients"/>
		public string m_strNameOrPart = string.Empty;
	}

	/// <summary>
	/// Support structure used in interchange of filtering criteria between model cell editor and database (used in Database.SearchForInspections).
	/// </summary>
	/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
	public class InspectionsFilterSettings
	{
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public System.DateTime   MinTime;
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public bool m_bUseMinTime;
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public System.DateTime   MaxTime;
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public bool m_bUseMaxTime;
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public ulong[]           Patients;
		/// <summary>
		/// Filter for the inspection list searching procedure.
		/// </summary>
		/// <seealso cref="TorreNia.LanveMex.database.DatabaseConnector.SearchForInspections"/>
		public int[]			 Methods;
	}
}
