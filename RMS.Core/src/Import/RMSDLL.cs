/*
 * Polls trade import files and raises an event when a file grows, falls behind what has been
 * imported, shrinks, or carries a last-write date other than the business date. clfilesizechznged1
 * drives itself: a static five-second timer starts a BackgroundWorker that scans
 * Variables.objtrade1 while bStartImport is true and cancels it otherwise. clfilesizechznged
 * applies the same rules to a list the caller passes in, without a timer and without a file id.
 * Both compare each unlocked entry's FileSize and FileImported with the length on disk, and an old
 * size of -1 in the event marks a reset. The event argument classes at the end carry sizes, byte
 * counts, file ids and segment work names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Threading;
using Excel;
using Oracle.ManagedDataAccess.Client;
using System.Runtime.InteropServices.ComTypes;

namespace RMS.Import
{
    //* Created Class for import Trade Data   *//
    public class clfilesizechznged1
    {
        /// <summary>
        /// When the timer starts a scan, handlers run on the worker's thread-pool thread.
        /// </summary>
        public delegate void filchangehandler(object sender, evfilechangedEventArgs e);
        public event filchangehandler onfilechanged;
        /// <summary>
        /// Static and created only when null, so only the first instance's ATimer_Elapsed is
        /// attached. Later instances get their own worker, but no timer drives it.
        /// </summary>
        private static System.Timers.Timer aTimer;
        public bool bStartImport = true;
        public static long timereq;
        public BackgroundWorker mw;
        /// <summary>
        /// Records, per path, the business date of the last stale-date reset. It is shared by every
        /// instance of this class and locked because scans run on worker threads.
        /// </summary>
        private static readonly Dictionary<string, DateTime> resetDates = new Dictionary<string, DateTime>();
        /// <summary>
        /// Returns true the first time a path is seen for the current business date. A second call
        /// on the same date returns false, and a new business date allows one more true.
        /// </summary>
        private static bool ResetOnce(string path)
        {
            lock (resetDates)
            {
                DateTime d;
                if (resetDates.TryGetValue(path, out d) && d == RMS.Global.Variables.BusinessDate.Date) return false;
                resetDates[path] = RMS.Global.Variables.BusinessDate.Date;
                return true;
            }
        }

        public clfilesizechznged1()
        {
            if (aTimer == null)
            {
                aTimer = new System.Timers.Timer(5000);
                aTimer.Elapsed += new System.Timers.ElapsedEventHandler(ATimer_Elapsed); aTimer.AutoReset = true;
                aTimer.Enabled = true;
            }
            mw = new BackgroundWorker();
            mw.DoWork += new DoWorkEventHandler(mw_DoWork);
            mw.WorkerSupportsCancellation = true;

        }
        /// <summary>
        /// Cancellation is only checked before the scan starts, so a scan already under way
        /// finishes even after CancelAsync.
        /// </summary>
        private void mw_DoWork(object sender, DoWorkEventArgs e)
        {
            if ((mw.CancellationPending == true))
            {
                e.Cancel = true;
                return;
            }
            else
            {

                checkstatus();
            }
        }
        /// <summary>
        /// Runs on a timer thread. Checking IsBusy keeps to one scan at a time, so a tick that
        /// arrives during a scan is skipped rather than queued.
        /// </summary>
        private void ATimer_Elapsed(Object sender, System.Timers.ElapsedEventArgs e)
        {
            if (bStartImport == true)
            {
                if (mw.IsBusy == false)
                {
                    mw.RunWorkerAsync();
                }
            }
            else
            {
                if (mw.IsBusy == true)
                {
                    mw.CancelAsync();
                }
            }
        }
        /// <summary>
        /// Invokes handlers synchronously, so the scan waits for them before moving to the next
        /// file.
        /// </summary>
        public virtual void Ononfilechanged(evfilechangedEventArgs e)
        {
            if (onfilechanged != null)
            {

                onfilechanged(this, e);
            }
        }
        /// <summary>
        /// Skips empty paths, missing files and entries with ReadLock set. FileSize is updated
        /// before each event, and this scan only ever sets FileImported to -1, never advances it.
        /// Any exception ends the rest of this tick's scan and is logged.
        /// </summary>
        public void checkstatus()
        {
            try
            {
                foreach (clTradeImportMaster1 obj in RMS.Global.Variables.objtrade1)
                {
                    if (obj.FilePath != "")
                    {
                        if (File.Exists(obj.FilePath))
                        {
                            if (obj.ReadLock == false)
                            {
                                evfilechangedEventArgs evf = new evfilechangedEventArgs();

                                System.IO.FileInfo fileinfo = new System.IO.FileInfo(obj.FilePath);
                                // The first branch fires whenever the size on disk differs from
                                // the stored size, or the stored size is still ahead of what has
                                // been imported, so partial imports keep being resumed on later
                                // ticks. A file shorter than the imported offset is left to the
                                // reset branch below.
                                if (((obj.FileSize != fileinfo.Length) || (obj.FileSize > obj.FileImported)) && (fileinfo.Length >= obj.FileImported))
                                {
                                    // Example: with size 100, imported 100 and a file now at 150,
                                    // the event carries old 100 and new 150. With size 150,
                                    // imported 120 and an unchanged file, every tick raises old
                                    // 120 and new 150 until FileImported catches up.
                                    obj.FileSize = fileinfo.Length;
                                    evf.sFileName = fileinfo.FullName;
                                    evf.old_FileSize = obj.FileImported;
                                    evf.new_FileSize = obj.FileSize;
                                    evf.Fileid = obj.FileId;
                                    Ononfilechanged(evf);
                                }
                                else
                                {
                                    // Reached when the file is shorter than the imported offset,
                                    // or when nothing changed; the first resets the import.
                                    if ((obj.FileSize != fileinfo.Length) || (obj.FileSize < obj.FileImported))
                                    {

                                        // Example: with imported 100 and a file now at 80, the
                                        // event carries old -1 and new 80. The next tick then sees
                                        // 80 above -1 and raises old -1, new 80 again unless
                                        // FileImported has changed by then.
                                        obj.FileSize = fileinfo.Length;
                                        evf.sFileName = fileinfo.FullName;
                                        evf.old_FileSize = -1;
                                        obj.FileImported = -1;
                                        evf.new_FileSize = obj.FileSize;
                                        evf.Fileid = obj.FileId;
                                        Ononfilechanged(evf);
                                    }
                                    else
                                    {

                                        // With size and import count in step, a last-write date
                                        // other than the business date treats the file as left
                                        // over from another day, once per business date.
                                        if (fileinfo.LastWriteTime.Date != RMS.Global.Variables.BusinessDate.Date && ResetOnce(obj.FilePath))
                                        {
                                            // Setting FileSize to 0 with FileImported at -1 makes
                                            // the next tick's first branch raise old -1 with the
                                            // full length as the new size.
                                            obj.FileSize = 0;
                                            evf.sFileName = fileinfo.FullName;
                                            evf.old_FileSize = -1;
                                            obj.FileImported = -1;
                                            evf.new_FileSize = 0;
                                            evf.Fileid = obj.FileId;
                                            Ononfilechanged(evf);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
    }
    //* Created Class for import Trade Data for only one file type*//
    public class clfilesizechznged
    {
        public delegate void filchangehandler(object sender, evfilechangedEventArgs e);
        public event filchangehandler onfilechanged;
        public bool bStartImport = false;
        /// <summary>
        /// Kept separate from the dictionary in clfilesizechznged1, so the same path can be reset
        /// once by each class on one business date.
        /// </summary>
        private static readonly Dictionary<string, DateTime> resetDates = new Dictionary<string, DateTime>();
        private static bool ResetOnce(string path)
        {
            lock (resetDates)
            {
                DateTime d;
                if (resetDates.TryGetValue(path, out d) && d == RMS.Global.Variables.BusinessDate.Date) return false;
                resetDates[path] = RMS.Global.Variables.BusinessDate.Date;
                return true;
            }
        }
        public virtual void Ononfilechanged(evfilechangedEventArgs e)
        {
            if (onfilechanged != null)
            {

                onfilechanged(this, e);
            }
        }
        /// <summary>
        /// Applies the same rules as clfilesizechznged1.checkstatus to the caller's list and
        /// changes its entries in place. Fileid is never set, so the event carries 0.
        /// </summary>
        public void checkstatus(ref List<clTradeImportMaster> objfile)
        {
            try
            {
                foreach (clTradeImportMaster obj in objfile)
                {
                    if (obj.FilePath != "")
                    {
                        if (File.Exists(obj.FilePath))
                        {
                            if (obj.ReadLock == false)
                            {
                                evfilechangedEventArgs evf = new evfilechangedEventArgs();

                                System.IO.FileInfo fileinfo = new System.IO.FileInfo(obj.FilePath);
                                // A file that shrank below FileImported falls through to the reset
                                // below even when FileSize already equals its length; for example,
                                // size 80, length 80 and imported 100 trigger a reset.
                                if (((obj.FileSize != fileinfo.Length) || (obj.FileSize > obj.FileImported)) && (fileinfo.Length >= obj.FileImported))
                                {
                                    obj.FileSize = fileinfo.Length;
                                    evf.sFileName = fileinfo.FullName;
                                    evf.old_FileSize = obj.FileImported;
                                    evf.new_FileSize = obj.FileSize;
                                    Ononfilechanged(evf);
                                }
                                else
                                {
                                    if ((obj.FileSize != fileinfo.Length) || (obj.FileSize < obj.FileImported))
                                    {

                                        obj.FileSize = fileinfo.Length;
                                        evf.sFileName = fileinfo.FullName;
                                        evf.old_FileSize = -1;
                                        obj.FileImported = -1;
                                        evf.new_FileSize = obj.FileSize;
                                        Ononfilechanged(evf);
                                    }
                                    else
                                    {

                                        // Equal sizes but a last-write date other than the
                                        // business date resets the entry once per business date,
                                        // so the next call reimports the whole file.
                                        if (fileinfo.LastWriteTime.Date != RMS.Global.Variables.BusinessDate.Date && ResetOnce(obj.FilePath))
                                        {
                                            obj.FileSize = 0;
                                            evf.sFileName = fileinfo.FullName;
                                            evf.old_FileSize = -1;
                                            obj.FileImported = -1;
                                            evf.new_FileSize = 0;
                                            Ononfilechanged(evf);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                RMS.Logs.LogWriter.Log(ex);
            }
        }
    }
}



namespace RMS.Import
{
    /// <summary>
    /// old_FileSize is the FileImported value at the time of the scan, or -1 after a reset.
    /// new_FileSize is the length seen on disk, or 0 for a stale-date reset.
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
                if (_sFileName == value) return;
                _sFileName = value;
            }
        }
        private long _old_FileSize;
        public long old_FileSize
        {
            get { return _old_FileSize; }
            set
            {
                if (_old_FileSize == value) return;
                _old_FileSize = value;
            }
        }
        private long _new_FileSize;
        public long new_FileSize
        {
            get { return _new_FileSize; }
            set
            {
                if (_new_FileSize == value) return;
                _new_FileSize = value;
            }
        }

    }
    /// <summary>
    /// Carries a byte count already read and a byte count still to be read for one file id. The
    /// fields are declared in a different order from the properties, but each property reads its
    /// own matching field.
    /// </summary>
    public class evTradeimpEventArgs : EventArgs
    {
        private long _lbyteread;
        public long lbytetoberead
        {
            get { return _lbytetoberead; }
            set
            {
                if (_lbytetoberead == value) return;
                _lbytetoberead = value;
            }
        }
        private long _lbytetoberead;

        public long lbyteread
        {
            get { return _lbyteread; }
            set
            {
                if (_lbyteread == value) return;
                _lbyteread = value;
            }
        }
        private int _iFileid;
        public int iFileid
        {
            get { return _iFileid; }
            set
            {
                if (_iFileid == value) return;
                _iFileid = value;
            }
        }
    }
    /// <summary>
    /// Has the same fields and change-checking setters as evfilechangedEventArgs, under a separate
    /// type.
    /// </summary>
    public class evTradeimportEventArgs : EventArgs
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
                if (_sFileName == value) return;
                _sFileName = value;
            }
        }
        private long _old_FileSize;
        public long old_FileSize
        {
            get { return _old_FileSize; }
            set
            {
                if (_old_FileSize == value) return;
                _old_FileSize = value;
            }
        }
        private long _new_FileSize;
        public long new_FileSize
        {
            get { return _new_FileSize; }
            set
            {
                if (_new_FileSize == value) return;
                _new_FileSize = value;
            }
        }
    }
    /// <summary>
    /// Names a file id, a segment and a kind of work. Work reads and writes the kind passed as the
    /// third constructor argument.
    /// </summary>
    public class evDorestwork : EventArgs
    {
        private int _Fileid;
        public int Fileid
        {
            get { return _Fileid; }
            set { _Fileid = value; }
        }
        private string _Segment;
        public string Segment
        {
            get { return _Segment; }
            set { _Segment = value; }
        }
        private string _typeofwork;
        public string Work
        {

            get { return _typeofwork; }
            set { _typeofwork = value; }
        }
        public evDorestwork(int id, string Seg, string work)
        {

            _Fileid = id;
            _Segment = Seg;
            _typeofwork = work;


        }

    }
}
