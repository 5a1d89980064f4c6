using System.Windows.Forms;

namespace RenreTor
{
    /// <summary>
    /// The message area of the form: a tab control with the tabs Log, Warnings and Errors,
    /// and the lists (log, warnings, errors) whose rows those tabs show.
    /// </summary>
    public class MessageContainer : TabControl
    {
        protected OBLENOR mParent;
        protected MessageLog messageList;
        protected WarningMsg warningsList;
        protected ErrorMsg errorsList;
        protected MessageTab logTab;
        protected MessageTab warningsTab;
        protected MessageTab errorsTab;

        /// <summary>
        /// The form that owns the message area.
        /// </summary>
        public OBLENOR GUI
        {
            get { return mParent; }
        }
        /// <summary>
        /// The messages logged by the Messenger (shown in LogTab).
        /// </summary>
        public MessageLog MessageList
        {
            get { return messageList; }
        }
        /// <summary>
        /// The warnings found in the tables (shown in WarningsTab).
        /// </summary>
        public WarningMsg WarningsList
        {
            get { return warningsList; }
        }
        /// <summary>
        /// The errors found in the tables (shown in ErrorsTab).
        /// </summary>
        public ErrorMsg ErrorsList
        {
            get { return errorsList; }
        }
        /// <summary>
        /// The tab that shows the log messages.
        /// </summary>
        public MessageTab LogTab
        {
            get { return logTab; }
        }
        /// <summary>
        /// The tab that shows the warnings.
        /// </summary>
        public MessageTab WarningsTab
        {
            get { return warningsTab; }
        }
        /// <summary>
        /// The tab that shows the errors.
        /// </summary>
        public MessageTab ErrorsTab
        {
            get { return errorsTab; }
        }

        /// <summary>
        /// Creates the lists and the tabs and adds the message area to the panel, filling it.
        /// </summary>
        /// <param name="p">The panel that holds the message area.</param>
        /// <param name="parent">The form.</param>
        public MessageContainer(Panel p, OBLENOR parent)
        {
            mParent = parent;
            Name = "MessageContainer";
            // Fill docking makes the message area take the whole panel given to the constructor.
            Dock = DockStyle.Fill;

            // the lists first: the tabs read them when they are built
            messageList = new MessageLog(this);
            warningsList = new WarningMsg(this);
            errorsList = new ErrorMsg(this);

            // The tab text picks which list a MessageTab shows. "Warnings" and "Errors" select
            // those lists; anything else, such as "Log", selects the message log.
            logTab = new MessageTab(this, "Log");
            warningsTab = new MessageTab(this, "Warnings");
            errorsTab = new MessageTab(this, "Errors");
            // The order here is the order of the tabs on screen.
            TabPages.AddRange(new TabPage[] { logTab, warningsTab, errorsTab });

            // Added last, so the panel only ever holds a fully built container.
            p.Controls.Add(this);
        }
    }
}
