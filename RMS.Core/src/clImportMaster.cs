/*
 * Holds the settings and status of one import file entry: where and how it is fetched, how its
 * text is split, and how far its download and import have progressed. It has no logic beyond
 * storing values. Some setters return early when the value is unchanged, and the rest assign
 * directly.
 */
using System;

namespace RMS
{
    namespace Import
    {
        /// <summary>
        /// Each instance describes one import file and is identified by FileId.
        /// </summary>
        public class clImportMaster
        {
            private int _iID;
            private Boolean _bDOWNLOAD;
            private Boolean _bIMPORT;
            private string _sDESCRIPTION;
            private string _sFILENAME;
            private string _sSegment;
            private string _sURL;
            private string _sUSERID;
            private string _sPASSWORD;
            private string _sNETFTP;
            private string _sSOURCEPATH;
            private string _sTARGETPATH;
            private string _sDOWNLOADSTATUS;
            private string _sIMPORTSTATUS;
            private int _iPROGRESSBAR;
            /// <summary>
            /// Delimiter that Delimiter exposes, used to split lines of this file; it is a single
            /// char, not a string.
            /// </summary>
            private char _sDELI;
            /// <summary>
            /// Whether the file's first line is a header, exposed through Header.
            /// </summary>
            private Boolean _bHEADER;
            private DateTime _dIMPDATE;
            /// <summary>
            /// Exposed through ImportLock. The constructor starts it false.
            /// </summary>
            private Boolean _vImportLock;
            private bool _Loaded;
            private int _Incr;
            private string _Schedule;
            private string _Memberid;
            private int _iNoofrecords;

            /// <summary>
            /// Record count for the file. Assigning the current value leaves the field untouched.
            /// </summary>
            public int Noofrecords
            {
                set { if (_iNoofrecords == value) return; _iNoofrecords = value; }
                get { return _iNoofrecords; }
            }
            public string Memberid
            {
                set { if (_Memberid == value) return; _Memberid = value; }
                get { return _Memberid; }
            }
            public string Schedule
            {
                set { if (_Schedule == value) return; _Schedule = value; }
                get { return _Schedule; }
            }
            public string sSegment
            {
                set { if (_sSegment == value) return; _sSegment = value; }
                get { return _sSegment; }
            }
            public int Incr
            {
                set { if (_Incr == value) return; _Incr = value; }
                get { return _Incr; }
            }
            public bool Loaded
            {
                set { if (_Loaded == value) return; _Loaded = value; }
                get { return _Loaded; }
            }
            /// <summary>
            /// Only the import lock is set here; every other field keeps its type default until
            /// assigned.
            /// </summary>
            public clImportMaster()
            {
                _vImportLock = false;
            }

            public bool ImportLock
            {
                set { if (_vImportLock == value) return; _vImportLock = value; }
                get { return _vImportLock; }
            }

            public int FileId
            {
                set { _iID = value; }
                get { return _iID; }
            }

            /// <summary>
            /// Whether the file should be downloaded, separate from Imported, which records whether
            /// it has been imported.
            /// </summary>
            public bool Download
            {
                set { _bDOWNLOAD = value; }
                get { return _bDOWNLOAD; }
            }

            public bool Header
            {
                set { _bHEADER = value; }
                get { return _bHEADER; }
            }

            public bool Imported
            {
                set { _bIMPORT = value; }
                get { return _bIMPORT; }
            }

            /// <summary>
            /// Date stored for the import; it stays DateTime.MinValue until set.
            /// </summary>
            public DateTime Importdate
            {
                set { _dIMPDATE = value; }
                get { return _dIMPDATE; }
            }

            /// <summary>
            /// Progress value kept for display; no range is enforced here.
            /// </summary>
            public int ProgressBar
            {
                set { _iPROGRESSBAR = value; }
                get { return _iPROGRESSBAR; }
            }
            public char Delimiter
            {
                set { _sDELI = value; }
                get { return _sDELI; }
            }
            public string Description
            {
                set { _sDESCRIPTION = value; }
                get { return _sDESCRIPTION; }
            }
            /// <summary>
            /// Download status text, exposed under this property name as spelled.
            /// </summary>
            public string DounloadStatus
            {
                set { _sDOWNLOADSTATUS = value; }
                get { return _sDOWNLOADSTATUS; }
            }
            public string FileName
            {
                set { _sFILENAME = value; }
                get { return _sFILENAME; }
            }
            public string Importstatus
            {
                set { _sIMPORTSTATUS = value; }
                get { return _sIMPORTSTATUS; }
            }
            /// <summary>
            /// Text choosing the transfer method, stored as given without validation.
            /// </summary>
            public string NetOrFtp
            {
                set { _sNETFTP = value; }
                get { return _sNETFTP; }
            }
            /// <summary>
            /// Kept as plain text in memory alongside UserId and Url.
            /// </summary>
            public string Password
            {
                set { _sPASSWORD = value; }
                get { return _sPASSWORD; }
            }
            public string SourcePath
            {
                set { _sSOURCEPATH = value; }
                get { return _sSOURCEPATH; }
            }
            public string TargetPath
            {
                set { _sTARGETPATH = value; }
                get { return _sTARGETPATH; }
            }
            public string Url
            {
                set { _sURL = value; }
                get { return _sURL; }
            }
            public string UserId
            {
                set { _sUSERID = value; }
                get { return _sUSERID; }
            }
        }
       
    }
}
