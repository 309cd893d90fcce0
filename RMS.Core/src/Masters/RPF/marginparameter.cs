/*
 * Holds margin settings for one contract and parses MCX margin lines. MarginParameters keeps each
 * value in a private field, and its setters skip the write when the new value equals the stored
 * one. Two getters replace a stored zero with a fixed default that depends on the exchange code,
 * so a caller reading nINIT_MARGIN or nEXP_MGN can get a value that was never set. mcxmargin
 * builds itself from one comma-separated line holding a symbol, expiry text and a rate per lot.
 */
using System;
using System.Windows.Forms;
using System.Net.Http;
using Newtonsoft.Json;

using System.Security.Cryptography.X509Certificates;

using Excel;
using RMS.Logs;
using RMS.Masters;
using System.Data.Odbc;
using System.Data.OleDb;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;

namespace RMS.Masters.RPF
{
    public class MarginParameters
    {
        #region variables
        private string _sINSTRUMENT_TYPE;
        private string _sSYMBOL;
        private string _sEXCHANGE;
        private DateTime _dtEXPIRYDATE;
        private decimal _nINIT_MARGIN;
        private decimal _nEXP_MGN;
        private decimal _nADD_MGN_PREEXPIRY;
        private decimal _nTOTAL_MGN;
        private decimal _nADD_MGN_LONG;
        private decimal _nADD_MGN_SHORT;
        private decimal _nSPL_CASH_LONG;
        private decimal _nSPL_CASH_SHORT;
        private decimal _nTENDER_MGN;
        private decimal _nDELLIVERY_MGN;
        private decimal _nElm_long;
        private decimal _nElm_short;

        private string _Optiontype;
        private decimal _StrikePrice;
        #endregion

        #region Business Methods
        #endregion

        #region Other Methods
        public MarginParameters()
        {

        }
        #endregion

        #region Public Properties
        public decimal StrikePrice
        {
            get { return _StrikePrice; }
            set
            {
                if (_StrikePrice == value)
                    return;
                _StrikePrice = value;
            }
        }
        public string Optiontype
        {
            get { return _Optiontype; }
            set
            {
                if (_Optiontype == value)
                    return;
                _Optiontype = value;
            }
        }
        public string sINSTRUMENT_TYPE
        {
            get { return _sINSTRUMENT_TYPE; }
            set
            {
                if (_sINSTRUMENT_TYPE == value)
                    return;
                _sINSTRUMENT_TYPE = value;
            }
        }

        public string sSYMBOL
        {
            get { return _sSYMBOL; }
            set
            {
                if (_sSYMBOL == value)
                    return;
                _sSYMBOL = value;
            }

        }


