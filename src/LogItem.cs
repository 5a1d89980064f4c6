/*
 * Holds one log entry: location, message, clear level and time stamp. Constructors not given a
 * value default location and message to empty strings, the level to ClearLevel.Always and the
 * stamp to the current local time.
 */
namespace RenreTor
{
	/// <summary>
	/// A single log entry with its location, message, clear level and time stamp.
	/// </summary>
	public class LogItem
	{
        protected string logLoc;
        protected string logMsg;
        /// <summary>
        /// There is no setter, so the level is fixed at construction; only the last two value
        /// constructors can choose anything but Always.
        /// </summary>
        protected ClearLevel clearLevel;
        protected System.DateTime dateStamp;

        public string LogLocation
        {
            get { return logLoc; }
            set { logLoc = value; }
        }

        public string LogMessage
        {
            get { return logMsg; }
            set { logMsg = value; }
        }

        public ClearLevel ClearLevel
        {
            get { return clearLevel; }
        }

        public System.DateTime TimeOccurred
        {
            get { return dateStamp; }
            set { dateStamp = value; }
        }

        public LogItem()
        {
            logLoc = "";
            logMsg = "";
            clearLevel = ClearLevel.Always;
            // The stamp records when the object is built, in local time.
            dateStamp = System.DateTime.Now;
        }

        public LogItem(string msg)
        {
            logLoc = "";
            logMsg = msg;
            clearLevel = ClearLevel.Always;
            dateStamp = System.DateTime.Now;
        }

        public LogItem(string loc, string msg)
        {
            logLoc = loc;
            logMsg = msg;
            clearLevel = ClearLevel.Always;
            dateStamp = System.DateTime.Now;
        }

        public LogItem(string loc, string msg, ClearLevel level)
        {
            logLoc = loc;
            logMsg = msg;
            clearLevel = level;
            dateStamp = System.DateTime.Now;
        }

        public LogItem(string loc, string msg, ClearLevel level, System.DateTime stamp)
        {
            logLoc = loc;
            logMsg = msg;
            clearLevel = level;
            dateStamp = stamp;
        }

        public LogItem(LogItem src)
        {
            // A null source gets the same defaults as the parameterless constructor, including a
            // fresh time stamp, instead of throwing.
            if (src == null)
            {
                logLoc = "";
                logMsg = "";
                clearLevel = ClearLevel.Always;
                dateStamp = System.DateTime.Now;
            }
            else
            {
                logLoc = src.LogLocation;
                logMsg = src.LogMessage;
                clearLevel = src.ClearLevel;
                // The source's stamp is kept, so a copy reports the original entry's time rather
                // than its own creation time.
                dateStamp = src.TimeOccurred;
            }
        }
    }
}
