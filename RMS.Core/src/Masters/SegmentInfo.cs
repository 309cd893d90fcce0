/*
 * Holds the configuration and live status of one trading segment and writes its deposit limits
 * back to the database. updateSegmentInfo parses two amounts, stores them and then calls
 * AddUpdateToDatabase, which updates the rmsc_segment_info row whose SEGMENT_NAME matches Segment,
 * so Segment must be set first. Several read-only properties derive values on each read: Live and
 * connlost compare stored times with the current clock, and Effective_Deposit combines the cash
 * and non-cash deposits. AwayfromMarket and LargeTrade cap what they store, and most other setters
 * skip the write when the value is unchanged.
 */
using System;
using System.Data.OleDb;
using RMS.Logs;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
namespace RMS.Masters
{
    public class SegmentInfo
    {
        #region variables
        private char _sEnable;
        private int _TimeToCheck;
        private string _sSegment;
        private decimal _nSpreadBenifit;
        private string _sLastTradeTime;
        private decimal _nExchangeDeposit;
        private decimal _MinLiquidNetworth;
        private decimal _AwayfromMarket;
        private decimal _LargeTrade;
        private decimal _Deposit_NonCash;
        private string _Segment_Type;
        private string _SMSOFTRADEREQ;
        private int _validClient;
        private double _sttjob;
        private double _sttdel;
        private string _AlertReq;
        private string _PositionAlert;
        private string _ExchangeAlert;
        private string _Memberid;
        private string _Ftpuserid;
        private string _FtpPassword;
        private string _procode;
        private string _LastRpfFile;
        private DateTime _BcastTime;
        private double _ASM;
        #endregion
        #region Business Methods
        public SegmentInfo()
        {
        }


