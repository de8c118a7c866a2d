/*
 * Describes a patient with personal, family, education, military, labor and address data, and
 * derives display strings and age from those fields. Equality, hash code and ordering rest on dbID
 * alone, so two objects with the same id count as one patient whatever their other fields hold.
 * Copying goes through the static Copy, which both the copy constructor and Clone use. Localized
 * gender and organization strings are read once by static field initializers.
 */
using System;
using System.Text;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.export;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for Patient.
	/// </summary>

	public class Patient: System.ICloneable, System.IComparable
	{
		public PatientGender    Gender; 
        public Department       Department;
        public Position         Position;
		
		[TorreNia.LanveMex.common.export.Exportable]
        public string           Name;

        public System.DateTime  BirthDate;

        public int              nWeight;
        private int             nHeight;
	
        public int              sportCategory;
        /// <summary>
        /// These nested objects are created with every patient, so their members can be reached
        /// without a null check; document has no initializer and starts as null.
        /// </summary>
        public Education        education = new Education();
        public int              familyStatus;
        public int              childrenCount;
        public IdentityCard     document;
        public MilitaryService  military_service = new MilitaryService();
        public LaborActivity    labor_activity   = new LaborActivity();
        public Address          address          = new Address();

		[TorreNia.LanveMex.common.export.Exportable]
	    public int              dbID;
		public string           strComment;
		private string          m_PasswordHash = string.Empty;
	
		static string _male_sex_string = gender_strings.MaleSex;
	    static string _female_sex_string = gender_strings.FemaleSex;
	    /// <summary>
	    /// Loaded through LoadString while the static fields are initialized, so the resource
	    /// lookup happens once per process.
	    /// </summary>
	    static string _default_organization = LoadString("default_organization");
	    static string _unknown_sex_string = gender_strings.UnknownSex;

		/// <summary>
		/// Only this constructor creates an empty department and position; the id-based constructor
		/// stores whatever it is given, null included.
		/// </summary>
		public Patient()
		{
            Department    = new Department();
            Position      = new Position();
		}
	
        public string PasswordHash
        {
            get 
            {
                return m_PasswordHash;
            }
            set 
            {
                m_PasswordHash = value;
            }
        }

		/// <summary>
		/// Fields not passed in keep their defaults; the name properties below return an empty
		/// string when dep or pos is null.
		/// </summary>
		public Patient(int id, string name, PatientGender gGender, DateTime dtBirthDate, Department dep, Position pos)
		{
			dbID      = id;
			Name      = name;
			Gender    = gGender;
			Department= dep;
			Position  = pos;
			BirthDate = dtBirthDate;
		}
	
        public enum PatientGender: int
        {
            Unknown,
            Male,
            Female
        };
		
		[TorreNia.LanveMex.common.export.Exportable]
		public string GenderString
		{
			get
			{
				// Any value other than Male or Female, including Unknown and an integer cast
				// outside the enum, yields the unknown-sex string.
				if(Gender == PatientGender.Male)
				{
				    return _male_sex_string;
				}
			    else if (Gender == PatientGender.Female)
				{
				    return _female_sex_string;
				}
			    else
				{
                    return _unknown_sex_string;
				}
			}
		}
	
		[TorreNia.LanveMex.common.export.Exportable]
		public string OrganizationName
		{
			get
			{
				// Returns an empty string rather than null when the labor record or its
				// organization name is missing; DepartmentName and PositionName follow the same
				// rule.
				if(labor_activity != null && labor_activity.organization != null)
				{
					return labor_activity.organization;
				}
			    return string.Empty;
			}
		}

		[TorreNia.LanveMex.common.export.Exportable]
		public string DepartmentName
		{
			get
			{
                if(Department != null && Department.name != null) 
				{
					return Department.name;
				}
			    return string.Empty;
   		    }
		}
	
		[TorreNia.LanveMex.common.export.Exportable]
		public string PositionName
		{
			get
			{
				if(Position != null && Position.name != null) 
				{
					return Position.name;
				}
			    return string.Empty;
			}
		}

		[TorreNia.LanveMex.common.export.Exportable]
		protected DateTime BirthDate_Exported
		{
			get
			{
                // Keeps only the calendar date of the birth and sets the time to 12:00, so the
                // time of day stored in BirthDate does not show.
                return new DateTime(BirthDate.Year, BirthDate.Month, BirthDate.Day, 12, 0, 0, 0);
			}
		}

        public int Weight
        {
            get
            {
                return nWeight;
            }
            set
            {
                nWeight = value;
            }
        }
	
        public int Height
        {
            get
            {
                return nHeight;
            }
            set
            {
                nHeight = value;
            }
        }
	
	    /// <summary>
	    /// Возвращает число полных лет на заданный момент
	    /// </summary>
	    /// <param name="Moment"></param>
	    /// <returns>
					/// Полное число лет.
					/// -1 означает неправильная дата рождения
					/// </returns>
	    public int GetAgeAtGivenMoment(DateTime Moment)
	    {
            // Both values are rebuilt at noon so that only the calendar day counts; the time of
            // day on either input cannot change the result.
            DateTime t = new DateTime(Moment.Year, Moment.Month, Moment.Day, 12, 0, 0);
            DateTime b = new DateTime(BirthDate.Year, BirthDate.Month, BirthDate.Day, 12, 0, 0);
		    // Reached whenever the moment's day comes before the birth day, for example when
		    // BirthDate lies after Moment.
		    if(t < b)
		    {
			    return -1;
		    }

            // If the birthday has not yet come in the moment's year, one year is taken off. Twenty
            // calendar years after birth but one day before the birthday gives 20 - 1 = 19; on the
            // birthday itself it gives 20.
            if(t.Month < b.Month || (t.Month == b.Month && t.Day < b.Day))
		    {
			    return t.Year - b.Year - 1;
		    }

            return t.Year - b.Year;
	    }

		public int  Age
		{
            get
            {
                // Computed against the local clock on every read, so the value can change between
                // two reads.
                return GetAgeAtGivenMoment(DateTime.Now);
            }
		}

		/// <summary>
		/// Copies every listed field from srcPatient to destPatient by reference. The department,
		/// position, education, document, military, labor and address objects end up shared, not
		/// cloned. PasswordHash is not among the copied fields.
		/// </summary>
		public static void Copy(Patient destPatient, Patient srcPatient)
		{
	     	destPatient.Name                = srcPatient.Name;
	     	destPatient.Gender              = srcPatient.Gender;
	     	destPatient.Department          = srcPatient.Department;
	     	destPatient.Position            = srcPatient.Position;
	     	destPatient.BirthDate           = srcPatient.BirthDate;
	     	destPatient.Weight              = srcPatient.Weight;
	     	destPatient.Height              = srcPatient.Height;
	     	destPatient.sportCategory       = srcPatient.sportCategory;
	     	destPatient.education           = srcPatient.education;
	     	destPatient.familyStatus        = srcPatient.familyStatus;
	     	destPatient.childrenCount       = srcPatient.childrenCount;
	     	destPatient.document            = srcPatient.document;
	     	destPatient.military_service    = srcPatient.military_service;
	     	destPatient.labor_activity      = srcPatient.labor_activity;
	     	destPatient.address             = srcPatient.address;
		 	destPatient.dbID                = srcPatient.dbID;
		 	destPatient.strComment          = srcPatient.strComment;
		}

	    public override bool Equals (object obj)
	    {
            // Also false for null, since null is not a Patient.
            if(!(obj is Patient))
            {
                return false;
            }

            Patient cmpObj = (Patient) obj;
            // если у пациентов совпадают ID, то они одинаковые
            if(dbID != cmpObj.dbID)
            {
                return false;
            }
	        	
	        return true;
	    }

        public override string ToString()
        {
            return String.Format("{0}, {1}, {2}, {3}, {4}", Name, GenderString, BirthDate, 
                DepartmentName, PositionName);
        }

	    public override int GetHashCode()
	    {
	        // Returns dbID, so patients that are equal under Equals share a hash code, and
	        // CompareTo can order them by it.
	        return dbID;
	    }

		#region ICloneable Members

		public object Clone()
		{
			return new Patient(this);
		}

		#endregion

        #region IComparable Members

        int System.IComparable.CompareTo(object obj)
        {
            Patient p = (Patient)obj;

            if (this == p)
                return 0;

            // Patients are ordered by dbID. Different patients with equal ids compare as equal.
            if (this.GetHashCode() == p.GetHashCode())
                return 0;

            // With dbID 3 against dbID 7 this returns -1; the reverse pair returns 1.
            if (this.GetHashCode() < p.GetHashCode())
                return -1;

            return 1;
        }

        #endregion

        public static string MaleSexString
        {
            get { return _male_sex_string; }
        }

        public static string FemaleSexString
        {
            get { return _female_sex_string; }
        }

        public static string DefaultOrganization
        {
            get { return _default_organization; }
        }

        public static string UnknownSexString
        {
            get { return _unknown_sex_string; }
        }

		/// <summary>
		/// The parameterless constructor's body does not run here, so department and position come
		/// from the source through Copy. The field initializers still create fresh nested objects,
		/// which Copy then replaces.
		/// </summary>
		public Patient(Patient patient)
		{
			Copy(this,patient);
		}

        private static string LoadString(string id)
        {
            // Looks up id in the TorreNia.LanveMex.common.data.Data resources of the executing
            // assembly.
            return ResourceManagerFactory.GetString(System.Reflection.Assembly.GetExecutingAssembly(),
                "TorreNia.LanveMex.common.data.Data", id);
        }
	}
}
