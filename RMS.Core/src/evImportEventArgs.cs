/*
 * Event data sent while files are imported. It carries the file id, a progress value, completion
 * or error text, download and import flags, a type string, and a record count in Nor.
 */
using System;

namespace RMS
{
    namespace Import
    {
        public class evImportEventArgs:EventArgs
        {
            private int _iProgress;
            private int  _iFileId;
            private string  _sCompleteMessage;
            private string  _sErorMessgar;
            private Boolean _bImported;
            private Boolean _bDownload;
            private string  _sType;
            /// <summary>
            /// Record count set by whoever raises the event; unlike the other properties, it has no
            /// change check.
            /// </summary>
            public int Nor { get; set; }
            /// <summary>
            /// Matches clImportMaster.FileId, so a handler can tell which file the event is about.
            /// </summary>
            public int iFileId
            {
                set {if (_iFileId == value)return; _iFileId = value; }
                get { return _iFileId; }
            }
            public int iProgress
            {
                set { if (_iProgress == value) return; _iProgress = value; }
                get { return _iProgress; }
            }
            /// <summary>
            /// Error text for a failed step, exposed under this property name as spelled.
            /// </summary>
            public string sErorMessgar
            {
                set { if (_sErorMessgar == value) return; _sErorMessgar = value; }
                get { return _sErorMessgar; }
            }
            public string sCompleteMessage
            {
                set { if (_sCompleteMessage == value) return; _sCompleteMessage = value; }
                get { return _sCompleteMessage; }
            }
            public Boolean bImported
            {
                set { if (_bImported == value) return; _bImported = value; }
                get { return _bImported; }
            }
            public Boolean bDownload
            {
                set { if (_bDownload == value) return; _bDownload = value; }
                get { return _bDownload; }
            }
            public string sType
            {
                set { if (_sType == value) return; _sType = value; }
                get { return _sType; }
            }
        }
    }
}
