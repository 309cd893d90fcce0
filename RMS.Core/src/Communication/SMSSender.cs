using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.IO;
using System.Net;
using RMS.Global;
using RMS.Logs;

namespace RMS.Communication
{
    /// <summary>
    /// Sends SMS through the HTTP gateway of the SMSURL setting, where {0} is the mobile and {1}
    /// the text, and keeps the day's sent-trade keys in smsseq.txt of the day's log folder.
    /// </summary>
    public class SMSSender
    {
        public void SendSMS(SMS sms)
        {
            try
            {
                using (WebClient wc = new WebClient())
                    wc.DownloadString(string.Format(ConfigurationManager.AppSettings["SMSURL"], Uri.EscapeDataString(sms.Mobile), Uri.EscapeDataString(sms.Text)));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }

        static string SeqFile()
        {
            return LogWriter.GetLogPath() + "\\smsseq.txt";
        }

        public static void WriteSmsSeq(string key)
        {
            lock (typeof(SMSSender))
                File.AppendAllText(SeqFile(), key);
        }

        public static void LoadSmsSeq()
        {
            if (Variables.cSmsBase == null)
                Variables.cSmsBase = new ConcurrentDictionary<string, string>();
            if (File.Exists(SeqFile()))
                foreach (string key in File.ReadAllLines(SeqFile()))
                    Variables.cSmsBase.TryAdd(key, key);
        }
    }
}
