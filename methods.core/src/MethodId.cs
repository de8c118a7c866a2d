namespace TorreNia.LanveMex.methods.core
{
	/// <summary>
	/// Summary description for MethodId.
	/// </summary>
	public class MethodID
	{
		/// <summary>
		/// Идентификатор некорректного метода
		/// </summary>
		public static readonly string IncorrectMethodID = "0";

		/// <summary>
		/// Идентификатор метода СВМР
		/// </summary>
		public static readonly string SvmrMethodID = "TorreNia.LanveMex.methods.operators.svmr";

		/// <summary>
		/// Идентификатор метода сумации
		/// </summary>
		public static readonly string SummMethodID = "TorreNia.LanveMex.methods.operators.summ";

		/// <summary>
		/// Идентификатор метода СЦВМР
		/// </summary>
		public static readonly string CvmrMethodID = "TorreNia.LanveMex.methods.operators.cvmr";

		/// <summary>
		/// Идентификатор метода КАРДИО
		/// </summary>
		public static readonly string CardioMethodID = "TorreNia.LanveMex.methods.physio.cardio";

        /// <summary>
        /// These IDs are compared by string equality with TestInfo.MethodId, so changing a value
        /// stops data carrying the old value from matching.
        /// </summary>
        public static readonly string BloodPressureMethodID = "TorreNia.LanveMex.methods.physio.bloodpressure";

        public static readonly string  TpsMethodId = "TorreNia.LanveMex.methods.operators.tps";

		public static readonly string  AFS_Cardio_CVMR = "TorreNia.LanveMex.methods.complex.afs.cardio.cvmr";

		public static readonly string  MovObjID       =  "TorreNia.LanveMex.methods.operators.mov_obj";

		public MethodID()
		{
		}
	}
}
