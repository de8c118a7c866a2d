using TorreNia.LanveMex.methods.core.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// Places a result in the 5x5 state matrix: the row (0-based) from the mean interval, the column
	/// from its standard deviation, both in milliseconds, by ascending class boundaries.
	/// </summary>
	public interface IStateMatrixStateClassifier
	{
		int GetStateMatrix_Row(double M_NN);
		int GetStateMatrix_Col(double SIGMA_NN);
		double[] GetRowClassBoundary();
		double[] GetColClassBoundary();
	}

	/// <summary>
	/// The matrix with the fixed boundaries of StateMatrixStateClassifier.
	/// </summary>
	public class DefaultStateMatrix : IStateMatrixStateClassifier
	{
		/// <summary>
		/// The heart rate in the middle of the centre row, rounded: 60000 / ((673 + 850) / 2) = 79 bpm.
		/// </summary>
		public static int GetHeartRateMidPointForSettings()
		{
			double[] rows = StateMatrixStateClassifier.GetRowClassBoundary();
			return (int)System.Math.Round(60000.0 / ((rows[2] + rows[3]) / 2.0));
		}

		public virtual double[] GetRowClassBoundary()
		{
			return StateMatrixStateClassifier.GetRowClassBoundary();
		}

		public virtual double[] GetColClassBoundary()
		{
			return StateMatrixStateClassifier.GetColClassBoundary();
		}

		public int GetStateMatrix_Row(double M_NN)
		{
			return ClassificationHelper.GetClass(M_NN, GetRowClassBoundary());
		}

		public int GetStateMatrix_Col(double SIGMA_NN)
		{
			return ClassificationHelper.GetClass(SIGMA_NN, GetColClassBoundary());
		}
	}
}
