/*
 * Lets the operator mark silence by holding the Space key: the press raises the artefact begin
 * notification and the release raises the end, so the artefact spans the time the key is held.
 * Both handlers are subscribed in the constructor and removed in Dispose.
 */
using System.Windows.Forms;

using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public class SilenceArtefactController : ArtefactController
	{
		KeyboardKeyObserver m_HotKeyObserver;

		public SilenceArtefactController()
			: base()
		{
			m_HotKeyObserver = KeyboardEngine.GetInstance().GetKeyObserver(System.Windows.Forms.Keys.Space);
			m_HotKeyObserver.KeyPressed += new KeyboardKeyObserver.KeyPressedDelegate(m_HotKeyObserver_KeyPressed);
			m_HotKeyObserver.KeyReleased += new KeyboardKeyObserver.KeyReleasedDelegate(m_HotKeyObserver_KeyReleased);
		}

		#region ArtefactController Members

		public override Control Control
		{
			get
			{
				// Each read creates a new SilenceCtrl.
				return new SilenceCtrl(this);
			}
		}

		public override void Dispose()
		{
			base.Dispose();

			m_HotKeyObserver.KeyPressed -= new KeyboardKeyObserver.KeyPressedDelegate(m_HotKeyObserver_KeyPressed);
			m_HotKeyObserver.KeyReleased -= new KeyboardKeyObserver.KeyReleasedDelegate(m_HotKeyObserver_KeyReleased);
			m_HotKeyObserver = null;
		}

		void m_HotKeyObserver_KeyPressed()
		{
			OnArtefactBegin();
		}

		void m_HotKeyObserver_KeyReleased()
		{
			OnArtefactEnd();
		}

		#endregion
	}
}
