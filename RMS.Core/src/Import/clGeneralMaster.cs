/*
 * Holds one configured import entry as mutable properties: an id, a description and file name,
 * connection fields (URL, user id, password, a NetOrFtp string, source and target paths), download
 * and import flags with status strings, a progress integer, a delimiter character, a header flag,
 * an import date and a record count. Most setters assign directly with no checks; only Noofrecords
 * skips the write when the value is unchanged. No property derives from another, so keeping them
 * consistent is left to callers.
 */
using System;

namespace RMS.Import
{
    public class clGeneralMaster
    {
        /// <summary>
        /// Noofrecords is declared outside the Members region but behaves like the other fields,
        /// starting at zero until set.
        /// </summary>
        private int _iNoofrecords;
        public int Noofrecords
        {
            get { return _iNoofrecords; }
            set { if (_iNoofrecords == value) { return; } _iNoofrecords = value; }
        }
        #region Members
        private int _iID;
        private bool _bDOWNLOAD;
        private bool _bIMPORT;
        private string _sDESCRIPTION;
        private string _sFILENAME;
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
        /// Delimiter defaults to the null character '\0' until set, since the field is never
        /// initialized.
        /// </summary>
        private char _sDELI;
        private bool _bHEADER;
        /// <summary>
        /// Importdate starts as default(DateTime) and Imported as false until a caller assigns
        /// them; nothing here ties the two together.
        /// </summary>
        private DateTime _dIMPDATE;
        #endregion

        #region Properties
        public int FileId
        {
            get { return _iID; }
            set { _iID = value; }
        }

        public bool Download
        {
            get { return _bDOWNLOAD; }
            set { _bDOWNLOAD = value; }
        }

        public bool Header
        {
            get { return _bHEADER; }
            set { _bHEADER = value; }
        }

        public bool Imported
        {
            get { return _bIMPORT; }
            set { _bIMPORT = value; }
        }

        public DateTime Importdate
        {
            get { return _dIMPDATE; }
            set { _dIMPDATE = value; }
        }
        /// <summary>
        /// ProgressBar stores any int; no range such as 0 to 100 is enforced.
        /// </summary>
        public int ProgressBar
        {
            get { return _iPROGRESSBAR; }
            set { _iPROGRESSBAR = value; }
        }

        public char Delimiter
        {
            get { return _sDELI; }
            set { _sDELI = value; }
        }

        public string Description
        {
            get { return _sDESCRIPTION; }
            set { _sDESCRIPTION = value; }
        }
        public string DounloadStatus
        {
            get { return _sDOWNLOADSTATUS; }
            set { _sDOWNLOADSTATUS = value; }
        }

        public string FileName
        {
            get { return _sFILENAME; }
            set { _sFILENAME = value; }
        }
        public string Importstatus
        {
            get { return _sIMPORTSTATUS; }
            set { _sIMPORTSTATUS = value; }
        }
        public string NetOrFtp
        {
            get { return _sNETFTP; }
            set { _sNETFTP = value; }
        }
        /// <summary>
        /// Password is held as a plain string and returned exactly as set.
        /// </summary>
        public string Password
        {
            get { return _sPASSWORD; }
            set { _sPASSWORD = value; }
        }
        public string SourcePath
        {
            get { return _sSOURCEPATH; }
            set { _sSOURCEPATH = value; }
        }
        public string TargetPath
        {
            get { return _sTARGETPATH; }
            set { _sTARGETPATH = value; }
        }

        public string Url
        {
            get { return _sURL; }
            set { _sURL = value; }
        }

        public string UserId
        {
            get { return _sUSERID; }
            set { _sUSERID = value; }
        }
        #endregion
    }
}
