/*
 * Polls the trade-import entries in Variables.objtrade once a second and raises onfilechanged when
 * a file has grown, shrunk or was last written on a day other than the business date. The timer's
 * tick starts the BackgroundWorker while bStartImport is true and cancels it otherwise. The worker
 * runs checkstatus only when the WORKER parameter is "Y". checkstatus compares each file's length
 * with the entry's FileSize and FileImported, updates those fields and passes the range to import
 * in an evfilechangedEventArgs. Handlers run synchronously on the worker thread, inside the loop.
 */
using RMS.Logs;
using RMS.Import;
using System;
using DevExpress.DalratraEditors;
using System.Timers;
using System.ComponentModel;
using System.Diagnostics.PerformanceData;
using RMS.Global;

namespace RMS.UI.Master
{
    public class clfilesizechznged
    {
		public event filchangehandler onfilechanged;
        public delegate void filchangehandler(object sender, evfilechangedEventArgs e);

        public bool bStartImport = true;
        /// <summary>
        /// Static and created only by the first instance constructed, so only that instance's
        /// ATimer_Elapsed is wired to it; AutoReset keeps it firing every 1000 ms.
        /// </summary>
        static System.Timers.Timer aTimer;
        public static long timereq;

        public BackgroundWorker mw;

        public clfilesizechznged()
        {
            if (aTimer == null)
            {
                aTimer = new System.Timers.Timer(1000);
                aTimer.Elapsed += ATimer_Elapsed;
                aTimer.AutoReset = true;
                aTimer.Enabled = true;
            }
            mw = new BackgroundWorker();
            mw.DoWork += Mw_DoWork;
            mw.WorkerSupportsCancellation = true;

        }
        private void Mw_DoWork(object sender, DoWorkEventArgs e)
        {
            if (Variables.para["WORKER"] == "Y")
            {
                // Cancellation is checked only here, before checkstatus starts, so a CancelAsync
                // from the timer does not stop a pass already under way.
                if (mw.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                checkstatus();
            }
        }

        private void ATimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (bStartImport)
            {
                // The IsBusy guard skips a tick that arrives while the previous pass is still
                // running, because RunWorkerAsync on a busy worker throws
                // InvalidOperationException.
                if (!mw.IsBusy)
                {
                    mw.RunWorkerAsync();
                }
            }
            else
            {
                if (mw.IsBusy)
                {
                    mw.CancelAsync();
                }
            }
        }

        public virtual void Ononfilechanged(evfilechangedEventArgs e)
        {
            if (onfilechanged != null)
            {
                onfilechanged(this, e);
            }
        }

        public void checkstatus()
        {
            // The try wraps the whole loop, so an exception from a file check or from a handler is
            // logged and the remaining entries wait for the next tick.
            try
            {
                foreach (clTradeImportMaster cTradeImpMaster in Variables.objtrade)
                {
                    // Entries with an empty path, a missing file or ReadLock set are skipped, and
                    // their FileSize and FileImported stay unchanged.
                    if ((cTradeImpMaster.FilePath != "") && (System.IO.File.Exists(cTradeImpMaster.FilePath) == true) && (!cTradeImpMaster.ReadLock))
                    {


                        evfilechangedEventArgs evfile = new evfilechangedEventArgs();
                        System.IO.FileInfo fileinfo = new System.IO.FileInfo(cTradeImpMaster.FilePath);
                        // Runs when the length on disk differs from the last recorded size, or
                        // when less has been imported than recorded. Example: FileImported 500,
                        // FileSize 500, file now 800 bytes, so the event carries old 500 and new
                        // 800. A file shorter than the imported offset is left to the reset branch
                        // below.
                        if (((cTradeImpMaster.FileSize != fileinfo.Length) || (cTradeImpMaster.FileSize > cTradeImpMaster.FileImported)) && (fileinfo.Length >= cTradeImpMaster.FileImported))
                        {
                            cTradeImpMaster.FileSize = fileinfo.Length;
                            evfile.sFileName = fileinfo.FullName;
                            evfile.old_FileSize = cTradeImpMaster.FileImported;
                            evfile.new_FileSize = cTradeImpMaster.FileSize;
                            evfile.Fileid = cTradeImpMaster.FileId;
                            // While FileImported stays below FileSize, this branch fires again on
                            // every tick with the same range.
                            Ononfilechanged(evfile);
                        }
                        else if ((cTradeImpMaster.FileSize != fileinfo.Length) || (cTradeImpMaster.FileSize < cTradeImpMaster.FileImported))
                        {
                            cTradeImpMaster.FileSize = fileinfo.Length;
                            evfile.sFileName = fileinfo.FullName;
                            evfile.old_FileSize = -1;
                            cTradeImpMaster.FileImported = -1;
                            evfile.new_FileSize = cTradeImpMaster.FileSize;
                            evfile.Fileid = cTradeImpMaster.FileId;
                            Ononfilechanged(evfile);
                        }
                        else if (fileinfo.LastWriteTime.Date != Variables.BusinessDate.Date)
                        {
                            cTradeImpMaster.FileSize = 0;
                            evfile.sFileName = fileinfo.FullName;
                            evfile.old_FileSize = -1;
                            cTradeImpMaster.FileImported = -1;
                            evfile.new_FileSize = 0;
                            evfile.Fileid = cTradeImpMaster.FileId;
                            Ononfilechanged(evfile);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
    }

    /// <summary>
    /// Carries one file's change. old_FileSize -1 marks a reset, and new_FileSize 0 alongside it
    /// marks a file from another day; each setter ignores a value equal to the current one.
    /// </summary>
    public class evfilechangedEventArgs : EventArgs
    {
        private int _Fileid;
        public int Fileid
        {
            get { return _Fileid; }
            set { _Fileid = value; }
        }
        private string _sFileName;
        public string sFileName
        {
            get { return _sFileName; }
            set
            {
                if (_sFileName == value)
                {
                    return;
                }
                _sFileName = value;
            }
        }
        private long _old_FileSize;
        public long old_FileSize
        {
            get { return _old_FileSize; }
            set
            {
                if (_old_FileSize == value)
                {
                    return;
                }
                _old_FileSize = value;
            }
        }
        private long _new_FileSize;
        public long new_FileSize
        {
            get { return _new_FileSize; }
            set
            {
                if (_new_FileSize == value)
                {
                    return;
                }
                _new_FileSize = value;
            }
        }
    }
}
