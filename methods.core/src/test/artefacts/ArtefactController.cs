using System;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;

using TorreNia.LanveMex.common.utils;

namespace TorreNia.LanveMex.methods.core.test.artefacts
{
	public interface IMotionArtefact : IArtefact
	{
	}

	public interface ISilenceArtefact : IArtefact
	{
	}

	/// <summary>
	/// Base of the controllers that let the operator mark artefacts during a test. While active, a begin is taken
	/// only outside an artefact and an end only inside one; each accepted request raises its event.
	/// </summary>
	public abstract class ArtefactController : IArtefactController
	{
		private bool m_bActive = true;
		private bool m_bInArtefact;

		public event ArtefactBeginDelegate ArtefactBegin;
		public event ArtefactEndDelegate ArtefactEnd;

		public abstract Control Control { get; }

		public bool IsActive
		{
			get { return m_bActive; }
			set { m_bActive = value; }
		}

		public virtual string Title
		{
			get
			{
				return ResourceManagerFactory.GetInstance( "TorreNia.LanveMex.methods.core.test.artefacts.strings", Assembly.GetExecutingAssembly() ).GetString( "artefact.generic" );
			}
		}

		public bool OnArtefactBegin()
		{
			if ( !m_bActive || m_bInArtefact )
				return false;
			m_bInArtefact = true;
			if ( ArtefactBegin != null )
				ArtefactBegin( this );
			return true;
		}

		public bool OnArtefactEnd()
		{
			if ( !m_bInArtefact )
				return false;
			m_bInArtefact = false;
			if ( ArtefactEnd != null )
				ArtefactEnd( this );
			return true;
		}

		public virtual void Dispose()
		{
			ArtefactBegin = null;
			ArtefactEnd = null;
		}
	}

	/// <summary>
	/// Button that marks a motion artefact, as the M key does.
	/// </summary>
	public class MotionCtrl : UserControl
	{
		private MotionArtefactController m_parent;

		public MotionCtrl( MotionArtefactController parent )
		{
			m_parent = parent;
			Button button = new Button();
			button.Dock = DockStyle.Fill;
			button.Text = ResourceManagerFactory.GetInstance( "TorreNia.LanveMex.methods.core.test.artefacts.strings", Assembly.GetExecutingAssembly() ).GetString( "artefact.motion" );
			button.Click += delegate
			{
				if ( m_parent.OnArtefactBegin() )
					m_parent.OnArtefactEnd();
			};
			Controls.Add( button );
			Size = new System.Drawing.Size( 160, 32 );
		}
	}
}
