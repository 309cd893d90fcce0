/*
 * Appends timestamped text records to one log file per process and keeps an in-memory list of
 * status messages, which it also broadcasts through an event. The file name is fixed when the type
 * is first used, as <executable folder>\backoffice\<dd-MM-yyyy>\<hhmmss>.log. Each write method
 * takes the shared lock, opens that file for append, writes one ASCII record and closes it, so no
 * handle stays open between writes. Log flattens an exception and its inner chain into text and
 * hands it to the string overload of WriteLog. UpdateStatusMessage records a StatusMessage, raises
 * StatusChangeEvent and logs any exception thrown along the way.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace BackOffice.Logs
{
    public static class LogWriter
    {
        public delegate void StatusChangeEventHandler(StatusChangeEventArgs e);
        public static event StatusChangeEventHandler StatusChangeEvent;
        /// <summary>
        /// Guards the file and the shared scratch fields fs, bt and sLine, so concurrent writers in
        /// this process cannot interleave partial records.
        /// </summary>
        static readonly object _syncObject = new object();
        static string vsLogFileName;
        static FileStream fs;
        static Byte[] bt;
        static String sLine;
        public static List<StatusMessage> Messages = new List<StatusMessage>();

        /// <summary>
        /// The name is computed once per process, so a run that passes midnight keeps writing into
        /// the folder of the day it started.
        /// </summary>
        static LogWriter()
        {
            vsLogFileName = GetLogFileName();
        }

        static private string GetLogFileName()
        {
            // hh is the 12-hour clock, so a start at 14:05:09 gives 020509.log.
            return GetLogPath() + @"\" + System.DateTime.Now.ToString("hhmmss") + ".log";
        }

        /// <summary>
        /// Each call creates any missing folder level; the date part is taken at call time, not
        /// from the cached file name.
        /// </summary>
        static public string GetLogPath()
        {
            string sPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            sPath += @"\backoffice";
            if (!Directory.Exists(sPath))
                Directory.CreateDirectory(sPath);

            sPath = sPath + @"\" + System.DateTime.Now.ToString("dd-MM-yyyy");
            if (!Directory.Exists(sPath))
                Directory.CreateDirectory(sPath);

            return sPath;
        }

        static public void WriteLog(Object sender, Exception ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null) vsLogFileName = GetLogFileName();

                fs = System.IO.File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                // Fields are separated by runs of spaces rather than a delimiter, and an exception
                // that was never thrown has no stack trace, which leaves that part empty.
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "            " + sender.ToString() + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                // Encoding.ASCII replaces any character outside 0-127 with '?', so accented text
                // is written as question marks.
                bt = System.Text.Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }
        }

        static public void WriteLog(string ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null) vsLogFileName = GetLogFileName();

                fs = System.IO.File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);                
                // Multi-line text passed in from Log keeps its own line breaks, so only its first
                // line carries the time stamp.
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "   " + ex + "\r\n";
                bt = System.Text.Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }

        }

        static public void Log(Exception exception)
        {
            try
            {
                // Each level of the exception chain gets the same three titled blocks (type name,
                // message, stack trace), outermost first.
                StringBuilder builder = new StringBuilder();
                builder.Append("Exception Type" + Environment.NewLine);
                builder.Append(exception.GetType().Name);

                builder.Append(Environment.NewLine + Environment.NewLine);
                builder.Append("Message" + Environment.NewLine);
                builder.Append(exception.Message + Environment.NewLine + Environment.NewLine);
                builder.Append("Stack Trace" + Environment.NewLine);
                builder.Append(exception.StackTrace + Environment.NewLine + Environment.NewLine);
                Exception innerException = exception.InnerException;
                while (innerException != null)
                {
                    builder.Append("Exception Type" + Environment.NewLine);
                    builder.Append(innerException.GetType().Name);

                    builder.Append(Environment.NewLine + Environment.NewLine);
                    builder.Append("Message" + Environment.NewLine);
                    builder.Append(innerException.Message + Environment.NewLine + Environment.NewLine);
                    builder.Append("Stack Trace" + Environment.NewLine);
                    builder.Append(innerException.StackTrace + Environment.NewLine + Environment.NewLine);
                    innerException = innerException.InnerException;
                }
                // Goes through the locked string writer, so this method needs no lock of its own;
                // a failure there, such as an inaccessible folder, lands in the catch below
                // instead of reaching the caller.
                WriteLog(builder.ToString());
            }
            catch (Exception ex)
            {
                // Only debug output, so a failed log write is otherwise silent.
                System.Diagnostics.Debug.WriteLine(ex.ToString());
            }
        }

        static public void WriteLog(Exception ex)
        {
            lock (_syncObject)
            {
                if (vsLogFileName == null) vsLogFileName = GetLogFileName();

                fs = System.IO.File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);                
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                bt = System.Text.Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }
        }

        public static void UpdateStatusMessage(string sMessage)
        {
            StatusMessage m;
            m = new StatusMessage(sMessage);

            try
            {
                // The list grows for the life of the process; the entry is added before handlers
                // run, so a handler reading Messages already sees it.
                Messages.Add(m);
                if (StatusChangeEvent != null)
                    StatusChangeEvent(new StatusChangeEventArgs(m));
            }
            catch (Exception er)
            {
                // A throwing handler stops later subscribers from being called, but the caller
                // only sees the logged record, not the exception.
                WriteLog(er);
            }
        }
    }

    /// <summary>
    /// StatusMessage
    /// </summary>
    public class StatusMessage
    {
        private string _sMessage;
        private DateTime _dMessageDateTime;
        public StatusMessage(string str)
        {
            _sMessage = str;
            _dMessageDateTime = System.DateTime.Now;
        }
        public string Message
        {
            get { return _sMessage; }
        }
        public DateTime MessageDateTime
        {
            get { return _dMessageDateTime; }
        }
    }

    /// <summary>
    /// StatusChangeEventArgs
    /// </summary>
    public class StatusChangeEventArgs : EventArgs
    {
        private StatusMessage _cMsg;
        public StatusChangeEventArgs(StatusMessage msg)
        {
            _cMsg = msg;
        }
        public StatusMessage Message
        {
            get { return _cMsg; }
        }
    }
}
