/*
 * Maps an M_NN value to a state-matrix row and a SIGMA_NN value to a column by passing each value,
 * with its own fixed ascending boundary array, to ClassificationHelper.GetClass.
 */
using TorreNia.LanveMex.methods.core.processing;

namespace TorreNia.LanveMex.methods.physio.cardio.processing {
    public static class StateMatrixStateClassifier {
        public static int GetStateMatrix_Row(double M_NN) {
            return ClassificationHelper.GetClass(M_NN, GetRowClassBoundary());
        }
        public static int GetStateMatrix_Col(double SIGMA_NN) {
            return ClassificationHelper.GetClass(SIGMA_NN, GetColClassBoundary());
        }
        /// <summary>
        /// A new array is built on every call, so a caller that changes the returned boundaries
        /// does not change later classifications.
        /// </summary>
        public static double[] GetRowClassBoundary() {
            return new double[] { 0, 607.0, 673.0, 850.0, 938.0, 1500 };
        }
        public static double[] GetColClassBoundary() {
            return new double[] { 0, 22.0, 31.0, 55.0, 76.0, 100.0 };
        }
    }
}
