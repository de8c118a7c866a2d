namespace TorreNia.LanveMex.methods.physio.cardio.processing
{
	/// <summary>
	/// Supplies the additional (Baevsky) conclusion text that a presentation may append to the
	/// state-matrix conclusion.
	/// </summary>
	public interface IBayevskiConclusionConstructor
	{
		string GetConclusion(bool bUseNewLineSeparators, CRV_STAT_DATA statistics);
	}
}
