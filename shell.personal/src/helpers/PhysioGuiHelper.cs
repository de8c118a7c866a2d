/*
 * Hosts one physio GUI at a time in a single container control and skips the base class's per-team
 * GUI selection. ConstructPhysioGui builds a start/cancel preparation control for tests that
 * record physio signals, and installs the running test's own GUI for all other tests. Both paths
 * go through InstallControl, which empties the container and records the control on the running
 * test data so DestroyPhysioGui can later remove and dispose it. A start click hands the switch to
 * the real GUI to the base class, and a cancel click destroys the GUI and stops the test through
 * the TestHelper.
 */
using System;
using System.Collections.Generic;
using TorreNia.LanveMex.shell.physio.common.assignment;
using TorreNia.LanveMex.shell.physio.common.workspace;
using System.Windows.Forms;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.shell.patient.common;

namespace TorreNia.LanveMex.shell.personal.helpers {
    public class PhysioGuiHelper : TorreNia.LanveMex.shell.physio.common.workspace.PhysioGuiHelper {
        Control m_Container;
        /// <summary>
        /// Set only by ConstructRecordingPreparationPhysioGui. The click handlers compare the
        /// sender against it, so events from an earlier preparation control are ignored.
        /// </summary>
        ITestStartControl m_TestStartControl;
        TestHelper m_Helper;

        public PhysioGuiHelper(TestHelper helper, Control container) {
            m_Helper = helper;
            m_Container = container;
        }


        /// <summary>
        /// Only checks the field for null, so it stays true once any preparation control has been
        /// built.
        /// </summary>
        public bool IsPreparingForRecording {
            get {
                if(m_TestStartControl != null) {
                    return true;
                }
                return false;
            }
        }

        void OnCancelClick(object sender, EventArgs e) {
            ITestStartControl current = m_TestStartControl;
            // The object cast makes this a reference comparison between the event source and the
            // current preparation control.
            if((object)current == sender) {
                DestroyTestStartControlAndCancelInspection(current.Ami);
            }
        }

        void DestroyTestStartControlAndCancelInspection(AssignedMethodInfo assignedMethodInfo) {
            DestroyPhysioGui(assignedMethodInfo);
            m_Helper.StopCurrentTest(assignedMethodInfo.Owner.Owner);
        }

        void OnStartClick(object sender, EventArgs e) {
            ITestStartControl current = m_TestStartControl;
            if((object)current == sender) {
                base.DestroyTestStartControlAndConstructRealPhysioGui(current.Ami);
            }
        }

        #region PhysioGuiHelperBase overrides
        public override void SelectPhysioGuiForCurrentTeam(AssignedMethodInfo ami) {
            //skip selection: we have only one gui here
        }

        public override void ConstructPhysioGui(AssignedMethodInfo ami) {
            if(null == ami) return;

            // Example: a test that records physio signals first gets the start/cancel control, and
            // any other test gets its own GUI at once.
            if(TestHelper.IsTestRecordingPhysioSignals(ami)) {
                ConstructRecordingPreparationPhysioGui(ami);
            } else {
                ConstructRealTestPhysioGui(ami);
            }
        }

        protected override void ConstructRecordingPreparationPhysioGui(AssignedMethodInfo ami) {
            ITestStartControl tcontrol = new AutoStartControl(ami);
            tcontrol.Ami = ami;
            tcontrol.StartPressed += new EventHandler(OnStartClick);
            tcontrol.CancelPressed += new EventHandler(OnCancelClick);

            InstallControl(tcontrol.Control, ami);

            m_TestStartControl = tcontrol;
        }

        protected override void ConstructRealTestPhysioGui(AssignedMethodInfo ami) {
            // Returns without installing anything when no test is running or its test object is
            // missing. A null GUI or GUI control is skipped the same way.
            if(ami.m_RunningTestData == null || ami.m_RunningTestData.m_Test == null) return;

            IPhysioGui gui = ami.m_RunningTestData.m_Test.GetPhysioGui();
            if(gui != null && gui.Control != null) {
                InstallControl(gui.Control, ami);
            }
        }

        protected override void InstallControl(Control gui_control, AssignedMethodInfo ami) {
            // Without running test data nothing is installed, and the container keeps its current
            // content.
            if(ami.m_RunningTestData == null) return;

            gui_control.Dock = DockStyle.Fill;
            gui_control.Visible = true;
            m_Container.Controls.Clear();
            m_Container.Controls.Add(gui_control);
            ami.m_RunningTestData.m_PhysioGuiContainerControl = gui_control;
        }

        public override void DestroyPhysioGui(AssignedMethodInfo ami) {
            if(null == ami) return;

            // A second call finds the recorded control already null and does nothing.
            if(ami.m_RunningTestData.m_PhysioGuiContainerControl != null) {
                m_Container.Controls.Remove(ami.m_RunningTestData.m_PhysioGuiContainerControl);
                ami.m_RunningTestData.m_PhysioGuiContainerControl.Dispose();
                ami.m_RunningTestData.m_PhysioGuiContainerControl = null;
            }
        }
        #endregion PhysioGuiHelperBase overrides

        internal void StartRecording() {
            // Does nothing unless a preparation control exists.
            if(IsPreparingForRecording) {
                m_TestStartControl.ForceStart();
            }
        }
    }
}
