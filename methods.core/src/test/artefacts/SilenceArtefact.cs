/*
 * Silence artefact, differing from the base only in reading its type name from the
 * artefact.silence resource entry.
 */
using System.Text;
using System.Resources;


namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public class SilenceArtefact : Artefact, ISilenceArtefact
	{
		public SilenceArtefact() : base()
		{
		}

		#region ISilenceArtefact Members

		public override string TypeName
		{
			get
			{
				return rm.GetString("artefact.silence");
			}
		}

		#endregion
	}
}
