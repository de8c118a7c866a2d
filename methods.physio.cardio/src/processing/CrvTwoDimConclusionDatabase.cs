namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// The conclusion texts of the state matrix, one per cell; row and column are 1-based (1..5).
	/// </summary>
	public abstract class CrvTwoDimConclusionDatabase
	{
		public abstract string GetConclusion(int row, int col);
	}
}
