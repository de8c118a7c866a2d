/*
 * Carries one test's database id, method id, comment, start and finish times, and two streams.
 */
using System;
using System.IO;

namespace TorreNia.LanveMex.common.data
{
	/// <summary>
	/// Summary description for InspectionTest.
	/// </summary>
	public class InspectionTest
	{
	    public int                      dbId;
		public string                   method_id  = string.Empty;
		public string                   comment    = string.Empty;
	    public DateTime                 start;
	    public DateTime                 finish;
		/// <summary>
		/// The class only keeps the stream references; nothing in this class opens, reads or closes
		/// them.
		/// </summary>
		public System.IO.Stream         data;
		public System.IO.Stream         cached_results;
	
		public InspectionTest()
		{
		}

		public InspectionTest(int dbId, DateTime start, DateTime finish, string method_id, string comment)
		{
		    this.start = start;
			this.finish = finish;
			this.method_id = method_id;
			this.dbId = dbId;
			this.comment = comment;
		}

        public override string ToString()
        {
            // The text lists dbId, start, finish and method_id; the comment and both streams are
            // left out.
            return String.Format("{0}, {1}, {2}, {3}", dbId, start, finish, method_id);
        }
	}
}
