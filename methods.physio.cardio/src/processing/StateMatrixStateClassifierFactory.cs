/*
 * Hands out a new PersonalStateMatrixClassifier on every call; the overload passes the resting
 * heart rate in beats per minute to its constructor.
 */
namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
    public static class StateMatrixStateClassifierFactory
    {
        public static IStateMatrixStateClassifier GetStateMatrixClassifier()
        {
            return new PersonalStateMatrixClassifier();
        }


        public static IStateMatrixStateClassifier GetStateMatrixClassifier(int heart_rate_at_rest_bpm)
        {
            return new PersonalStateMatrixClassifier(heart_rate_at_rest_bpm);
        }
    }
}
