/*
 * Carries one trade row as a WCF data contract, with contract fields such as ExpiryDate,
 * StrikePrice, OptionType and LotSize. Every member is marked [DataMember], so
 * DataContractSerializer writes and reads them through these properties. Unlike FoNetPosition,
 * every setter assigns directly with no comparison, and no getter changes its value, so what a
 * caller stores is exactly what goes on the wire. It declares all of TradeEQ's members under the
 * same names and types and adds ExpiryDate, StrikePrice, Comultiplier, OptionType, TrnSource and
 * LotSize.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace WcfRmsService
{
    /// <summary>
    /// TradeFO does not inherit from TradeEQ, so the shared members are declared twice. A type or
    /// name change in one class must be repeated in the other to keep the two contracts aligned,
    /// and with no Order set both are serialized alphabetically by property name.
    /// </summary>
    [DataContract]
   public class TradeFO
    {
       #region private variables
       /// <summary>
       /// Backing fields are written only through their properties and none is validated. Unset
       /// members serialize as defaults: null strings, 0 and DateTime.MinValue.
       /// </summary>
       private string _sSegment;
       private string _sSymbol;
       private string _sSeries;
       /// <summary>
       /// _dTradeDate is a DateTime, while TradeTime, OrderTime and ModifyTime are strings. The
       /// time members therefore carry whatever text the caller assigns, and no parsing or format
       /// check happens here.
       /// </summary>
       private DateTime _dTradeDate;
       private string _sSettNo;
       private string _sClientCode;
       private string _sOrgClientCode;
       private string _sInstrumentType;
       private string _sBookType;
       private string _sMarketType;
       private string _sTrnType;
       /// <summary>
       /// _nQty is stored as given; sign and size are not checked, and nothing here ties it to
       /// LotSize.
       /// </summary>
       private int _nQty;
       /// <summary>
       /// Two rates are kept, MarketRate and NetRate, and neither is derived from the other in this
       /// class.
       /// </summary>
       private double _nMktRate;
       private double _nNetRate;
       private string _sOrderNo;
       private string _sTradeNo;
       private string _sTradeStatus;
       private string _sTradeTime;
       private string _sBranch;
       private string _sUserId;
       private string _sPro;
       private string _sOrderTime;
       private string _sCTCLID;
       private string _sTraderID;
       private string _sModifyTime;
       /// <summary>
       /// _nBsetoken is an int, unlike the string identifiers around it.
       /// </summary>
       private int _nBsetoken;
       private string _sFOSymbol;
       private string _sISIN;
       private double _nVarmargin;
       private double _nLtp;
       private DateTime _dExpiryDate;
       private double _nStrikePrice;
       private string _sOptionType;
       /// <summary>
       /// _nComultiplier and _nLotSize are stored independently; no product of them with Quantity
       /// is computed here.
       /// </summary>
       private double _nComultiplier;
       private int _nLotSize;
       private string _sTrnSource;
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
       /// SettlerId and Modify are auto-properties with no named field, but they behave like the
       /// field-backed members: plain storage with no check.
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

       /// <summary>
       /// ExpiryDate is DateTime.MinValue until set, and that value is serialized like any other.
       /// </summary>
       [DataMember]
       public DateTime ExpiryDate
       {
           get { return _dExpiryDate; }
           set { _dExpiryDate = value; }
       }
       /// <summary>
       /// StrikePrice and OptionType are independent of InstrumentType here, and no combination of
       /// them is validated.
       /// </summary>
       [DataMember]
       public double StrikePrice
       {
           get { return _nStrikePrice; }
           set { _nStrikePrice = value; }
       }
       [DataMember]
       public double Comultiplier
       {
           get { return _nComultiplier; }
           set { _nComultiplier = value; }
       }
       [DataMember]
       public string OptionType
       {
           get { return _sOptionType; }
           set { _sOptionType = value; }
       }

       /// <summary>
       /// TrnSource has no counterpart in TradeEQ and is stored as given.
       /// </summary>
       [DataMember]
       public string TrnSource
       {
           get { return _sTrnSource; }
           set { _sTrnSource = value; }
       }
       /// <summary>
       /// LotSize is 0 until assigned, and nothing here requires it to be positive.
       /// </summary>
       [DataMember]
       public int LotSize
       {
           get { return _nLotSize; }
           set { _nLotSize = value; }
       }
       #endregion
    }
}
