/*
 * Runs a cardio test as a single stimulus/reaction atom. InitializeContent first checks that the
 * patient's device has a PPG or ECG channel, then builds that atom from the time and interval
 * limits in the settings. CreatePhysioGui creates the TestController that PreProcessAtom and
 * PostProcessAtom notify and that GetTestState and GetCurrentStimulusProgress query;
 * DestroyPhysioGui disposes it. The settings start from defaults, and Set replaces them with a
 * clone.
 */
using System;
using log4net;
using TorreNia.LanveMex.device.hardware;
using TorreNia.LanveMex.device.hardware.channels;
using TorreNia.LanveMex.device.logical;
using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.methods.core.test;
using TorreNia.LanveMex.methods.physio.cardio.methodfactory;
using TorreNia.LanveMex.methods.physio.cardio.settings;
using TorreNia.LanveMex.methods.physio.cardio.settings.ui.progress;
using TorreNia.LanveMex.methods.physio.cardio.test.control;
using TorreNia.LanveMex.monitor;
using IDevice = TorreNia.LanveMex.device.logical.IDevice;

namespace TorreNia.LanveMex.methods.physio.cardio.test
{
    /// <summary>
    /// This test implementation is used for all methods of Cardio physio family.
    /// </summary>
    public abstract class Test : methods.core.test.Test
    {
        #region protected members
        /// <summary>
        /// Created by the factory here, then reset to defaults in the constructor.
        /// </summary>
        protected TestSettings m_settings = Method_Base.CreateHrvTestSettings();
        #endregion

        #region private members
        private ILog log = LogManager.GetLogger(typeof(Test));
        /// <summary>
        /// Created in CreatePhysioGui and cleared in DestroyPhysioGui; the atom hooks and
        /// GetCurrentStimulusProgress skip it while it is null.
        /// </summary>
        private ITestController m_TestDurationController = null;
        #endregion

        #region abstract members
        protected abstract ITestControllerGui CreateTestDurationControllerGui();
        #endregion

        #region Constructors
        public Test()
        {
            m_settings.Default();
        }
        #endregion

        #region ITest overrides
        public override IInterruptedTestState GetInterruptedTestState()
        {
            // Interruption and resuming are not supported, so this always throws.
            throw new NotSupportedException("This method does not support interruption/resuming.");
        }

        public override ITestState GetTestState()
        {
            // Progress defaults to 0, and the remaining-time fields are set only in interval-count
            // mode.
            TestState result = new TestState();
            result.m_progress = 0.0f;

            // Flag indicating whether we should cancel the test based on the 
            // condition test duration limit type is:
            // IntervalCountLimit: we need to continue the test until we get
            // specified intervals number.
            // TimeLimit: no matter how many intervals we collected during this 
            // test, we should finish it at the end of specified test time.
            if (m_settings.m_TestDurationLimitType == TestSettings.TestDurationLimitType.IntervalCountLimit)
            {
                // progress / etc
                result.EstimatedRemainingTimeValid = true;
                // In interval-count mode the controller supplies both the progress and the
                // remaining seconds.
                result.m_progress = m_TestDurationController.GetProgress();
                result.EstimatedRemainingTime = m_TestDurationController.GetRemainingTimeInSeconds();
            }
            else
            {
                // calculate progress by number of collected stimuli
                result.m_progress = base.GetTestState().Progress;
            }
            return result;
        }

        public IMonitor GetMonitor()
        {
            // The monitor comes from the single patient's physio data dispatcher.
            return (base.GetSinglePatient().physio_data_dispatcher.GetMonitor());
        }
        #endregion

        #region protected ITest overrides

        protected override IPatientGui CreatePatientGui(PatientWithWorkplace patient)
        {
            // No per-patient GUI is created.
            return null;
        }

        protected override IPhysioGui CreatePhysioGui()
        {
            ITestControllerGui gui = CreateTestDurationControllerGui();
            // The controller is built even when the GUI is null; the manual-finish flag is read
            // once here, so later settings changes do not reach an existing controller.
            m_TestDurationController = new TestController(gui, this, m_settings.m_bAllowManualFinish);

            if ((gui != null) && (gui.GuiControl != null))
            {
                // A PhysioGui is returned only when a GUI control exists.
                return new PhysioGui(gui.GuiControl);
            }
            return null;
        }

        protected override void DestroyPhysioGui()
        {
            if (m_TestDurationController != null)
            {
                // The controller is disposed and nulled before the base teardown, so the atom
                // hooks stop forwarding to it.
                m_TestDurationController.Dispose();
                m_TestDurationController = null;
            }
            base.DestroyPhysioGui();
        }
        #endregion

