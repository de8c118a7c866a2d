namespace TorreNia.LanveMex.common.gui.status
{
    /// <summary>
    /// The message that parties receive that implement IStatusBarMessageReceivable
    /// </summary>
    public class StatusStripMessage
    {
        /// <summary>
        /// The text that can be shown on the status bar
        /// </summary>
        public string StatusText;

        /// <summary>
        /// The message that is logged and can be retrieved by the 
        /// ProcessStatusBarMessageDelegate
        /// </summary>
        public string DetailText;

        /// <summary>
        /// The state of the message
        /// </summary>
        public StatusState State;

        /// <summary>
        /// A delegate you can assign to process the details of this message, and
        /// show them to the user, if you so choose.
        /// </summary>
        public ProcessStatusBarMessageDelegate EventDetailsHandler;

        /// <summary>
        /// Used in case the status message is disposed of at any time.
        /// </summary>
        public object Context;

        /// <summary>
        /// All fields are left at null or default; callers set them directly.
        /// </summary>
        public StatusStripMessage()
        {
        }
        /// <summary>
        /// The arguments are stored as given, without any checks, so null text, handler or context
        /// all pass through unchanged.
        /// </summary>
        public StatusStripMessage(string statusText, string detailText,
            StatusState state, ProcessStatusBarMessageDelegate eventDetailsHandler,
            object context)
        {
            // The fields are public and can still be changed after construction.
            StatusText = statusText;
            DetailText = detailText;
            State = state;
            EventDetailsHandler = eventDetailsHandler;
            Context = context;
        }
    }
}
