/*
 * Carries one trade row as a WCF data contract. Every property is marked [DataMember], so
 * DataContractSerializer reads and writes the trade only through them, under their property names
 * and, with no Order set, in alphabetical order. Setters store values directly with no comparison,
 * validation or derivation, and getters return them unchanged. TradeFO declares all of these
 * members under the same names and types and adds its expiry, strike, option, multiplier, lot and
 * source members; the two classes share no base type.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace WcfRmsService
{
    /// <summary>
    /// Members are matched by name, so renaming a property here changes the element written on the
    /// wire, and clients built against the old name stop receiving that value.
    /// </summary>
    [DataContract]
    public class TradeEQ
    {
        #region private variables
        /// <summary>
        /// Backing fields have no initializers, so a new TradeEQ serializes null strings, 0 numbers
        /// and DateTime.MinValue for TradeDate until each is set.
        /// </summary>
        private string _sSegment;
        private string _sSymbol;
        private string _sSeries;
        private DateTime _dTradeDate;
        private string _sSettNo;
        private string _sClientCode;
        private string _sOrgClientCode;
        private string _sInstrumentType;
        private string _sBookType;
        private string _sMarketType;
        private string _sTrnType;
        /// <summary>
        /// _nQty is an int stored as given; no sign or range check is made, and no value is derived
        /// from it here.
        /// </summary>
        private int _nQty;
        /// <summary>
        /// _nMktRate and _nNetRate are separate doubles, and NetRate is not computed from
        /// MarketRate in this class.
        /// </summary>
        private double _nMktRate;
        private double _nNetRate;
        private string _sOrderNo;
        private string _sTradeNo;
        private string _sTradeStatus;
        /// <summary>
        /// Trade, order and modify times are strings, unlike TradeDate, so their format is whatever
        /// the caller assigns.
        /// </summary>
        private string _sTradeTime;
        private string _sBranch;
        private string _sUserId;
        private string _sPro;
        private string _sOrderTime;
        private string _sCTCLID;
        private string _sTraderID;
        private string _sModifyTime;
        private int _nBsetoken;
        private string _sFOSymbol;
        /// <summary>
        /// _sISIN is a free string, and no length or format check is applied.
        /// </summary>
        private string _sISIN;   
        /// <summary>
        /// _nVarmargin and _nLtp are stored as given; neither is recomputed from the rates or
        /// quantity.
        /// </summary>
        private double _nVarmargin;
        private double _nLtp;       
       
        #endregion

        #region public properties
        [DataMember]
        public string ISIN
        {
            get { return _sISIN; }
            set { _sISIN = value; }
        }

        [DataMember]
        public string Segment
        {
            get { return _sSegment; }
            set { _sSegment = value; }
        }

        [DataMember]
        public string Symbol
        {
            get { return _sSymbol; }
            set { _sSymbol = value; }
        }

        [DataMember]
        public string Series
        {
            get { return _sSeries; }
            set { _sSeries = value; }
        }

        [DataMember]
        public DateTime TradeDate
        {
            get { return _dTradeDate; }
            set { _dTradeDate = value; }
        }

        [DataMember]
        public string SettlementNo
        {
            get { return _sSettNo; }
            set { _sSettNo = value; }
        }

        [DataMember]
        public string ClientCode
        {
            get { return _sClientCode; }
            set { _sClientCode = value; }
        }

        [DataMember]
        public string OrgClientCode
        {
            get { return _sOrgClientCode; }
            set { _sOrgClientCode = value; }
        }

        [DataMember]
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set { _sInstrumentType = value; }
        }

        [DataMember]
        public string BookType
        {
            get { return _sBookType; }
            set { _sBookType = value; }
        }

        [DataMember]
        public string MarketType
        {
            get { return _sMarketType; }
            set { _sMarketType = value; }
        }

        [DataMember]
        public int Quantity
        {
            get { return _nQty; }
            set { _nQty = value; }
        }

        [DataMember]
        public int Bsetoken
        {
            get { return _nBsetoken; }
            set { _nBsetoken = value; }
        }

        [DataMember]
        public double MarketRate
        {
            get { return _nMktRate; }
            set { _nMktRate = value; }
        }

        [DataMember]
        public double NetRate
        {
            get { return _nNetRate; }
            set { _nNetRate = value; }
        }
        [DataMember]
        public double Ltp
        {
            get { return _nLtp; }
            set { _nLtp = value; }
        }
        [DataMember]
        public double Varmargin
        {
            get { return _nVarmargin; }
            set { _nVarmargin = value; }
        }

        [DataMember]
        public string OrderNo
        {
            get { return _sOrderNo; }
            set { _sOrderNo = value; }
        }
        [DataMember]
        public string TradeNo
        {
            get { return _sTradeNo; }
            set { _sTradeNo = value; }
        }

        [DataMember]
        public string TradeTime
        {
            get { return _sTradeTime; }
            set { _sTradeTime = value; }
        }
        [DataMember]
        public string Branch
        {
            get { return _sBranch; }
            set { _sBranch = value; }
        }

        [DataMember]
        public string UserID
        {
            get { return _sUserId; }
            set { _sUserId = value; }
        }
        [DataMember]
        public string TradeStatus
        {
            get { return _sTradeStatus; }
            set { _sTradeStatus = value; }
        }
        [DataMember]
        public string Pro
        {
            get { return _sPro; }
            set { _sPro = value; }
        }

        [DataMember]
        public string OrderTime
        {
            get { return _sOrderTime; }
            set { _sOrderTime = value; }
        }

        [DataMember]
        public string CTCLID
        {
            get { return _sCTCLID; }
            set { _sCTCLID = value; }
        }

        [DataMember]
        public string TraderID
        {
            get { return _sTraderID; }
            set { _sTraderID = value; }
        }
        /// <summary>
        /// TrnType is a free string, so any value, including null, is accepted, and nothing here
        /// restricts it to a set of codes.
        /// </summary>
        [DataMember]
        public string TrnType
        {
            get { return _sTrnType; }
            set { _sTrnType = value; }
        }

        [DataMember]
        public string ModifyTime
        {
            get { return _sModifyTime; }
            set { _sModifyTime = value; }
        }
        [DataMember]
        public string FOSymbol
        {
            get { return _sFOSymbol; }
            set { _sFOSymbol = value; }
        }


        /// <summary>
        /// SettlerId and Modify are auto-properties without a named field; like the rest, they
        /// store any value, including null, unchanged.
        /// </summary>
        [DataMember]
        public string SettlerId
        {
            get;
            set;
         }
        [DataMember]
        public string Modify
        {
            get;
            set;
            }
        #endregion

    }
}
