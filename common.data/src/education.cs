/*
 * Records an education level code, institution id and name, and a graduation date. The copy
 * constructor copies these fields for Clone, and instances are ordered by hash code.
 */
using System;

namespace TorreNia.LanveMex.common.data
{
    /// <summary>
    /// Summary description for Education.
    /// </summary>
    public class Education : System.ICloneable, System.IComparable
    {
        public Education()
        {
			
        }

        public Education(Education src)
        {
            educationalLevel   = src.educationalLevel;
            institutionsId     = src.institutionsId;
            institutionsName   = src.institutionsName;
            GraduationDate     = src.GraduationDate;
        }

        #region IComparable Members

        int System.IComparable.CompareTo(object obj)
        {
            // Returns 0 only for the same instance. Every other pair gets -1 when this hash code
            // is at most obj's, else 1, and a null obj throws on its GetHashCode.
            Education education = (Education)obj;

            if(this == education)
                return 0;

            if(this.GetHashCode() <= obj.GetHashCode()) 
                return -1;

            return 1;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new Education(this);
        }

        #endregion

        public string   institutionsName   = string.Empty;
        /// <summary>
        /// The graduation date starts at DateTime.MinValue and the institution name at an empty
        /// string.
        /// </summary>
        public DateTime GraduationDate     = DateTime.MinValue;
        public int      educationalLevel;
        public int      institutionsId;
    }
}
