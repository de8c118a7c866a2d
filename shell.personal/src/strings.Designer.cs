namespace TorreNia.LanveMex.shell.personal {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TorreNia.LanveMex.shell.personal.strings", typeof(strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        ///   Looks up a localized string similar to Log this user in automatically the next time the program starts.
        /// </summary>
        internal static string AutoLoginCheckBoxTooltip {
            get {
                return ResourceManager.GetString("AutoLoginCheckBoxTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete the user "{0}" together with all of the user's test results? This cannot be undone..
        /// </summary>
        internal static string ConfirmUserDeletionTemplate {
            get {
                return ResourceManager.GetString("ConfirmUserDeletionTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating the user's database, please wait....
        /// </summary>
        internal static string DatabaseCreationInProgressPleaseWait {
            get {
                return ResourceManager.GetString("DatabaseCreationInProgressPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database was made by a newer version of the program. Continue at your own risk?.
        /// </summary>
        internal static string DatabaseNewerThanSoftwareContinueAtYourOwnRisk {
            get {
                return ResourceManager.GetString("DatabaseNewerThanSoftwareContinueAtYourOwnRisk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user's database could not be created..
        /// </summary>
        internal static string DbCouldNotBeCreated {
            get {
                return ResourceManager.GetString("DbCouldNotBeCreated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user has been created. Click OK to log in and start a test..
        /// </summary>
        internal static string DbCreatedSuccessfully_ClickOkToStartRecording {
            get {
                return ResourceManager.GetString("DbCreatedSuccessfully_ClickOkToStartRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The passwords in the two fields do not match. Please type them again..
        /// </summary>
        internal static string DbPasswordsDoNotMatch {
            get {
                return ResourceManager.GetString("DbPasswordsDoNotMatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No password has been entered, so anyone can open this user's data. Continue without a password?.
        /// </summary>
        internal static string EmptyPassword_ConfirmUsingEmptyPassword {
            get {
                return ResourceManager.GetString("EmptyPassword_ConfirmUsingEmptyPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select the gender..
        /// </summary>
        internal static string GenderNotSpecified {
            get {
                return ResourceManager.GetString("GenderNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The sensor has been disconnected. The test has been stopped..
        /// </summary>
        internal static string HardwareDeviceDisconnected {
            get {
                return ResourceManager.GetString("HardwareDeviceDisconnected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not logged in.
        /// </summary>
        internal static string NotLoggedIn {
            get {
                return ResourceManager.GetString("NotLoggedIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The method is meant for persons at least {0} years old; for a younger person its conclusions may be incorrect. Continue?.
        /// </summary>
        internal static string PatientIsTooYoungConclusionsMayBeIncorrect {
            get {
                return ResourceManager.GetString("PatientIsTooYoungConclusionsMayBeIncorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The personal data have been saved..
        /// </summary>
        internal static string PersonalInformationSuccessfullyChanged {
            get {
                return ResourceManager.GetString("PersonalInformationSuccessfullyChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select a user in the list, or create one, before logging in..
        /// </summary>
        internal static string PleaseSelectAUserOrCreateOneBeforeLoggingIn {
            get {
                return ResourceManager.GetString("PleaseSelectAUserOrCreateOneBeforeLoggingIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The requested action cannot be carried out now.
        /// </summary>
        internal static string StateTransitionErrorMessage {
            get {
                return ResourceManager.GetString("StateTransitionErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A test is running. Finish or stop it first..
        /// </summary>
        internal static string StopTheTestFirst {
            get {
                return ResourceManager.GetString("StopTheTestFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A user with this name already exists. Please enter another name..
        /// </summary>
        internal static string UserNameAlreadyExists {
            get {
                return ResourceManager.GetString("UserNameAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the user's name..
        /// </summary>
        internal static string UserNameNotSpecified {
            get {
                return ResourceManager.GetString("UserNameNotSpecified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The database was made by an older version of the program and will now be updated. A backup copy of it is made first..
        /// </summary>
        internal static string db_update_required_database_will_be_backed_up {
            get {
                return ResourceManager.GetString("db_update_required_database_will_be_backed_up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wrong password for the user "{0}"..
        /// </summary>
        internal static string invalid_password_for_user {
            get {
                return ResourceManager.GetString("invalid_password_for_user", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging in....
        /// </summary>
        internal static string logging_in_to_database {
            get {
                return ResourceManager.GetString("logging_in_to_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logging the new user in....
        /// </summary>
        internal static string logging_new_user_in_to_database {
            get {
                return ResourceManager.GetString("logging_new_user_in_to_database", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The new user could not be logged in..
        /// </summary>
        internal static string new_user_login_failed {
            get {
                return ResourceManager.GetString("new_user_login_failed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Logged in..
        /// </summary>
        internal static string successfully_logged_in_to_database {
            get {
                return ResourceManager.GetString("successfully_logged_in_to_database", resourceCulture);
            }
        }
    }
}
