/*
 * Holds the identifiers used to tag trades for one segment: user, client, record type, pro/client
 * flag, a prefix and a CTCL identifier. Each property reads and writes its backing field directly,
 * with no checks, defaults or database access, so all values start null until assigned.
 */
using System.Data.OleDb;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
namespace RMS.Masters
{
    public class TradeParameters
    {
        #region variables
        private string _sSegment;
        private string _sUserID;
        private string _sClientId;
        private string _sRecordType;
        private string _sProClient;
        private string _sPrefix;
        private string _sCTCLID;

        #endregion

        #region Business Methods
        #endregion

        #region Other Methods
        public TradeParameters()
        {
        }
        #endregion

        #region Public Properties
        public string Segment
        {
            get { return _sSegment; }
            set { _sSegment = value; }
        }
        public string UserID
        {
            get { return _sUserID; }
            set { _sUserID = value; }
        }
        public string Clientid
        {
            get { return _sClientId; }
            set { _sClientId = value; }
        }
        public string RecordType
        {
            get { return _sRecordType; }
            set { _sRecordType = value; }
        }
        public string ProClient
        {
            get { return _sProClient; }
            set { _sProClient = value; }
        }
        /// <summary>
        /// Prifix is the only accessor whose name differs from its field: it reads and writes
        /// _sPrefix.
        /// </summary>
        public string Prifix
        {
            get { return _sPrefix; }
            set { _sPrefix = value; }
        }
        public string CTCLID
        {
            get { return _sCTCLID; }
            set { _sCTCLID = value; }
        }


        #endregion
    }

}
