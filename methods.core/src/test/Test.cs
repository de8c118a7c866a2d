using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.methods.core.settings;
using TorreNia.LanveMex.pds;
using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using TorreNia.LanveMex.common.verification;
using System.Resources;
using TorreNia.LanveMex.methods.core.patient.validation;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace TorreNia.LanveMex.methods.core.test
{
    /// <summary>
    /// Base for timed tests. Atoms run one at a time on a separate thread started by Start. The
    /// caller's thread only signals that thread through the wait handles and pumps messages while
    /// it waits.
    /// </summary>
    public abstract class Test : ITest, ICustomizable, IDisposable
    {
        private ILog log = LogManager.GetLogger(typeof(Test));

        #region ITest Members
        protected IAtom CurrentAtom;
        private TestStateEnum m_State;

        private BasicTestSettings m_BasicSettings;
        /// <summary>
        /// Pending atoms, with the current one at index 0. It is removed only once the atom
        /// completes.
        /// </summary>
        protected List<IAtom> AtomsSourceList;
        protected List<IAtom> AtomsDoneList;
        private List<TorreNia.LanveMex.methods.core.test.artefacts.IArtefact> m_Artefacts;
        protected TestParameters cb;
        /// <summary>
        /// ThreadRunning tells Start the thread is alive. StopThread is manual-reset, so it stays
        /// set for the initial wait and for every wait inside RunAtom. ProceedWithAtomLoop releases
        /// the thread from its initial wait when Run is called.
        /// </summary>
        protected AutoResetEvent ThreadRunning;
        protected ManualResetEvent StopThread;
        protected ManualResetEvent ThreadExited;
        protected AutoResetEvent ProceedWithAtomLoop;
        private ISettings m_OriginalSettings;
        protected IPatientGui PatientGui;
        protected IPhysioGui PhysioGui;

        protected abstract string GetMethodAlias();
        protected abstract void InitializeContent();

        /// <summary>
        /// Конструктор не вызывает Restart().
        /// </summary>
        public Test()
        {
            // класс-наследник может переопределить значения полей в 
            // RegisterInitialStage, и тогда слепой Restart это сломает.
            m_BasicSettings = new BasicTestSettings();
            m_BasicSettings.Default();
            AtomsDoneList = new List<IAtom>();
            AtomsSourceList = new List<IAtom>();
            m_Artefacts = new List<TorreNia.LanveMex.methods.core.test.artefacts.IArtefact>();
            cb = new TestParameters();
            ThreadRunning = new AutoResetEvent(false);
            StopThread = new ManualResetEvent(false);
            ThreadExited = new ManualResetEvent(false);
            ProceedWithAtomLoop = new AutoResetEvent(false);
            m_State = TestStateEnum.Created;
        }
        /// <summary>
        /// Открыть тест. В этот момент тест может открыть нужные ему файлы, а также выполнить другие необходимые операции и инициализацию. 
        /// Открыть тест. В этот момент тест может открыть нужные ему файлы, а также выполнить другие необходимые операции и инициализацию. 
        /// </summary>
        /// <param name="cb">Параметры для работы тест-объекта, включающие информацию о пациенте, параметры и обратные вызовы для сообщения об обновлении состояния теста и его окончании, а также об ошибках.</param>
        public virtual void Open(TestParameters cb)
        {
            // Throws ArgumentException for null parameters or a missing or null patient, before
            // any state changes.
            CheckOpenParametersAndEntryConditions(cb);
            this.cb = new TestParameters(cb);
            // NOTE: not creating new AtomsSourceList or AtomsDoneList, may be they're ok
            // NOTE: not creating new Plot
            PatientGui = CreatePatientGui(GetSinglePatient());
            if (PatientGui != null)
            {
                PatientGui.Init();
                PatientGui.Hide();
                PatientGui.SetCaption(GetMethodAlias() + " - " +
                    GetSinglePatient().patient.Name);
            }

            PhysioGui = CreatePhysioGui();

            // NOTE: not clearing m_Artefacts

            try
            {
                // When resuming, InitializeContent is skipped and the atoms and settings come from
                // the saved state.
                if (this.cb.interrupted_state == null)
                {
                    InitializeContent();
                }
                else
                {
                    SetInterruptedTestState(this.cb.interrupted_state);
                }

                Start();
            }
            catch {
                // Any failure while preparing or starting tears down both GUIs and rethrows to the
                // caller.
                DestroyPhysioGui();
                DestroyPatientGui();
                throw;
            }
        }

        private void CheckOpenParametersAndEntryConditions(TestParameters cb)
        {
            if (cb == null)
                throw new ArgumentException(
                    "testParameters may not be null!",
                    "testParameters");

            if (cb.patients == null || cb.patients.Length == 0)
                throw new ArgumentException(
                    "testParameters.patients must contain non-empty patients array!",
                    "testParameters");

            for (int i = 0; i < cb.patients.Length; i++)
            {
                string sBadPatientRef =
                    StringsVerifier.ExceptionComment("testParameters.patients[0..{0}] must containt non-null references to valid PatientWithWorkplace objects!");
                sBadPatientRef = string.Format(sBadPatientRef, cb.patients.Length);

                if (cb.patients[i] == null)
                    throw new ArgumentException(
                        sBadPatientRef,
                        "testParameters");
            }

            log.Debug("No settings were passed to the test object, running test with method default settings!");
        }

        public PatientWithWorkplace GetSinglePatient()
        {			//сейчас у нас всегда 1 пациент
            // Only the first patient is used. Open guarantees the array holds at least one
            // non-null entry.
            return cb.patients[0];
        }

        private bool m_bPatientErrorsOnceSaid = false;
        /// <summary>
        /// With bSayOnlyOnce the event is raised only on the first such call. A call without it
        /// always raises the event and also suppresses later only-once calls.
        /// </summary>
        protected void TooManyPatientErrors(bool bSayOnlyOnce)
        {
            if (bSayOnlyOnce)
            {
                if (!m_bPatientErrorsOnceSaid)
                {
                    m_bPatientErrorsOnceSaid = true;

                    RaiseTestEvent(DefaultArg
                        .SetEventType(TestEventType.OperatorAttentionNeeded)
                        .SetEventSubType(TestEventSubType.PatientErrorsOutOfRange));
                }
            }
            else
            {
                m_bPatientErrorsOnceSaid = true;

                RaiseTestEvent(DefaultArg
                    .SetEventType(TestEventType.OperatorAttentionNeeded)
                    .SetEventSubType(TestEventSubType.PatientErrorsOutOfRange));
            }
        }

        /// <summary>
        /// Same once-only rule as the overload above, with the comment attached to the event.
        /// </summary>
        protected void TooManyPatientErrors(bool bSayOnlyOnce, string comment)
        {
            if (bSayOnlyOnce)
            {
                if (!m_bPatientErrorsOnceSaid)
                {
                    m_bPatientErrorsOnceSaid = true;

                    RaiseTestEvent(DefaultArg
                        .SetEventType(TestEventType.OperatorAttentionNeeded)
                        .SetEventSubType(TestEventSubType.PatientErrorsOutOfRange)
                        .SetComment(comment));
                }
            }
            else
            {
                m_bPatientErrorsOnceSaid = true;

                RaiseTestEvent(DefaultArg
                    .SetEventType(TestEventType.OperatorAttentionNeeded)
                    .SetEventSubType(TestEventSubType.PatientErrorsOutOfRange)
                    .SetComment(comment));
            }
        }
        /// <summary>
        /// Запустить тест. Реализация не должна быть блокирующей.
        /// Запустить тест. Реализация не должна быть блокирующей.
        /// </summary>
        public virtual void Start()
        {
            log.Debug("Test starting.");
            m_State = TestStateEnum.Starting;

            // A foreground thread. It ends only when the atom loop finishes or StopThread is set.
            Thread t = new Thread(TestThreadFunction);
            t.Start();

            // Pumps messages every 50 ms until the thread signals it is running, so the state
            // reads Started only once the thread exists. The thread still waits for Run before
            // presenting anything.
            using (new WaitCursor())
                while (!ThreadRunning.WaitOne(50, false))
                    Waiter.DoEventsForCurrentThread(true);

            m_State = TestStateEnum.Started;

            RaiseTestEvent(DefaultArg.SetEventType(TestEventType.Started));
        }
        /// <summary>
        /// Остановить тест, запустить процесс перерасчета всех результатов и подготовки статистики и сводных показателей. Реализация не должна быть блокирующей.
        /// Остановить тест, запустить процесс перерасчета всех результатов и подготовки статистики и сводных показателей. Реализация не должна быть блокирующей.
        /// </summary>
        public virtual void Interrupt()
        {
            // Only a running test can be interrupted. In any other state this is a logged no-op.
            if (State != TestStateEnum.Started)
            {
                log.Debug("Тест не может быть остановлен, т.к. он не запущен (Started).");
                return;
            }
            // The engine is stopped before the GUIs are disposed, because the test thread may
            // still be calling into the patient GUI.
            ShutdownEngine();
            DestroyPatientGui();
            DestroyPhysioGui();

            // Unlike Finish, interruption raises Stopped to listeners.
            RaiseTestEvent(DefaultArg.SetEventType(TestEventType.Stopped));
        }

        #region Interruption management

        public virtual IInterruptedTestState GetInterruptedTestState()
        {
            // Получим сведения о текущем состоянии теста и сформируем объект, который по окончании
            // теста сможет восстановить его.
            InterruptedTestState state = new InterruptedTestState();
            // Snapshot for later resumption. With 3 atoms done and 7 pending, progress is 3/10 =
            // 0.3. Settings are stored exactly as they were passed to Set.
            state.AtomsDoneList = AtomsDoneList.ToArray();
            state.AtomsSourceList = AtomsSourceList.ToArray();
            state.TestSettings = m_OriginalSettings;
            state.m_Progress = (float)AtomsDoneList.Count / ((float)AtomsDoneList.Count + AtomsSourceList.Count);

            return state;
        }

        protected virtual void ShutdownEngine()
        {
            // Stopping is set first, so CanContinueTest on the test thread ends the loop.
            m_State = TestStateEnum.Stopping;
            log.Debug("Test engine shutting down.");

            using (new WaitCursor())
            {
                // StopThread wakes the thread both from its initial wait and from RunAtom.
                // Messages keep being pumped until ThreadExited is set.
                StopThread.Set();
                Waiter.WaitAndDoEvents(ThreadExited);
            }
            m_State = TestStateEnum.Stopped;
            log.Debug("Test engine was shut down.");
        }

        /// <summary>
        /// Остановить тест в нормальном режиме окончания. Реализация не должна быть блокирующей.
        /// Остановить тест в нормальном режиме окончания. Реализация не должна быть блокирующей.
        /// </summary>
        public virtual void Finish()
        {
            // Stops the engine and GUIs but raises no event here. Finished comes from the test
            // thread itself once no atoms are pending.
            if (State != TestStateEnum.Started)
            {
                log.Debug("Тест не может быть остановлен, т.к. он не запущен (Started).");
                return;
            }

            ShutdownEngine();
            DestroyPatientGui();
            DestroyPhysioGui();
        }
        #endregion

        public virtual IPhysioGui GetPhysioGui()
        {
            return PhysioGui;
        }
        public virtual IPatientGui GetPatientGui()
        {
            return PatientGui;
        }
        /// <summary>
        /// Поддерживает ли тест приостановку выполнения.
        /// </summary>
        public virtual bool PauseSupported()
        {
            return false;
        }
        public virtual void Pause()
        {
            if (State != TestStateEnum.Started)
            {
                log.Debug("Тест не может быть приостановлен, т.к. он не запущен (Started).");
                return;
            }

            // Base tests cannot pause: a started test throws here, and PauseSupported returns
            // false.
            throw new NotSupportedException("");
        }
        /// <summary>
        /// Возобновить выполнение теста, приостановленного ранее командой Pause().
        /// </summary>
        public virtual void UnPause()
        {
            if (State != TestStateEnum.Paused)
            {
                log.Debug(PhysioStrings.CannotUnPauseTestThatWasNotPaused);
                return;
            }
            throw new NotSupportedException(string.Empty);
        }
        protected void OnOperatorCancelledTest()
        {
            RaiseTestEvent(
                DefaultArg.SetEventType(TestEventType.OperatorCancelled)
                .SetEventSubType(TestEventSubType.None));
        }
        /// <summary>
        /// Сохранить данные теста в PDS-контейнер. Данные для сохранения зависят от конкретной реализации.
        /// Сохранить данные теста в PDS-контейнер. Данные для сохранения зависят от конкретной реализации.
        /// </summary>
        /// <param name="container"></param>
        public virtual void SaveData(IContainer container)
        {
            SaveResults(container, GetResultsSavingMode());
        }
        public virtual ResultsSavingMode GetResultsSavingMode()
        {
            return ResultsSavingMode.SaveAll;
        }
        public virtual void SaveResults(IContainer container, ResultsSavingMode method)
        {
            TestResults results = new TestResults();

            // Flags combine. For example, SaveStimuls|SaveSettings (5) stores the settings plus
            // the atoms with their reactions removed.
            if ((method & ResultsSavingMode.SaveSettings) != 0)
            {
                results.Settings = m_OriginalSettings;
            }
            if ((method & ResultsSavingMode.SaveArtefacts) != 0)
            {
                results.Artefacts = m_Artefacts.ToArray();
            }
            if ((method & ResultsSavingMode.SaveAtoms) != 0)
            {
                // Atoms are copied first so the stripping below never alters AtomsDoneList.
                results.Atoms = CopyAtoms(AtomsDoneList).ToArray();

                // SaveAtoms is 3, so atoms are saved when either stimuli or reactions are
                // requested. Whichever one is not requested is stripped.
                if ((method & ResultsSavingMode.SaveStimuls) == 0)
                {
                    StripStimuls(results.Atoms);
                }
                if ((method & ResultsSavingMode.SaveReactions) == 0)
                {
                    StripReactions(results.Atoms);
                }
            }

            container.AddObject(results);
        }

        public List<IAtom> CopyAtoms(List<IAtom> atoms)
        {
            List<IAtom> copy = new List<IAtom>(atoms.Count);

            // Each element is cast to Atom, so any other IAtom implementation throws
            // InvalidCastException.
            foreach (Atom atom in atoms)
            {
                copy.Add(new Atom(atom.stimulus, atom.reaction));
            }

            return copy;
        }

        /// <summary>
        /// Уничтожаем данные реакций в списке атомов
        /// </summary>
        /// <param name="atoms">Исходные данные</param>
        public virtual void StripReactions(IAtom[] atoms)
        {
            foreach (IAtom atom in atoms)
            {
                atom.reaction = null;
            }
        }

        /// <summary>
        /// Заменяет сложные данные внутри стимулов простыми и компактными
        /// </summary>
        /// <param name="atoms">Список исходных атомов</param>
        public virtual void StripStimuls(IAtom[] atoms)
        {
            foreach (IAtom atom in atoms)
            {
                if (atom.stimulus is Stimulus)
                {
                    // Stimulus-based stimuli are replaced by a plain Stimulus copy. Any other
                    // stimulus type is dropped entirely.
                    atom.stimulus = new Stimulus(atom.stimulus as Stimulus);
                }
                else
                {
                    atom.stimulus = null;
                }
            }
        }

        #region #ICustomizable 
        /// <summary>
        /// Получить категорию, к которой относится данный ICustomizable объект и все его настройки
        /// </summary>
        public virtual Category GetCategory()
        {
            return Category.Test;
        }
        /// <summary>
        /// Получить все настройки объекта
        /// </summary>
        public virtual ISettings Get()
        {
            return m_BasicSettings;
        }
        private bool SetCalled = false;
        /// <summary>
        /// Установить все настройки объекта
        /// </summary>
        /// <param name="settings">Настройки, предназначенные всему объекту</param>
        public virtual void Set(ISettings settings)
        {
            // m_OriginalSettings keeps the object as passed, whatever its type. BasicSettings
            // changes only for a BasicTestSettings; otherwise the constructor defaults stay.
            SetCalled = true;
            m_OriginalSettings = settings;
            if (settings is BasicTestSettings)
                m_BasicSettings = settings as BasicTestSettings;
        }
        /// <summary>
        /// Установить все настройки объекта
        /// </summary>
        /// <param name="pack">Пакет всех настроек, из которого выбрать настройки, предназначенные этому объекту</param>
        public virtual void Set(ISettingsPack pack)
        {
            // Picks the entry for this object's category, which is Test unless overridden.
            Set(pack[GetCategory()]);
        }
        #endregion

        #region IDisposable Members

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Event: Test application-level event.
        /// </summary>
        public virtual event TestEventHandler TestEvent;

        #endregion

        #endregion

        #region General test services
        #region Event services
        public void RaiseTestExceptionEvent(Exception exception)
        {
            // Each read of DefaultArg yields a new instance, so setting fields here affects only
            // this event.
            TestEventArgs e = DefaultArg;
            e.TestEvent = TestEventType.TestError;
            e.Exception = exception;

            RaiseTestEvent(e);
        }
        public void RaiseTestEvent(TestEventArgs args)
        {
            // Handlers run on the calling thread, which for most events is the test thread rather
            // than the UI thread.
            if (this.TestEvent != null)
                this.TestEvent(args);
        }
        #endregion

        public virtual void FinishCurrentAtom()
        {
            if (PatientGui != null)
                PatientGui.Cancel();
        }
        public virtual void Run()
        {
            if (PatientGui != null)
                PatientGui.Show();

            ProceedWithAtomLoop.Set();
        }

        #region test event thread
        /// <summary>
        /// Точка входа для потока тестирования.
        /// </summary>
        protected void TestThreadFunction()
        {
            try
            {
                ThreadRunning.Set();

                // Waits for Run or a stop request before presenting the first atom.
                WaitHandle[] handles = new WaitHandle[] { 
                        ProceedWithAtomLoop,
                        StopThread
                    };
                WaitHandle.WaitAny(handles);

                while (CanContinueTest())
                {
                    log.Debug("Test running");
                    SendNextAtom();
                }
            }
            catch (TestInterruptedException)
            {
            }
            catch (Exception ex)
            {
                // Signalled before the error event, so a thread waiting in ShutdownEngine is
                // released even if a handler blocks.
                ThreadExited.Set();
                TestEventArgs eventArgs = DefaultArg;
                eventArgs.Param = cb.param;
                eventArgs.Exception = ex;
                eventArgs.TestEvent = TestEventType.TestError;
                RaiseTestEvent(eventArgs);
            }
            finally
            {
                ThreadExited.Set();
            }

            // Reached after a normal end, an error or a stop. Finished is raised only when no
            // atoms remain pending.
            if (AllAtomsDone())
            {
                RaiseTestEvent(DefaultArg.SetEventType(TestEventType.Finished));
            }
        }

        protected virtual bool AllAtomsDone()
        {
            if (AtomsSourceList.Count == 0)
                return true;

            return false;
        }

        protected virtual bool CanContinueTest()
        {
            // Stopping is set by ShutdownEngine on another thread. This check lets the loop end
            // between atoms.
            if (State == TestStateEnum.Stopped ||
                State == TestStateEnum.Stopping ||
                State == TestStateEnum.UnexpectedlyInterrupted  ||
                State == TestStateEnum.Finished)
                return false;

            if (!HasMoreAtoms())
            {
                return false;
            }

            return true;
        }

        private void SendNextAtom()
        {
            // GetNextAtom indexes the list directly, so it relies on HasMoreAtoms having been
            // checked in CanContinueTest.
            CurrentAtom = GetNextAtom();
            if (CurrentAtom == null)
                return;

            // The start mark is taken just before presentation and the end mark right after it, so
            // the two marks bracket only the patient's part.
            PreProcessAtom(CurrentAtom);
            SynchronizeAtomStart(CurrentAtom);
            if (RunAtom(CurrentAtom))
            {
                SynchronizeAtomFinish(CurrentAtom);

                RaiseTestEvent(DefaultArg
                    .SetEventType(TestEventType.ProgressStep));

                PostProcessAtom(CurrentAtom);
                // AtomDone stores CurrentAtom rather than its argument, so it must run before
                // CurrentAtom is cleared.
                AtomDone(CurrentAtom);
                CurrentAtom = null;
            }
            else
            {
                // atom interrupted, put it back for next run
                AtomsSourceList[0] = CurrentAtom;
                CurrentAtom = null;
            }
        }

        private delegate void RunAtomAsyncDelegate(IAtom atom, ITestState state);

        private void RunAtomCall(IAtom atom, ITestState state)
        {
            // Runs on a thread-pool thread through BeginInvoke. Its result replaces the atom's
            // reaction.
            atom.reaction = PatientGui.RunAtom(atom, state);
        }
        /// <summary>
        /// Запускаем atom на пациенте и получаем результат.
        /// </summary>
        /// <param name="atom">atom для запуска на пациенте</param>
        /// <returns>true - atom завершено нормально
        ///          false - atom прервано по просьбе оператора</returns>
        protected virtual bool RunAtom(IAtom atom)
        {
            try
            {
                RunAtomAsyncDelegate del = new RunAtomAsyncDelegate(RunAtomCall);
                // The patient GUI runs asynchronously so this thread can watch StopThread and
                // report progress meanwhile.
                IAsyncResult ar = del.BeginInvoke(atom, GetTestState(), null, null);

                int ndx = -1;
                do
                {
                    WaitHandle[] wvs = new WaitHandle[] {
                        ar.AsyncWaitHandle,
                        this.StopThread };

                    // Wakes every 5 seconds while the atom runs, to raise a progress step and push
                    // fresh progress to the patient window.
                    ndx = WaitHandle.WaitAny(wvs, 5000, false);

                    if (ndx == WaitHandle.WaitTimeout)  // обновление надо сделать если апом не закончил (null)
                    {
                        // обновляем прогресс-бар
                        RaiseTestEvent(DefaultArg
                            .SetEventType(TestEventType.ProgressStep));
                        // обновляем itest_state окна перемещения стимула
                        SendTestStateToPatientGui(GetTestState());
                    }
                }
                while (ndx == WaitHandle.WaitTimeout);

                // Index 1 is StopThread. Cancelling the patient GUI makes its RunAtom return, and
                // EndInvoke waits for that. Returning false leaves the atom at the head of the
                // list to be repeated.
                if (ndx == 1)
                {

                    try
                    {
                        PatientGui.Cancel();
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                    }

                    del.EndInvoke(ar);
                    return false;
                }
                else
                {
                    // EndInvoke rethrows on this thread any exception thrown by RunAtomCall.
                    del.EndInvoke(ar);
                    return true;

                }
            }
            catch (PatientGuiException ex)
            {
                // The wrapped exception is thrown in place of the PatientGuiException, so callers
                // see the original error.
                log.Error(ex.InnerException);
                throw ex.InnerException;
            }
            catch (Exception ex)
            {
                log.Error(ex);
                throw;
            }

        }

        private void SendTestStateToPatientGui(ITestState iTestState)
        {
            if (PatientGui != null)
                PatientGui.SetCurrentState(iTestState);
        }
        #endregion

        #endregion

        #region State
        protected TestStateEnum State
        {
            get { return m_State; }
        }
        #endregion

        #region Settings management
        protected BasicTestSettings BasicSettings
        {
            get { return m_BasicSettings; }
        }
        #endregion
        #region Atoms management
        public virtual IAtom GetNextAtom()
        {
            // Throws on an empty list, so callers check HasMoreAtoms first.
            return AtomsSourceList[0];
        }

        public virtual bool HasMoreAtoms()
        {
            return AtomsSourceList.Count > 0;
        }

        public virtual void AtomDone(IAtom atom)
        {
            if (AtomsSourceList.Count > 0)
                AtomsSourceList.RemoveAt(0);

            AtomsDoneList.Add(CurrentAtom);
        }
        /// <summary>
        /// Returns default initialized TestEventArgs with Param and Sender preset, as well as default EventType and EventSubType.
        /// Returns default initialized TestEventArgs with Param and Sender preset, as well as default EventType and EventSubType.
        /// </summary>
        protected TestEventArgs DefaultArg
        {
            get
            {
                // A fresh instance every time, with TestState captured at this moment.
                TestEventArgs res = new TestEventArgs();
                res.Param = cb.param;
                res.Sender = this;
                res.TestState = m_State;
                return res;
            }
        }
        #endregion
        #region Physio synchronization

        /// <summary>
        /// Проверить, может ли данный <paramref name="atom"/> быть синхронизован с данными ФМГ.
        /// </summary>
        /// <remarks>
        /// <para>По-умолчанию синхронизация данных ФМГ проводится в случае, когда данные об ФМГ доступны
        /// в PatientWithWorkplace и, если стимул, представленный атомом, 
        /// наследуется от TorreNia.LanveMex.methods.core.test.Stimulus.
        /// </para>
        /// </remarks>
        /// <see cref="SynchronizeAtomFinish"/>
        /// <see cref="SynchronizeAtomStart"/>
        /// <see cref="Test.SynchronizeAtomStart"/>
        /// <see cref="Test.SynchronizeAtomFinish"/>
        /// <see cref="Stimulus"/>
        public virtual bool CanSynchronizePhysioData(IAtom atom)
        {
            // Only Stimulus-based atoms carry sync mark fields. Other atoms are logged and
            // skipped.
            Stimulus s = atom.stimulus as Stimulus;

            if (s == null)
            {
                log.Warn("Stimulus not synchronized with physio data. Override TorreNia.LanveMex.methods.core.test.Test.SynchronizeAtomStart and TorreNia.LanveMex.methods.core.test.Test.SynchronizeAtomFinish or inherit from TorreNia.LanveMex.methods.core.test.Stimulus.");
                return false;
            }

            PatientWithWorkplace pww = GetSinglePatient();

            // Without a physio dispatcher no marks are added, and nothing is logged.
            if (pww.physio_data_dispatcher == null)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Get information about physio at the beginning of the reaction.
        /// </summary>
        /// <remarks>По-умолчанию синхронизация данных ФМГ проводится в случае, когда данные об ФМГ доступны
        /// в PatientWithWorkplace и, если стимул, представленный атомом, 
        /// наследуется от <see cref="Stimulus"/>.
        /// </remarks>
        /// <param name="atom">Atom</param>
        /// <see cref="CanSynchronizePhysioData"/>
        /// <see cref="SynchronizeAtomFinish"/>
        /// <see cref="Test.SynchronizeAtomFinish"/>
        /// <see cref="Stimulus"/>
        public virtual void SynchronizeAtomStart(IAtom atom)
        {
            if (!CanSynchronizePhysioData(atom))
                return;

            PatientWithWorkplace patient = GetSinglePatient();
            Stimulus w = atom.stimulus as Stimulus;

            // The mark is stored on the stimulus so the reaction can be aligned with the
            // physiological recording.
            w.PhSyncBegin = patient.physio_data_dispatcher.AddSynchroMark();
        }


        /// <summary>
        /// Get information about physio at the end of the reaction.
        /// </summary>
        /// <remarks>
        /// <para>
        /// По-умолчанию синхронизация данных ФМГ проводится в случае, когда данные об ФМГ доступны
        /// в PatientWithWorkplace и, если стимул, представленный атомом, 
        /// наследуется от <see cref="Stimulus"/>.
        /// </para>
        /// </remarks>
        /// <param name="atom">Atom</param>
        /// <see cref="CanSynchronizePhysioData"/>
        /// <see cref="SynchronizeAtomStart"/>
        /// <see cref="Test.SynchronizeAtomStart"/>
        /// <see cref="Stimulus"/>
        public virtual void SynchronizeAtomFinish(IAtom atom)
        {
            if (!CanSynchronizePhysioData(atom))
                return;

            PatientWithWorkplace patient = GetSinglePatient();
            Stimulus w = atom.stimulus as Stimulus;

            w.PhSyncEnd = patient.physio_data_dispatcher.AddSynchroMark();
        }
        #endregion

        #region Artefacts

        protected void AddArtefact(TorreNia.LanveMex.methods.core.test.artefacts.IArtefact artefact)
        {
            m_Artefacts.Add(artefact);
        }

        #endregion

        #region Interruption management

        protected virtual void SetInterruptedTestState(IInterruptedTestState state)
        {
            // Only InterruptedTestState can be restored. Any other type is logged, and the current
            // lists and settings stay as they were.
            InterruptedTestState ints = state as InterruptedTestState;
            if (ints != null)
            {
                Set(ints.TestSettings);
                // The saved arrays are copied into new lists, so the state object does not change
                // as the test proceeds.
                AtomsSourceList = new List<IAtom>(ints.AtomsSourceList);
                AtomsDoneList = new List<IAtom>(ints.AtomsDoneList);
            }
            else
            {
                log.Error("Test state is of invalid type. Required TorreNia.LanveMex.methods.core.test.InterruptedTestState, found: " + state.GetType().ToString() + ".");
            }
        }
        #endregion

        #region Patient management

        /// <summary>
        /// Создать визуальный компонент для управления стимулами на пациенте.
        /// </summary>
        /// <param name="pww">Подготовленный к проведению PatientWithWorkplace</param>
        protected virtual IPatientGui CreatePatientGui(PatientWithWorkplace pww)
        {
            throw new NotImplementedException("Функция должна быть переопределена в классах-наследниках!!!");
        }

        #endregion

        #region Physio Management

        protected virtual IPhysioGui CreatePhysioGui()
        {
            return null;
        }

        #endregion

        public virtual ITestState GetTestState()
        {
            TestState ret = new TestState();
            ret.m_progress = GetCurrentTestProgress();
            return ret;
        }

        protected virtual float GetCurrentTestProgress()
        {
            // Whole-test progress. With 10 atoms, 3 done and the current stimulus half through:
            // 3/10 + 0.5 × 1/10 = 0.35.
            float atomsCount = AtomsDoneList.Count + AtomsSourceList.Count;
            if (atomsCount == 0)
                return 0;

            float stimulusProgress = GetCurrentStimulusProgress();
            float atomsProgress = 1.0f / atomsCount;

            return GetBasicTestProgress() + stimulusProgress * atomsProgress;
        }


        protected virtual float GetBasicTestProgress()
        {
            float atomsCount = AtomsDoneList.Count + AtomsSourceList.Count;
            float atomsDone = AtomsDoneList.Count;

            return atomsDone / atomsCount;
        }

        protected virtual float GetCurrentStimulusProgress()
        {
            if (PatientGui != null)
                try
                {
                    return PatientGui.GetCurrentStimulusProgress();
                }
                catch
                {
                    // Any error from the patient GUI counts as no progress, so progress reporting
                    // never stops the test.
                    return 0.0f;
                }
            else
                return 0.0f;
        }
        /// <summary>
        /// Override to add artefacts, update physio sync mark, etc.
        /// </summary>
        /// <param name="a"></param>
        protected virtual void PostProcessAtom(IAtom a)
        {
        }
        /// <summary>
        /// Override to add artefacts, update physio sync mark, etc.
        /// </summary>
        /// <param name="a"></param>
        protected virtual void PreProcessAtom(IAtom a)
        {
        }
        #region Cleanup

        protected virtual void DestroyPatientGui()
        {
            if (PatientGui != null)
            {
                PatientGui.Dispose();
                PatientGui = null;
            }
        }

        protected virtual void DestroyPhysioGui()
        {
            if (PhysioGui != null && PhysioGui.Control != null)
            {
                // The control is hidden before disposal. The reference is then cleared, so later
                // calls do nothing.
                PhysioGui.Control.Hide();
                PhysioGui.Control.Dispose();
                PhysioGui = null;
            }
        }

        #endregion

        #region TestException
        public class TestException : Exception
        {
            public TestException()
                : base()
            { }
            public TestException(string message)
                : base(message)
            { }
            public TestException(string message, Exception innerException)
                : base(message, innerException)
            { }
        }

        public class InvalidTestSettingsException : TestException
        {
            public InvalidTestSettingsException(string message)
                : base(message)
            { }
        }

        /// <summary>
        /// The test thread catches and ignores this exception, so throwing it ends the atom loop
        /// without an error event.
        /// </summary>
        protected class TestInterruptedException : TestException
        {
            public TestInterruptedException()
                : base()
            { }
        }
        #endregion

        #region ResultsSavingMode
        /// <summary>
        /// SaveAtoms is SaveStimuls|SaveReactions, and SaveAll sets all four bits. Test single bits
        /// with &amp;, not with equality.
        /// </summary>
        [Flags]
        public enum ResultsSavingMode : int
        {
            None = 0,
            SaveStimuls = 1,
            SaveReactions = 2,
            SaveSettings = 4,
            SaveArtefacts = 8,
            SaveAtoms = 3,
            SaveAll = 15,
        }
        #endregion
    }
}
