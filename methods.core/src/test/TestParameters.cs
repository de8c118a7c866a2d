using System.Windows.Forms;

namespace TorreNia.LanveMex.methods.core.test
{
	/// <summary>
	/// What a test is opened with: the patients and their workplaces, the caller's object (handed back in every
	/// TestEventArgs.Param), the owner form and, when a test is resumed, the state it was interrupted in.
	/// </summary>
	public class TestParameters
	{
		public PatientWithWorkplace[] patients;
		public object param;
		public Form form;
		public IInterruptedTestState interrupted_state;

		public TestParameters()
		{
		}

		/// <summary>
		/// The patients are copied; the caller's object, form and interrupted state are shared.
		/// </summary>
		public TestParameters( TestParameters src )
		{
			if ( src.patients != null )
			{
				patients = new PatientWithWorkplace[src.patients.Length];
				for ( int i = 0; i < patients.Length; ++i )
				{
					patients[i] = src.patients[i] == null ? null : new PatientWithWorkplace( src.patients[i] );
				}
			}
			param = src.param;
			form = src.form;
			interrupted_state = src.interrupted_state;
		}
	}
}
