/*
 * Plain holder that pairs a patient id with PhysioData; the parameterless constructor leaves
 * physio_data null and patient_id zero.
 */
using TorreNia.LanveMex.monitor;

namespace TorreNia.LanveMex.methods.core.data
{
	public class PatientPhysioData
	{
		public PhysioData physio_data;
		public long patient_id;

		#region Constructors
		public PatientPhysioData() { }

		public PatientPhysioData(long patient_id, PhysioData physio_data)
		{
			this.patient_id = patient_id;
			this.physio_data = physio_data;
		}
		#endregion // Constructors
	}
}
