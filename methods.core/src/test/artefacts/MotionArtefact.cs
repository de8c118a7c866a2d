/*
 * Motion artefact, differing from the base only in reading its type name from the artefact.motion
 * resource entry.
 */
using System.Text;
using System.Resources;


namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public class MotionArtefact : Artefact, IMotionArtefact
	{
		public MotionArtefact()
			: base()
		{
		}

		#region MotionArtefact Members

		public override string TypeName
		{
			get
			{
				return rm.GetString("artefact.motion");
			}
		}

		#endregion
	}
}
