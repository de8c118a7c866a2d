/*
 * Lets the operator mark a motion artefact with the M key: each press raises the artefact begin
 * and end notifications back to back, so the artefact has no duration.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core.test;

namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public class MotionArtefactController : ArtefactController
	{
		KeyboardKeyObserver m_HotKeyObserver;

		public MotionArtefactController()
			: base()
		{
			m_HotKeyObserver = KeyboardEngine.GetInstance().GetKeyObserver(System.Windows.Forms.Keys.M);
			m_HotKeyObserver.KeyPressed += new KeyboardKeyObserver.KeyPressedDelegate(m_HotKeyObserver_KeyPressed);
		}

		#region ArtefactController Members

		public override Control Control
		{
			get
			{
				// A new MotionCtrl is created on every read of this property.
				return new MotionCtrl(this);
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			// Removing a new delegate instance works because delegates compare equal by target and
			// method.
			m_HotKeyObserver.KeyPressed -= new KeyboardKeyObserver.KeyPressedDelegate(m_HotKeyObserver_KeyPressed);
			m_HotKeyObserver = null;
		}

		void m_HotKeyObserver_KeyPressed()
		{
			OnArtefactBegin();
			OnArtefactEnd();
		}

		#endregion
	}
}
