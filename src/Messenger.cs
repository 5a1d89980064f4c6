/*
 * Routes messages to a log file and, when a message container was given, also to that container's
 * message list. Both constructors create the log writer from a file name, and the container may be
 * left null.
 */
using System.Windows.Forms;

namespace RenreTor
{
    public class Messenger
    {
        protected MessageContainer msgs;
        protected LogFileWriter log;
        public MessageContainer MessageContainer { get { return msgs; } }
        public LogFileWriter LogFileWriter { get { return log; } }

        public Messenger(string filename, MessageContainer container)
        {
            msgs = container;
            log = new LogFileWriter(filename);
        }
        public Messenger(string filename)
        {
            msgs = null;
            log = new LogFileWriter(filename);
        }

        /// <summary>
        /// The message is always logged first. The method returns before touching the container if
        /// no container was given. Each of the five listed levels is added with ClearLevel.OnExit.
        /// A level outside the switch is logged but not added to the list.
        /// </summary>
        public void WriteMessage(ErrorLevel errorLevel, string message, string location)
        {
            if (log == null)
                return;
            log.WriteError(errorLevel, message, location);

            if (msgs == null)
                return;

            switch (errorLevel)
            {
                case ErrorLevel.Info:
                    msgs.MessageList.Add(location, message, ClearLevel.OnExit);
                    break;
                case ErrorLevel.Warning:
                    msgs.MessageList.Add(location, message, ClearLevel.OnExit);
                    break;
                case ErrorLevel.Error:
                    msgs.MessageList.Add(location, message, ClearLevel.OnExit);
                    break;
                case ErrorLevel.Critical:
                    msgs.MessageList.Add(location, message, ClearLevel.OnExit);
                    break;
                case ErrorLevel.Fatal:
                    msgs.MessageList.Add(location, message, ClearLevel.OnExit);
                    break;
            }
        }

        /// <summary>
        /// Passes 20 to the log writer's merge and does nothing when there is no writer.
        /// </summary>
        public void MergeLogFile()
        {
            if (log != null)
                log.MergeLogFile(20);
        }
    }
}