        public string sEXCHANGE
        {
            get { return _sEXCHANGE; }
            set
            {
                if (_sEXCHANGE == value)
                    return;
                _sEXCHANGE = value;
            }
        }
        public DateTime dtEXPIRYDATE
        {
            get { return _dtEXPIRYDATE; }
            set
            {
                if (_dtEXPIRYDATE == value)
                    return;
                _dtEXPIRYDATE = value;
            }
        }
        public decimal nINIT_MARGIN
        {
            get
            {
                // Only the three currency-derivative exchange codes get a default, and only while
                // the stored value is zero; the default is computed on each read and never stored,
                // so setting 0 brings it back.
                if (_sEXCHANGE == "MCXCD" || _sEXCHANGE == "NSECD" || _sEXCHANGE == "BSECD")
                {
                    if (_nINIT_MARGIN == 0)
                    {
                        // The length test guards Substring and also excludes short symbols: EURINR
                        // returns 0.3, while a bare EUR or any four-character symbol falls through
                        // to 0.5. EUR is tested before JPY.
                        if (_sSYMBOL != null && _sSYMBOL.Length > 4)
                            if (_sSYMBOL.Substring(0, 3) == "EUR")
                                return 0.3M;
                        if (_sSYMBOL != null && _sSYMBOL.Length > 4)
                            if (_sSYMBOL.Substring(0, 3) == "JPY")
                                return 0.7M;
                        return 0.5M;
                    }
                }

                return _nINIT_MARGIN;
            }
            set
            {
                if (_nINIT_MARGIN == value)
                    return;
                _nINIT_MARGIN = value;
            }
        }
        public decimal nEXP_MGN
        {
            get
            {
                // A stored zero reads as 1.5 for MCXCD, NSECD and BSECD and as 5 for MCXFO, NSEFO
                // and BSEFO; any other exchange, including a null one, returns the stored value
                // even when it is zero.
                if (_sEXCHANGE == "MCXCD" || _sEXCHANGE == "NSECD" || _sEXCHANGE == "BSECD")
                {
                    if (_nEXP_MGN == 0)
                    {
                        return 1.5M;
                    }
                }
                if (_sEXCHANGE == "MCXFO" || _sEXCHANGE == "NSEFO" || _sEXCHANGE == "BSEFO")
                {
                    if (_nEXP_MGN == 0)
                    {
                        return 5M;
                    }
                }
                return _nEXP_MGN;
            }
            set
            {
                if (_nEXP_MGN == value)
                    return;
                _nEXP_MGN = value;
            }
        }
        public decimal nADD_MGN_PREEXPIRY
        {
            get
            {
                return _nADD_MGN_PREEXPIRY;
            }
            set
            {
                if (_nADD_MGN_PREEXPIRY == value)
                    return;
                _nADD_MGN_PREEXPIRY = value;
            }
        }
        /// <summary>
        /// A plain stored value; nothing in this class adds the other margins into it.
        /// </summary>
        public decimal nTOTAL_MGN
        {
            get
            {
                return _nTOTAL_MGN;
            }
            set
            {
                if (_nTOTAL_MGN == value)
                    return;
                _nTOTAL_MGN = value;
            }
        }
        public decimal nADD_MGN_LONG
        {
            get
            {
                return _nADD_MGN_LONG;
            }
            set
            {
                if (_nADD_MGN_LONG == value)
                    return;
                _nADD_MGN_LONG = value;
            }
        }
        public decimal nADD_MGN_SHORT
        {
            get
            {
                return _nADD_MGN_SHORT;
            }
            set
            {
                if (_nADD_MGN_SHORT == value)
                    return;
                _nADD_MGN_SHORT = value;
            }
        }



        public decimal nSPL_CASH_LONG
        {
            get
            {
                return _nSPL_CASH_LONG;
            }
            set
            {
                if (_nSPL_CASH_LONG == value)
                    return;
                _nSPL_CASH_LONG = value;
            }
        }
        public decimal nSPL_CASH_SHORT
        {
            get
            {
                return _nSPL_CASH_SHORT;
            }
            set
            {
                if (_nSPL_CASH_SHORT == value)
                    return;
                _nSPL_CASH_SHORT = value;
            }
        }
        public decimal nTENDER_MGN
        {
            get
            {
                return _nTENDER_MGN;
            }
            set
            {
                if (_nTENDER_MGN == value)
                    return;
                _nTENDER_MGN = value;
            }
        }
        public decimal nDELLIVERY_MGN
        {
            get
            {
                return _nDELLIVERY_MGN;
            }
            set
            {
                if (_nDELLIVERY_MGN == value)
                    return;
                _nDELLIVERY_MGN = value;
            }
        }



        public decimal nElm_long
        {
            get
            {
                return _nElm_long;
            }
            set
            {
                if (_nElm_long == value)
                    return;
                _nElm_long = value;
            }

        }
        public decimal nElm_short
        {
            get
            {
                return _nElm_short;
            }
            set
            {
                if (_nElm_short == value)
                    return;
                _nElm_short = value;
            }

        }
        #endregion
    }

    /// <summary>
    /// Parses one comma-separated line whose first three fields are symbol, expiry text and rate
    /// per lot; any further fields are ignored.
    /// </summary>
    public class mcxmargin
    {

        public mcxmargin(string str)
        {

            string[] sdata = str.Split(',');
            this.Symbol = sdata[0].ToString();
            this.ExpiryDate = sdata[1].ToString();
            this.Rateperlot = Convert.ToDouble(sdata[2].ToString());
        }
        public string Symbol { get; set; }
        public string ExpiryDate { get; set; }
        public double Rateperlot { get; set; }
        /// <summary>
        /// Marginper is not filled by the constructor and stays 0 until assigned.
        /// </summary>
        public double Marginper { get; set; }

    }
}
