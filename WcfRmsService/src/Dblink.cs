/*
 * Declares WCF data contracts that carry connection, position and margin values between the
 * service and its callers. Dblink, cBanPosition and arbitrage are plain auto-property bags.
 * EqNetPosition wraps private fields, and a few of its getters change what they hand out: two
 * amounts are rounded, an empty GSM code is replaced and AsmStage is derived from the GSM code.
 * Only members marked DataMember are serialized, so EqNetPosition's private fields travel through
 * their public properties, and the serializer runs those getters and setters.
 */
using System;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Pairs a database name with its password as two strings; nothing here checks either value, so
    /// null or empty strings pass through unchanged.
    /// </summary>
    [DataContract]
    public class Dblink
    {
        [DataMember]
        public string Dbname { get; set; }
        [DataMember]
        public string passwd { get; set; }
    }

    /// <summary>
    /// Position row for one client, segment and symbol. The three position counts are int and are
    /// set independently; no member is computed from the others here.
    /// </summary>
    [DataContract]
    public class cBanPosition
    {
        [DataMember]
        public string Clientcd { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Segment { get; set; }
        [DataMember]
        public string Symbol { get; set; }
        [DataMember]
        public int BfOpenPosition { get; set; }
        [DataMember]
        public int OpenPosition { get; set; }
        [DataMember]
        public int NetPosition { get; set; }

    }

    /// <summary>
    /// Flat per-client summary of quantity, value, expense and limit figures. Every amount is
    /// double except NetQtyAfterDelta and Margin, which are decimal, so code that combines them
    /// must convert explicitly because C# has no implicit conversion between double and decimal.
    /// </summary>
    [DataContract]
    public class arbitrage
    {
        [DataMember]
        public string Branch { get; set; }

        [DataMember]
        public string Client { get; set; }
        [DataMember]
        public string ClientName { get; set; }
        [DataMember]
        public double Financial { get; set; }
        [DataMember]
        public double Financial_NonCash { get; set; }
        [DataMember]
        public double BuyQty { get; set; }
        [DataMember]
        public double BuyValue { get; set; }
        [DataMember]
        public double SellQty { get; set; }
        [DataMember]
        public double SellValue { get; set; }
        [DataMember]
        public double NetQty { get; set; }
        [DataMember]
        public decimal NetQtyAfterDelta { get; set; }
        [DataMember]
        public double NetValue { get; set; }
        [DataMember]
        public double MTOM { get; set; }
        [DataMember]
        public double Expenses { get; set; }
        [DataMember]
        public double MtomafterExpenses { get; set; }
        [DataMember]
        public double Net { get; set; }
        [DataMember]
        public double AllowedLoss { get; set; }
        [DataMember]
        public double AllowedOpenQty { get; set; }
        [DataMember]
        public decimal Margin { get; set; }
        [DataMember]
        public double ActualMtom { get; set; }

        [DataMember]
        public double STT { get; set; }

        [DataMember]
        public double DEP1 { get; set; }
        [DataMember]
        public double DEP2 { get; set; }
        [DataMember]
        public double DEP3 { get; set; }
        [DataMember]
        public double DEP4 { get; set; }
        [DataMember]
        public double DEP5 { get; set; }
    }

    /// <summary>
    /// Net position row for one client and ISIN code. Most properties wrap a private field behind a
    /// setter that returns early when the new value equals the stored one; the assignment is the
    /// only thing skipped, because no notification or other side effect follows it.
    /// </summary>
    [DataContract]
    public class EqNetPosition
    {
        /// <summary>
        /// String fields start as null, and none of these setters rejects null or empty input.
        /// </summary>
        private string _sClient;
        private string _sName;
        private string _sSegment;
        private string _sISINCode;
        private string _sISINName;

        /// <summary>
        /// The zero initializers match the CLR defaults. An instance the DataContractSerializer
        /// creates without running initializers therefore still starts every count and amount at
        /// zero.
        /// </summary>
        private int _nBFQty = 0;
        private double _nBFValue = 0;
        private int _nBuyQty = 0;
        private double _nBuyValue = 0;
        private int _nSellQty = 0;
        private double _nSellValue = 0;
        private int _nNetQty = 0;
        private double _nNetValue = 0;
        /// <summary>
        /// Keeps full precision; only the VarMargin and MTM getters round, and only the value they
        /// return.
        /// </summary>
        private double _nVarMargin = 0;
        private double _nMTM = 0.00;
        private double _nNetChange = 0.00;
        private double _nLtp = 0;
        private double _nPreLtp = 0;
        private double _STT = 0;
        private double _Charges = 0;
        private double _LowerPriceBand = 0;
        private double _UpperPriceBand = 0;
        private int _Ben_Holding = 0;
        private int _Poa_dpholding = 0;
        private int _NonPoa_dpholding = 0;
        private int _PayoutPending = 0;
        private string _Branch;
        private string _Region;
        private string _Status;
        private string _GSM;
        private string _AsmStage;
        [DataMember]
        public string Branch
        {
            get { return _Branch; }
            set
            {
                // String equality here is an ordinal value comparison, so "Mumbai" and "mumbai"
                // are different and the second is stored.
                if (_Branch == value) { return; }
                _Branch = value;
            }
        }
        /// <summary>
        /// Nothing keeps LowerPriceBand at or below UpperPriceBand; each band is stored on its own.
        /// </summary>
        [DataMember]
        public double LowerPriceBand
        {
            get { return _LowerPriceBand; }
            set
            {
                // The double guard compares exactly. 0.1 + 0.2 is not equal to 0.3, so it is still
                // stored. NaN never equals itself, so assigning NaN always reassigns.
                if (_LowerPriceBand == value) { return; }
                _LowerPriceBand = value;
            }
        }

        [DataMember]
        public double UpperPriceBand
        {
            get { return _UpperPriceBand; }
            set
            {
                if (_UpperPriceBand == value) { return; }
                _UpperPriceBand = value;
            }
        }
        [DataMember]
        public double Charges
        {
            get { return _Charges; }
            set
            {
                if (_Charges == value) { return; }
                _Charges = value;
            }
        }
        [DataMember]
        public double STT
        {
            get { return _STT; }
            set
            {
                if (_STT == value) { return; }
                _STT = value;
            }
        }
        [DataMember]
        public string FlagChange { get; set; }
        [DataMember]
        public string Client
        {

            get { return _sClient; }
            set
            {
                if (_sClient == value) return;
                _sClient = value;
            }
        }
        [DataMember]
        public string Name
        {

            get { return _sName; }
            set
            {
                if (_sName == value) return;
                _sName = value;
            }
        }


        [DataMember]
        public string Segment
        {

            get { return _sSegment; }
            set
            {
                if (_sSegment == value) return;
                _sSegment = value;
            }
        }
        [DataMember]
        public string ISINCode
        {

            get { return _sISINCode; }
            set
            {
                if (_sISINCode == value) return;
                _sISINCode = value;
            }
        }

        [DataMember]
        public string ISINName
        {

            get { return _sISINName; }
            set
            {
                if (_sISINName == value) return;
                _sISINName = value;
            }
        }

        [DataMember]
        public int BFQty
        {

            get { return _nBFQty; }
            set
            {
                if (_nBFQty == value) return;
                _nBFQty = value;
            }
        }

        [DataMember]
        public double BFValue
        {

            get { return _nBFValue; }
            set
            {
                if (_nBFValue == value) return;
                _nBFValue = value;
            }
        }

        [DataMember]
        public int BuyQty
        {

            get { return _nBuyQty; }
            set
            {
                if (_nBuyQty == value) return;
                _nBuyQty = value;
            }
        }

        [DataMember]
        public double BuyValue
        {

            get { return _nBuyValue; }
            set
            {
                if (_nBuyValue == value) return;
                _nBuyValue = value;
            }
        }

        [DataMember]
        public int SellQty
        {

            get { return _nSellQty; }
            set
            {
                if (_nSellQty == value) return;
                _nSellQty = value;
            }
        }

        [DataMember]
        public double SellValue
        {

            get { return _nSellValue; }
            set
            {
                if (_nSellValue == value) return;
                _nSellValue = value;
            }
        }

        /// <summary>
        /// NetQty and NetValue are stored as given; this class never derives them from the BF, buy
        /// or sell figures.
        /// </summary>
        [DataMember]
        public int NetQty
        {

            get { return _nNetQty; }
            set
            {
                if (_nNetQty == value) return;
                _nNetQty = value;
            }
        }
        [DataMember]
        public double NetValue
        {

            get { return _nNetValue; }
            set
            {
                if (_nNetValue == value) return;
                _nNetValue = value;
            }
        }

        [DataMember]
        public double VarMargin
        {

            // Math.Round with two digits uses banker's rounding by default, applied to the binary
            // double. For example, 12.3456 becomes 12.35, while the exact midpoint 2.125 becomes
            // 2.12. The serializer reads through this getter, so callers receive the rounded
            // figure.
            get { return Math.Round(_nVarMargin, 2); }
            set
            {
                if (_nVarMargin == value) return;
                _nVarMargin = value;
            }
        }
        [DataMember]
        public double MTM
        {

            // Rounds like VarMargin. The field keeps the unrounded value, so the setter's guard
            // compares against that. Storing 4.999 then assigning 5.0 still reassigns, even though
            // both read back as 5.
            get { return Math.Round(_nMTM, 2); }
            set
            {
                if (_nMTM == value) return;
                _nMTM = value;
            }
        }
        [DataMember]
        public double Ltp
        {

            get { return _nLtp; }
            set
            {
                if (_nLtp == value) return;
                _nLtp = value;
            }
        }

        [DataMember]
        public double PreLtp
        {

            get { return _nPreLtp; }
            set
            {
                if (_nPreLtp == value) return;
                _nPreLtp = value;
            }
        }
        [DataMember]
        public double NetChange
        {
            get { return _nNetChange; }
            set
            {
                if (_nNetChange == value) return;
                _nNetChange = value;
            }
        }
        /// <summary>
        /// The holding and payout counts are int like the quantity fields and are stored without
        /// validation, so negative values are accepted.
        /// </summary>
        [DataMember]
        public int Ben_Holding
        {
            get { return _Ben_Holding; }
            set
            {
                if (_Ben_Holding == value) { return; }
                _Ben_Holding = value;
            }
        }
        [DataMember]
        public int Poa_dpholding
        {
            get { return _Poa_dpholding; }
            set
            {
                if (_Poa_dpholding == value) { return; }
                _Poa_dpholding = value;
            }
        }
        [DataMember]
        public int NonPoa_dpholding
        {
            get { return _NonPoa_dpholding; }
            set
            {
                if (_NonPoa_dpholding == value) { return; }
                _NonPoa_dpholding = value;
            }
        }

        [DataMember]
        public string Region
        {
            get { return _Region; }
            set
            {
                if (_Region == value) { return; }
                _Region = value;
            }
        }
        [DataMember]
        public string Status
        {
            get { return _Status; }
            set
            {
                if (_Status == value) { return; }
                _Status = value;
            }
        }
        [DataMember]
        public int PayoutPending
        {
            get { return _PayoutPending; }
            set
            {
                if (_PayoutPending == value) { return; }
                _PayoutPending = value;
            }
        }
        [DataMember]
        public string GSM
        {
            // Only an exact empty string becomes "0". A null or whitespace code is returned as is,
            // so after GSM = null the getter returns null, not "0".
            get { return _GSM == string.Empty ? "0" : _GSM; }
            set
            {
                if (_GSM == value) { return; }
                _GSM = value;
            }
        }
        [DataMember]
        public string AsmStage
        {
            // Reads the raw _GSM field, not the GSM property, so an empty code is not first turned
            // into "0". Exact codes "11" and "12" give the two ST stages, and "13" to "16" give
            // the four LT stages. Any other value, including null, empty, "0" or " 14" with a
            // space, yields an empty string. For example, GSM = "14" yields "Asm LT-Stage II".
            get
            {
                if (_GSM == "11")
                    return "Asm ST-Stage I";
                else if (_GSM == "12")
                    return "Asm ST-Stage II";
                else if (_GSM == "13")
                    return "Asm LT-Stage I";
                else if (_GSM == "14")
                    return "Asm LT-Stage II";
                else if (_GSM == "15")
                    return "Asm LT-Stage III";
                else if (_GSM == "16")
                    return "Asm LT-Stage IV";
                else
                    return "";
            }
            set
            {
                if (_AsmStage == value) { return; }
                _AsmStage = value;
            }
        }
        /// <summary>
        /// PoaValue, MarginCredit and SetType are plain auto-properties with no equality guard or
        /// rounding.
        /// </summary>
        [DataMember]
        public double PoaValue
        { get; set; }
        [DataMember]
        public double MarginCredit
        { get; set; }
        [DataMember]
        public string SetType
        { get; set; }
    }
}
