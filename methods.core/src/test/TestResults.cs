using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test.artefacts;

namespace TorreNia.LanveMex.methods.core.test
{
	/// <summary>
	/// What Test.SaveResults stores in the PDS2 container: the settings the test ran with, the artefacts marked and
	/// the atoms done (stimulus with the physio sync marks, and the reaction).
	/// </summary>
	public class TestResults
	{
		public ISettings Settings;
		public IArtefact[] Artefacts = new IArtefact[0];
		public IAtom[] Atoms = new IAtom[0];
	}
}
