/*
 * Builds a SELECT over the PATIENTS table joined to its department, position, educational
 * institution and organization names, runs it through the base collection's reader, and turns each
 * returned row into a Patient object. The constructors differ only in the WHERE clause they pass
 * to init: one built from a PatientFilterSettings, one matching a single id, or one supplied
 * verbatim by the caller. Birth-date bounds are sent as named command parameters kept in
 * m_Parameters, which BindParameters hands to the command and Close discards. ReadPatient fills
 * the nested parts of a Patient only when their columns hold values.
 */
using System;
using System.Data;
using System.Text;
using System.Collections;
using TorreNia.LanveMex.database.connections;
using TorreNia.LanveMex.common.data;

namespace TorreNia.LanveMex.database.collections
{
	/// <summary>
	/// Patient list whose rows are read through the DataCollection base; the filter is fixed at
	/// construction time because every constructor opens the reader via init.
	/// </summary>
	public class PatientsDataCollection: DataCollection
	{
		/// <summary>
		/// Set by init from the connector and passed to ReadPatient for every row.
		/// </summary>
		protected IDbConnection     m_Connection =null;
		/// <summary>
		/// Stays null unless a birth-date bound was given, so BindParameters adds nothing for the
		/// other constructors.
		/// </summary>
		protected Hashtable         m_Parameters =null;
		/// <summary>
		/// —пиок пациентов - отфильтрованный по заднному критерию
		/// </summary>
		public PatientsDataCollection(IDatabaseConnector connector
			, PatientFilterSettings pfs)
		{
			// A null filter gives the unfiltered query, i.e. every patient ordered by name.
			if (pfs == null)
			{
				init(connector,null);
				return;
			}
			StringBuilder where = new StringBuilder(64);
			// nStart is 0, so the first condition appended gets " WHERE " and every later one "
			// AND "; e.g. department 5 and position 3 give " WHERE (PATIENTS.DEPARTMENT_ID = 5)
			// AND (PATIENTS.POSITION_ID = 3)".
			int nStart = where.Length;
			// Unknown gender means no restriction; any other value is compared by its integer
			// code.
			if (pfs.m_gender != Patient.PatientGender.Unknown)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.SEX = ").Append((int)pfs.m_gender).Append(")");
			}
			// An id of zero or less is treated as "any department"; the same rule applies to the
			// position below.
			if (pfs.m_nIdDepartment > 0)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.DEPARTMENT_ID = ").Append(pfs.m_nIdDepartment).Append(")");
			}
			if (pfs.m_nIdPosition > 0)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.POSITION_ID = ").Append(pfs.m_nIdPosition).Append(")");
			}

			// Substring match on the name; each single quote is doubled so it stays inside the SQL
			// literal, e.g. O'Neil becomes '%O''Neil%'.
			if (pfs.m_strNameOrPart != null && pfs.m_strNameOrPart.Length > 0)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.NAME  LIKE '%").Append(pfs.m_strNameOrPart.Replace("'", "''")).Append("%')");
			}
			// DateTime.MinValue and DateTime.MaxValue mark open ends of the birth-date range; a
			// set bound is sent as a parameter rather than as text in the SQL.
			if (pfs.m_dtBirthDateMin != DateTime.MinValue)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.BIRTHDATE >= @begin_date )");
				// Created on first use, because either bound may be the only one given.
				if (m_Parameters == null)
				{
					m_Parameters = new Hashtable();
				}
				// The date parameters are stored before init runs, so they are already in place
				// when OpenReader is called.
				m_Parameters.Add("@begin_date",pfs.m_dtBirthDateMin);
			}
			if (pfs.m_dtBirthDateMax != DateTime.MaxValue)
			{
				where.Append(nStart == where.Length?" WHERE ":" AND ");
				where.Append("(PATIENTS.BIRTHDATE <= @end_date )");
				if (m_Parameters == null)
				{
					m_Parameters = new Hashtable();
				}
				m_Parameters.Add("@end_date",pfs.m_dtBirthDateMax);
			}
			// An empty builder means no criterion was set, and null makes init append no clause at
			// all.
			init(connector,where.Length > 0?where.ToString():null); 
		}
		public PatientsDataCollection(IDatabaseConnector connector, int patientId)
		{
			// Restricts the same query to one patient id; the result holds at most the rows with
			// that id.
			init(connector," WHERE (PATIENTS.ID = " + patientId + ")"); 		
		}

		/// <summary>
		/// The string must be a complete clause including the WHERE keyword, since init inserts it
		/// between the FROM part and ORDER BY; null or empty lists all patients.
		/// </summary>
		public PatientsDataCollection(IDatabaseConnector connector, string where)
		{
			init(connector,where);
		}

		/// <summary>
		/// Adds the stored birth-date parameters, if any, to the command before it executes.
		/// </summary>
		protected override void BindParameters(IDbCommand command)
		{
			if (m_Parameters != null)
			{
				AddParameters(command,m_Parameters);
			}
		}
		protected override void Close()
		{
			// Drops the parameter table before the base class closes its resources.
			if (m_Parameters != null)
			{
				m_Parameters.Clear();
				m_Parameters = null;
			}
			base.Close();
		}

		protected void init(IDatabaseConnector connector, string where)
		{
			// The connection is taken before the reader is opened so GetObject can pass it along
			// for each row.
			m_Connection = connector.GetConnection();
			StringBuilder strSql = new StringBuilder(2048);
			strSql.Append("SELECT PATIENTS.ID, PATIENTS.NAME, PATIENTS.BIRTHDATE, PATIENTS.SEX, PATIENTS.POSITION_ID");
			strSql.Append(", PATIENTS.DEPARTMENT_ID, PATIENTS.HEIGHT, PATIENTS.WEIGHT");
			strSql.Append(", PATIENTS.SPORT_CATEGORY_ID");
			strSql.Append(", PATIENTS.EDUCATIONAL_LEVEL_ID");
			strSql.Append(", PATIENTS.EDUCATION_GRADUATE_DATE");
			strSql.Append(", PATIENTS.FAMILY_STATUS_ID");
			strSql.Append(", PATIENTS.CHILDREN_COUNT");
			strSql.Append(", PATIENTS.DOCUMENT_TYPE_ID");
			strSql.Append(", PATIENTS.DOCUMENT_ISSUE_DATE");
			strSql.Append(", PATIENTS.DOCUMENT_SERIES");
			strSql.Append(", PATIENTS.DOCUMENT_NUMBER");
			strSql.Append(", PATIENTS.MILITARY_SERVICE_ID ");
			strSql.Append(", PATIENTS.MILITARY_DRAFT_DATE ");
			strSql.Append(", PATIENTS.MILITARY_RETIRE_DATE");
			strSql.Append(", PATIENTS.FORCE_ID            ");
			strSql.Append(", PATIENTS.TROOP_ID            ");
			strSql.Append(", PATIENTS.MILITARY_RANK_ID    ");
			strSql.Append(", PATIENTS.LABOR_ACTIVITY_BEGIN_DATE");
			strSql.Append(", PATIENTS.CURRENT_WORK_DELIVERY_DATE");
			strSql.Append(", PATIENTS.ORGANIZATION_ID");
			strSql.Append(", ORGANIZATIONS.NAME as ORGANIZATION_NAME");
			strSql.Append(" ,PATIENTS.ADDRESS_SETTLEMENT_ID");
			strSql.Append(" ,PATIENTS.ADDRESS_DETAILS");
			strSql.Append(" ,PATIENTS.BIRTH_PLACE_SETTLEMENT_ID");
			strSql.Append(" ,PATIENTS.ADDRESS_DETAILS");
			strSql.Append(", PATIENTS.EDUCATIONAL_INSTITUTION_ID, EDUCATIONAL_INSTITUTIONS.NAME AS EDUCATIONAL_INSTITUTIONS_NAME");
			strSql.Append(", POSITIONS.NAME AS POSITION_NAME");
			strSql.Append(", DEPARTMENTS.NAME AS DEPARTMENT_NAME, DEPARTMENTS.PARENT_ID");
			strSql.Append(" FROM ");
			// The nested RIGHT JOINs keep every PATIENTS row even when its department, position,
			// institution or organization is missing; the joined columns then come back empty.
			strSql.Append(" ORGANIZATIONS RIGHT JOIN (");
			strSql.Append(" EDUCATIONAL_INSTITUTIONS RIGHT JOIN (");
			strSql.Append(" POSITIONS RIGHT JOIN (");
			strSql.Append(" DEPARTMENTS RIGHT JOIN PATIENTS ");
			strSql.Append("   ON DEPARTMENTS.ID = PATIENTS.DEPARTMENT_ID");
			strSql.Append(" ) ON POSITIONS.ID   = PATIENTS.POSITION_ID");
			strSql.Append(" ) ON EDUCATIONAL_INSTITUTIONS.ID = PATIENTS.EDUCATIONAL_INSTITUTION_ID");
			strSql.Append(" ) ON ORGANIZATIONS.ID = PATIENTS.ORGANIZATION_ID");
			// The filter goes after the joins and before ORDER BY, so the caller's text must be a
			// bare WHERE clause.
			if (where != null && where.Length > 0)
			{
				strSql.Append(" ").Append(where);
			}
			strSql.Append(" ORDER BY PATIENTS.NAME");
			OpenReader(connector,strSql.ToString());
		}

		/// <summary>
		/// Called per row by the base class to turn the current reader position into a Patient.
		/// </summary>
		protected override object GetObject(System.Data.IDataReader reader)
		{
			return ReadPatient(reader,m_Connection);
		}

		internal Patient ReadPatient(System.Data.IDataReader reader
			, System.Data.IDbConnection connection)
		{
			// Scalar fields are read with the patient's current value as the fallback argument;
			// nested objects are created only when one of their columns differs from its absent
			// marker.
			Patient patient = new Patient(); 
			patient.dbID 
				= DbConnectionFactory.GetInt32(reader,"ID",patient.dbID);
			patient.Name      
				= DbConnectionFactory.GetString(reader,"NAME");
			patient.BirthDate = DbConnectionFactory.GetDateTime(reader,"BIRTHDATE"
				, patient.BirthDate);
			patient.Gender    
				= (Patient.PatientGender)DbConnectionFactory.GetInt32(reader, "SEX"
				, (int)patient.Gender);
			patient.Height    
				= DbConnectionFactory.GetInt32(reader, "HEIGHT", patient.Height);
			patient.Weight    
				= DbConnectionFactory.GetInt32(reader, "WEIGHT", patient.Weight);
			patient.sportCategory = DbConnectionFactory.GetInt32(reader
				, "SPORT_CATEGORY_ID", patient.sportCategory);

			int number = 0;
			// The educational level uses 0 as its absent marker, while most of the id columns
			// below use -1.
			number = DbConnectionFactory.GetInt32(reader,"EDUCATIONAL_LEVEL_ID",0);
			if (number != 0)
			{
				if (patient.education == null)
				{
					patient.education = new Education();
				}
				patient.education.educationalLevel = number;
			}
			int id = -1;
			id = DbConnectionFactory.GetInt32(reader,"EDUCATIONAL_INSTITUTION_ID" , -1);
			if (id != -1)
			{
				if (patient.education == null)
				{
					patient.education = new Education();
				}
				patient.education.institutionsId = id;
			}
			// An empty string marks a missing institution name, so an empty name also leaves
			// education untouched.
			string name = 
				DbConnectionFactory.GetString(reader,"EDUCATIONAL_INSTITUTIONS_NAME", string.Empty);
			if (name.Length > 0)
			{
				if (patient.education == null)
				{
					patient.education = new Education();
				}
				patient.education.institutionsName = name;
			}
			DateTime date = 
				DbConnectionFactory.GetDateTime(reader, "EDUCATION_GRADUATE_DATE", DateTime.MinValue);
			// DateTime.MinValue is the absent marker for every date column read here.
			if (date.CompareTo(DateTime.MinValue) != 0)
			{
				if (patient.education == null)
				{
					patient.education = new Education();
				}
				patient.education.GraduationDate = date;
			}
			patient.familyStatus = DbConnectionFactory.GetInt32(reader, "FAMILY_STATUS_ID", patient.familyStatus);
			patient.childrenCount = DbConnectionFactory.GetInt32(reader, "CHILDREN_COUNT", patient.childrenCount);

			// Document type, issue date, series and number all create the same IdentityCard on
			// first presence; string columns use null as the marker.
			number = DbConnectionFactory.GetInt32(reader,"DOCUMENT_TYPE_ID",-1);
			if (number != -1)
			{
				if (patient.document == null)
				{
					patient.document = new IdentityCard();
				}
				patient.document.Type = number;
			}
			date = DbConnectionFactory.GetDateTime(reader,"DOCUMENT_ISSUE_DATE",DateTime.MinValue);
			if (date.CompareTo(DateTime.MinValue) != 0)
			{
				if (patient.document == null)
				{
					patient.document = new IdentityCard();
				}
				patient.document.IssueDate = date;
			}
			string text 
				= DbConnectionFactory.GetString(reader,"DOCUMENT_SERIES",null);
			if (text != null)
			{
				if (patient.document == null)
				{
					patient.document = new IdentityCard();
				}
				patient.document.Series = text;
			}
			text = DbConnectionFactory.GetString(reader,"DOCUMENT_NUMBER",null);
			if (text != null)
			{
				if (patient.document == null)
				{
					patient.document = new IdentityCard();
				}
				patient.document.Number = text;
			}
			// Service type, force, troop, rank and the draft and retire dates share one
			// MilitaryService object, created by whichever column is present first.
			number = DbConnectionFactory.GetInt32(reader,"MILITARY_SERVICE_ID",-1);
			if (number != -1)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.serviceType = number;
			}
			number = DbConnectionFactory.GetInt32(reader,"FORCE_ID",-1);
			if (number != -1)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.forceType = number;
			}
			number = DbConnectionFactory.GetInt32(reader,"TROOP_ID",-1);
			if (number != -1)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.troopsType = number;
			}
			number = DbConnectionFactory.GetInt32(reader,"MILITARY_RANK_ID",-1);
			if (number != -1)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.rank = number;
			}
			date = DbConnectionFactory.GetDateTime(reader,"MILITARY_DRAFT_DATE",DateTime.MinValue);
			if (date.CompareTo(DateTime.MinValue) != 0)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.draft = date;
			}
			date = DbConnectionFactory.GetDateTime(reader,"MILITARY_RETIRE_DATE",DateTime.MinValue);
			if (date.CompareTo(DateTime.MinValue) != 0)
			{
				if (patient.military_service == null)
				{
					patient.military_service = new MilitaryService();
				}
				patient.military_service.retire = date;
			}

			// Labor-activity start, current-work date and the joined organization id and name fill
			// one LaborActivity.
			date = DbConnectionFactory.GetDateTime(reader,"LABOR_ACTIVITY_BEGIN_DATE",DateTime.MinValue);
			if (date.CompareTo(DateTime.MinValue) != 0)
			{
				if (patient.labor_activity == null)
				{
					patient.labor_activity = new LaborActivity();
				}
				patient.labor_activity.begin = date;
			}
			date = DbConnectionFactory.GetDateTime(reader,"CURRENT_WORK_DELIVERY_DATE",DateTime.MinValue);
			if (date.CompareTo(DateTime.MinValue)!=0)
			{
				if (patient.labor_activity == null)
				{
					patient.labor_activity = new LaborActivity();
				}
				patient.labor_activity.delivery_date = date;
			}
			number = DbConnectionFactory.GetInt32(reader,"ORGANIZATION_ID",-1);
			if (number != -1)
			{
				if (patient.labor_activity == null)
				{
					patient.labor_activity = new LaborActivity();
				}
				patient.labor_activity.organization_id = number;
			}
			text = DbConnectionFactory.GetString(reader,"ORGANIZATION_NAME",null);
			if (text != null)
			{
				if (patient.labor_activity == null)
				{
					patient.labor_activity = new LaborActivity();
				}
				patient.labor_activity.organization = text;
			}

			// Settlement, birthplace settlement and address details fill one Address; the details
			// come from the ADDRESS_DETAILS column.
			number = DbConnectionFactory.GetInt32(reader,"ADDRESS_SETTLEMENT_ID",-1);
			if (number != -1)
			{
				if (patient.address == null)
				{
					patient.address = new Address();
				}
				patient.address.SettlementID = number;
			}
			number = DbConnectionFactory.GetInt32(reader,"BIRTH_PLACE_SETTLEMENT_ID",-1);
			if (number != -1)
			{
				if (patient.address == null)
				{
					patient.address = new Address();
				}
				patient.address.BirthPlaceSettlementId = number;
			}
			text = DbConnectionFactory.GetString(reader,"ADDRESS_DETAILS",null);
			if (text != null)
			{
				if (patient.address == null)
				{
					patient.address = new Address();
				}
				patient.address.Details = text;
			}
			// The position id and its joined name fill the Position object.
			number 
				= DbConnectionFactory.GetInt32(reader, "POSITION_ID", -1);
			if (-1 != number)
			{
				if (patient.Position == null)
				{
					patient.Position = new Position();
				}
				patient.Position.id = number;
			}
			text = DbConnectionFactory.GetString(reader,"POSITION_NAME",null);
			if (text != null)
			{
				if (patient.Position == null)
				{
					patient.Position = new Position();
				}
				patient.Position.name = text;
			}
			// Unlike the other parts, Department is always created and its id and parent id are
			// always assigned, so a patient with no department gets id -1 and parent_id -1.
			number 
				= DbConnectionFactory.GetInt32(reader, "DEPARTMENT_ID", -1);
			if (patient.Department == null)
			{
				patient.Department = new Department();
			}
			patient.Department.id = number;
			number 
				= DbConnectionFactory.GetInt32(reader, "PARENT_ID", -1);
			if (patient.Department == null)
			{
				patient.Department = new Department();
			}
			patient.Department.parent_id = number;
			text 
				= DbConnectionFactory.GetString(reader, "DEPARTMENT_NAME", null);
			if (text != null)
			{
				if (patient.Department == null)
				{
					patient.Department = new Department();
				}
				patient.Department.name = text;
			}
			// Any nested part whose columns all held their absent markers is left as the Patient
			// constructor set it.
			return patient;
		}
	}
}
