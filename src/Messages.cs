/*
 * Keeps log entries in memory for the message tabs and writes session logs to a text file.
 * MessageList holds the items; around a clear it copies aside those with a higher ClearLevel and
 * later merges them back in time order, mirroring each change into a MessageTab. MessageLog
 * appends items and pushes them onto the container's LogTab. LogFileWriter starts each session
 * file with a three-line header, appends one line per call, and MergeLogFile places earlier
 * sessions from a second file after the current one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace RenreTor
{
    public class MessageList
    {
        protected List<LogItem> mList = new List<LogItem>();
        /// <summary>
        /// Holds the items that survived the last Clear until MergeRetainedMessages takes them;
        /// Clear must run first, or there is nothing to merge.
        /// </summary>
        protected List<LogItem> mRetained = new List<LogItem>();
        protected MessageContainer mParent;
        
        public List<LogItem> Data
        {
            get { return mList; }
        }
        public MessageContainer Parent
        {
            get { return mParent; }
        }
        public WarningMsg Warnings
        {
            get { if (mParent == null) return null; else return mParent.WarningsList; }
        }
        public ErrorMsg Errors
        {
            get { if (mParent == null) return null; else return mParent.ErrorsList; }
        }
        public MessageLog Messages
        {
            get { if (mParent == null) return null; else return mParent.MessageList; }
        }
        
        public MessageList(MessageContainer parent)
        { mParent = parent; }

        /// <summary>
        /// The base version does nothing; MessageLog overrides it.
        /// </summary>
        public virtual void Add(string logLoc, string msg, ClearLevel level) { }
        /// <summary>
        /// Keeps copies of the items whose ClearLevel is strictly above level. With level cast to
        /// 1, items at 0 and 1 are dropped and those at 2 or more are retained. The list is emptied
        /// either way, and the tab is cut down to its bottom row.
        /// </summary>
        public virtual void Clear(ClearLevel level, MessageTab tab)
        {
            mRetained.Clear();
            foreach (LogItem item in mList)
            {
                if ((int)item.ClearLevel > (int)level)
                    mRetained.Add(new LogItem(item));
            }
            mList.Clear();
            tab.clear_rows();
        }
        /// <summary>
        /// Each retained item goes before the first list item with a later TimeOccurred, so items
        /// with equal times go after existing ones and the list stays in time order. The case i ==
        /// mList.Count appends.
        /// </summary>
        public virtual void MergeRetainedMessages(MessageTab tab)
        {
            foreach (LogItem item in mRetained)
            {
                for (int i = 0; i <= mList.Count; i++)
                {
                    if (i == mList.Count || mList[i].TimeOccurred.CompareTo(item.TimeOccurred) > 0)
                    {
                        mList.Insert(i, item);
                        // After insertion at list index i, the row index is mList.Count - 1 - i.
                        // Inserting the oldest of three items (i = 0) puts it at row 2, just above
                        // the total row.
                        tab.insert_row(item.LogLocation, item.LogMessage, mList.Count - 1 - i); // the tab shows the newest first
                        break;
                    }
                }
            }
            mRetained.Clear();
        }
    }

    public class MessageLog : MessageList
    {
        public MessageLog(MessageContainer parent) : base(parent) { }
        
        /// <summary>
        /// Appends the item and puts it at the top of LogTab, then updateGrid(false) either
        /// refreshes the total and tab text or rebuilds if the counts differ.
        /// </summary>
        public override void Add(string logLoc, string msg, ClearLevel level)
        {
            mList.Add(new LogItem(logLoc, msg, level));
            if (mParent != null)
            {
                mParent.LogTab.push_row(logLoc, msg);
                mParent.LogTab.updateGrid(false);
            }
        }
    }

    public class LogFileWriter
    {
        private bool debug = false;
        private string fName = "";

        public bool DebugMode
        {
            set { debug = value; }
            get { return debug; }
        }
        
        public string FileName
        {
            get { return fName; }
        }
        
        
        /// <summary>
        /// If the file cannot be started, tries fileName_0 up to fileName_99 and then stops;
        /// FileName reports whichever name was tried last.
        /// </summary>
        public LogFileWriter(string fileName)
        {
            int i = 0;
            fName = fileName;
            while (!InitLogFile(fName) && i < 100)
                fName = fileName + "_" + i++;
        }

        /// <summary>
        /// The long-term log is fName without its first character. Up to nSessions - 1 earlier
        /// blocks are appended from it to this session's file, which then replaces it and is
        /// deleted, so the newest session comes first. For example, nSessions 3 keeps this session
        /// and the two before it. Any exception ends the merge with the streams closed.
        /// </summary>
        public void MergeLogFile(int nSessions)
        {
            StreamWriter w = null;
            StreamReader r = null;
            try
            {
                if (File.Exists(fName.Substring(1)))
                {
                    w = new StreamWriter(fName, true);
                    if (w == null)
                        return;
                    r = new StreamReader(fName.Substring(1));
                    if (r == null)
                    {
                        w.Close();
                        return;
                    }
                    int i = 1;
                    while (i < nSessions && CopyLogBlock(r, w))
                        i++;

                    w.Close();
                    r.Close();
                }
                File.Copy(fName, fName.Substring(1), true);
                File.Delete(fName);
            }
            catch
            {
                if (w != null)
                    w.Close();
                if (r != null)
                    r.Close();
            }
        }

        /// <summary>
        /// Copies one session block: the first three lines read are taken as its header, and a
        /// later line starting with eight dashes marks the start of the next block.
        /// </summary>
        private bool CopyLogBlock(StreamReader r, StreamWriter w)
        {
            int headerLines = 0;
            long p = r.BaseStream.Position;
            do
            {
                string line = r.ReadLine();
                if (line == null)
                {
                    if (r.EndOfStream)
                        return false;
                }
                else
                {
                    if (headerLines < 3)
                        headerLines++;
                    else if (line.StartsWith("--------", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // The position is found by counting bytes back from the end, which relies
                        // on the file's line breaks matching Environment.NewLine. The seek plus
                        // DiscardBufferedData makes the next ReadLine return the dashed line
                        // again.
                        p = r.BaseStream.Length - r.CurrentEncoding.GetByteCount(line + Environment.NewLine + r.ReadToEnd()); // where this line starts
                        r.BaseStream.Seek(p, System.IO.SeekOrigin.Begin);
                        r.DiscardBufferedData();
                        return true;
                    }
                    w.WriteLine(line);
                }
            } while (!r.EndOfStream);
            // False means the file ended inside this block, so the caller stops copying.
            return false;
        }

        /// <summary>
        /// An empty name counts as success without writing anything, and any exception reports
        /// failure so that the constructor tries another name.
        /// </summary>
        private bool InitLogFile(string fileName)
        {
            bool success = true;
            StreamWriter w = null;
            if (fileName != "")
            {
                try
                {
                    w = new StreamWriter(fileName, false);
                    w.WriteLine("-----------------------------------------------------------------");
                    w.WriteLine("### (" + System.DateTime.Now.ToLongDateString() + " -- " + System.DateTime.Now.ToLongTimeString() + ") ###");
                    w.WriteLine("-----------------------------------------------------------------");
                    w.Close();
                }
                catch (Exception)
                {
                    if (w != null)
                        w.Close();
                    success = false;
                }
            }
            return success;
        }

        /// <summary>
        /// Each call opens, appends and closes the file, and write failures are swallowed. Example
        /// line: "[Warning]  : loc --&gt; msg".
        /// </summary>
        public void WriteError(ErrorLevel errorLevel, string message, string location)
        {
            StreamWriter w = null;
            string error = parseErrorLevel(errorLevel) + " : " + location + " --> " + message;

            try
            {
                w = new StreamWriter(fName, true);
                w.WriteLine(error);
                w.Close();
            }
            catch (Exception)
            {
                if (w != null)
                    w.Close();
            }
        }

        /// <summary>
        /// Only ErrorLevel.Success is accepted; for any other level, a warning line is logged
        /// instead of the message.
        /// </summary>
        public void WriteSuccess(ErrorLevel errorLevel, string message)
        {
            StreamWriter w = null;
            if (errorLevel != ErrorLevel.Success)
            {
                WriteError(ErrorLevel.Warning, "Call Does not match Error Level, Log not Recorded", "LogFileWriter::WriteSuccess()");
                return;
            }

            string success = parseErrorLevel(errorLevel) + " " + message;
            try
            {
                w = new StreamWriter(fName, true);
                w.WriteLine(success);
                w.Close();
            }
            catch (Exception)
            {
                if (w != null)
                    w.Close();
            }
        }

        /// <summary>
        /// Levels without a case give an empty prefix, and every label except [SUCCESS] ends with a
        /// space.
        /// </summary>
        public string parseErrorLevel(ErrorLevel er)
        {
            switch (er)
            {
                case ErrorLevel.Success:
                    return "[SUCCESS]";
               
                case ErrorLevel.Info:
                    return "[Info] ";
               
                case ErrorLevel.Warning:
                    return "[Warning] ";
             
                case ErrorLevel.Error:
                    return "[ERROR] ";
             
                case ErrorLevel.Critical:
                    return "[CRITICAL ERROR] ";
               
                case ErrorLevel.Fatal:
                    return "[FATAL ERROR] ";
                                  
                default:
                    break;
            }
            return "";
          }
    }
}
