/*
 * Holds the settings and counters for one trade file import: database name and credentials, file
 * id and path, record counts, trade and client counts, and thread status flags. Each setter stores
 * its value only when it differs from the current one; otherwise the class does no work on those
 * values. The one exception is FilePath: setting it to a file that exists creates a
 * FileSystemWatcher on that file's directory and exposes it through the public field fs. Failures
 * there are written to LogWriter instead of being thrown to the caller.
 */
using System;
using System.IO;
using RMS.Logs;

namespace RMS.Import
{
    /// <summary>
    /// Represent a trade import Master
    /// </summary>
    public class clTradeImportMaster
    {
        #region Thread File Watcher Declaration
        /// <summary>
        /// Stays null until FilePath is set to an existing file. The watcher is created with
        /// default settings, so it raises no events until EnableRaisingEvents is turned on.
        /// </summary>
        public FileSystemWatcher fs;
        private int _iFileId;
        private bool _cRefresh;
        private bool _bTrun;
        private string _sFilename;
        /// <summary>
        /// Holds a record count, not a byte size, and is exposed as FileSize; _lNORIMPORTED is the
        /// matching count of imported records.
        /// </summary>
        private long _lNORINFILE;
        private long _lNORIMPORTED;
        private string _sDescription;
        private long _Threadid;
        private bool _bReadLock;
        private int _nNoOfTrade;
        private int _nNoOfClientNet;
        private int _nNoOfClientTrade;
        private string _Dbname;
        private string _dbPassword;
        private string _dbUser;

        public string Dbname
        {
            get => _Dbname;
            set
            {
                if (value != _Dbname)
                {
                    _Dbname = value;
                }
            }
        }
        public string dbPassword
        {
            get => _dbPassword;
            set
            {
                if (value != _dbPassword)
                {
                    _dbPassword = value;
                }
            }
        }
        public string dbUser
        {
            get => _dbUser;
            set
            {
                if (value != _dbUser)
                {
                    _dbUser = value;
                }
            }
        }

        public int NoOfClientNet
        {
            get => _nNoOfClientNet;
            set
            {
                if (value == _nNoOfClientNet) return;
                _nNoOfClientNet = value;
            }
        }

        public int NoOfClientTrade
        {
            get => _nNoOfClientTrade;
            set
            {
                if (value == _nNoOfClientTrade) return;
                _nNoOfClientTrade = value;
            }
        }

        public int NoOfTrade
        {
            get => _nNoOfTrade;
            set
            {
                if (value == _nNoOfTrade) return;
                _nNoOfTrade = value;
            }
        }

        /// <summary>
        /// Default constructor to create new instance
        /// </summary>
        public clTradeImportMaster()
        {
            // This matches the default value of a bool field, so ReadLock starts false either way.
            _bReadLock = false;
        }

        /// <summary>
        /// This is only a stored flag; the class takes no lock and blocks no reader based on it.
        /// </summary>
        public bool ReadLock
        {
            get => _bReadLock;
            set
            {
                if (value == _bReadLock) return;
                _bReadLock = value;
            }
        }

        /// <summary>
        /// will return Thread id
        /// </summary>
        public long Threadid
        {
            get => _Threadid;
            set
            {
                if (value == _Threadid) return;
                _Threadid = value;
            }
        }

        /// <summary>
        /// Will return true if thread is running
        /// </summary>
        public bool ThreadRunning
        {
            get => _bTrun;
            set
            {
                if (value == _bTrun) return;
                _bTrun = value;
            }
        }

        /// <summary>
        /// Will return FileId
        /// </summary>
        public int FileId
        {
            get => _iFileId;
            set
            {
                if (value == _iFileId) return;
                _iFileId = value;
            }
        }

        /// <summary>
        /// Will return file refresh status
        /// </summary>
        public bool Refresh
        {
            get => _cRefresh;
            set
            {
                if (value == _cRefresh) return;
                _cRefresh = value;
            }
        }

        /// <summary>
        /// Will return file path
        /// </summary>
        public string FilePath
        {
            get => _sFilename;
            set
            {
                // Because of this check, assigning the same path again creates no new watcher,
                // even if the file has appeared since the first assignment.
                if (value == _sFilename) return;
                _sFilename = value;
                try
                {
                    // File.Exists is false for a missing file or a null path, so no watcher is
                    // created and fs keeps any earlier watcher. For example, for C:\in\t.csv the
                    // watcher is created on C:\in.
                    if (File.Exists(_sFilename))
                        fs = new FileSystemWatcher(Path.GetDirectoryName(_sFilename));
                }
                catch (Exception _err)
                {
                    // A bare file name has no directory part, so the watcher constructor throws
                    // and the exception is logged here. The new path stays stored in _sFilename
                    // even when creating the watcher fails.
                    LogWriter.Log(_err);
                }
            }
        }

        /// <summary>
        /// Will return number of records in file
        /// </summary>
        public long FileSize
        {
            get => _lNORINFILE;
            set
            {
                if (value == _lNORINFILE) return;
                _lNORINFILE = value;
            }
        }

        /// <summary>
        /// Will return number of records imported
        /// </summary>
        public long FileImported
        {
            get => _lNORIMPORTED;
            set
            {
                if (value == _lNORIMPORTED) return;
                _lNORIMPORTED = value;
            }
        }
        /// <summary>
        /// Will return description
        /// </summary>
        public string Description
        {
            get => _sDescription;
            set
            {
                if (value == _sDescription) return;
                _sDescription = value;
            }
        }
        #endregion
    }
}
