/*
 * Represents one inspection: its id, set id, type and place codes, time span, and the patients and
 * tests attached to it. The copy constructor shares the patients array with its source but does
 * not take the tests, which stay null in the copy. ToString writes a header followed by bracketed
 * lists of the patients and tests, each built from the items' own ToString.
 */
using System;
using System.Text;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for Inspection.
	/// </summary>
	public class Inspection
	{
        public int                      dbId;
		public string                   set_id;	
		public bool                     bComplexMethod;
        public int                      type;
        public int                      place;
	
		public DateTime                 start;
		public DateTime                 finish;

		public Patient[]                patients;

		public InspectionTest[]         tests;

		public Inspection()
		{
		}

		public Inspection(Inspection i)
		{
			start          = i.start;
			finish         = i.finish;
			patients       = i.patients;
			set_id         = i.set_id;
			place          = i.place;
			type           = i.type;
			bComplexMethod = i.bComplexMethod;
			dbId           = i.dbId;
		}

		public Inspection(int dbId, DateTime start, DateTime finish, string set_id, bool bComplex, 
                          int type, int place, InspectionTest[] tests)
		{
		    this.start = start;
			this.finish = finish;
			this.set_id = set_id;
			this.place = place;
			this.type = type;
			bComplexMethod = bComplex;
			this.tests = tests;
			this.dbId = dbId;
		}

        public override string ToString()
        {
            // The header holds dbId, start, finish, set_id and type, separated by spaces.
            string text = String.Format("{0} {1} {2} {3} {4}", dbId, start, finish, set_id, type, place);
            StringBuilder builder = new StringBuilder(text);

            if(patients != null && patients.Length != 0)
            {
                // Each item is followed by a comma and a newline. After the loop the last two
                // characters are overwritten to close the list, so patients A and B give
                // "\n(A,\nB) ".
                builder.Append("\n(");
                for (int i = 0; i < patients.Length; ++i)
                {
                    builder.AppendFormat("{0},\n", patients[i].ToString());
                }
                builder[builder.Length - 2] = ')';
                builder[builder.Length - 1] = ' ';
            }

            // The same closing step applies to the tests; a null or empty array adds nothing.
            if(tests != null && tests.Length != 0)
            {
                builder.Append("\n(");
                for (int i = 0; i < tests.Length; ++i)
                {
                    builder.AppendFormat("{0},\n", tests[i].ToString());
                }
                builder[builder.Length - 2] = ')';
                builder[builder.Length - 1] = ' ';
            }

            return (builder != null) ? builder.ToString() : text;
        }
	}
}
