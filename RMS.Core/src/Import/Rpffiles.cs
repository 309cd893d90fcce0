/*
 * Holds per-file state as a mutable bag of properties: two filename strings, two path strings,
 * paired download flags, loaded, refresh and thread-running flags, an id, two long counters and a
 * description. Every setter compares the incoming value with its field and returns early when they
 * match, so the only effect of a set is a plain assignment. Nothing here validates values or links
 * one property to another; callers read and write them freely.
 */
namespace RMS.Import
{
    public class Rpffiles
    {
        #region Members
        /// <summary>
        /// Fields are never initialized, so a new instance starts with a zero id and counters,
        /// false flags and null strings.
        /// </summary>
        private int _iFileId;
        private bool _cRefresh;
        private bool _bTrun;
        private bool _bLoaded;
        private bool _bDownloaded;
        private bool _bDownloaded1;
        private string _sFilename;
        private string _sFilename1;
        private string _ssFilename;
        private string _ssFilename1;
        private string _Segmnent;
        private long _lNORINFILE;
        private long _lNORIMPORTED;
        private string _sDescription;
        #endregion
        #region Properties
        public string Segmnent
        {
            get { return _Segmnent; }
            set { if (_Segmnent == value) { return; } _Segmnent = value; }
        }
        /// <summary>
        /// Filename reads _ssFilename, not _sFilename; the latter backs FilePath, so the two
        /// similar names map to separate fields.
        /// </summary>
        public string Filename
        {
            get { return _ssFilename; }
            set { if (_ssFilename == value) { return; } _ssFilename = value; }
        }

        public string Filename1
        {
            get { return _ssFilename1; }
            set { if (_ssFilename1 == value) { return; } _ssFilename1 = value; }
        }

        public bool Downloaded
        {
            get { return _bDownloaded; }
            set { if (_bDownloaded == value) { return; } _bDownloaded = value; }
        }

        public bool Downloaded1
        {
            get { return _bDownloaded1; }
            set { if (_bDownloaded1 == value) { return; } _bDownloaded1 = value; }
        }
        /// <summary>
        /// FilePath1 is backed by _sFilename1 while Filename1 uses _ssFilename1, mirroring the
        /// Filename and FilePath split.
        /// </summary>
        public string FilePath1
        {
            get { return _sFilename1; }
            set { if (_sFilename1 == value) { return; } _sFilename1 = value; }
        }
        public bool Loaded
        {
            get { return _bLoaded; }
            set { if (_bLoaded == value) { return; } _bLoaded = value; }
        }
        public bool ThreadRunning
        {
            get { return _bTrun; }
            set { if (_bTrun == value) { return; } _bTrun = value; }
        }
        public int FileId
        {
            get { return _iFileId; }
            set { if (_iFileId == value) { return; } _iFileId = value; }
        }
        public bool rRefresh
        {
            get { return _cRefresh; }
            set { if (_cRefresh == value) { return; } _cRefresh = value; }
        }

        public string FilePath
        {
            get { return _sFilename; }
            set { if (_sFilename == value) { return; } _sFilename = value; }
        }
        /// <summary>
        /// FileSize exposes _lNORINFILE and FileImported exposes _lNORIMPORTED; neither is checked
        /// against the other, so FileImported can be set above FileSize.
        /// </summary>
        public long FileSize
        {
            get { return _lNORINFILE; }
            set { if (_lNORINFILE == value) { return; } _lNORINFILE = value; }
        }
        public long FileImported
        {
            get { return _lNORIMPORTED; }
            set { if (_lNORIMPORTED == value) { return; } _lNORIMPORTED = value; }
        }
        public string Description
        {
            get { return _sDescription; }
            set { if (_sDescription == value) { return; } _sDescription = value; }
        }
        #endregion
    }
}
