/*
 * Holds one derivatives net-position row as a WCF data contract: every public property carries
 * [DataMember], so DataContractSerializer reads and writes the row only through these properties
 * and never touches the private fields directly. Field-backed properties compare the incoming
 * value with the stored one and return early when they are equal, then assign. No event is raised,
 * so the check has no visible effect except for types whose equality ignores part of the value,
 * such as decimal scale and DateTime.Kind. No property derives one value from another, so the
 * caller must fill the day, carried-forward and net figures consistently. The MTM getter is the
 * one place that changes data, rounding it on every read.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
namespace WcfRmsService
{
    /// <summary>
    /// No DataMember sets Order or Name, so DataContractSerializer writes members under their
    /// property names in alphabetical order. Renaming a property therefore changes both its element
    /// name and its position on the wire, and clients bound to the old name no longer receive it.
    /// </summary>
    [DataContract]
    public class FoNetPosition
    {
        #region private variables

        /// <summary>
        /// Each backing field is read and written only by its own property. Any field left unset
        /// goes out on the wire as its default (null, 0, 0.0 or DateTime.MinValue), because default
        /// DataMember settings still emit default values.
        /// </summary>
        private string _sClient;
        private string _sName;
        private string _Branch;
        private string _Region;
        private string _sSegment;
        private string _sInstrumentType;
        private string _sSymbol;
        private DateTime _dExpiryDate;
        private string _sOptionType;
        private double _nStrikePrice;
        private int _nBfQty;
        private double _nBfRate;   
        private int _nBuyQty;
        private int _nDayBuyQty;
        private double _nDayBuyValue;
        private int _nDaySellQty;
        private double _nDaySellValue;
        private int _nDayNetQty;
        private double _nDayNetValue;
        private int _nDayBuyUnit;
        private int _nDaySellUnit;
        private int _nDayNetUnit;
        private int _nBuyUnit;
        private double _nBuyValue;
        private int _nSellQty;
        private int _nSellUnit;
        private double _nSellValue;
        private int _nNetQty;
        private int _nNetUnit;
        private double _nNetValue;    
        /// <summary>
        /// _nMTM keeps the full-precision value as set; only the MTM getter rounds it, and the MTM
        /// setter compares against this unrounded value.
        /// </summary>
        private double _nMTM;
        private double _nDayMTM;
        private double _nLtp;
        private double _SpotLtp;
        private double _nPreLtp;
        private double _nNetChange;
        private double _STT;
        private double _Charges;
        /// <summary>
        /// _nDelta is the one decimal among these fields and backs DeltaQty, while _cDelta, a
        /// double, backs cDelta; nothing links the two.
        /// </summary>
        private decimal _nDelta;
        private double _cDelta;

        #endregion

        #region public properties
        /// <summary>
        /// Like every field-backed string property below, Region compares with string ==, which
        /// matches by ordinal content. An equal string from another instance, or null assigned over
        /// null, returns early without storing.
        /// </summary>
        [DataMember]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (_Region == value) return;
              
                _Region = value;
            }
        }
         [DataMember]
        public string Branch
        {
            get { return _Branch; }
            set
            {
                if (_Branch == value) return;

                _Branch = value;
            }
        }
        /// <summary>
        /// For double properties such as cDelta, NaN never equals itself, so assigning NaN always
        /// passes the check and is stored. Also, 0.0 equals -0.0, so -0.0 assigned over 0.0 keeps
        /// the positive zero.
        /// </summary>
        [DataMember]
        public double cDelta
        {
            get { return _cDelta; }
            set
            {
                if (_cDelta == value) return;
                _cDelta = value;
            }
        }
        /// <summary>
        /// decimal == ignores trailing zeros. With 1.0m stored, assigning 1.00m returns early and
        /// the stored value keeps scale 1, so it still prints and serializes as 1.0 rather than
        /// 1.00.
        /// </summary>
        [DataMember]
        public decimal DeltaQty
        {
            get { return _nDelta; }
            set
            {
                if (_nDelta == value) return;
                _nDelta = value;
            }
        }  
        [DataMember]
        public double Charges
            {
                get { return _Charges; }
                set
                {
                    if (_Charges == value) return;
                    _Charges = value;
                }
            }
        [DataMember]
        public double STT
        {
            get { return _STT; }
            set
            {
                if (_STT == value) return;
                _STT = value;
            }
        }    
        /// <summary>
        /// FlagChange is an auto-property with no comparison; any string, including null, is stored
        /// as assigned.
        /// </summary>
        [DataMember]
        public string FlagChange
        {
            get;
            set;
           
        }
        /// <summary>
        /// DayMTM is returned exactly as stored, unlike MTM, so the two can differ in decimal
        /// places on the wire.
        /// </summary>
        [DataMember]
        public double DayMTM
        {
            get { return _nDayMTM; }
            set
            {
                if (_nDayMTM == value) return;
                _nDayMTM = value;
            }
        }
        /// <summary>
        /// The Day* buy, sell and net quantity, value and unit members are independent stores.
        /// Nothing in this class derives DayNetQty, DayNetValue or DayNetUnit from the buy and sell
        /// members, so whoever changes one side must also set the net member.
        /// </summary>
        [DataMember]
        public int DayBuyQty
        {
            get { return _nDayBuyQty; }
            set
            {
                if (_nDayBuyQty == value) return;
                _nDayBuyQty = value;
            }
        }
        [DataMember]
        public double DayBuyValue
        {
            get { return _nDayBuyValue; }
            set
            {
                if (_nDayBuyValue == value) return;
                _nDayBuyValue = value;
            }
        }
        [DataMember]
        public int DaySellQty
        {
            get { return _nDaySellQty; }
            set
            {
                if (_nDaySellQty == value) return;
                _nDaySellQty = value;
            }
        }
        [DataMember]
        public double DaySellValue
        {
            get { return _nDaySellValue; }
            set
            {
                if (_nDaySellValue == value) return;
                _nDaySellValue = value;
            }
        }
        [DataMember]
        public int DayNetQty
        {
            get { return _nDayNetQty; }
            set
            {
                if (_nDayNetQty == value) return;
                _nDayNetQty = value;
            }
        }
        [DataMember]
        public double DayNetValue
        {
            get { return _nDayNetValue; }
            set
            {
                if (_nDayNetValue == value) return;
                _nDayNetValue = value;
            }
        }

       /// <summary>
       /// Unit counts are kept apart from quantities and from MktLot; no ratio between them is
       /// enforced here.
       /// </summary>
       [DataMember]
        public int DayBuyUnit
        {
           get { return _nDayBuyUnit; }
           set {
               if (_nDayBuyUnit == value) return;
               _nDayBuyUnit = value;
               }
        }    
      
       [DataMember]
        public int DaySellUnit
       {
           get { return _nDaySellUnit; }
           set {
               if (_nDaySellUnit == value) return;
               _nDaySellUnit = value;
               }
        }
      
        [DataMember]
        public int DayNetUnit
        {
            get { return _nDayNetUnit; }
            set {
                if (_nDayNetUnit == value) return;
                _nDayNetUnit = value;
                }
        }       
        [DataMember]
        public string Client
        {
            get { return _sClient; }
            set { 
                if (_sClient == value) return;
                _sClient = value; 
                }
        }       

        [DataMember]
        public string Name
        {
            get { return _sName; }
            set {
                if (_sName == value) return;
                _sName = value;
                }
        }
        [DataMember]
        public string Segment
        {
            get { return _sSegment; }
            set {
                if (_sSegment == value) return;
                _sSegment = value;
                }
        }
        [DataMember]
        public string InstrumentType
        {
            get { return _sInstrumentType; }
            set
            {
                if (_sInstrumentType == value) return;
                _sInstrumentType = value;
            }
        }
        [DataMember]
        public string Symbol
        {
            get { return _sSymbol; }
            set {
                if (_sSymbol == value) return;
                _sSymbol = value;
                }
        }
        /// <summary>
        /// DateTime == compares ticks and ignores Kind. Assigning a Utc value whose ticks match a
        /// stored Local or Unspecified value returns early, and the earlier Kind is what gets
        /// serialized.
        /// </summary>
        [DataMember]
        public DateTime ExpiryDate
        {
            get { return _dExpiryDate; }
            set { 
                if (_dExpiryDate == value) return;
                _dExpiryDate = value; 
                }
        }
        [DataMember]      
        public string OptionType
        {
            get { return _sOptionType; }
            set { 
                if (_sOptionType == value) return;
                _sOptionType = value; 
                }
        }
        [DataMember]
        public double StrikePrice
        {
            get { return _nStrikePrice; }
            set { 
                if (_nStrikePrice == value) return;
                _nStrikePrice = value; 
                }
        }
        /// <summary>
        /// BfQty and BfRate are stored on their own; this class does not fold them into BuyQty,
        /// SellQty or NetQty.
        /// </summary>
        [DataMember]
        public int BfQty
        {
            get { return _nBfQty; }
            set { 
                if (_nBfQty == value) return;
                _nBfQty = value; 
                }
        }
        [DataMember]      
        public double BfRate
        {
            get { return _nBfRate; }
            set { 
                if (_nBfRate == value) return;
                _nBfRate = value; 
                }
        }
        [DataMember]
        public int BuyQty
        {
            get { return _nBuyQty; }
            set { 
                if (_nBuyQty == value) return;
                _nBuyQty = value; 
                }
        }
    
        [DataMember]
        public int BuyUnit
        {
            get { return _nBuyUnit; }
            set {
                if (_nBuyUnit == value) return;
                _nBuyUnit = value; 
                }
        }        
        [DataMember]
        public double BuyValue
        {
            get { return _nBuyValue; }
            set { 
                if (_nBuyValue == value) return;
                _nBuyValue = value; 
                }
        }
        [DataMember]             
        public int SellQty
        {
            get { return _nSellQty; }
            set { 
                if (_nSellQty == value) return;
                _nSellQty = value; 
                }
        }
        [DataMember]        
        public int SellUnit
        {
            get { return _nSellUnit; }
            set {
                if (_nSellUnit == value) return;
                _nSellUnit = value; 
                }
        }
        [DataMember]        
        public double SellValue
        {
            get { return _nSellValue; }
            set {
                if (_nSellValue == value) return;
                _nSellValue = value; 
                }
        }
        /// <summary>
        /// NetQty, NetUnit and NetValue are not computed from the buy and sell members here, so
        /// they hold whatever the caller last assigned.
        /// </summary>
        [DataMember]        
        public int NetQty
        {
            get { return _nNetQty; }
            set {
                if (_nNetQty == value) return;
                _nNetQty = value; 
                }
        }
        [DataMember]        
        public int NetUnit
        {
            get { return _nNetUnit; }
            set {  
                if (_nNetUnit == value) return;   
                _nNetUnit = value; 
                }
        }        

        [DataMember]        
        public double NetValue
        {
            get { return _nNetValue; }
            set {
                if (_nNetValue == value) return;   
                _nNetValue = value; 
                }
        }        
        /// <summary>
        /// Every read rounds with Math.Round(value, 2), whose default midpoint mode is to-even: a
        /// stored 10.125 reads as 10.12 and 3.14159 as 3.14. Serialization reads through this
        /// getter, so the wire carries the rounded value, and a deserialized copy stores that
        /// rounded value.
        /// </summary>
        [DataMember]
        public double MTM
        {
            get { return Math.Round(_nMTM,2); ; }
            set { 
                if (_nMTM == value) return;
                _nMTM = value; 
                }
        }
        [DataMember]                
        public double Ltp
        {
            get { return _nLtp; }
            set { 
                if (_nLtp == value) return;
                _nLtp = value; 
                }
        }    

        [DataMember]                 
        public double PreLtp
        {
            get { return _nPreLtp; }
            set { 
                if (_nPreLtp == value) return;
                _nPreLtp = value; 
                }
        }        
        /// <summary>
        /// NetChange is set independently; it is not derived from Ltp and PreLtp in this class.
        /// </summary>
        [DataMember]
        public double NetChange
        {
            get { return _nNetChange; }
            set { 
                if (_nNetChange == value) return; 
                _nNetChange = value;
                }
        }
      
        [DataMember]
       public double SpotLtp
        {
            get { return _SpotLtp; }
            set { 
                if (_SpotLtp == value) return;
                _SpotLtp = value; 
                }
        }

       /// <summary>
       /// From here down the members are auto-properties without the equality guard. Market figures
       /// use decimal while rates and margins use double, so arithmetic across them needs an
       /// explicit cast in C#.
       /// </summary>
       [DataMember]
       public decimal VolumeTraded
       {
           get;set;
       }
       [DataMember]
       public decimal OpenInterest
       {
           get; set;
       }
       [DataMember]
       public decimal DayHigh
       {
           get; set;
       }
       [DataMember]
       public decimal DayClose
       {
           get; set;
       }
       [DataMember]
       public decimal DayOpen
       {
           get; set;
       }
       [DataMember]
       public decimal DayLow
       {
           get; set;
       }
       /// <summary>
       /// MktLot is 0 until assigned, and nothing here checks that it is positive.
       /// </summary>
       [DataMember]
       public int MktLot
       {
           get; set;
       }
       [DataMember]
       public double FuterRate
       {
           get; set;
       }       
       [DataMember]
       public double MarginPerlot
       {
           get; set;
       }
       [DataMember]
       public double NiftyMargin
       {
           get; set;
       }
       /// <summary>
       /// SetType and TokenSymbol are free strings stored as given; no format is checked.
       /// </summary>
       [DataMember]
       public string SetType
       {
           get; set;
       }
       [DataMember]
       public double AsmUp
       {
           get; set;
       }
       [DataMember]
       public double AsmDn
       {
           get; set;
       }
       [DataMember]
       public string TokenSymbol
       {
           get; set;
       }
       [DataMember]
       public double DeliveryMargin
       {
           get; set;
       }
        #endregion
   

    }
}
