namespace TorreNia.LanveMex.shell.physio.common.workspace {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан системой StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл ResX и перезапустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.shell.physio.common.workspace.resources", typeof(resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку additional_message.
        /// </summary>
        internal static string additional_message {
            get {
                return ResourceManager.GetString("additional_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на and. Похожая на and.
        /// </summary>
        internal static string and {
            get {
                return ResourceManager.GetString("and", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cannot begin inspection without physio data types required for method: {0}.. Похожая на Cannot begin inspection without physio data types required for method: {0}.
        /// </summary>
        internal static string cannot_begin_inspection_without_physio_data_types_required_for_method {
            get {
                return ResourceManager.GetString("cannot_begin_inspection_without_physio_data_types_required_for_method", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Могут быть загружены файлы в форматах &apos;.pds&apos; или &apos;.pds2&apos;. Файл не является файлом формата pds или pds2. Похожая на При всех упоминаниях файла с шаблоном, должен быть указан файл формата &quot;.pds&quot; или &quot;.pds2&quot;.
        /// </summary>
        internal static string cannot_open_file_as_pds_or_pds2_template {
            get {
                return ResourceManager.GetString("cannot_open_file_as_pds_or_pds2_template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cannot run the test. Test settings is not described..
        /// </summary>
        internal static string cannot_run_test_settings_error {
            get {
                return ResourceManager.GetString("cannot_run_test_settings_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cannot change database when test is running.. Похожая на Cannot change database when test is running..
        /// </summary>
        internal static string change_db_with_running_test_warning {
            get {
                return ResourceManager.GetString("change_db_with_running_test_warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка данных. Похожая на Обработка данных.
        /// </summary>
        internal static string DefaultDataProcessingProgressMessage {
            get {
                return ResourceManager.GetString("DefaultDataProcessingProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на локальное устройство не найдено. Похожая на локальное устройство не найдено.
        /// </summary>
        internal static string device_not_found_local {
            get {
                return ResourceManager.GetString("device_not_found_local", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на удалённое устройство не найдено.
        ///
        ///Device: &lt;{0}&gt;
        ///Address: &lt;{1}&gt;
        ///Port: &lt;{2}&gt;. Похожая на удалённое устройство не найдено.
        ///
        ///Device: &lt;{0}&gt;
        ///Address: &lt;{1}&gt;
        ///Port: &lt;{2}&gt;.
        /// </summary>
        internal static string device_not_found_remote_template {
            get {
                return ResourceManager.GetString("device_not_found_remote_template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Динамика. Похожая на Динамика.
        /// </summary>
        internal static string dynamics_presentation {
            get {
                return ResourceManager.GetString("dynamics_presentation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error during data processing. Похожая на Error during data processing.
        /// </summary>
        internal static string error_during_processing {
            get {
                return ResourceManager.GetString("error_during_processing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error during report generation. Похожая на Error during report generation.
        /// </summary>
        internal static string error_during_report_generation {
            get {
                return ResourceManager.GetString("error_during_report_generation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Во время загрузки результатов тестирования произошли ошибки.. Похожая на Во время загрузки результатов тестирования произошли ошибки.
        /// </summary>
        internal static string ErrorsEncounteredDuringProcessing {
            get {
                return ResourceManager.GetString("ErrorsEncounteredDuringProcessing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на exception. Похожая на exception.
        /// </summary>
        internal static string exception_thrown {
            get {
                return ResourceManager.GetString("exception_thrown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Test is running. Stop test before exit. Похожая на Test is running. Stop test before exit.
        /// </summary>
        internal static string exit_confirmation_running_test_warning {
            get {
                return ResourceManager.GetString("exit_confirmation_running_test_warning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Во время подготовки теста возникла невосстановимая ошибка. Тест не может быть начат. Похожая на Во время подготовки теста возникла невосстановимая ошибка. Тест не может быть начат.
        /// </summary>
        internal static string fatal_error_during_test_initialization {
            get {
                return ResourceManager.GetString("fatal_error_during_test_initialization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Obrabotka faila s rezul&apos;tatami otsledivaniya {0}. Похожая на Obrabotka faila s rezul&apos;tatami otsledivaniya {0}.
        /// </summary>
        internal static string FileResultsProcessingProgressMessage {
            get {
                return ResourceManager.GetString("FileResultsProcessingProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поиск устройств. Похожая на Поиск устройств.
        /// </summary>
        internal static string FindingDevices {
            get {
                return ResourceManager.GetString("FindingDevices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в данных результатов тестирования {0}. Похожая на Ошибка в данных результатов тестирования {0}.
        /// </summary>
        internal static string IncorrectDataInTestResults {
            get {
                return ResourceManager.GetString("IncorrectDataInTestResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Inspection finished.. Похожая на Inspection finished..
        /// </summary>
        internal static string inspection_finished_message {
            get {
                return ResourceManager.GetString("inspection_finished_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на loading assignments. Похожая на loading assignments.
        /// </summary>
        internal static string loading_assignments {
            get {
                return ResourceManager.GetString("loading_assignments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на method {0} could not create test. Похожая на method {0} could not create test.
        /// </summary>
        internal static string method_could_not_create_test {
            get {
                return ResourceManager.GetString("method_could_not_create_test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на method {0} could not create {1}. Похожая на method {0} could not create {1}.
        /// </summary>
        internal static string method_factory_could_not_create_method {
            get {
                return ResourceManager.GetString("method_factory_could_not_create_method", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на The method &lt;{0}&gt; is not installed on the remote computer.. Похожая на The method &lt;{0}&gt; is not installed on the remote computer..
        /// </summary>
        internal static string MethodNotInstalledFormat {
            get {
                return ResourceManager.GetString("MethodNotInstalledFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} are unloaded because of errors: .
        /// </summary>
        internal static string MultipleFilesMultipleErrorsIntro {
            get {
                return ResourceManager.GetString("MultipleFilesMultipleErrorsIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} is unloaded because of error: .
        /// </summary>
        internal static string MultipleFilesSingleErrorIntro {
            get {
                return ResourceManager.GetString("MultipleFilesSingleErrorIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No methods assigned to team #{0}. Похожая на No methods assigned to team #{0}.
        /// </summary>
        internal static string no_methods_assigned_to_team {
            get {
                return ResourceManager.GetString("no_methods_assigned_to_team", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Open database.... Похожая на Open database....
        /// </summary>
        internal static string opening_database {
            get {
                return ResourceManager.GetString("opening_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Open selected files. Похожая на Open selected files.
        /// </summary>
        internal static string OpeningSelectedFiles {
            get {
                return ResourceManager.GetString("OpeningSelectedFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на or. Похожая на or.
        /// </summary>
        internal static string or {
            get {
                return ResourceManager.GetString("or", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалённое устройство не найдено, потому что канал(-ы) Физиограф(-ы) предварительно не настроен(-ы).
        ///
        ///Некорректное устройство:
        ///	UID: &lt;{0}&gt;
        ///	IP-адрес: &lt;{1}&gt;
        ///	Порт: &lt;{2}&gt;.
        ///
        ///Корректный физиограф &lt;{3}&gt; Удалённого Рабочего Места &lt;{4}&gt; доступный по:
        ///	IP-адрес: &lt;{5}&gt;
        ///	Порт: &lt;{6}&gt;
        ///	Хост: &lt;{7}&gt;. Похожая на Удалённое устройство не найдено, потому что канал(-ы) Физиограф(-ы) предварительно не настроен(-ы).
        ///
        ///Некорректное устройство:
        ///	UID: &lt;{0}&gt;
        ///	IP-адрес: &lt;{1}&gt;
        ///	Порт: &lt;{2}&gt;.
        ///
        ///Корректный физиограф &lt;{3}&gt; Удалённого Рабочего Места &lt;{4}&gt; доступный по:
        ///	IP-адр [остаток строки обрезан]&quot;;.
        /// </summary>
        internal static string physio_channels_not_found_template {
            get {
                return ResourceManager.GetString("physio_channels_not_found_template", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на physiologist workspace initialized. Похожая на physiologist workspace initialized.
        /// </summary>
        internal static string physiologist_workspace_initialized {
            get {
                return ResourceManager.GetString("physiologist_workspace_initialized", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Remote workplace error. Check remote computer. Test settings: &lt;{0}&gt;. Похожая на Remote workplace error. Check remote computer. Test settings: &lt;{0}&gt;.
        /// </summary>
        internal static string remote_workplace_error_check_remote_computer {
            get {
                return ResourceManager.GetString("remote_workplace_error_check_remote_computer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Remote workplace interaction failure.. Похожая на Remote workplace interaction failure..
        /// </summary>
        internal static string remote_workplace_interaction_problem {
            get {
                return ResourceManager.GetString("remote_workplace_interaction_problem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Test completed. Do you want to perform test again?. Похожая на Test completed. Do you want to perform test again?.
        /// </summary>
        internal static string RepeatInspectionQuestion {
            get {
                return ResourceManager.GetString("RepeatInspectionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на report rendering. Похожая на report rendering.
        /// </summary>
        internal static string report_rendering {
            get {
                return ResourceManager.GetString("report_rendering", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на You are trying to reset the Finished Test. All data in database will be deleted for current test. Continue?. Похожая на You are trying to reset the Finished Test. All data in database will be deleted for current test. Continue?.
        /// </summary>
        internal static string ResetFinishedInspectionQuestion {
            get {
                return ResourceManager.GetString("ResetFinishedInspectionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на You are trying to reset the Interrupted Test. Current (selected) tests and patients assignments will become revoked. Continue?.
        /// </summary>
        internal static string ResetInterruptedInspectionQuestion {
            get {
                return ResourceManager.GetString("ResetInterruptedInspectionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на You are trying to reset the Launched Test. Current (selected) tests and patients assignments will become revoked. Continue?. Похожая на You are trying to reset the Launched Test. Current (selected) tests and patients assignments will become revoked. Continue?.
        /// </summary>
        internal static string ResetRunningInspectionQuestion {
            get {
                return ResourceManager.GetString("ResetRunningInspectionQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Saving assignments. Похожая на Saving assignments.
        /// </summary>
        internal static string SavingAssignments {
            get {
                return ResourceManager.GetString("SavingAssignments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Selected test is not in the list. Похожая на Selected test is not in the list..
        /// </summary>
        internal static string selected_test_is_not_in_the_list {
            get {
                return ResourceManager.GetString("selected_test_is_not_in_the_list", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {0} is unloaded because of error: .
        /// </summary>
        internal static string SingleFileErrorIntro {
            get {
                return ResourceManager.GetString("SingleFileErrorIntro", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для данной группы уже выполняется тест. Дождитесь окончания теста, либо прервите выполнение текущего теста.. Похожая на Для данной группы уже выполняется тест. Дождитесь окончания теста, либо прервите выполнение текущего теста..
        /// </summary>
        internal static string team_already_running_test {
            get {
                return ResourceManager.GetString("team_already_running_test", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Method &lt;{0}&gt; does not support test interruption and resuming. Test has been stopped instead.. Похожая на Method &lt;{0}&gt; does not support test interruption and resuming. Test has been stopped instead..
        /// </summary>
        internal static string test_does_not_support_interruption_and_resuming_log_message {
            get {
                return ResourceManager.GetString("test_does_not_support_interruption_and_resuming_log_message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Test stop atomic operation has not completed successfully. Even atomic. Похожая на Test stop atomic operation has not completed successfully. Even atomic.
        /// </summary>
        internal static string test_stop_atomic_operation_not_completed_as_expected {
            get {
                return ResourceManager.GetString("test_stop_atomic_operation_not_completed_as_expected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Test stopped due to error:. Похожая на Test stopped due to error:.
        /// </summary>
        internal static string test_stopped_due_to_error {
            get {
                return ResourceManager.GetString("test_stopped_due_to_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на unexpected error during processing. Похожая на unexpected error during processing.
        /// </summary>
        internal static string unexpected_error_during_processing {
            get {
                return ResourceManager.GetString("unexpected_error_during_processing", resourceCulture);
            }
        }
    }
}
