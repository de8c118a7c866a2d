/*
 * Turns stored test data into on-screen presentations. Files, streams or already-built containers
 * are wrapped in TemporaryTestDataAndResultsContainer objects and passed to OpenResultsInternal.
 * That method runs OpenResultsInBackground on a worker thread while a wait form is shown. The
 * worker processes each test or reuses cached results, opens a per-test presentation unless
 * DisplayDynamicsOnly is set, and writes refreshed results back to the database cache. It also
 * groups results by patient team and method id, so one dynamics presentation per group can be
 * built afterwards. GUI work is marshalled to the tree control's thread, and opened presentations
 * are registered in m_Presentations, where the tree's delete and report requests look them up by
 * node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using log4net;

using TorreNia.LanveMex.common;
using TorreNia.LanveMex.common.config;
using TorreNia.LanveMex.common.data;
using TorreNia.LanveMex.common.gui.forms;
using TorreNia.LanveMex.common.gui.forms.arrangement;
using TorreNia.LanveMex.common.gui.messagebox;
using TorreNia.LanveMex.common.utils;
using TorreNia.LanveMex.common.verification;

using TorreNia.LanveMex.methods.core;
using TorreNia.LanveMex.methods.core.data;
using TorreNia.LanveMex.methods.core.oldpds;
using TorreNia.LanveMex.methods.core.presentation.script;
using TorreNia.LanveMex.methods.core.presentation.script.interfaces;
using TorreNia.LanveMex.methods.core.settings;

using TorreNia.LanveMex.monitor;

using TorreNia.LanveMex.pds;
using TorreNia.LanveMex.pds.stream;

using TorreNia.LanveMex.shell.physio.common;

using TorreNia.LanveMex.shell.physio.common.dbinterface;
using TorreNia.LanveMex.shell.physio.common.dbinterface.Cache;

using MessageBox = TorreNia.LanveMex.common.gui.messagebox.MessageBox;
using Exception = System.Exception;
using TestInfo = TorreNia.LanveMex.methods.core.data.TestInfo;

namespace TorreNia.LanveMex.shell.physio.common.workspace
{
    /// <summary>
    /// Owns the set of open presentations for one tree control; Dispose and CloseAll both empty
    /// that set.
    /// </summary>
    public class PresentationHelper : IDisposable
    {
        private log4net.ILog log = log4net.LogManager.GetLogger(typeof(PresentationHelper));

        /// <summary>
        /// Registry of open presentations. It is given the tree control in the constructor and maps
        /// a tree node back to its presentation when the tree asks for a report or a deletion.
        /// </summary>
        protected PresentationsContainer m_Presentations = new PresentationsContainer();

        public void Dispose()
        {
            m_Presentations.RemoveAll();
        }

        /// <summary>
        /// Static, so the flag is shared by every PresentationHelper in the process. When true,
        /// OpenResultsInBackground skips per-test presentations and only the grouped dynamics
        /// presentations are opened.
        /// </summary>
        private static bool m_DisplayDynamicsOnly = false;
        public static bool DisplayDynamicsOnly
        {
            get { return m_DisplayDynamicsOnly; }
            set { m_DisplayDynamicsOnly = value; }
        }

        /// <summary>
        /// May be null; UpdateCachedResultsInDatabase then skips the write-back.
        /// </summary>
        protected IDbResultsCacheUpdater m_DbResultsCacheUpdater;
        protected PresentationTreeCtrl m_PresentationTreeCtrl;
        /// <summary>
        /// Handed to each DataProcessingHelper that processes or reuses results for a test.
        /// </summary>
        protected IMethodSettingsContextProvider m_method_settings_context_provider;

        /// <summary>
        /// Gives the tree control a forms manager that hosts views in doc_container and subscribes
        /// to the tree's delete and report requests. It also hands the same tree to the registry,
        /// so nodes added later can be traced back to their presentations.
        /// </summary>
        public PresentationHelper(PresentationTreeCtrl PresentationTreeCtrl
                                , Control doc_container
                                , IDbResultsCacheUpdater results_cache_updater
                                , IMethodSettingsContextProvider method_settings_context_provider)
        {
            m_PresentationTreeCtrl = PresentationTreeCtrl;
            m_PresentationTreeCtrl.PresentationFormsManager = new PresentationFormsManager(doc_container);

            m_DbResultsCacheUpdater = results_cache_updater;
            m_method_settings_context_provider = method_settings_context_provider;

            m_PresentationTreeCtrl.NeedDeleteNode +=
                new NodeEventHandler(m_PresentationTree_NeedDeleteNode);

            m_PresentationTreeCtrl.NeedMakeReportForNode +=
                new NodeEventHandler(m_PresentationTree_NeedMakeReportForNode);

            // The registry adds nodes through this reference, and the event handlers look nodes up
            // in the registry, so both must use the same tree.
            m_Presentations.m_PresentationTree = PresentationTreeCtrl;
        }

        /// <summary>
        /// Counts every registered presentation, whether per-test or dynamics.
        /// </summary>
        public int OpenPresentationsCount
        {
            get { return m_Presentations.Count; }
        }

        /// <summary>
        /// Window arrangement goes through the default manager factory, not through the tree
        /// control.
        /// </summary>
        public void Cascade()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().Cascade();
        }

        public void Tile()
        {
            ManagerSupport.GetDefaultManagerFactory().GetManager().Tile();
        }

        public void HideAllViews()
        {
            m_PresentationTreeCtrl.HideAllViews();
        }

        /// <summary>
        /// Tries the current container format first and catches only a format error, so any other
        /// exception reaches the caller. If the old-format adaptor also rejects the stream, its
        /// exception propagates too.
        /// </summary>
        public static TorreNia.LanveMex.pds.IContainer GetPdsContainerForStream(Stream ios)
        {
            TorreNia.LanveMex.pds.IContainer pdsc = null;
            try
            {
                pdsc = PdsFactory.GetContainer(ios);
            }
            catch (PdsStreamFormatException)
            {
                // The first parser may have moved the stream position before rejecting it, so the
                // stream is rewound to its start; this requires a seekable stream.
                ios.Seek(0, SeekOrigin.Begin);
                pdsc = OldPdsAdaptor.GetContainterForOldPdsStream(ios);
            }

            return pdsc;
        }

        /// <summary>
        /// Opens the file read-only and passes the stream to format detection. A missing file or an
        /// unreadable format throws to the caller.
        /// </summary>
        public static TorreNia.LanveMex.pds.IContainer GetPdsContainerForFile(string filename)
        {
            Stream ios = new FileStream(filename, FileMode.Open, FileAccess.Read);
            return GetPdsContainerForStream(ios);
        }

        /// <summary>
        /// Turns any load failure into an error message box, a log entry and a null result, so
        /// callers test for null instead of catching.
        /// </summary>
        public IContainer GetPdsContainerForFileWithErrorMessages(string filename)
        {
            IContainer pdsc = null;
            try
            {
                pdsc = GetPdsContainerForFile(filename);
            }
            catch (Exception e)
            {
                string ErrMsg = String.Format(resources.cannot_open_file_as_pds_or_pds2_template, filename, e.Message);
                MessageBox.Show(ErrMsg, System.Windows.Forms.MessageBoxIcon.Error);
                log.Error(e);
                return null;
            }

            return pdsc;
        }

        /// <summary>
        /// Single-file entry point. When the file cannot be opened, the user has already seen the
        /// error, and nothing else happens.
        /// </summary>
        public void OpenResults(string filename
                              , string ProgressMessage)
        {
            IContainer pdsc = GetPdsContainerForFileWithErrorMessages(filename);
            if (pdsc == null) return;

            IContainer[] containers = new IContainer[] { pdsc };

            OpenResults(containers, ProgressMessage);
        }

        /// <summary>
        /// Loads every file first, collecting failures instead of stopping. It then opens all
        /// loaded containers in one batch and reports the failures last. For example, with three
        /// files of which one fails, two containers are opened together, and the error dialog uses
        /// the multiple-files wording with one error.
        /// </summary>
        public void OpenResults(string[] filenames)
        {
            // An empty array returns before the wait cursor is shown.
            if (filenames.Length == 0)
                return;
            List<IContainer> pdsc_list;
            List<FileProcessingErrorInfo> errors_list;

            using (WaitCursor wc = new WaitCursor())
            {
                pdsc_list = new List<IContainer>(filenames.Length);
                errors_list = new List<FileProcessingErrorInfo>();

                foreach (string filename in filenames)
                    try
                    {
                        // A wait form is shown while each file is parsed and is disposed after
                        // that file, even when parsing throws.
                        using (WaitForm wf = WaitForm.ShowInMainAppForm(resources.OpeningSelectedFiles))
                        {
                            pdsc_list.Add(GetPdsContainerForFile(filename));
                        }
                    }
                    catch (Exception e) { errors_list.Add(new FileProcessingErrorInfo(filename, e)); }
                // Processing runs only when at least one file loaded. The error report comes after
                // it, so opened results appear before the list of failures.
                if (pdsc_list.Count > 0)
                    OpenResults(pdsc_list.ToArray(), resources.FileResultsProcessingProgressMessage);
                // Passing the total file count, not the error count, lets the report choose
                // between single-file and multiple-file wording.
                if (errors_list.Count > 0)
                    ShowErrorsDescription(errors_list, filenames.Length);
            }
        }

        /// <summary>
        /// Pairs a failed file name with its exception. ToString puts the quoted name and the
        /// message on separate lines for the multi-file error list.
        /// </summary>
        class FileProcessingErrorInfo
        {
            public Exception exception;
            public string filename = string.Empty;

            public FileProcessingErrorInfo(string Filename, Exception Ex)
            {
                filename = Filename;
                exception = Ex;
            }

            public override string ToString()
            {
                return string.Format("'{0}': {1}\t{2}",
                    filename, Environment.NewLine, exception.Message);
            }
        }

        /// <summary>
        /// Logs every failure in full and then builds one message box text. With more than one
        /// file, an intro chosen by the error count is followed by each error's name and message.
        /// With a single file, the intro names the file, and the message follows after a blank
        /// line.
        /// </summary>
        private void ShowErrorsDescription(List<FileProcessingErrorInfo> errors, int FilesCount)
        {
            // The single-file branch reads errors[0], so an empty list is rejected here.
            if (errors.Count == 0)
            { 
                throw new ArgumentException(
                    StringsVerifier.ExceptionComment("cannot report 0 errors. there must be 1 or more errors to report."));
            }

            foreach (FileProcessingErrorInfo err in errors)
            {
                log.ErrorFormat(StringsVerifier.LoggedString("Error processing file '{0}', detailed error description follows. "), err.filename);
                log.Error(err.exception);
            }

            StringBuilder SB = new StringBuilder();

            if (FilesCount > 1)
            {
                if (errors.Count > 1)
                {
                    SB.AppendLine(string.Format(resources.MultipleFilesMultipleErrorsIntro));
                }
                else
                {
                    SB.AppendLine(resources.MultipleFilesSingleErrorIntro);
                }

                foreach (FileProcessingErrorInfo err in errors)
                    SB.AppendLine(err.ToString());

            }
            else
            {
                SB.AppendLine(string.Format(resources.SingleFileErrorIntro, errors[0].filename));
                SB.AppendLine();
                SB.AppendLine(errors[0].exception.Message);
            }
            MessageBox.Show(SB.ToString(), System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Turns each stream into a container lazily, the first time Current is read at that
        /// position. Results are kept in a list shared by every enumerator from the same instance,
        /// so a second enumeration reuses containers that were already built.
        /// </summary>
        private class PdsIContainerEnumerable : IEnumerable<IContainer>
        {
            class PdsIContainerEnumerator : IEnumerator<IContainer>
            {
                private List<Stream> m_stream_list = new List<Stream>();
                private List<IContainer> m_pds_containers = new List<IContainer>();
                int m_current_index = -1;

                public PdsIContainerEnumerator(List<Stream> stream_list, List<IContainer> pds_containers)
                {
                    m_stream_list = stream_list;
                    m_pds_containers = pds_containers;
                }

                public IContainer Current
                {
                    get
                    {
                        // A null slot means the stream has not been parsed yet. A null stream
                        // leaves its slot null, so Current yields null there. There is no
                        // old-format fallback here, so a format error escapes from Current.
                        if (m_pds_containers[m_current_index] == null)
                        {
                            if (m_stream_list[m_current_index] != null)
                                m_pds_containers[m_current_index] =
                                    PdsFactory.GetContainer(m_stream_list[m_current_index]);
                        }

                        return m_pds_containers[m_current_index];
                    }
                }

                public void Dispose()
                {
                }

                object System.Collections.IEnumerator.Current
                {
                    get { return this.Current; }
                }

                /// <summary>
                /// Steps against the container list, which the constructor sizes to the stream
                /// count, so there is one step per stream, null ones included.
                /// </summary>
                public bool MoveNext()
                {
                    return (++m_current_index < m_pds_containers.Count);
                }

                public void Reset()
                {
                    m_current_index = -1;
                }

            }

            List<IContainer> m_pds_containers_list = new List<IContainer>();
            List<Stream> m_stream_list = new List<Stream>();

            private PdsIContainerEnumerable() { }

            /// <summary>
            /// Pre-fills one null slot per stream so the enumerator can index both lists in
            /// parallel.
            /// </summary>
            internal PdsIContainerEnumerable(Stream[] stream_collection)
            {
                m_stream_list.AddRange(stream_collection);
                for(int i = 0; i < m_stream_list.Count; i ++)
                    m_pds_containers_list.Add(null);
            }

            public IEnumerator<IContainer> GetEnumerator()
            {
                return new PdsIContainerEnumerator(m_stream_list, m_pds_containers_list);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }

        /// <summary>
        /// Each stream is parsed while the temporary containers are built. If any stream fails to
        /// parse, the exception leaves this method before OpenResultsInternal is reached, and
        /// nothing is opened.
        /// </summary>
        public void OpenResults(Stream[] pds_data_streams, string ProgressMessage)
        {
            PdsIContainerEnumerable pds_containers = new PdsIContainerEnumerable(pds_data_streams);

            List<TemporaryTestDataAndResultsContainer> tmp_container_list = new List<TemporaryTestDataAndResultsContainer>();

            IEnumerator<TorreNia.LanveMex.pds.IContainer> enumerator = pds_containers.GetEnumerator();
            enumerator.Reset();
            while (enumerator.MoveNext())
            {
                TemporaryTestDataAndResultsContainer tmp = new TemporaryTestDataAndResultsContainer();
                tmp.pds_container = enumerator.Current;
                tmp_container_list.Add(tmp);
            }

            OpenResultsInternal(tmp_container_list, ProgressMessage);
        }

        /// <summary>
        /// Wraps each already-parsed container one to one, keeping input order, before the shared
        /// processing path.
        /// </summary>
        public void OpenResults(IContainer[] containers, string ProgressMessage)
        {
            TemporaryTestDataAndResultsContainer[] temp_containers = new TemporaryTestDataAndResultsContainer[containers.Length];
            for (int i = 0; i < temp_containers.Length; i++)
            {
                TemporaryTestDataAndResultsContainer tmp = new TemporaryTestDataAndResultsContainer();
                tmp.pds_container = containers[i];
                temp_containers[i] = tmp;
            }

            OpenResultsInternal(temp_containers, ProgressMessage);
        }

        /// <summary>
        /// Callers that already hold temporary containers, which can carry cached results or a
        /// database test id, go straight to the shared path.
        /// </summary>
        public void OpenResults(TemporaryTestDataAndResultsContainer[] containers, string ProgressMessage)
        {
            OpenResultsInternal(containers, ProgressMessage);
        }

        private delegate void OpenResultsInBackgroundDelegate(IEnumerable<TemporaryTestDataAndResultsContainer> containers,
                                                              List<Exception> ex_list);

        /// <summary>
        /// Runs the processing through an asynchronous delegate call. The UI thread waits through
        /// Waiter.WaitAsyncCompletionAndDoEvents rather than a plain EndInvoke, because the worker
        /// queues GUI calls on the tree control's thread and waits for them. EndInvoke rethrows
        /// anything that escaped the worker; per-test errors are gathered in ex_list instead.
        /// </summary>
        private void OpenResultsInternal(IEnumerable<TemporaryTestDataAndResultsContainer> containers,
                               string ProgressMessage)
        {
            // A null or empty message falls back to the default processing text.
            if ((null == ProgressMessage) || (string.Empty == ProgressMessage))
                ProgressMessage = resources.DefaultDataProcessingProgressMessage;

            List<Exception> ex_list = new List<Exception>(5);

            using (WaitForm waitForm = WaitForm.ShowInMainAppForm(ProgressMessage))
            {
                OpenResultsInBackgroundDelegate d = OpenResultsInBackground;
                IAsyncResult iar = d.BeginInvoke(containers, ex_list, null, null);
                Waiter.WaitAsyncCompletionAndDoEvents(iar);
                d.EndInvoke(iar);

                // The shell mode is refreshed and views are tiled once per batch, after all
                // presentations exist, not once per test.
                OnUpdateShellMode();

                Tile();
            }

            // Collected errors are reported after the wait form is disposed, as one combined
            // message.
            if (ex_list.Count > 0)
                OnOpenTestExceptions(ex_list.ToArray());//handle Exceptions raised when processing new data
        }

        /// <summary>
        /// Runs on the worker thread, so the user-selected culture is set first for that thread. A
        /// failure in one test is logged and collected, and the loop continues with the next
        /// container. Null entries are skipped silently.
        /// </summary>
        private void OpenResultsInBackground(IEnumerable<TemporaryTestDataAndResultsContainer> containers,
                                             List<Exception> ex_list)
        {
            ConfigManager.SetUserSelectedCultureForCurrentThread();

            // Outer keys are patient list instances, compared by reference. NormalizeTeam returns
            // the existing key for a team with the same members, so results for the same patients
            // share one group; the inner key is the method id.
            Dictionary<List<Patient>, Dictionary<string, List<DataProcessingContainer>>> Results_by_teams_and_methods = 
                new Dictionary<List<Patient>, Dictionary<string, List<DataProcessingContainer>>>(10);

            foreach (TemporaryTestDataAndResultsContainer container in containers)
            {
                if (container != null)
                {
                    DataProcessingContainer data_and_results = null;
                    TestInfo ti = null;
                    
                    try
                    {
                        ti = container.FindTestInfo();

                        // Without test info a test can be neither grouped nor presented, so it is
                        // counted as a failed test.
                        if (ti == null)
                            throw new Exception(resources.IncorrectDataInTestResults);
                        
                        DataProcessingHelper processingHelper = 
                            new DataProcessingHelper(m_method_settings_context_provider);

                        data_and_results = processingHelper.ProcessDataOrUseCachedResults(container, null);

                        // If the per-test presentation throws, the rest of this block is skipped:
                        // that test is neither written back to the cache nor added to a dynamics
                        // group.
                        if (! DisplayDynamicsOnly)
                            OpenPresentation(data_and_results);

                        // Write-back happens only when the output was updated and the container
                        // carries a non-zero database test id. The cache entry stores output data,
                        // processor settings and processor version together.
                        if(data_and_results.output_data_updated && container.db_inspection_test_id != 0)
                        {
                            container.cached_processing_results = new OutputDataCache();
                            container.cached_processing_results.ProcessorOutputData = data_and_results.output_data;
                            // The processor must implement ICustomizable; otherwise the cast
                            // throws, and the test is reported as failed even though its
                            // presentation is already open.
                            container.cached_processing_results.ProcessorSettings = ((ICustomizable)data_and_results.processor).Get();
                            container.cached_processing_results.ProcessorVersion = data_and_results.processor.Version;
                            UpdateCachedResultsInDatabase(container.db_inspection_test_id, container.cached_processing_results);
                        }


                        // Copies the patients into a list so team membership can be compared and
                        // the list can serve as a dictionary key.
                        List<Patient> current_patients = 
                            new List<Patient>(ti.Patients.Length);
                        current_patients.AddRange(ti.Patients);

                        List<Patient> normalized_team_list =
                            NormalizeTeam(current_patients, Results_by_teams_and_methods);

                        // Creates the team entry on first use and then the method entry. Later
                        // tests for the same team and method append to the same list in processing
                        // order.
                        if (!Results_by_teams_and_methods.ContainsKey(normalized_team_list))
                            Results_by_teams_and_methods.Add(normalized_team_list, 
                                new Dictionary<string, List<DataProcessingContainer>>(10));

                        if(!Results_by_teams_and_methods[normalized_team_list].ContainsKey(ti.MethodId))
                            Results_by_teams_and_methods[normalized_team_list].Add(ti.MethodId, new List<DataProcessingContainer>(10));

                        Results_by_teams_and_methods[normalized_team_list][ti.MethodId].Add(data_and_results);
                    }
                    catch (Exception e)
                    {
                        log.Error(e);
                        ex_list.Add(e);
                    }
                }
            }


            // one dynamics presentation for each team x method combination
            OpenDynamicsPresentation(Results_by_teams_and_methods, ex_list);
        }

        /// <summary>
        /// Skipped when no updater was supplied, so processing works without a database.
        /// </summary>
        private void UpdateCachedResultsInDatabase(int inspection_test_id, IOutputDataCache iOutputData)
        {
            if (m_DbResultsCacheUpdater != null)
                m_DbResultsCacheUpdater.UpdateTestResultsCache(inspection_test_id, iOutputData);
        }

        /// <summary>
        /// Finds an existing key with the same members by checking containment both ways, ignoring
        /// order. For example, a test for [A, B] after one for [B, A] returns the existing [B, A]
        /// list, so both results share one entry. [A] fails the second check because B is not in
        /// [A], so it becomes its own key. Duplicates are not counted, so [A, A] matches [A].
        /// </summary>
        private static List<Patient> NormalizeTeam( List<Patient> test_patients
                                                  , Dictionary<List<Patient>, Dictionary<string, List<DataProcessingContainer>>> results_by_teams_and_methods)
        {
            bool equal = true;

            foreach (List<Patient> team in results_by_teams_and_methods.Keys)
            {
                equal = true;

                foreach (Patient patient in test_patients)
                {
                    if (!team.Contains(patient))
                    {
                        equal = false;
                        break;
                    }
                }

                // so far so good
                if (equal)
                {
                    foreach (Patient patient in team)
                    {
                        if (!test_patients.Contains(patient))
                        {
                            equal = false;
                            break;
                        }
                    }

                    // yep! return collection from dictionary
                    if (equal)
                    {
                        return team;
                    }
                }
            }


            // found nothing in existing collection
            // consider this collection as a new one

            return test_patients;
        }

        /// <summary>
        /// Opens one dynamics presentation per team and method group. A failure in one group is
        /// collected, and the remaining groups are still tried; null lists are skipped.
        /// </summary>
        private void OpenDynamicsPresentation(
            Dictionary<List<Patient>, Dictionary<string, List<DataProcessingContainer>>> results_by_teams_and_methods
            , List<Exception> ex_list)
        {
            foreach (List<Patient> team in results_by_teams_and_methods.Keys)
            {
                Dictionary<string, List<DataProcessingContainer>> dict_for_methods_dynamics = 
                            results_by_teams_and_methods[team];

                foreach (string method_id in dict_for_methods_dynamics.Keys)
                {
                    if (dict_for_methods_dynamics[method_id] != null)
                    {
                        try
                        {
                            OpenSingleMethodForSingleTeamDynamicsPresentation(method_id, dict_for_methods_dynamics[method_id]);
                        }
                        catch (Exception e)
                        {
                            ex_list.Add(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a dynamics presentation over all results of the group, in processing order. A
        /// null registration is reported as the method not being installed; otherwise the view is
        /// built on the tree control's thread.
        /// </summary>
        private void OpenSingleMethodForSingleTeamDynamicsPresentation(string method_id, List<DataProcessingContainer> dynamics_data)
        {
            TestInfo dynamics_test_info = null;

            Presentation present = m_Presentations.AddDynamic(dynamics_data.ToArray());

            if (present == null)
            {
                throw new Exception(String.Format(resources.MethodNotInstalledFormat, method_id));
            }

            try
            {
                Invoke_OpenDynamicsPresentationGui(dynamics_test_info, present);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// From a worker thread, the GUI call is queued on the tree control's thread and waited
        /// for, and EndInvoke rethrows any exception raised there. On the UI thread it runs
        /// directly. The GUI method reads everything from present, so null is passed as its first
        /// argument.
        /// </summary>
        private void Invoke_OpenDynamicsPresentationGui(TestInfo ti, Presentation present)
        {
            if (m_PresentationTreeCtrl.InvokeRequired)
            {
                IAsyncResult iar = m_PresentationTreeCtrl.BeginInvoke(
                    new OpenPresentationGuiDelegate(OpenDynamicsPresentationGui), new object[] { null, present });
                Waiter.WaitAsyncCompletionAndDoEvents(iar);
                m_PresentationTreeCtrl.EndInvoke(iar);
            }
            else
            {
                OpenDynamicsPresentationGui(null, present);
            }
        }

        /// <summary>
        /// A group with a single result returns early, without a node, when the view does not support
        /// single-result dynamics; the presentation stays registered in that case, and so it does for
        /// a method with no dynamics view, since its containers are those of the results' own views.
        /// </summary>
        private void OpenDynamicsPresentationGui(DataProcessingContainer proc_helper, Presentation present)
        {
            try
            {
                // A null dynamics presentation means the method offers none, and no tree node is
                // added.
                present.m_DynamicsPresentation = present.Method.CreateMethodDynamicsPresentation();

                if (present.m_DynamicsPresentation != null)//be sure method is capable of making dynamic presentation
                {
                    if (present.Helpers.Length == 1 && !present.m_DynamicsPresentation.SupportSingleResultDynamics)
                    {
                        return;
                    }
                    else
                    {

                        // The node title uses the first patient of the first result in the group,
                        // the method alias and the dynamics label.
                        present.m_RootNode = 
                            m_Presentations.m_PresentationTree.AddNode(
                            String.Format("{0}, {1} - {2}", present.Helpers[0].ti.Patients[0].Name, present.Method.GetMethodInfo().Alias, resources.dynamics_presentation));

                        present.m_DynamicsPresentation = present.Method.CreateMethodDynamicsPresentation();

                        // Gathers each result's output in group order, so a single dynamics view
                        // covers them all.
                        IOutputData[] output_data_objects = new IOutputData[present.Helpers.Length];
                        for (int i = 0; i < present.Helpers.Length; ++i)
                            output_data_objects[i] = present.Helpers[i].output_data;

                        present.m_DynamicsPresentation.MakePresentation(output_data_objects, present.m_RootNode);

                        // EndAdd runs only after the view has filled the node.
                        m_Presentations.m_PresentationTree.EndAdd(present.m_RootNode);
                    }
                }
            }
            catch (Exception e)
            {
                // A failed view is unregistered before rethrowing. The exception then reaches the
                // group loop and is collected there.
                m_Presentations.Remove(present);
                log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Registers a per-test presentation; a null result is reported as the method not being
        /// installed. The view itself is built on the tree control's thread.
        /// </summary>
        private void OpenPresentation(DataProcessingContainer data_container)
        {
            Presentation present = m_Presentations.Add(data_container);

            if (present == null)
            {
                throw new Exception(String.Format(resources.MethodNotInstalledFormat, data_container.ti.MethodId));
            }

            try
            {
                Invoke_OpenPresentationGui(data_container, present);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Normally called from the worker thread, so the queued branch is the usual one. EndInvoke
        /// rethrows any exception raised on the UI thread, which then reaches the per-test catch in
        /// the worker.
        /// </summary>
        private void Invoke_OpenPresentationGui(DataProcessingContainer proc_helper, Presentation present)
        {
            if (m_PresentationTreeCtrl.InvokeRequired)
            {
                IAsyncResult iar =
                    m_PresentationTreeCtrl.BeginInvoke(new OpenPresentationGuiDelegate(OpenPresentationGui), new object[] { proc_helper, present });
                Waiter.WaitAsyncCompletionAndDoEvents(iar);
                m_PresentationTreeCtrl.EndInvoke(iar);
            }
            else
            {
                OpenPresentationGui(proc_helper, present);
            }
        }

        /// <summary>
        /// Shared by the per-test and dynamics GUI methods, so both take a DataProcessingContainer
        /// first.
        /// </summary>
        private delegate void OpenPresentationGuiDelegate(DataProcessingContainer proc_helper, Presentation present);
        private void OpenPresentationGui(DataProcessingContainer proc_helper, Presentation present)
        {
            try
            {
                // The node is created first because MakePresentation fills it. Its title combines
                // the first patient's name, the method alias and the test start time.
                present.m_RootNode = 
                    m_Presentations.m_PresentationTree.AddNode(
                    String.Format("{0}, {1}, {2}", proc_helper.ti.Patients[0].Name, proc_helper.method.GetMethodInfo().Alias, GetDateAndTimeInShortCultureSpecificFormat(proc_helper.ti.StartTime)));

                // The settings are applied to the view object and also passed to MakePresentation.
                // If the view does not implement ICustomizable, the cast throws and the
                // presentation is removed.
                present.m_Presentation = proc_helper.method.CreateMethodDataPresentation();
                ((ICustomizable)present.m_Presentation).Set(proc_helper.settings);
                present.m_Presentation.MakePresentation(proc_helper.output_data, 
                                                        present.m_RootNode, proc_helper.settings);

                m_Presentations.m_PresentationTree.EndAdd(present.m_RootNode);
            }
            catch (Exception e)
            {
                // As with dynamics views, a failed view is unregistered before the exception is
                // rethrown.
                m_Presentations.Remove(present);
                log.Error(e);
                throw;
            }
        }

        /// <summary>
        /// Joins the short date and short time with a space in the current thread's culture. Titles
        /// built from this therefore follow whatever culture the calling thread has set.
        /// </summary>
        public static string GetDateAndTimeInShortCultureSpecificFormat(DateTime dateTime)
        {
            return dateTime.ToShortDateString() + " " + dateTime.ToShortTimeString();
        }

        /// <summary>
        /// Builds one line per exception: MethodException gets the processing-error prefix, and any
        /// other exception gets the unexpected-error prefix. With two or more errors, the lines are
        /// placed into a wrapper text; a single error is shown on its own.
        /// </summary>
        protected virtual void OnOpenTestExceptions(Exception[] ex_list)
        {
            string msg = string.Empty;

            foreach (Exception ex in ex_list)
            {
                if (ex is MethodException)
                    msg += string.Format("{0}: {1}", resources.error_during_processing, ex.Message) + Environment.NewLine;
                else
                    msg += string.Format("{0}: {1}", resources.unexpected_error_during_processing, ex.Message) + Environment.NewLine;
            }

            // Every line ends with a newline, so msg is non-empty whenever the array has entries.
            if (msg != string.Empty)
            {
                if (ex_list.Length > 1)
                {
                    msg = string.Format(resources.ErrorsEncounteredDuringProcessing, msg);
                }

                MessageBox.Show(msg, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Raised after each batch of results is opened and after a registered presentation is
        /// removed through the tree. Handlers receive this helper, for example to read
        /// OpenPresentationsCount.
        /// </summary>
        public delegate void UpdateShellModeDelegate(PresentationHelper sender);
        public event UpdateShellModeDelegate UpdateShellModeEvent;
        protected void OnUpdateShellMode()
        {
            if (UpdateShellModeEvent != null)
                UpdateShellModeEvent(this);
        }

        /// <summary>
        /// Creates and generates the report once and keeps the builder on the presentation, so
        /// later requests only preview again. Null nodes, unknown nodes and presentations with no
        /// Helper are ignored.
        /// </summary>
        protected void m_PresentationTree_NeedMakeReportForNode(IPresentationTreeNode node)
        {
            if (node == null)
                return;

            Presentation present =
                m_Presentations.Find(node);

            if (present == null)
            {
                return;
            }

            using (WaitCursor hg_wait = new WaitCursor(TorreNia.LanveMex.common.App.MainForm))
            {
                using (WaitForm wf =
                        WaitForm.ShowInMainAppForm(resources.report_rendering))
                {
                    IReportRenderingSite reportSite = new ReportRenderingSite(wf);

                    if (present.Helper != null)
                    {
                        if (present.m_ReportBuilder == null)
                        {
                            // The renderer is created on a worker thread while the UI waits. A
                            // null builder means the method has no report, and the request ends
                            // without a preview.
                            present.m_ReportBuilder = CreateMethodReportRendererInBackground(present.Method, present.Helper.processor);

                            if(present.m_ReportBuilder == null)
                                return;

                            //There once was problem with NORMA method, when doing xml-order tranformations in multipe presentation
                            //mode (first made by dynamics presentation). Due to some problems with multithreaded DOM it's better to
                            //not do report creation in the background.
                            present.m_ReportBuilder.Generate(present.Helper.output_data, present.Helper.settings);

                        }

                        // Preview runs on every request with the builder cached on the
                        // presentation, and the open wait form is handed to the rendering site.
                        present.m_ReportBuilder.Preview(reportSite);
                    }
                }
            }
        }

        /// <summary>
        /// Runs CreateMethodReportRenderer through an asynchronous delegate call and waits through
        /// Waiter. EndInvoke returns the builder or rethrows the exception from creating it.
        /// </summary>
        private IMethodReportBuilder CreateMethodReportRendererInBackground(IMethod iMethod, IMethodDataProcessor iMethodDataProcessor)
        {
            CreateMethodReportRendererDelegate creator = CreateMethodReportRenderer;
            IAsyncResult iar = creator.BeginInvoke(iMethod, null, null);
            Waiter.WaitAsyncCompletionAndDoEvents(iar);

            return creator.EndInvoke(iar);
        }

        private delegate IMethodReportBuilder CreateMethodReportRendererDelegate(IMethod iMethod);
        private IMethodReportBuilder CreateMethodReportRenderer(IMethod iMethod)
        {
            return iMethod.CreateMethodReportRenderer();
        }

        /// <summary>
        /// A node with no registered presentation is removed from the tree directly, and the shell
        /// mode is not refreshed. A registered one is removed through the registry, and then the
        /// shell mode is refreshed.
        /// </summary>
        protected void m_PresentationTree_NeedDeleteNode(IPresentationTreeNode node)
        {
            Presentation present =
                m_Presentations.Find(node);

            if (present == null)
            {
                m_PresentationTreeCtrl.RemoveNode(node);
                return;
            }

            m_Presentations.Remove(present);

            OnUpdateShellMode();
        }

        /// <summary>
        /// Has the same effect as Dispose: every registered presentation is removed.
        /// </summary>
        public void CloseAll()
        {
            m_Presentations.RemoveAll();
        }

        /// <summary>
        /// Acts on the root node of the current tree selection. If that node is null, the report
        /// handler returns without doing anything.
        /// </summary>
        public void MakeReportForSelectedResults()
        {
            m_PresentationTree_NeedMakeReportForNode(
                m_Presentations.m_PresentationTree.SelectedRootNode);
        }

        /// <summary>
        /// Goes through the same handler as the tree's delete request, so shell mode refresh
        /// behaves the same way.
        /// </summary>
        public void CloseSelectedResults()
        {
            m_PresentationTree_NeedDeleteNode(
                m_Presentations.m_PresentationTree.SelectedRootNode);
        }
    }
}
