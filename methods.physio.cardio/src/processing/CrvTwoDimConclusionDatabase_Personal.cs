namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// The home edition's conclusion texts (resource two_dim_conclusions_personal, keys
	/// Conclusion_user_ROW_COL).
	/// </summary>
	public class CrvTwoDimConclusionDatabase_Personal : CrvTwoDimConclusionDatabase
	{
		public override string GetConclusion(int row, int col)
		{
			return two_dim_conclusions_personal.ResourceManager.GetString(
				string.Format("Conclusion_user_{0}_{1}", row, col), two_dim_conclusions_personal.Culture);
		}
	}
}
