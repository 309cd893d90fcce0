/*
 * Appends timestamped text lines to log files under RMS_HOME, and also keeps an in-memory list of
 * status messages with a change event. Each write opens its file in append mode, writes ASCII
 * bytes and closes it, all under one shared lock, so the static scratch fields fs, bt and sLine
 * are never used by two threads at once. Each log kind has its own file path, built on first use
 * from a dated folder and the clock time, then reused for the rest of the process. Failures inside
 * the writers that have a try block go to Log, which formats the exception chain and writes it
 * through WriteLog(string), whose own failures are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using RMS.Utility;
using RMS.Global;
using RMS.Masters;
using System.Data;

namespace RMS.Logs
{
    public static class LogWriter
    {
        /// <summary>
        /// One lock is shared by every file writer, so writes to different log files also wait on
        /// each other. Monitor locks are reentrant, so a writer that calls Log from its catch
        /// block, which writes again under this same lock, does not deadlock.
        /// </summary>
        static readonly object _syncObject = new object();

        /// <summary>
        /// Path of the main log file, set by the static constructor, so main-log writes in a
        /// process go to one file in the folder dated when the class was first used.
        /// </summary>
        static string vsLogFileName;
        /// <summary>
        /// Per-kind file paths, left null until the first write of that kind builds them; after
        /// that the same file is reused even when the date changes.
        /// </summary>
        static string vsLogFileNameconnect;
        static string vsLogFileNamemsg;
        static string vsLogFileNameMessage;
        static string vsLogFileNamedownload;

        static string vsLogFileNameBroadcast;
        /// <summary>
        /// Scratch state shared by all writers and overwritten by each write, so it only holds
        /// meaningful values inside the lock.
        /// </summary>
        static FileStream fs;
        static byte[] bt;
        static string sLine;
        /// <summary>
        /// Handlers run synchronously on the thread that calls UpdateStatusMessage, after the
        /// message has been added to Messages.
        /// </summary>
        public delegate void StatusChangeEventHandler(StatusChangeEventArgs e);
        public static event StatusChangeEventHandler StatusChangeEvent;
        /// <summary>
        /// UpdateStatusMessage appends each message here; nothing in this class removes entries.
        /// </summary>
        public static List<StatusMessage> Messages = new List<StatusMessage>();
        /// <summary>
        /// Sub-folder under logs that GetLogPath uses when building a path; empty means files go
        /// directly under logs. The overloads that take a seg argument set it.
        /// </summary>
        static string Segment = string.Empty;
       
        /// <summary>
        /// Static field initializers run before this body, so Segment is still empty and the main
        /// log lands in logs\&lt;dd-MM-yyyy&gt;; building the name also creates those folders.
        /// </summary>
        static LogWriter()
        {
            vsLogFileName = GetLogFileName();
        }
        /// <summary>
        /// Builds &lt;log path&gt;\hhmmss.log from the current clock; hh is the 12-hour hour, so a
        /// first write at 14:05:09 gives 020509.log.
        /// </summary>
        private static string GetLogFileName()
        {
            return(GetLogPath() + "\\" + DateTime.Now.ToString("hhmmss") + ".log");
            
        }
        /// <summary>
        /// Uses the same time-based name as the main log but with a msg prefix, so message lines
        /// sit in the same folder without sharing the main file.
        /// </summary>
        private static string GetLogFileNamelogMessage()
        {
             return GetLogPath() + "\\msg" + DateTime.Now.ToString("hhmmss") + ".log";
        }
        /// <summary>
        /// Like GetLogFileName but in the connect folder; every name builder here calls its path
        /// method, which creates the folders as a side effect.
        /// </summary>
        private static string GetLogFileNameConect()
        {
            return GetLogPathconnectivity() + "\\" + DateTime.Now.ToString("hhmmss") + ".log";
        }
        private static string GetLogFileNameMessage()
        {
            return GetLogPathMessage() + "\\" + DateTime.Now.ToString("hhmmss") + ".log";
        }

        /// <summary>
        /// Uses GetLogPathBroadCast, which resolves to the same Downloadlog date folder as the
        /// download log.
        /// </summary>
        private static string GetLogFileNameBroadcast()
        {
            return GetLogPathBroadCast() + "\\" + DateTime.Now.ToString("hhmmss") + ".log";
        }

        private static string GetLogFileNameDownload()
        {
            return GetLogPathDownload() + "\\" + DateTime.Now.ToString("hhmmss") + ".log";
        }

        /// <summary>
        /// Builds RMS_HOME\logs, or RMS_HOME\logs\&lt;Segment&gt;, then a dd-MM-yyyy sub-folder,
        /// creating each level if it is missing. With Segment empty the result looks like
        /// &lt;RMS_HOME&gt;\logs\&lt;dd-MM-yyyy&gt;. If a step throws, the error goes to Log and
        /// the path built so far is returned, which may lack the date part or be empty.
        /// </summary>
        public static string GetLogPath()
        {
            string sHomePath = string.Empty;
            try
            {
                sHomePath = RMS.Global.Variables.RMS_HOME;
                if (Segment == string.Empty)
                    sHomePath += "\\logs";
                else
                    sHomePath += "\\logs\\" + Segment;

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);

                // Day-month-year folder taken from the clock at call time, giving one folder per
                // calendar day.
                sHomePath = sHomePath + "\\" + DateTime.Now.ToString("dd-MM-yyyy");

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);
            }
            catch (Exception err)
            {
                Log(err);
            }
            return sHomePath;
        }

        /// <summary>
        /// Same two-level layout as GetLogPath but rooted at RMS_HOME\Downloadlog, with no segment
        /// level.
        /// </summary>
        public static string GetLogPathDownload()
        {
            string sHomePath = string.Empty;
            try
            {

                sHomePath = RMS.Global.Variables.RMS_HOME;
                sHomePath += "\\Downloadlog";

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);

                sHomePath = sHomePath + "\\" + DateTime.Now.ToString("dd-MM-yyyy");

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);
            }
            catch (Exception err)
            {
                Log(err);
            }
            return sHomePath;
        }

        /// <summary>
        /// Builds exactly the same folder as GetLogPathDownload.
        /// </summary>
        public static string GetLogPathBroadCast()
        {
            string sHomePath = string.Empty;
            try
            {

                sHomePath = RMS.Global.Variables.RMS_HOME;
                sHomePath += "\\Downloadlog";

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);

                sHomePath = sHomePath + "\\" + DateTime.Now.ToString("dd-MM-yyyy");

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);
            }
            catch (Exception err)
            {
                Log(err);
            }
            return sHomePath;
        }

        /// <summary>
        /// Same two-level layout rooted at RMS_HOME\connect, used for subscriber connection lines.
        /// </summary>
        public static string GetLogPathconnectivity()
        {
            string sHomePath = string.Empty;
            try
            {
                sHomePath = RMS.Global.Variables.RMS_HOME;
                sHomePath += "\\connect";

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);

                sHomePath = sHomePath + "\\" + DateTime.Now.ToString("dd-MM-yyyy");

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);
            }
            catch (Exception err)
            {
                Log(err);
            }
            return sHomePath;
        }

        /// <summary>
        /// Same two-level layout rooted at RMS_HOME\Message, used by WriteLogMessage.
        /// </summary>
        public static string GetLogPathMessage()
        {
            string sHomePath = string.Empty;
            try
            {
                sHomePath = RMS.Global.Variables.RMS_HOME;
                sHomePath += "\\Message";

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);

                sHomePath = sHomePath + "\\" + DateTime.Now.ToString("dd-MM-yyyy");

                if (!Directory.Exists(sHomePath))
                    Directory.CreateDirectory(sHomePath);
            }
            catch (Exception err)
            {
                Log(err);
            }
            return sHomePath;
        }

        // write to log with exception
        public static void WriteLog(object sender, Exception ex)
        {
            // The line is the timestamp, sender.ToString(), the exception message and its stack
            // trace, separated by runs of spaces and ending in CRLF; the timestamp uses a 12-hour
            // hour with no AM/PM marker. A null sender or ex throws inside the try and is passed
            // to Log.
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileName == null)
                        vsLogFileName = GetLogFileName();
                    fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "            " + sender.ToString() + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                    // Encoding.ASCII turns every character outside 0–127 into '?', so non-ASCII
                    // text does not survive in any of these files.
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }
        /// <summary>
        /// Stores seg in Segment, which only affects folders that GetLogPath builds later, then
        /// appends to the existing main log file. There is no try here, so a file error or null
        /// text reaches the caller.
        /// </summary>
        public static void WriteLog(string ex, string seg)
        {
            lock (_syncObject)
            {
                Segment = seg;
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex + "\r\n";
                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }
        }


        /// <summary>
        /// Same as the string-and-segment overload but writes the exception message and stack
        /// trace; a null ex or a file error throws to the caller.
        /// </summary>
        public static void WriteLog(Exception ex, string seg)
        {
            lock (_syncObject)
            {
                Segment = seg;
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }
        }

        // write to log with only string
        public static void WriteLog(string ex)
        {
            // Writes the timestamp, three spaces and the text. Multi-line text, such as what Log
            // builds, is written with its embedded line breaks, so one entry can span several
            // lines.
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileName == null)
                        vsLogFileName = GetLogFileName();
                    fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "   " + ex + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception)
                {
                    // Log writes through this method, so a failure here is not logged again.
                }
            }
        }

        /// <summary>
        /// This string overload writes to the main log file vsLogFileName, exactly like
        /// WriteLog(string); only the Exception overload uses the Downloadlog file. Its failures go
        /// to Log, which writes through WriteLog(string).
        /// </summary>
        public static void WriteLogDownload(string ex)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileName == null)
                        vsLogFileName = GetLogFileName();
                    fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "   " + ex + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }

        /// <summary>
        /// Sender-tagged form of the segment overloads: it sets Segment, then writes the timestamp,
        /// sender, message and stack trace with no try, so errors reach the caller.
        /// </summary>
        public static void WriteLog(object sender, Exception ex, string seg)
        {
            lock (_syncObject)
            {
                Segment = seg;
                if (vsLogFileName == null)
                    vsLogFileName = GetLogFileName();
                fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "            " + sender.ToString() + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                bt = Encoding.ASCII.GetBytes(sLine);
                fs.Write(bt, 0, bt.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Appends to the msg-prefixed file beside the main log; UpdateStatusMessage calls it when
        /// the LOGMSG parameter is Y.
        /// </summary>
        public static void WriteLogmessage(string msg)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileNamemsg == null)
                        vsLogFileNamemsg = GetLogFileNamelogMessage();
                    fs = File.Open(vsLogFileNamemsg, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "            " + msg + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }


        public static void WriteLogconnect(GRmsSubscriber grms)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileNameconnect == null)
                        vsLogFileNameconnect = GetLogFileNameConect();
                    fs = File.Open(vsLogFileNameconnect, FileMode.Append, FileAccess.Write);
                    // Connection lines carry no write timestamp of their own, and the login time
                    // is printed with ToLongTimeString, so only its time of day appears.
                    sLine = "IP = " + grms.GIp + " Login Id = " + grms.GLoginid + " Login Time = " + grms.GLoginTime.ToLongTimeString() + " Status = " + grms.Gstatus + "\r\n";

                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }

        public static void WriteLogMessage(GRmsMessage rmsm)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileNameMessage == null)
                        vsLogFileNameMessage = GetLogFileNameMessage();
                    fs = File.Open(vsLogFileNameMessage, FileMode.Append, FileAccess.Write);
                    // Message lines hold the id, time of day, user, status and text; as with the
                    // connect log, no write timestamp is added.
                    sLine = "Message Id = " + rmsm.GMsgId + " Message Time = " + rmsm.GMsgTime.ToLongTimeString() + " User Id = " + rmsm.GUserId + " Status = " + rmsm.GStatus + "  Message =" + rmsm.GMessage + "\r\n";

                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }
        // write to log with only exception
        public static void WriteLog(Exception ex)
        {
            // UpdateStatusMessage uses this overload when storing a message or raising the event
            // fails. A null ex throws inside the try and is passed to Log, which ignores null.
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileName == null)
                        vsLogFileName = GetLogFileName();
                    fs = File.Open(vsLogFileName, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }

        /// <summary>
        /// Wraps the text in a StatusMessage stamped with the current time, copies it to the msg
        /// log when enabled, stores it in Messages and notifies subscribers, in that order.
        /// </summary>
        public static void UpdateStatusMessage(string sMessage)
        {
            StatusMessage sMsg = new StatusMessage(sMessage);
            // This check runs before the try, so an error while reading the parameter reaches the
            // caller, and the message is then neither stored nor raised.
            if (Variables.para["LOGMSG"] == "Y")//load parameter
            {
                WriteLogmessage(sMessage);
            }
            try
            {
                Messages.Add(sMsg);
                // The field is null when no handler is attached. An exception from a handler is
                // caught below and written to the main log, with the message already in Messages
                // by then.
                if (StatusChangeEvent != null)
                {
                    StatusChangeEvent(new StatusChangeEventArgs(sMsg));
                }
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
        }
        /// <summary>
        /// Formats the exception, then each InnerException in turn, as Exception Type, Message and
        /// Stack Trace blocks separated by blank lines, and writes them as one entry. For example,
        /// an exception that wraps one inner exception gives two blocks, outer first. Null input
        /// writes nothing, and the empty catch keeps logging from ever throwing.
        /// </summary>
        public static void Log(Exception exception)
        {
            try
            {
                if (exception != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(@"Exception Type" + Environment.NewLine);
                    sb.Append(exception.GetType().Name);
                    sb.Append(Environment.NewLine + Environment.NewLine);
                    sb.Append(@"Message" + Environment.NewLine);
                    sb.Append(exception.Message + Environment.NewLine + Environment.NewLine);
                    sb.Append(@"Stack Trace" + Environment.NewLine);
                    sb.Append(exception.StackTrace + Environment.NewLine + Environment.NewLine);
                    Exception innerException = exception.InnerException;
                    while (innerException != null)
                    {
                        sb.Append(@"Exception Type" + Environment.NewLine);
                        sb.Append(innerException.GetType().Name);
                        sb.Append(Environment.NewLine + Environment.NewLine);
                        sb.Append(@"Message" + Environment.NewLine);
                        sb.Append(innerException.Message + Environment.NewLine + Environment.NewLine);
                        sb.Append(@"Stack Trace" + Environment.NewLine);
                        sb.Append(innerException.StackTrace + Environment.NewLine + Environment.NewLine);
                        innerException = innerException.InnerException;
                    }
                    // WriteLog(string) swallows its own errors, which ends the chain when a
                    // writer's catch block calls Log.
                    WriteLog(sb.ToString());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the same text as Log but passes it to WriteLogDownload(string), which also writes
        /// to the main log file.
        /// </summary>
        public static void LogDownload(Exception exception)
        {
            try
            {
                if (exception != null)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append(@"Exception Type" + Environment.NewLine);
                    sb.Append(exception.GetType().Name);
                    sb.Append(Environment.NewLine + Environment.NewLine);
                    sb.Append(@"Message" + Environment.NewLine);
                    sb.Append(exception.Message + Environment.NewLine + Environment.NewLine);
                    sb.Append(@"Stack Trace" + Environment.NewLine);
                    sb.Append(exception.StackTrace + Environment.NewLine + Environment.NewLine);
                    Exception innerException = exception.InnerException;
                    while (innerException != null)
                    {
                        sb.Append(@"Exception Type" + Environment.NewLine);
                        sb.Append(innerException.GetType().Name);
                        sb.Append(Environment.NewLine + Environment.NewLine);
                        sb.Append(@"Message" + Environment.NewLine);
                        sb.Append(innerException.Message + Environment.NewLine + Environment.NewLine);
                        sb.Append(@"Stack Trace" + Environment.NewLine);
                        sb.Append(innerException.StackTrace + Environment.NewLine + Environment.NewLine);
                        innerException = innerException.InnerException;
                    }
                    WriteLogDownload(sb.ToString());
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Writes to its own file in the Downloadlog date folder, named on first use; failures go
        /// to Log and so to the main log.
        /// </summary>
        public static void WriteLogDownload(Exception ex)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileNamedownload == null)
                        vsLogFileNamedownload = GetLogFileNameDownload();
                    fs = File.Open(vsLogFileNamedownload, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }


        /// <summary>
        /// Uses the same line layout as WriteLogDownload(Exception) but keeps its own file path,
        /// which is also built inside the Downloadlog date folder.
        /// </summary>
        public static void WriteLogBrodcast(Exception ex)
        {
            lock (_syncObject)
            {
                try
                {
                    if (vsLogFileNameBroadcast == null)
                        vsLogFileNameBroadcast = GetLogFileNameBroadcast();
                    fs = File.Open(vsLogFileNameBroadcast, FileMode.Append, FileAccess.Write);
                    sLine = System.DateTime.Now.ToString("dd-MM-yyyy hh:mm:ss") + "                    " + ex.Message + "         " + ex.StackTrace + "\r\n";
                    bt = Encoding.ASCII.GetBytes(sLine);
                    fs.Write(bt, 0, bt.Length);
                    fs.Close();
                }
                catch (Exception err)
                {
                    LogWriter.Log(err);
                }
            }
        }

        /// <summary>
        /// Appends the entry to the shared Variables.cError list, creating the list on first use;
        /// duplicates are kept.
        /// </summary>
        public static void ErrorStatus(ErorFile ef)
        {
            
            
            if (Variables.cError == null)
                Variables.cError = new List<ErorFile>();
            Variables.cError.Add(ef);
        }
    }
}
