using System;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.export;

namespace TorreNia.LanveMex.methods.core.data
{
	/// <summary>
	/// Who was tested with which method, when and where: the first object of every test's PDS2 container.
	/// </summary>
	public class TestInfo
	{
		public string MethodId = string.Empty;
		[Exportable]
		public string MethodAlias = string.Empty;
		public string MethodTitle = string.Empty;
		[Exportable]
		public string Comment = string.Empty;
		[Exportable]
		public DateTime StartTime;
		[Exportable]
		public DateTime FinishTime;
		[Exportable]
		public Patient[] Patients = new Patient[0];
		// The name is spelled as its callers spell it (the 'c' is U+0441).
		public InspectionType InspeсtionType;
		public InspectionPlace InspectionPlace;

		/// <summary>
		/// The inspection is dated by the start of the test.
		/// </summary>
		public DateTime InspectionTime
		{
			get { return StartTime; }
		}
	}
}
