/*
 * Builds a DataTable whose columns come from a patient's exportable members, then fills one row
 * from the same patient. Columns are named by the patient type's full name plus the member, and
 * their captions are expected to differ from the member names.
 */
using System;
using System.Data;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.export;
using Xunit;

namespace TorreNia.LanveMex.tests.common
{
	public class ExportTests
	{
		[Fact]
		public void PatientExportableMembersFillATableWithCaptions()
		{
			Patient patient = new Patient(7, "Anna", Patient.PatientGender.Female, new DateTime(1980, 5, 17),
				new Department("Cardiology", 1, 0), new Position("Nurse", 2));
			using (TypeHandler handler = new TypeHandler())
			{
				DataTable table = handler.GetExportedDataFormat(patient);
				handler.GetExportedData(table, patient);

				Assert.Equal(7, table.Columns.Count);
				DataRow row = table.Rows[0];
				Assert.Equal("Anna", row["TorreNia.LanveMex.common.data.Patient.Name"]);
				Assert.Equal(7, row["TorreNia.LanveMex.common.data.Patient.dbID"]);
				Assert.Equal("Cardiology", row["TorreNia.LanveMex.common.data.Patient.DepartmentName"]);
				// A birth date given at midnight is exported at 12:00 of the same day.
				Assert.Equal(new DateTime(1980, 5, 17, 12, 0, 0), row["TorreNia.LanveMex.common.data.Patient.BirthDate_Exported"]);
				foreach (DataColumn column in table.Columns)
				{
					// every caption comes from the export resource, not the member name
					Assert.False(column.ColumnName.EndsWith("." + column.Caption), column.ColumnName);
				}
			}
		}
	}
}
