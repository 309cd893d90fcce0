/*
 * Carries import progress to event handlers as an EventArgs subclass: a file id, a progress value,
 * an integer Nor, completion and error messages, imported and download flags, and a type string.
 */
using System;

namespace RMS.Import
{
    public class evGnImportEventArgs : EventArgs
    {
        /// <summary>
        /// Nor is an auto-property, so unlike the others it has no equal-value guard; that guard
        /// changes nothing observable anyway.
        /// </summary>
        public int Nor { get; set; }

        private int _iProgress;
        private int _iFileId;
        private string _sCompleteMessage;
        private string _sErorMessgar;
        private bool _bImported;
        private bool _bDownload;
        private string _sType;
        public int iFileId
        {
            get { return _iFileId; }
            set { if (_iFileId == value) { return; } _iFileId = value; }
        }
        /// <summary>
        /// iProgress accepts any int, negative included; no range is enforced.
        /// </summary>
        public int iProgress
        {
            get { return _iProgress; }
            set { if (_iProgress == value) { return; } _iProgress = value; }
        }

        public string sErorMessgar
        {
            get { return _sErorMessgar; }
            set { if (_sErorMessgar == value) { return; } _sErorMessgar = value; }
        }

        public string sCompleteMessage
        {
            get { return _sCompleteMessage; }
            set { if (_sCompleteMessage == value) { return; } _sCompleteMessage = value; }
        }

        public bool bImported
        {
            get { return _bImported; }
            set { if (_bImported == value) { return; } _bImported = value; }
        }

        public bool bDownload
        {
            get { return _bDownload; }
            set { if (_bDownload == value) { return; } _bDownload = value; }
        }

        public string sType
        {
            get { return _sType; }
            set { if (_sType == value) { return; } _sType = value; }
        }

    }
}
