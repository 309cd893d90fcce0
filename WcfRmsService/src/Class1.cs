/*
 * Declares data-transfer classes that a WCF service exchanges through data-contract serialization.
 * They only hold values, except that MTM on both position classes and VarMargin on EqNetPosition1
 * round to two decimals whenever they are read. FoNetPosition1 and EqNetPosition1 mostly keep
 * private backing fields behind setters that skip storing a value equal to the current one, while
 * CPR, PositionMatrix, MarginAnalysis, mmenu, menu, MaxMarginfile and Funds use auto-properties.
 * Only members marked DataMember are written, so the private fields never travel by themselves and
 * the rounding getters decide what a receiver sees. mmenu holds a list of menu entries, the only
 * type here that contains another.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data.SqlClient;
using System.Net.Sockets;



namespace WcfRmsService
{
    /// <summary>
    /// Carries one position row: contract details (expiry, strike, option type), Bf, buy, sell and
    /// net figures for the whole position and for the day, plus prices and market data. Nothing in
    /// the class computes one field from another, so these figures agree with each other only if
    /// whoever fills the object sets them so. No DataMember sets Order, so DataContractSerializer
    /// writes members in alphabetical order of name. Every member is optional on read, and a
    /// missing element leaves its field at the default (null, zero or DateTime.MinValue).
    /// </summary>
    [DataContract]
    public class FoNetPosition1
    {
        /// <summary>
        /// The backing fields carry no DataMember attribute, so they are never serialized
        /// themselves; each reaches the wire only through its public property, whose getter runs
        /// when writing and whose setter runs when reading.
        /// </summary>
        string _sClient;
        string _sName;
        string _Branch;
        string _Region;
        string _sSegment;
        string _sInstrumentType;
        string _sSymbol;
        /// <summary>
        /// Left unset this holds DateTime.MinValue, and that is the value ExpiryDate then
        /// serializes.
        /// </summary>
        DateTime _dExpiryDate;
        string _sOptionType;
        double _nStrikePrice;
        int _nBfQty;
        double _nBfRate;
        int _nBuyQty;
        int _nDayBuyQty;
        double _nDayBuyValue;
        int _nDaySellQty;
        double _nDaySellValue;
        int _nDayNetQty;
        double _nDayNetValue;
        int _nDayBuyUnit;
        int _nDaySellUnit;
        int _nDayNetUnit;
        int _nBuyUnit;
        double _nBuyValue;
        int _nSellQty;
        int _nSellUnit;
        double _nSellValue;
        int _nNetQty;
        int _nNetUnit;
        double _nNetValue;
        double _nMTM;
        double _nDayMTM;
        double _nLtp;
        double _SpotLtp;
        double _nPreLtp;
        double _nNetChange;
        double _STT;
        double _Charges;
        /// <summary>
        /// Stored as decimal and exposed as DeltaQty, unlike _cDelta, which is a double exposed as
        /// cDelta; the two are independent and nothing converts between them.
        /// </summary>
        decimal _nDelta;
        double _cDelta;

        [DataMember]
        public string Region
        {
            get { return _Region; }
            // Like every guarded setter in this class, this returns early when the incoming value
            // equals the stored one. For strings, == compares contents ordinally and treats two
            // nulls as equal, so assigning null over null or "A" over "A" stores nothing; no event
            // or other member is touched either way.
            set
            {
                if (_Region == value)
                    return;
                _Region = value;
            }
        }

        [DataMember]
        public string Branch
        {
            get { return _Branch; }
            set
            {
                if (_Branch == value)
                    return;
                _Branch = value;
            }
        }

        [DataMember]
        public double cDelta
        {
            get { return _cDelta; }
            set
            {
                if (_cDelta == value)
                    return;
                _cDelta = value;
            }
        }

        [DataMember]
        public decimal DeltaQty
        {
            get { return _nDelta; }
            set
            {
                // Decimal equality ignores scale. With 1.0m stored, assigning 1.00m compares equal
                // and returns early, so the field keeps 1.0m, the scale it was first given.
                if (_nDelta == value)
                    return;
                _nDelta = value;
            }
        }

        [DataMember]
        public double Charges
        {
            get { return _Charges; }
            set
            {
                if (_Charges == value)
                    return;
                _Charges = value;
            }
        }
       
        [DataMember]
        public double STT
        {
            get { return _STT; }
            set
            {
                if (_STT == value)
                    return;
                _STT = value;
            }
        }

       /// <summary>
       /// An auto-property with no equality guard, so every assignment stores the value directly;
       /// nothing in the class sets or reads it.
       /// </summary>
       [DataMember]
       public string FlagChange
       {
           get;
           set;
       }
        
        [DataMember]
        public double DayMTM
        {
            get { return _nDayMTM; }
            set
            {
                if (_nDayMTM == value)
                    return;
                _nDayMTM = value;
            }
        }
        
        /// <summary>
        /// The Day* members are separate fields from the whole-position BuyQty, SellQty and NetQty
        /// further down; nothing adds them together or compares them.
        /// </summary>
        [DataMember]
        public int DayBuyQty
        {
            get { return _nDayBuyQty; }
            set
            {
                if (_nDayBuyQty == value)
                    return;
                _nDayBuyQty = value;
            }
        }

        [DataMember]
        public double DayBuyValue
        {
            get { return _nDayBuyValue; }
            set
            {
                if (_nDayBuyValue == value)
                    return;
                _nDayBuyValue = value;
            }
        }
        
        [DataMember]
        public int DaySellQty
        {
            get { return _nDaySellQty; }
            set
            {
                if (_nDaySellQty == value)
                    return;
                _nDaySellQty = value;
            }
        }
        
        [DataMember]
        public double DaySellValue
        {
            get { return _nDaySellValue; }
            set
            {
                if (_nDaySellValue == value)
                    return;
                _nDaySellValue = value;
            }
        }
        
        /// <summary>
        /// Not derived from DayBuyQty and DaySellQty: with 10 bought and 4 sold it still reads 0
        /// until 6 is assigned.
        /// </summary>
        [DataMember]
        public int DayNetQty
        {
            get { return _nDayNetQty; }
            set
            {
                if (_nDayNetQty == value)
                    return;
                _nDayNetQty = value;
            }
        }
        
        [DataMember]
        public double DayNetValue
        {
            get { return _nDayNetValue; }
            set
            {
                if (_nDayNetValue == value)
                    return;
                _nDayNetValue = value;
            }
        }
       
        [DataMember]
        public int DayBuyUnit
        {
            get { return _nDayBuyUnit; }
            set
            {
                if (_nDayBuyUnit == value)
                    return;
                _nDayBuyUnit = value;
            }
        }
        
        [DataMember]
        public int DaySellUnit
        {
            get { return _nDaySellUnit; }
            set
            {
                if (_nDaySellUnit == value)
                    return;
                _nDaySellUnit = value;
            }
        }
        
        [DataMember]
        public int DayNetUnit
        {
            get { return _nDayNetUnit; }
            set
            {
                if (_nDayNetUnit == value)
                    return;
                _nDayNetUnit = value;
            }
        }
        
        [DataMember]
        public string Client
        {
            get { return _sClient; }
            set
            {
                if (_sClient == value)
                    return;
                _sClient = value;
            }
        }
        
        [DataMember]
        public string Name
        {
            get { return _sName; }
            set
            {
                if (_sName == value)
                    return;
                _sName = value;
            }
        }
        
        [DataMember]
        public string Segment
        {
            get { return _sSegment; }
            set
            {
                if (_sSegment == value)
                    return;
                _sSegment = value;
            }
        }
       
        [DataMember]
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set
            {
                if (_sInstrumentType == value)
                    return;
                _sInstrumentType = value;
            }
        }
        
        [DataMember]
        public string Symbol
        {
            get { return _sSymbol; }
            set
            {
                if (_sSymbol == value)
                    return;
                _sSymbol = value;
            }
        }
      
        [DataMember]
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set
            {
                // DateTime == compares only the tick count and ignores Kind. If a Local value is
                // stored and a Utc value with the same ticks is assigned, the check returns early
                // and the stored Kind stays Local.
                if (_dExpiryDate == value)
                    return;
                _dExpiryDate = value;
            }
        }
        
        [DataMember]
        public string OptionType
        {
            get { return _sOptionType; }
            set
            {
                if (_sOptionType == value)
                    return;
                _sOptionType = value;
            }
        }
        
        [DataMember]
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set
            {
                // Double == treats 0.0 and -0.0 as equal, so the sign of a stored zero survives
                // such an assignment. NaN never equals itself, so assigning NaN always stores it.
                if (_nStrikePrice == value)
                    return;
                _nStrikePrice = value;
            }
        }
       
        [DataMember]
        public int BfQty
        {
            get { return _nBfQty; }
            set
            {
                if (_nBfQty == value)
                    return;
                _nBfQty = value;
            }
        }
        
        [DataMember]
        public double BfRate
        {
            get { return _nBfRate; }
            set
            {
                if (_nBfRate == value)
                    return;
                _nBfRate = value;
            }
        }
        
        [DataMember]
        public int BuyQty
        {
            get { return _nBuyQty; }
            set
            {
                if (_nBuyQty == value)
                    return;
                _nBuyQty = value;
            }
        }
        
        [DataMember]
        public int BuyUnit
        {
            get { return _nBuyUnit; }
            set
            {
                if (_nBuyUnit == value)
                    return;
                _nBuyUnit = value;
            }
        }
        
        [DataMember]
        public double BuyValue
        {
            get { return _nBuyValue; }
            set
            {
                if (_nBuyValue == value)
                    return;
                _nBuyValue = value;
            }
        }
        
        [DataMember]
        public int SellQty
        {
            get { return _nSellQty; }
            set
            {
                if (_nSellQty == value)
                    return;
                _nSellQty = value;
            }
        }
        
        [DataMember]
        public int SellUnit
        {
            get { return _nSellUnit; }
            set
            {
                if (_nSellUnit == value)
                    return;
                _nSellUnit = value;
            }
        }
        
        [DataMember]
        public double SellValue
        {
            get { return _nSellValue; }
            set
            {
                if (_nSellValue == value)
                    return;
                _nSellValue = value;
            }
        }
        
        /// <summary>
        /// Stored independently of BfQty, BuyQty and SellQty; nothing here derives it from them.
        /// </summary>
        [DataMember]
        public int NetQty
        {
            get { return _nNetQty; }
            set
            {
                if (_nNetQty == value)
                    return;
                _nNetQty = value;
            }
        }
        
        [DataMember]
        public int NetUnit
        {
            get { return _nNetUnit; }
            set
            {
                if (_nNetUnit == value)
                    return;
                _nNetUnit = value;
            }
        }
      
        [DataMember]
        public double NetValue
        {
            get { return _nNetValue; }
            set
            {
                if (_nNetValue == value)
                    return;
                _nNetValue = value;
            }
        }
        
        /// <summary>
        /// Serialization reads through the getter, so a receiver gets the two-decimal value and
        /// deserializing stores only that; full precision does not survive a round trip. NaN and
        /// infinities pass through Math.Round unchanged.
        /// </summary>
        [DataMember]
        public double MTM
        {
            // The field keeps full precision, and only reading rounds, using Math.Round's default
            // to-even midpoint rule: a stored 1.125 reads as 1.12, not 1.13. The setter compares
            // against the unrounded field, so assigning 1.12 over a stored 1.125 replaces it, even
            // though the getter showed 1.12 both before and after.
            get { return Math.Round(_nMTM,2); }
            set
            {
                if (_nMTM == value)
                    return;
                _nMTM = value;
            }
        }
        
        [DataMember]
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                if (_nLtp == value)
                    return;
                _nLtp = value;
            }
        }

        
        [DataMember]
        public double PreLtp
        {
            get { return _nPreLtp; }
            set
            {
                if (_nPreLtp == value)
                    return;
                _nPreLtp = value;
            }
        }
       
        [DataMember]
        public double NetChange
        {
            get { return _nNetChange; }
            set
            {
                if (_nNetChange == value)
                    return;
                _nNetChange = value;
            }
        }
        
        [DataMember]
        public double SpotLtp
        {
            get { return _SpotLtp; }
            set
            {
                if (_SpotLtp == value)
                    return;
                _SpotLtp = value;
            }
        }

        /// <summary>
        /// From here on the members are auto-properties without the equality guard. The market
        /// figures VolumeTraded through DayLow are decimals, while the guarded price fields above
        /// are doubles, so moving a value between them needs an explicit cast. Casting a double NaN
        /// or infinity to decimal throws OverflowException.
        /// </summary>
        [DataMember]
      public decimal VolumeTraded
      {
          get;
          set;
      }

        [DataMember]
      public decimal OpenInterest
      {
          get;
          set;
      }

        [DataMember]
      public decimal DayHigh
      {
          get;
          set;
      }

        [DataMember]
      public decimal DayClose
      {
          get;
          set;
      }

        [DataMember]
      public decimal DayOpen
      {
          get;
          set;
      }

        [DataMember]
      public decimal DayLow
      {
          get;
          set;
      }

        [DataMember]
        public int MktLot
        { get; set; }

        [DataMember]
        public double FuterRate
        { get; set; }

        [DataMember]
        public double MarginPerlot
        { get; set; }

        [DataMember]
        public double NiftyMargin
        { get; set; }

        /// <summary>
        /// A separate string, not derived from ExpiryDate; the class keeps no rule tying the two
        /// together.
        /// </summary>
        [DataMember]
        public string ExpiryMonth
        { get; set; }

        [DataMember]
        public string Entity
        { get; set; }

        /// <summary>
        /// Stored rather than computed from ExpiryDate, so it does not change as time passes after
        /// the object is filled.
        /// </summary>
        [DataMember]
        public int DaysToExpire
        { get; set; }

        


    }

    /// <summary>
    /// A flat record of client, broker, contract fields and quantity, all auto-properties with no
    /// checks.
    /// </summary>
    [DataContract]
   public class CPR
   {
       [DataMember]
       public string Client
       {get;set;}

       [DataMember]
       public string Broker
       { get; set; }

       [DataMember]
       public string Symbol
       { get; set; }


       [DataMember]
       public string Instrument
       { get; set; }

       [DataMember]
       public double StrikePrice
       { get; set; }

       [DataMember]
       public string OptionType
       { get; set; }

       /// <summary>
       /// A double here, while the position classes count quantities as int, so copying a value
       /// across needs an explicit cast, and that cast truncates any fractional part.
       /// </summary>
       [DataMember]
       public double Qty
       { get; set; }

       /// <summary>
       /// Holds whatever DateTime is assigned, Kind included. Unlike the guarded ExpiryDate in
       /// FoNetPosition1 there is no equality test, so a later assignment with equal ticks still
       /// replaces the Kind.
       /// </summary>
       [DataMember]
       public DateTime ExpiryDate
       { get; set; }

   }

    /// <summary>
    /// One row keyed by Client, Symbol and ExpiryMonth, with four CE-prefixed figures, four
    /// PE-prefixed figures and their totals. Every member is a plain auto-property, so the class
    /// enforces no key uniqueness and computes nothing.
    /// </summary>
    [DataContract]
    public class PositionMatrix
    {
        [DataMember]
        public string Client
        { get; set; }

        [DataMember]
        public string Symbol
        { get; set; }

        [DataMember]
        public string ExpiryMonth
        { get; set; }

        [DataMember]
        public double CEDITM
        { get; set; }

        [DataMember]
        public double CEATM
        { get; set; }

        [DataMember]
        public double CEDOTM
        { get; set; }

        [DataMember]
        public double CEVDOTM
        { get; set; }

        /// <summary>
        /// Stored independently of the four CE figures above it. Nothing sums them, so with CEDITM
        /// 1, CEATM 2, CEDOTM 3 and CEVDOTM 4 it stays 0 until someone assigns 10.
        /// </summary>
        [DataMember]
        public double CETOTAL
        { get; set; }

        [DataMember]
        public double PEDITM
        { get; set; }

        [DataMember]
        public double PEATM
        { get; set; }

        [DataMember]
        public double PEDOTM
        { get; set; }

        [DataMember]
        public double PEVDOTM
        { get; set; }

        [DataMember]
        public double PETOTAL
        { get; set; }

        /// <summary>
        /// Likewise independent of CETOTAL and PETOTAL; it never becomes their sum by itself.
        /// </summary>
        [DataMember]
        public double CEPETOTAL
        { get; set; }

        /// <summary>
        /// Stored as given, like every other figure here; nothing computes it from the other
        /// members.
        /// </summary>
        [DataMember]
        public double ppofttlqty
        { get; set; }

        /// <summary>
        /// A free-form string; this class enforces no format for it.
        /// </summary>
        [DataMember]
        public string Matrix
        {get;set;}
    }

    /// <summary>
    /// A per-report set of margin figures and a remarks string. All members are auto-properties, so
    /// nothing relates totals to their parts, and a value missing on deserialization stays at zero,
    /// null or DateTime.MinValue.
    /// </summary>
    [DataContract]
    public class MarginAnalysis
    {
        /// <summary>
        /// The property name, spelling included, is the element name on the wire. Renaming it
        /// changes that name, and an incoming element under the old name would then be ignored,
        /// leaving the field at its default unless a DataMember Name keeps the old one.
        /// </summary>
        [DataMember]
        public DateTime ReporDate
        {get;set;}

        [DataMember]
        public string Remarks
        {get;set;}

        [DataMember]
        public double NiftyFut
        {get;set;}

        [DataMember]
        public double TtlMrgnAvl
        {get;set;}

        [DataMember]
        public double SPILRate
        {get;set;}

        [DataMember]
        public double MrgnNiftyFut
        { get; set; }

        [DataMember]
        public double MarginInStockFutures
        { get; set; }

        [DataMember]
        public double MarginInStockOptions
        { get; set; }

        [DataMember]
        public double NiftyCallMargin
        { get; set; }

        [DataMember]
        public double NiftyPutMargin
        { get; set; }
    }

    /// <summary>
    /// Carries one row with ISIN code and name, Bf, buy, sell and net figures, MTM and VarMargin,
    /// price bands, holding counts, payout and status. As in FoNetPosition1, most properties wrap
    /// private fields with an equality-guarded setter, and members serialize in alphabetical order
    /// of name because none sets Order.
    /// </summary>
    [DataContract]
    public class EqNetPosition1
    {



        string _sClient;
        string _sName;
        string _sSegment;
        string _sISINCode;
        string _sISINName;
        int _nBFQty;
        double _nBFValue;
        int _nBuyQty;
        double _nBuyValue;
        int _nSellQty;
        double _nSellValue;
        int _nNetQty;
        double _nNetValue;
        double _nVarMargin;
        double _nMTM;
        double _nNetChange;
        double _nLtp;
        double _nPreLtp;
        double _STT;
        double _Charges;
        /// <summary>
        /// The two bands are independent doubles; nothing checks that LowerPriceBand is at most
        /// UpperPriceBand or that Ltp lies between them.
        /// </summary>
        double _LowerPriceBand;
        double _UpperPriceBand;
        /// <summary>
        /// Holding counts are ints, capped at int.MaxValue (2,147,483,647). A larger count needs an
        /// explicit cast, which wraps silently in an unchecked context.
        /// </summary>
        int _Ben_Holding;
        int _Poa_dpholding;
        int _NonPoa_dpholding;

        int _PayoutPending;
        string _Branch;
        string _Region;
        string _Status;

        [DataMember]
        public string Branch
        {
            get { return _Branch; }
            set
            {
                // Same guard as in FoNetPosition1: an equal string, or null over null, returns
                // without storing.
                if (_Branch == value)
                    return;
                _Branch = value;
            }
        }
        [DataMember]
        public double LowerPriceBand
        {
            get { return _LowerPriceBand; }
            set
            {
                if (_LowerPriceBand == value)
                    return;
                _LowerPriceBand = value;
            }
        }
        [DataMember]
        public double UpperPriceBand
        {
            get { return _UpperPriceBand; }
            set
            {
                if (_UpperPriceBand == value)
                    return;
                _UpperPriceBand = value;
            }
        }
        
        [DataMember]
        public double Charges
        {
            get { return _Charges; }
            set
            {
                if (_Charges == value)
                    return;
                _Charges = value;
            }
        }
        
        [DataMember]
        public double STT
        {
            get { return _STT; }
            set
            {
                if (_STT == value)
                    return;
                _STT = value;
            }
        }

        [DataMember]
        public string FlagChange
        {
            get;
            set;
        }

        [DataMember]
        public string Client
        {
            get { return _sClient; }
            set
            {
                if (_sClient == value)
                    return;
                _sClient = value;
            }
        }
        [DataMember]
        public string Name
        {
            get { return _sName; }
            set
            {
                if (_sName == value)
                    return;
                _sName = value;
            }
        }
       
        [DataMember]
        public string Segment
        {
            get { return _sSegment; }
            set
            {
                if (_sSegment == value)
                    return;
                _sSegment = value;
            }
        }
        
        [DataMember]
        public string ISINCode
        {
            get { return _sISINCode; }
            set
            {
                if (_sISINCode == value)
                    return;
                _sISINCode = value;
            }
        }
        
        [DataMember]
        public string ISINName
        {
            get { return _sISINName; }
            set
            {
                if (_sISINName == value)
                    return;
                _sISINName = value;
            }
        }
        
        [DataMember]
        public int BFQty
        {
            get { return _nBFQty; }
            set
            {
                if (_nBFQty == value)
                    return;
                _nBFQty = value;
            }
        }
       
        [DataMember]
        public double BFValue
        {
            get { return _nBFValue; }
            set
            {
                if (_nBFValue == value)
                    return;
                _nBFValue = value;
            }
        }
       
        [DataMember]
        public int BuyQty
        {
            get { return _nBuyQty; }
            set
            {
                if (_nBuyQty == value)
                    return;
                _nBuyQty = value;
            }
        }
       
        [DataMember]
        public double BuyValue
        {
            get { return _nBuyValue; }
            set
            {
                if (_nBuyValue == value)
                    return;
                _nBuyValue = value;
            }
        }
       
        [DataMember]
        public int SellQty
        {
            get { return _nSellQty; }
            set
            {
                if (_nSellQty == value)
                    return;
                _nSellQty = value;
            }
        }
        
        [DataMember]
        public double SellValue
        {
            get { return _nSellValue; }
            set
            {
                if (_nSellValue == value)
                    return;
                _nSellValue = value;
            }
        }
       
        [DataMember]
        public int NetQty
        {
            get { return _nNetQty; }
            set
            {
                if (_nNetQty == value)
                    return;
                _nNetQty = value;
            }
        }
        
        [DataMember]
        public double NetValue
        {
            get { return _nNetValue; }
            set
            {
                if (_nNetValue == value)
                    return;
                _nNetValue = value;
            }
        }
        
        [DataMember]
        public double VarMargin
        {
            // Reads round the stored value to two decimals with the to-even midpoint rule, so a
            // stored 0.625 reads as 0.62, and serialization sends that rounded value. The setter's
            // equality check still compares the unrounded field.
            get { return Math.Round(_nVarMargin,2); }
            set
            {
                if (_nVarMargin == value)
                    return;
                _nVarMargin = value;
            }
        }
        
        [DataMember]
        public double MTM
        {
            // Same rounding as VarMargin: a stored -0.125 reads as -0.12, and NaN or infinity
            // reads back unchanged.
            get { return Math.Round(_nMTM,2); }
            set
            {
                if (_nMTM == value)
                    return;
                _nMTM = value;
            }
        }
        
        [DataMember]
        public double Ltp
        {
            get { return _nLtp; }
            set
            {
                if (_nLtp == value)
                    return;
                _nLtp = value;
            }
        }
       
        [DataMember]
        public double PreLtp
        {
            get { return _nPreLtp; }
            set
            {
                if (_nPreLtp == value)
                    return;
                _nPreLtp = value;
            }
        }
       
        [DataMember]
        public double NetChange
        {
            get { return _nNetChange; }
            set
            {
                if (_nNetChange == value)
                    return;
                _nNetChange = value;
            }
        }
       
        [DataMember]
        public int Ben_Holding
        {
            get { return _Ben_Holding; }
            set
            {
                if (_Ben_Holding == value)
                    return;
                _Ben_Holding = value;
            }
        }
       
        [DataMember]
        public int Poa_dpholding
        {
            get { return _Poa_dpholding; }
            set
            {
                if (_Poa_dpholding == value)
                    return;
                _Poa_dpholding = value;
            }
        }
       
        [DataMember]
        public int NonPoa_dpholding
        {
            get { return _NonPoa_dpholding; }
            set
            {
                if (_NonPoa_dpholding == value)
                    return;
                _NonPoa_dpholding = value;
            }
        }

        [DataMember]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (_Region == value)
                    return;
                _Region = value;
            }
        }

        /// <summary>
        /// No set of allowed values is enforced here. The guard's == is ordinal and case-sensitive,
        /// so assigning "a" over "A" counts as a change and is stored.
        /// </summary>
        [DataMember]
        public string Status
        {
            get { return _Status; }
            set
            {
                if (_Status == value)
                    return;
                _Status = value;
            }
        }

        [DataMember]
        public int PayoutPending
        {
            get { return _PayoutPending; }
            set
            {
                if (_PayoutPending == value)
                    return;
                _PayoutPending = value;
            }
        }
        
        /// <summary>
        /// An unguarded auto-property whose lowercase name is also its data-member name; element
        /// names are matched case-sensitively, so "Limit" on the wire would not fill it.
        /// </summary>
        [DataMember]
        public double limit
        { get; set; }
    }

    /// <summary>
    /// Pairs a group name with its list of menu entries, the only nesting among these contracts;
    /// the serializer writes the entries as menu data contracts in list order.
    /// </summary>
    [DataContract]
    public class mmenu
    {
        [DataMember]
        public string mm_name
        { get; set; }
        /// <summary>
        /// No initializer, so this is null on a new object and after deserializing a payload that
        /// omits it; an empty list and a missing list are therefore different states.
        /// </summary>
        [DataMember]
        public List<menu> mlist
        { get; set; }
    }

    /// <summary>
    /// One entry of two strings, m_name and m_url, both unchecked, so any text, including null, is
    /// accepted.
    /// </summary>
    [DataContract]
    public class menu
    {
        [DataMember]
        public string m_name
        { get; set; }
        [DataMember]
        public string m_url
        { get; set; }
    }

    /// <summary>
    /// One row pairing Segment, file and client strings with two decimal amounts, none validated.
    /// </summary>
    [DataContract]
    public class MaxMarginfile
    {
        [DataMember]
        public string Segment
        { get; set; }
        [DataMember]
        public string file
        { get; set; }
        [DataMember]
        public string client
        { get; set; }
        /// <summary>
        /// Decimal keeps exact base-10 values, so a Span of 0.1 added to an ExpMargin of 0.2 gives
        /// exactly 0.3, unlike the same sum in double.
        /// </summary>
        [DataMember]
        public decimal Span
        { get; set; }
        [DataMember]
        public decimal ExpMargin
        { get; set; }
    }

    /// <summary>
    /// Every member, FundDate and Amount included, is a string, so the class parses nothing. A
    /// malformed date or amount passes through serialization untouched and fails only where
    /// something later parses it.
    /// </summary>
    [DataContract] 
    public class Funds
    { 
        [DataMember] 
        public string clgid
        { get; set; }
        [DataMember]
        public string Clintucc
        { get; set; }
        [DataMember]
        public string FundDate
        { get; set; }
        [DataMember]
        public string Segment
        { get; set; }
        [DataMember]
        public string cmcode
        { get; set; }
        [DataMember]
        public string cpcode
        { get; set; }
        [DataMember]
        public string ClientType
        { get; set; }
        /// <summary>
        /// Held as text, so comparing or sorting on it is textual: "100" sorts before "20".
        /// </summary>
        [DataMember]
        public string Amount
        { get; set; }
        [DataMember]
        public string Action
        { get; set; }
    }
}
