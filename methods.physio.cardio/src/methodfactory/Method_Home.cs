/*
 * Method_Home assembles the home cardio variant: each Create call builds a new instance of one
 * component, which is the dynamics presentation, test, data processor, report builder or screen
 * presentation. Only the dynamics presentation is guarded against constructor failure; the other
 * factories let any exception reach the caller.
 */
namespace TorreNia.LanveMex.methods.physio.cardio.methodfactory
{
	internal class Method_Home : Method_Base
	{
		#region Dynamics presentation in peripheral plane
		public override TorreNia.LanveMex.methods.core.IMethodDynamicsPresentation CreateMethodDynamicsPresentation()
		{
			// MethodDynamicsPresentation's constructor throws when no dynamics extension is
			// registered for the cardio method, so callers get null here and must treat it as "no
			// dynamics view".
			try
			{
				return new TorreNia.LanveMex.methods.physio.cardio.presentation.dynamics.MethodDynamicsPresentation();
			}
			catch
			{
				return null;
			}
		}
		#endregion

		/// <summary>
		/// Create implementation of periphery plane test which runs device.
		/// </summary>
		public override TorreNia.LanveMex.methods.core.ITest CreateTestObject()
		{
			return new TorreNia.LanveMex.methods.physio.cardio.test.home.HomeTest();
		}

		public override TorreNia.LanveMex.methods.core.IMethodDataProcessor CreateMethodDataProcessor()
		{
			return new TorreNia.LanveMex.methods.physio.cardio.processing.DataProcessor_Personal();
		}

		/// <summary>
		/// Create builder for enhanced textual dataset output. A report.
		/// </summary>
		public override TorreNia.LanveMex.methods.core.IMethodReportBuilder CreateMethodReportRenderer()
		{
			return new TorreNia.LanveMex.methods.physio.cardio.presentation.report.home.PromoReport();
		}

		public override TorreNia.LanveMex.methods.core.IMethodDataPresentation CreateMethodDataPresentation()
		{
			return new TorreNia.LanveMex.methods.physio.cardio.presentation.screen.home.DataPresentation();
		}
	}
}
