/*
 * Defines OutputDataCache, a plain holder for a processor's settings, version and output data, and
 * PhysioGuiHelper, an abstract base that picks which physio GUI to build for an
 * AssignedMethodInfo. ConstructPhysioGui builds the recording preparation GUI when TestHelper
 * reports the test is recording physio signals, and otherwise builds the real test GUI.
 * DestroyTestStartControlAndConstructRealPhysioGui removes the current GUI, builds the real one
 * and then runs the test.
 */
using System;
using System.Windows.Forms;

using TorreNia.LanveMex.common.gui;

using TorreNia.LanveMex.shell.physio.common.assignment;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
	/// <summary>
	/// The properties store and return their values unchecked.
	/// </summary>
	public class OutputDataCache : IOutputDataCache
	{
		private TorreNia.LanveMex.methods.core.settings.ISettings m_ProcessorSettings;

		public TorreNia.LanveMex.methods.core.settings.ISettings ProcessorSettings
		{
			get { return m_ProcessorSettings; }
			set { m_ProcessorSettings = value; }
		}

		private int m_ProcessorVersion;

		public int ProcessorVersion
		{
			get { return m_ProcessorVersion; }
			set { m_ProcessorVersion = value; }
		}

		private TorreNia.LanveMex.methods.core.IOutputData m_ProcessorOutputData;

		public TorreNia.LanveMex.methods.core.IOutputData ProcessorOutputData
		{
			get { return m_ProcessorOutputData; }
			set { m_ProcessorOutputData = value; }
		}

		public OutputDataCache() 
            : base()
		{
		}
	}
	
	public abstract class PhysioGuiHelper
	{
		public abstract void SelectPhysioGuiForCurrentTeam( AssignedMethodInfo ami );
		protected abstract void ConstructRecordingPreparationPhysioGui( AssignedMethodInfo ami );
		protected abstract void ConstructRealTestPhysioGui( AssignedMethodInfo ami );
		protected abstract void InstallControl( Control gui_control, AssignedMethodInfo ami );
		public abstract void DestroyPhysioGui( AssignedMethodInfo ami );

		public PhysioGuiHelper()
		{
		}

		/// <summary>
		/// Run is called only after the real GUI is built, so the test starts with it installed;
		/// any exception from Run is rethrown to the caller.
		/// </summary>
		protected void DestroyTestStartControlAndConstructRealPhysioGui( AssignedMethodInfo ami )
		{
			//remove the test start control
			DestroyPhysioGui( ami );
			
			//construct the real physio gui
			ConstructRealTestPhysioGui( ami );
			
			//start the test
			try
			{
				ami.m_RunningTestData.m_Test.Run();
			}
			catch( Exception )
			{
				throw;
			}
		}
		
		public virtual void ConstructPhysioGui( AssignedMethodInfo ami )
		{
			// With no assigned method, no GUI is built.
			if (ami == null)
				return;
			
			//if we are in rec preparation, construct a rec preparation gui
			if ( TestHelper.IsTestRecordingPhysioSignals(ami) )
			{
				ConstructRecordingPreparationPhysioGui( ami );
				return;
			}
			
			//otherwise construct a real physio gui
			ConstructRealTestPhysioGui( ami );
		}
	}

}