        #region check for physio data

        private bool HasHeartRateChannels(IDevice device)
        {
            // True when at least one PPG or ECG channel is found.
            return GetHeartRateChannels(device).Length > 0;
        }

        private IChannel[] GetHeartRateChannels(IDevice device)
        {
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            foreach (IChannel channel in device.GetChannels())
            {
                // A channel counts only when its physio data type name equals the PPG or ECG
                // channel interface's full name.
                string signalType = SignalNameProvider.GetPhysioDataType(channel);
                if ((signalType == typeof(IPPGChannel).FullName) ||
                    (signalType == typeof(IECGChannel).FullName))
                {
                    result.Add(channel);
                }
            }
            // Returns an empty array when nothing matches.
            return (IChannel[])result.ToArray(typeof(IChannel));
        }

        private void CheckPhysioDataAvailablity()
        {
            PatientWithWorkplace patient = GetSinglePatient();
            // A null dispatcher short-circuits the check, so GetDevice is never called on null.
            if ((patient.physio_data_dispatcher == null) ||
                (!HasHeartRateChannels(patient.physio_data_dispatcher.GetDevice())))
            {
                // The exception reports a single group of compatible types, either PPG or ECG.
                RequiredPhysioDataNotAvailable.compatible_channels[] compatibles = 
                  new RequiredPhysioDataNotAvailable.compatible_channels[1];
                compatibles[0] = new RequiredPhysioDataNotAvailable.compatible_channels
                  (new string[]{ typeof(IPPGChannel).FullName, typeof(IECGChannel).FullName});
                throw new RequiredPhysioDataNotAvailable(compatibles);
            }
        }
        #endregion

        protected override void InitializeContent()
        {
            // Runs first, so no atom is built when heart rate data is missing.
            CheckPhysioDataAvailablity();

            // init stimuluses
            AtomsSourceList.Clear();
            // The list is cleared above, so repeated initialization still leaves exactly one atom.
            Stimulus stimulus = new Stimulus();
            stimulus.timeout = m_settings.m_StimulTimeLimit;
            stimulus.maxintervals = m_settings.m_IntervalCountLimit;
            // The interval limit is enforced only in IntervalCountLimit mode, although both limits
            // are always copied.
            stimulus.m_bUseIntervals = (m_settings.m_TestDurationLimitType ==
                                        TestSettings.TestDurationLimitType.IntervalCountLimit);

            AtomsSourceList.Add(new Atom(stimulus, new Reaction()));
        }

        protected override void PreProcessAtom(IAtom atom)
        {
            // Base processing runs before the controller is told that the atom has begun.
            base.PreProcessAtom(atom);

            if (m_TestDurationController != null)
            {
                m_TestDurationController.OnBeginAtom(atom.stimulus as Stimulus, 
                  atom.reaction as Reaction);
            }
        }

        protected override void PostProcessAtom(IAtom atom)
        {
            base.PostProcessAtom(atom);

            if (m_TestDurationController != null)
            {
                m_TestDurationController.OnEndAtom();
            }
        }

        protected override float GetCurrentStimulusProgress()
        {
            if (m_TestDurationController != null)
            {
                // Returns 0 while no controller exists.
                return (m_TestDurationController.GetProgress());
            }
            return (0.0f);
        }

        public void OnUserCancelledTest()
        {
            // Forwards an operator cancel to the base cancellation path.
            OnOperatorCancelledTest();
        }

        protected override string GetMethodAlias()
        {
            return Method_Utils.GetMethodInfo().Alias;
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        #region ISettingsSupport

        //overrides base.GetCategory based on methods.core.settings.Category.
        public override Category GetCategory()
        {
            return Category.Test;
        }

        public override ISettings Get()		//Test
        {
            // Returns the live settings field, not a copy.
            return m_settings;
        }

        public override void Set(ISettings settings)		//Test
        {
            log.Debug("Test is setting up.");
                        
            // Settings that are not a TestSettings reach only the base, and m_settings is kept as
            // it was.
            base.Set(settings);

            if (settings is TestSettings)
            {
								//get settings for later use in test process
                m_settings = (TestSettings)((ICloneable)settings).Clone();
                // The three limits are logged after the clone replaces the previous settings.
                log.Debug(m_settings.m_TestDurationLimitType);
                log.Debug(m_settings.m_IntervalCountLimit);
                log.Debug(m_settings.m_StimulTimeLimit);
            }
        }
        #endregion

    }
}
