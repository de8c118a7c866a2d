/*
 * Drives the run cycle of assigned methods for a patients team. BeginNextTest or BeginTest picks
 * an AssignedMethodInfo, and DoBeginTest creates its test object, resolves a local or remote
 * object factory per patient, builds a device and dispatcher per patient into the running data's
 * device table, then runs the test at once or marks it Preparing. PauseCurrentTest,
 * StopCurrentTest and StopTestOnTestError suspend or interrupt it, while FinishTestAndSaveData
 * packs test info, physiological data and test output into a container, stores it through the
 * database provider and raises TestResultsSaved. Team, method info and running data are locked in
 * that order, so overlapping start, stop and finish calls run one at a time.
 */
namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Collections;
    using System.Net;

    using log4net;

    using TorreNia.LanveMex.database;
    using TorreNia.LanveMex.common.utils;
    using TorreNia.LanveMex.common.data;
    using TorreNia.LanveMex.common.network;
    using TorreNia.LanveMex.common.gui.messagebox;
    using TorreNia.LanveMex.device.logical;

    using TorreNia.LanveMex.monitor;
    using TorreNia.LanveMex.methods.core;
    using TorreNia.LanveMex.methods.core.test;
    using TorreNia.LanveMex.methods.core.data;
    using TorreNia.LanveMex.shell.physio.common.assignment;
    using TorreNia.LanveMex.methods.core.settings;
    using TorreNia.LanveMex.pds;

    using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;

    /// <summary>
    /// Subclasses can override reporting, message display, comment entry, device setup and
    /// post-processing; the base versions show message boxes or do nothing.
    /// </summary>
    public class TestHelper
    {
        /// <summary>
        /// The device helper builds the per-patient measurement systems in InitDevicesForTeam; the
        /// comment provider may be null, in which case AskForComment returns an empty string
        /// without asking.
        /// </summary>
        public TestHelper(
            DeviceHelper deviceHelper,
            ITestCommentProvider testCommentProvider
        )
        {
            m_DeviceHelper = deviceHelper;
            m_testCommentProvider = testCommentProvider;
        }

        /// <summary>
        /// Запускает первую по списку и не завершённую методику.
        /// </summary>
        /// <param name="team"></param>
        /// <param name="TestEventHandler"></param>
        /// <param name="DeviceEventHandler"></param>
        /// <param name="form"></param>
        /// <param name="db"></param>
        /// <returns>Запущенная на данный момент ИНФОРМАЦИЯ О МЕТОДИКЕ. Если команде не назначены методики или нечего больше запускать, возвращает null.</returns>
        public AssignedMethodInfo BeginNextTest( PatientsTeam team, TestEventHandler TestEventHandler,
            LogicalDeviceEventHandler DeviceEventHandler, Form form, IDbDataProvider db
        )
        {
            // A null team is rejected before locking, since a lock cannot be taken on a null
            // reference.
            if ( team == null )
                throw new ArgumentNullException( "team" );

            // Monitor locks are re-entrant, so DoBeginTest can lock the same team again inside
            // this block without blocking itself.
            lock( team )
            {
                //если не указана группа методик
                if (team.Tests == null)
                {
                    //предупреждение
                    MessageBox.Show( resources.no_methods_assigned_to_team, MessageBoxIcon.Warning );
                    return null;
                }

                //ищем следующую незавершённую методику
                AssignedMethodInfo ami = team.Tests.NextNotFinished;

                //если ничего не обнаружено
                if ( ami == null )
                {
                    //возвращаем null, в то же время результат о выполнении данного обследования уже записан ранее
                    return null;
                }

                //запускаем найденную по списку и не завершённую методику
                DoBeginTest(team, ami, TestEventHandler, DeviceEventHandler, form, db);

                //возвращаем запущенную на данный момент информацию о методике
                return ami;
            }
        }

        public void PauseCurrentTest( PatientsTeam team )
        {
            lock( team )
            {
                //если никакие методики этой команды не выполняются
                AssignedMethodInfo ami = GetRunningTest( team );

                if ( ami == null )
                {
                    //ничего и не делаем
                    return;
                }

                // If the test cannot pause it throws NotSupportedException, which is logged at
                // info level; State is set only after Pause returns, so in that case it stays as
                // it was.
                try
                {
                    //приостанавливаем воспроизведение
                    ami.m_RunningTestData.m_Test.Pause();
                    //запоминаем факт приостановки
                    ami.State = AssignState.Suspended;
                }
                catch ( NotSupportedException ex )
                {
                    log.Info( ex );
                }
            }
        }

        public void StopCurrentTest( PatientsTeam team )
        {
            if ( team == null )
            {
                //ничего не делаем, спокойно выходим
                return;
            }

            lock( team )   //разрешаем остановку только одной методики в любое время
            {
                //если никакие методики этой команды не выполняются
                AssignedMethodInfo ami = GetRunningTest( team );

                if ( ami == null )
                {
                    //ничего и не делаем
                    return;
                }

                //обрабатывает ситуацию, когда прерывание произошло в тот момент, когда тест
                //уже завершён
                lock((Object)ami)
                {
                    // Null running data means there is nothing left to interrupt for this entry.
                    if (ami.m_RunningTestData == null)
                    {
                        return;
                    }
                    // Locking the method info and then its running data matches
                    // StopTestOnTestError and FinishTestAndSaveData, so an interruption and a
                    // finish of the same test cannot overlap.
                    lock(ami.m_RunningTestData)
                    {
                        // An interrupt failure is only logged; teardown goes on so devices are
                        // still closed and the state is reset.
                        try
                        {
                            //прерваем выполнение текущей методики
                            ami.m_RunningTestData.m_Test.Interrupt();
                        }
                        catch (Exception ex)
                        {
                            log.Debug(resources.test_stop_atomic_operation_not_completed_as_expected);
                            log.Error(ex);
                        }

                        //останавливаем регистрацию сигналов
                        DestroyPhysioMeasurementSubsystem(ami);

                        //запоминаем прерывание метода
                        ami.State = AssignState.Assigned;

                        // State was just reset to Assigned and is raised to
                        // InterruptedButStateSaved only if GetInterruptedTestState returns; a test
                        // that throws NotSupportedException stays Assigned and its previous
                        // m_InterruptedTestState is left untouched.
                        try
                        {
                            //запрашиваем сохранение состояния исследования перед прерыванием
                            ami.m_RunningTestData.m_InterruptedTestState = ami.m_RunningTestData.m_Test.GetInterruptedTestState();

                            //запоминаем сохранение состояния исследования перед прерыванием (сделать это только если
                            //состояние исследования было нормально сохранено)
                            ami.State = AssignState.InterruptedButStateSaved;
                        }
                        catch (NotSupportedException)
                        {
                            //этот 'обширный' блокcatch требуется для того, чтобы не закрыть методику при отказавшем
                            //сохранении состояния тестированного
                            log.Debug(resources.test_does_not_support_interruption_and_resuming_log_message);
                        }
                        // Disposing and nulling m_Test marks the run as ended; StopTestOnTestError
                        // checks for a null m_Test and returns early.
                        ami.m_RunningTestData.m_Test.Dispose();
                        ami.m_RunningTestData.m_Test = null;
                        ShowTestInterruptedMessage(ami.m_RunningTestData.patients);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a chosen entry instead of the next unfinished one; DoBeginTest still rejects it
        /// if it is not in the team's list or another test of the team is running.
        /// </summary>
        public void BeginTest(
            PatientsTeam team, AssignedMethodInfo ami, TestEventHandler EventHandler,
            LogicalDeviceEventHandler DeviceEventHandler, Form form, IDbDataProvider db
        )
        {
            //BeginTest может запускать только одиночный тест
            lock(team)
            {
                DoBeginTest(team, ami, EventHandler, DeviceEventHandler, form, db);
            }
        }

        private void DoBeginTest(
            PatientsTeam team, AssignedMethodInfo ami, TestEventHandler EventHandler,
            LogicalDeviceEventHandler DeviceEventHandler, Form form, IDbDataProvider db
        )
        {
            if ( team == null )
                throw new ArgumentNullException( "team" );

            if ( ami == null )
                throw new ArgumentNullException( "ami" );

            lock ( team )
            {
                // Preconditions: no test of the team is running and the entry belongs to the team;
                // breaking either throws ApplicationException before any method or test object is
                // created, and the first case also shows a stop message first.
                if ( team.IsAnyTestRunning )
                {
                    MessageBox.Show( resources.team_already_running_test, MessageBoxIcon.Stop );
                    throw new ApplicationException( resources.team_already_running_test );
                }

                if ( !team.ContainsTest( ami ) )
                {
                    throw new ApplicationException( resources.selected_test_is_not_in_the_list );
                }

                // The entry's running data is reused, so a state saved by an earlier interruption
                // is picked up here and passed to Open.
                RunningTestData data = ami.m_RunningTestData;

                String id = ami.id;
                var mf = Workspace.MainInstance.MethodFactory;

                // A fresh method and test object are created from the entry's id on each start;
                // the test is stored in the running data before any of its setup can fail.
                var method = mf.CreateMethod( id );
                if ( method == null )
                    throw new NullReferenceException( resources.method_factory_could_not_create_method );

                var t = data.m_Test = method.CreateTestObject();
                if ( t == null )
                    throw new NullReferenceException( resources.method_could_not_create_test );

                // Example: a first start finds no saved state, so TestStartTime is set to now; a
                // resume after a stop that saved its state keeps the original start time, which
                // FinishTestAndSaveData later stores.
                bool needNewInterruptedState = data.m_InterruptedTestState == null;
                try
                {
                    t.Set(ami.Settings[Category.Runtime]);

                    TestParameters param = new TestParameters();
                    param.param = ami;
                    param.form = form;
                    param.interrupted_state = data.m_InterruptedTestState;
                    // Patients are resolved with their workplaces here; a remote workplace whose
                    // factory cannot be created surfaces as RemoteTestInitializationException and
                    // reaches its own catch below.
                    param.patients = data.patients = GetPatientsWithWorkplaces(team);

                    //создаём и инициализируем объекты устройств для пациентов
                    InitDevicesForTeam( param.patients, ami, data.m_TestDeviceDataHashtable, DeviceEventHandler );

                    // The handler is attached before Open, so events the test raises while opening
                    // already reach it.
                    t.TestEvent += EventHandler;

                    //запам€тует врем€ начала методики
                    if(needNewInterruptedState)
                        ami.TestStartTime = DateTime.Now;

                    t.Open(param);
                }
                catch(DeviceNotFoundOnWorkstationException ex)
                {
                    // Each failure path tears down whatever devices were already started, reports
                    // through a virtual method chosen by exception type and rethrows; the specific
                    // catches come before the general one so each gets its own message.
                    DestroyPhysioMeasurementSubsystem(ami);
                    ReportDeviceNotFoundError(ex);
                    throw;
                }
                catch(RequiredPhysioDataNotAvailable ex)
                {
                    DestroyPhysioMeasurementSubsystem(ami);
                    ReportPhysioDataAcquisitionProblems(ex, ami.m_Alias);
                    throw;
                }
                catch(Test.InvalidTestSettingsException ex)
                {
                    DestroyPhysioMeasurementSubsystem(ami);
                    ReportFatalErrorDuringTestInitialization(string.Format(resources.cannot_run_test_settings_error, ex.Message));
                    throw;
                }
                catch(TestHelper.RemoteTestInitializationException ex)
                {
                    DestroyPhysioMeasurementSubsystem(ami);
                    ReportFatalErrorDuringTestInitialization(string.Format(resources.remote_workplace_error_check_remote_computer, ex.RemoteComputerName));
                    throw;
                }
                catch(Exception ex)
                {
                    DestroyPhysioMeasurementSubsystem(ami);
                    ReportFatalErrorDuringTestInitialization(ex.Message);
                    throw;
                }

                // The device table gets entries only for patients whose dispatcher was built, so
                // an empty table means no signal recording and the test runs right away; otherwise
                // the entry is only marked Preparing here.
                if(!IsTestRecordingPhysioSignals(ami))    //если методика не записывает никакие сигналы
                {
                    t.Run();    //запускаем тест синхронно
                }
                else
                {
                    ami.State = AssignState.Preparing;
                }
            }
        }

        /// <summary>
        /// The base version shows the exception message as a fatal initialization error.
        /// </summary>
        protected virtual void ReportDeviceNotFoundError(DeviceNotFoundOnWorkstationException ex)
        {
            ReportFatalErrorDuringTestInitialization(ex.Message);
        }

        /// <summary>
        /// Определяет является ли методика методикой, записывающей сигналы с прибора или сигналы,
        /// полученные путём обработки сигналов с прибора.
        /// </summary>
        /// <param name="ami"></param>
        /// <returns>Возвращает "истину", если методика записывает или обрабатывает сигналы и "ложь" в противном случае (к примеру методика "Опрос" или методика "Фантом обследованного").</returns>
        public static bool IsTestRecordingPhysioSignals( AssignedMethodInfo ami )
        {
            // Reads the running data's device table, so the answer reflects InitDevicesForTeam
            // only until DestroyPhysioMeasurementSubsystem clears the table.
            if(ami.m_RunningTestData.m_TestDeviceDataHashtable.Count > 0)
            {
                return true;
            }
            return false;
        }

        public static Patient[] GetPatientsArray( PatientsTeam team )
        {
            // The array holds the new Patient objects GetPatients builds from the team's members,
            // in team order.
            ArrayList array = GetPatients(team);
            Patient[] patients = new Patient[ array.Count ];
            array.CopyTo( patients );
            return patients;
        }

        public static ArrayList GetPatients( PatientsTeam team )   //получение списка пациентов (без сведений о рабочих местах пациентов)
        {
            ArrayList array = new ArrayList();
            foreach(Patient p in team)
            {
                array.Add(new Patient( p ));
            }
            return array;
        }

        public static PatientWithWorkplace[] GetPatientsWithWorkplaces( PatientsTeam team )  //получение списка пациентов (со сведениями о рабочих местах пациентов и с необходимыми данными для регистрации сигналов)
        {
            ArrayList array = new ArrayList();
            foreach(Patient p in team)
            {
                // A null computer is allowed here and leads to the local factory.
                Computer c = team.GetPatientComputer(p); //получени сведений о ЭВМ одного пациента
                IPatientSideObjectFactory factory = null;
                try
                {
                    factory = GetPatientSideObjectFactory(c);
                }
                catch(TorreNia.LanveMex.shell.patient.common.workspace.RemotePatientSideObjectFactoryCreationException ex)
                {
                    // Name and address are joined for the error: the name, a space, then the
                    // address; a missing part becomes empty, so an address-only label starts with
                    // a space.
                    string name = (c.Name == null)? string.Empty : c.Name;
                    string ip = (c.IP == null)? string.Empty : String.Format(" {0}", c.IP.ToString());

                    throw new TestHelper.RemoteTestInitializationException(name + ip, ex);
                }

                array.Add(
                    new PatientWithWorkplace( p, c, null, factory )
                );
            }
            // Array order follows the team's enumeration order.
            return (PatientWithWorkplace[])array.ToArray( typeof( PatientWithWorkplace ) );
        }

        private static IPatientSideObjectFactory GetPatientSideObjectFactory( Computer c )
        {
            // No computer, or the local machine, gets the in-process factory wrapped in the same
            // proxy type used for remote ones.
            if ( c == null || NetworkHelper.IsLocalhost( c ) )
            {
                return
                    new TorreNia.LanveMex.shell.patient.common.workspace.PatientSideObjectFactoryProxy(
                        TorreNia.LanveMex.shell.patient.common.workspace.PatientSideObjectFactory.GetLocalInstance()
                    )
                ;
            }

            String str_ip = String.Empty;

            //если нет IP-адреса
            if (c.IP == null)
            {
                // Without a stored IP the host name is resolved and the first returned address is
                // used; null is returned when no address list or no address comes back.
                IPHostEntry ip_host_entry = Dns.GetHostEntry(c.Name);  //считываем данные вида 192.168.1.1 или 127.0.0.1
                //если это невозможно сделать
                if (ip_host_entry == null)
                {
                    return null;   //сообщаем, что не можем преобразовать ip-адрес
                }
                //если нет массива IP-адресов
                if (ip_host_entry.AddressList.Length == 0)
                {
                    return null;  //сообщаем, что не можем преобразовать ip-адрес
                }
                str_ip = ip_host_entry.AddressList[0].ToString();
            }
            else
            {
                str_ip = c.IP.ToString();
            }

            // The remote factory is reached at the resolved address and the computer's RpcPort.
            int port = c.RpcPort;

            return
                new TorreNia.LanveMex.shell.patient.common.workspace.PatientSideObjectFactoryProxy(
                    TorreNia.LanveMex.shell.patient.common.workspace.PatientSideObjectFactory.GetInstance(str_ip, port)
                )
            ;
        }

        /// <summary>
        ///  оздаЄт устройства дл€ каждого из пациентов.
        /// </summary>
        /// <param name="team">—писок пациентов вместе с рабочими местами, на которых будет выполн€тьс€ методика (тест).</param>
        /// <param name="ami">»нформаци€ о методике, дл€ которой создаютс€ устройства.</param>
        /// <param name="tddht">Ѕуферна€ '«ќЌ¬ ќЌ' дл€ встрои- ванной меры (таблица хешировани€ пар 'пациент<->данные об устройствах дл€ него).</param>
        /// <param name="DeviceEventHandler">ћетод вызываемый при событии от устройства (сообщении об измерении сигнала).</param>
        protected virtual void InitDevicesForTeam(
            PatientWithWorkplace[] team,
            AssignedMethodInfo ami, TestDeviceDataHashTable tddht,
            LogicalDeviceEventHandler DeviceEventHandler
        )
        {
            // Setup is skipped, leaving the device table empty, when the runtime settings are not
            // ITestSettings, carry no device settings, or need no device.
            ITestSettings ts = ( ami.Settings[Category.Runtime] ) as ITestSettings;
            if ( ts == null )
                return;

            IDeviceSettings ds = ts.DeviceSettings;
            if ( ds == null )
                return;

            if ( !ds.IsDeviceNeeded )
            {
                return;
            }

            // Runs once per start, before any patient's measurement system is built.
            DeviceHelper.PerformDeviceCleanup();

            foreach ( PatientWithWorkplace pww in team )
            {
                Patient p = pww.patient;
                TestDeviceData data = new TestDeviceData();

                IPhysioDataDispatcher dispatcher =
                    m_DeviceHelper.BuildPhysioMeasurementSystem( pww.patient, pww.computer, ds );

                // Stored on both the workplace record and the table entry; with a null dispatcher
                // the patient gets no table entry, so no device events, recording or saved data
                // for that patient.
                pww.physio_data_dispatcher = data.physio_data_dispatcher = dispatcher;

                if ( dispatcher != null )
                {
                    pww.physio_data_dispatcher.GetDevice().HardwareDeviceEvent += DeviceEventHandler;
                    pww.physio_data_dispatcher.Start();

                    data.patient_id = p.dbID;
                    // patient_id is the patient's database id, written later next to the
                    // physiological data in GetPhysiologicalDataToSave.
                    tddht[p] = data;
                }
            }
        }

        /// <summary>
        /// Stops each dispatcher but keeps the table entries, so their recorded data can still be
        /// collected for saving; a failing stop is logged as a warning and the loop goes on.
        /// </summary>
        private static void StopDevicesAndPhysioMonitors( AssignedMethodInfo ami )
        {
            foreach ( var data in ami.m_RunningTestData.m_TestDeviceDataHashtable )
            {
                try
                {
                    ( ( TestDeviceData )data ).physio_data_dispatcher.Stop();
                }
                catch ( Exception ex )
                {
                    log.Warn( ex );
                }
            }
        }

        /// <summary>
        /// Останавливает работу устройств дл€ всех пациентов - участников тестировани€, а также закрывает
        /// системы регистрации сигналов дл€ каждого пациента.
        /// </summary>
        /// <param name="ami">»нформаци€ о методике, работа уст-ва дл€ которой прекращаетс€.</param>
        private static void DestroyPhysioMeasurementSubsystem( AssignedMethodInfo ami )
        {
            // Device stop and close, then dispatcher close, sit in separate try blocks, so a
            // device failure still lets the dispatcher close; every entry is handled before the
            // table is cleared.
            foreach ( var data in ami.m_RunningTestData.m_TestDeviceDataHashtable )
            {
                TestDeviceData tdd = ( ( TestDeviceData )data );

                try
                {
                    // должно быть без StopMonitorTread, т.к. мо-
                    // жет быть одна мера на несколько человек
                    tdd.physio_data_dispatcher.GetDevice().Stop();
                    tdd.physio_data_dispatcher.GetDevice().Close();
                }
                catch ( Exception ex )
                {
                    log.Warn( ex );
                }

                try
                {
                    tdd.physio_data_dispatcher.Close();
                }
                catch ( Exception ex )
                {
                    log.Warn( ex );
                }

                tdd.physio_data_dispatcher = null;
            }
            // Clearing the table is what makes IsTestRecordingPhysioSignals return false
            // afterwards.
            ami.m_RunningTestData.m_TestDeviceDataHashtable.Clear();
        }

        private static AssignedMethodInfo GetRunningTest( PatientsTeam team )
        {
            return team.RunningTest;
        }

        public static void FinishInspection( PatientsTeam team, AssignedMethodSet method_set, IDbDataProvider db )
        {
        }
        /// <summary>
        /// Completed and OperatorCanceled are normal ends and leave everything in place; any other
        /// test state runs the same interrupt and teardown sequence as StopCurrentTest.
        /// </summary>
        public void StopTestOnTestError( AssignedMethodInfo ami, TestEventArgs args )
        {
            //если методика завершилась
            if ( args.TestState == TestStateEnum.Completed ||
                args.TestState == TestStateEnum.OperatorCanceled
                )
            {
                //ничего не делаем
                return;
            }

            lock(ami)   //loked - исключает прерывание методики методом Shell.DoInterruptMethod()
            {
                lock(ami.m_RunningTestData) //обрабатывает ситуацию, когда прерывание произошло в тот момент, когда тест уже завершён
                {
                    if ( ami.m_RunningTestData.m_Test == null )
                    {
                        //прерывание не требуется, т.к. методика завершилась
                        return;
                    }

                    try
                    {
                        //прерваем выполнение текущей методики
                        ami.m_RunningTestData.m_Test.Interrupt();
                    }
                    catch (Exception ex)
                    {
                        log.Debug( resources.test_stop_atomic_operation_not_completed_as_expected);
                        log.Error(ex);
                    }

                    //останавливаем регистрацию сигналов
                    DestroyPhysioMeasurementSubsystem( ami );

                    //запоминаем прерывание метода
                    ami.State = AssignState.Assigned;

                    try
                    {
                        //запрашиваем сохранение состояния исследования перед прерыванием
                        ami.m_RunningTestData.m_InterruptedTestState = ami.m_RunningTestData.m_Test.GetInterruptedTestState();

                        //запоминаем сохранение состояния исследования перед прерыванием (сделать это только если
                        //состояние исследования было нормально сохранено)
                        ami.State = AssignState.InterruptedButStateSaved;
                    }
                    catch (NotSupportedException)
                    {
                        //этот 'обширный' блокcatch требуется для того, чтобы не закрыть методику при отказавшем
                        //сохранении состояния тестированного
                        log.Debug( resources.test_does_not_support_interruption_and_resuming_log_message );
                    }

                    // After this, a later call for the same entry stops at the null check above.
                    ami.m_RunningTestData.m_Test.Dispose();
                    ami.m_RunningTestData.m_Test = null;
                    ShowTestInterruptedMessage(ami.m_RunningTestData.patients);
                }
            }
        }

        /// <summary>
        /// заворшить тестирование и сохранить данные исследовани€ в бд
        /// </summary>
        /// <param name="ami"></param>
        public void FinishTestAndSaveData(AssignedMethodInfo ami, PatientsTeam team, DbManager dbm)
        {
            TemporaryTestDataAndResultsContainer container = null;

            // Same method info then running data lock order as the stop paths, so a stop and a
            // finish of one test cannot interleave.
            lock(ami)
            {
                lock(ami.m_RunningTestData)
                {
                    // Finish time is taken before Finish is called, and dispatchers are only
                    // stopped, not closed, so their data is still readable below.
                    ami.TestFinishTime = DateTime.Now;
                    ITest t = ami.m_RunningTestData.m_Test;
                    t.Finish();

                    StopDevicesAndPhysioMonitors(ami);
                    IDbDataProvider dp = dbm.GetDataInterface();

                    //прошу пользовател€ ввести комментарий перед сохранением измерени€ в БД
                    string comment = AskForComment();

                    // The record holds new Patient objects from the team plus the inspection type
                    // and place of the set that owns the entry.
                    TestInfo ti = new TestInfo();
                    ti.Patients = GetPatientsArray(team);
                    ti.MethodId = ami.id;
                    ti.StartTime = ami.TestStartTime;
                    ti.FinishTime = ami.TestFinishTime;
                    ti.InspeсtionType = ami.Owner.InspectionTypeInfo;
                    ti.InspectionPlace = ami.Owner.InspectionPlaceInfo;
                    ti.Comment = comment;

                    // 40 × 1024 = 40960 bytes is only the starting capacity; the stream grows as
                    // the container writes into it.
                    MemoryStream memory_stream = new MemoryStream(1024 * 40);
                    // A saving failure is logged, devices are torn down and the exception is
                    // rethrown, so neither the finished message nor the event follows it.
                    try
                    {
                        // Container order is test info, then per-patient physiological data, then
                        // whatever the test adds in SaveData; the serialized bytes become the
                        // stored data blob.
                        IContainer c = PdsFactory.GetContainer();
                        c.AddObject(ti);   //записываем информацию о тестировании
                        c.AddObject(GetPhysiologicalDataToSave(ami));  //записываем данные собранные во время тестирования

                        t.SaveData(c);

                        c.Write(memory_stream);

                        byte[] dataArray = memory_stream.ToArray();

                        // Stays null unless ProcessRecentTestData leaves cached results, which are
                        // then serialized through DatabaseHelper.
                        byte[] resultsArray = null;

                        container = new TemporaryTestDataAndResultsContainer();
                        container.pds_container = c;
                        // The container keeps ami.Comment, while the database record receives the
                        // comment the user just entered.
                        container.db_comment = ami.Comment;
                        // Zero until SaveTestData returns the database id of the stored test,
                        // which then reaches TestResultsSaved handlers.
                        container.db_inspection_test_id = 0;
                        container.method_id = ami.id;
                        container.cached_processing_results = null;

                        ProcessRecentTestData( container );

                        if ( container.cached_processing_results != null )
                        {
                            resultsArray = DatabaseHelper.WriteResultsCache( container.cached_processing_results );
                        }

                        IDbDataProvider dbDataProvider = dbm.GetDataInterface();
                        container.db_inspection_test_id = dbDataProvider.SaveTestData( team.DbInspectionId, ami.id, ami.TestStartTime,
                            ami.TestFinishTime, comment, dataArray, resultsArray );

                        memory_stream.Close();
                    }
                    catch(Exception ex)
                    {
                        log.Error(ex);
                        DestroyPhysioMeasurementSubsystem( ami );
                        throw;
                    }

                    // Devices are torn down only after a successful save; then the finished
                    // message is shown and handlers receive the container.
                    DestroyPhysioMeasurementSubsystem( ami );
                    ShowTestFinishedMessage( ami.m_RunningTestData.patients );
                    if ( container != null )
                        OnTestResultsSaved( container );
                }
            }
        }

        /// <summary>
        /// The base version leaves no cached results, so resultsArray stays null; an override can
        /// fill cached_processing_results from pds_container.
        /// </summary>
        protected virtual void ProcessRecentTestData( TemporaryTestDataAndResultsContainer container )
        {
            container.cached_processing_results = null;
        }

        protected virtual string AskForComment()
        {
            return m_testCommentProvider != null ? m_testCommentProvider.GetComment() : String.Empty;
        }

        public event TestResultsSavedDelegate TestResultsSaved;
        /// <summary>
        /// Raised on the calling thread while the method info and running data locks are still
        /// held.
        /// </summary>
        private void OnTestResultsSaved( TemporaryTestDataAndResultsContainer container )
        {
            if ( TestResultsSaved != null )
            {
                TestResultsSaved( this, container );
            }
        }

        private static PatientPhysioData[] GetPhysiologicalDataToSave( AssignedMethodInfo ami )
        {
            ArrayList data_array_list = new ArrayList();

            foreach ( var data in ami.m_RunningTestData.m_TestDeviceDataHashtable )
            {
                TestDeviceData pp_data = ( ( TestDeviceData )data );

                // Each entry pairs the patient's database id with the data its dispatcher returns;
                // only patients with a built dispatcher have an entry.
                PatientPhysioData ppd = new PatientPhysioData(
                    (long)pp_data.patient_id,
                    pp_data.physio_data_dispatcher.GetPhysioDataToSave()
                );
                data_array_list.Add( ppd );
            }

            return ( PatientPhysioData[] )data_array_list.ToArray( typeof ( PatientPhysioData ) );
        }

        private DeviceHelper m_DeviceHelper;
        private ITestCommentProvider m_testCommentProvider;

        private static ILog log = LogManager.GetLogger( typeof ( TestHelper ) );

        /// <summary>
        /// Carries the workplace label built in GetPatientsWithWorkplaces, an empty message and the
        /// factory failure as inner exception; DoBeginTest puts the label into a
        /// check-the-remote-computer report.
        /// </summary>
        public class RemoteTestInitializationException : Exception
        {
            private string m_RemoteComputerName = string.Empty;

            public RemoteTestInitializationException( string RemoteComputerName, Exception ex ) : base( string.Empty, ex )
            {
                this.m_RemoteComputerName = RemoteComputerName;
            }

            public string RemoteComputerName
            {
                get
                {
                    return m_RemoteComputerName;
                }
            }
        }
        #region Обработка получения результатов тестирования
        /// <summary>
        /// Обработчик событий для случаев получения результатов тестирования.
        /// </summary>
        /// <param name="sender">Отправитель.</param>
        /// <param name="container">Контейнер с закэшированными данными и временными результатами тестирования.</param>
        public delegate void TestResultsSavedDelegate(
            TestHelper sender,
            TemporaryTestDataAndResultsContainer container
        );
        #endregion Обработка получения результатов тестирования
        protected virtual void ShowTestFinishedMessage( PatientWithWorkplace[] patients )
        {
        }

        protected virtual void ShowTestInterruptedMessage( PatientWithWorkplace[] patients )
        {
        }

        public virtual void ShowInspectionFinishedMessage( PatientWithWorkplace[] patients )
        {
            // Keeps a wait cursor for as long as the message is shown to the patients' workplaces.
            using ( new WaitCursor() )
            MultiUserMessage.Show( patients, resources.inspection_finished_message, 3000 );
        }

        protected virtual void ReportPhysioDataAcquisitionProblems( RequiredPhysioDataNotAvailable ex, string method_alias )
        {
            TorreNia.LanveMex.monitor.DeviceSupport support = TorreNia.LanveMex.monitor.DeviceSupport.GetInstance();

            string message = string.Empty;

            string and = " " + resources.and + " ";
            string or = " " + resources.or + " ";

            // The first group adds four spaces and its types joined by the localized or, with no
            // line break; each later group adds the localized and with its types in parentheses,
            // then a line break. Example: groups {A, B} and {C} give "    A or B" followed on the
            // same line by "   and  (C)" and a newline.
            foreach ( RequiredPhysioDataNotAvailable.compatible_channels cc in ex.RequiredCompatibleDataTypes )
            {
                string data_types = string.Empty;

                foreach ( string physio_data_type in cc.PhysioDataTypes )
                {
                    if ( data_types.Length > 0 )
                        data_types += or;

                    data_types += support.GetFriendlyDataTypeName( physio_data_type );
                }

                if ( message.Length > 0 )
                {
                    message += string.Format( "  {0} ({1})", and, data_types ) + Environment.NewLine;
                }
                else
                {
                    message += "    " + data_types;
                }
            }

            ReportFatalErrorDuringTestInitialization(
                string.Format( resources.cannot_begin_inspection_without_physio_data_types_required_for_method, method_alias, message ) );
        }

        protected virtual void ReportFatalErrorDuringTestInitialization( string message )
        {
            // The message is placed into the fatal-error template and shown with the error icon.
            MessageBox.Show( string.Format( resources.fatal_error_during_test_initialization, message ),  MessageBoxIcon.Error );
        }
    }
}