        /// <summary>
        /// Errors from parsing or saving are logged and not rethrown, so the caller gets no sign of
        /// failure. If amt parses but noncash does not, the exchange deposit field has already
        /// changed while the database row has not.
        /// </summary>
        public void updateSegmentInfo(string amt, string noncash)
        {
            try
            {

                // Convert.ToDecimal returns 0 for a null string and throws FormatException for
                // text that is not a number in the current culture.
                _nExchangeDeposit = Convert.ToDecimal(amt);
                _Deposit_NonCash = Convert.ToDecimal(noncash);
                AddUpdateToDatabase();
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// True only when the last broadcast is under two minutes old; an unset BcastTime is
        /// DateTime.MinValue, which reads as not live. Example: a broadcast 90 seconds ago gives
        /// true, one 3 minutes ago gives false.
        /// </summary>
        public bool Live
        {
            get
            {
                if (((TimeSpan)(System.DateTime.Now - this.BcastTime)).TotalMinutes < 2)
                    return true;
                return false;
            }
        }
        public System.DateTime BcastTime
        {
            get
            {
                return _BcastTime;
            }
            set
            {
                if (_BcastTime == value)
                    return;
                _BcastTime = value;
            }
        }
        /// <summary>
        /// Reading a null file name returns the fixed text "No RpfFiles " with a trailing space, so
        /// callers cannot detect an unset value by checking for null.
        /// </summary>
        public string LastRpfFile
        {
            get
            {
                if (_LastRpfFile == null)
                    return "No RpfFiles ";
                return _LastRpfFile;
            }
            set
            {
                if (_LastRpfFile == value)
                    return;
                _LastRpfFile = value;
            }
        }
        public string procode
        {
            get
            {
                return _procode;
            }
            set
            {
                if (_procode == value)
                    return;
                _procode = value;

            }
        }
        public string Memberid
        {
            get
            {
                return _Memberid;
            }
            set
            {
                if (_Memberid == value)
                    return;
                _Memberid = value;

            }
        }
        public string Ftpuserid
        {
            get
            {
                return _Ftpuserid;
            }
            set
            {
                if (_Ftpuserid == value)
                    return;
                _Ftpuserid = value;

            }
        }
        public string FtpPassword
        {
            get
            {
                return _FtpPassword;
            }
            set
            {
                if (_FtpPassword == value)
                    return;
                _FtpPassword = value;

            }
        }
        public decimal MinLiquidNetworth
        {
            get
            {
                return _MinLiquidNetworth;
            }
            set
            {
                if (_MinLiquidNetworth == value)
                    return;
                _MinLiquidNetworth = value;
            }
        }
        /// <summary>
        /// Reports a lost connection when LastTradeTime plus TimeToCheck minutes is already in the
        /// past. Example: a last trade at 10:00 with TimeToCheck 5 gives false at 10:04 and true at
        /// 10:06. A null time gives false, and text that DateTime.Parse cannot read is logged and
        /// also gives false. With TimeToCheck 0, any past trade time counts as lost.
        /// </summary>
        public bool connlost
        {
            get
            {
                try
                {
                    if (LastTradeTime != null)
                    {
                        if (DateTime.Parse(LastTradeTime).AddMinutes(TimeToCheck) < DateTime.Now)
                            return true;
                        return false;
                    }

                    return false;
                }
                catch (Exception ex)
                {
                    LogWriter.WriteLog(this, ex);
                }
                return false;

            }
        }
        public int TimeToCheck
        {
            get
            {
                return _TimeToCheck;
            }
            set
            {
                if (_TimeToCheck == value)
                    return;
                _TimeToCheck = value;
            }
        }


        public int validClient
        {
            get
            {
                return _validClient;
            }
            set
            {
                if (_validClient == value)
                    return;
                _validClient = value;
            }
        }
        public string AlertReq
        {
            get
            {
                return _AlertReq;
            }
            set
            {
                if (_AlertReq == value)
                    return;
                _AlertReq = value;
            }
        }
        public string SMSOFTRADEREQ
        {
            get
            {
                return _SMSOFTRADEREQ;
            }
            set
            {
                if (_SMSOFTRADEREQ == value)
                    return;
                _SMSOFTRADEREQ = value;
            }
        }

        #endregion

        #region Other Methods
        /// <summary>
        /// Gets a connection through OracleDataAccess.GetConnection and runs a single parameterized
        /// UPDATE; any failure is written to the log rather than thrown.
        /// </summary>
        private void AddUpdateToDatabase()
        {

            OracleConnection oraConn = null;
            DataAccess.OracleDataAccess.GetConnection(ref oraConn);
            try
            {
                OracleCommand cmd = new OracleCommand("update  rmsc_segment_info set EXCHDEPOSIT=:exchdeposit, EXCHDEPOSIT_NONCASH=:noncash where SEGMENT_NAME=:segment", oraConn);
                // BindByName makes parameters bind by their :names; without it ODP.NET binds by
                // position, and the order of the Add calls would have to match the SQL.
                cmd.BindByName = true;
                cmd.Parameters.Add("exchdeposit", ExchangeDeposit);
                cmd.Parameters.Add("noncash", Deposit_NonCash);
                // A null Segment is sent as DBNull, and because SQL treats a comparison with NULL
                // as unknown, such an update changes no row.
                cmd.Parameters.Add("segment", (object)Segment ?? DBNull.Value);
                cmd.ExecuteNonQuery();
                // This status message is posted only when the update did not throw, even if it
                // matched no rows.
                LogWriter.UpdateStatusMessage("Segment  Limit Updated Sucessfully");
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }

        }

        /// <summary>
        /// Counts the non-cash deposit only up to the cash amount, so the result is cash plus the
        /// smaller of the two. Example: cash 100 and non-cash 40 give 140; cash 100 and non-cash
        /// 150 give 200.
        /// </summary>
        public decimal Effective_Deposit
        {
            get
            {
                if (_nExchangeDeposit > _Deposit_NonCash)
                    return _nExchangeDeposit + _Deposit_NonCash;
                return _nExchangeDeposit * 2;
            }

        }
        public double sttjob
        {
            get { return _sttjob; }
            set
            {
                if (_sttjob == value)
                    return;
                _sttjob = value;

            }
        }


        public double sttdel
        {
            get { return _sttdel; }
            set
            {
                if (_sttdel == value)
                    return;
                _sttdel = value;

            }
        }
        public decimal AwayfromMarket
        {
            get
            {
                return _AwayfromMarket;
            }
            set
            {
                // Values above 5.00 are stored as 5.00; smaller values, including negatives, are
                // stored unchanged. Example: 7.5 stores 5.00.
                if (5.00M < value)
                    _AwayfromMarket = 5.00M;
                else
                    _AwayfromMarket = value;
            }
        }

        public decimal LargeTrade
        {
            get
            {
                return _LargeTrade;
            }
            set
            {
                // Values above 500000 are clamped to 500000, and no lower bound is applied.
                if (500000.00M < value)
                    _LargeTrade = 500000.00M;
                else
                    _LargeTrade = value;
            }
        }
        public decimal ExchangeDeposit
        {
            get
            {
                return _nExchangeDeposit;
            }
            set
            {
                if (_nExchangeDeposit == value)
                    return;
                _nExchangeDeposit = value;
            }
        }

        /// <summary>
        /// Kept as text and parsed on each connlost read, so its format must be one that
        /// DateTime.Parse accepts.
        /// </summary>
        public string LastTradeTime
        {
            get
            {
                return _sLastTradeTime;
            }
            set
            {
                if (_sLastTradeTime == value)
                    return;
                _sLastTradeTime = value;
            }
        }
        public decimal Deposit_NonCash
        {
            get
            {
                return _Deposit_NonCash;
            }
            set
            {
                if (_Deposit_NonCash == value)
                    return;
                _Deposit_NonCash = value;
            }
        }

        public string Segment_Type
        {
            get
            {
                return _Segment_Type;
            }
            set
            {
                if (_Segment_Type == value)
                    return;
                _Segment_Type = value;
            }
        }


        /// <summary>
        /// Enable, Segment and SpreadBefifit assign directly, without the equality check used by
        /// most other setters.
        /// </summary>
        public char Enable
        {
            get { return _sEnable; }
            set
            {
                _sEnable = value;
            }
        }

        public string Segment
        {
            get { return _sSegment; }
            set
            {
                _sSegment = value;
            }
        }

        public decimal SpreadBefifit
        {
            get { return _nSpreadBenifit; }
            set
            {
                _nSpreadBenifit = value;
            }
        }
        public string PositionAlert
        {
            get
            {
                return _PositionAlert;
            }
            set
            {
                if (_PositionAlert == value)
                    return;
                _PositionAlert = value;
            }
        }
        public string ExchangeAlert
        {
            get
            {
                return _ExchangeAlert;
            }
            set
            {
                if (_ExchangeAlert == value)
                    return;
                _ExchangeAlert = value;
            }
        }

        public double ASM
        {
            get
            {
                return _ASM;
            }
            set
            {
                if (_ASM == value)
                    return;
                _ASM = value;
            }
        }
        #endregion 
    }

}
