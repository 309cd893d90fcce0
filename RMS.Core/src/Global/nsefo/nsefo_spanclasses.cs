/*
 * Declares the XmlSerializer-mapped classes for fut, oopPf, ccDef and spread entries; the
 * serializer creates each object and fills every public property from the same-named child
 * element, while the properties only read and write a backing field. The objects nest as a tree:
 * an oopPf holds undPf and a series array, each series holds undC, intrRate, scanRate and an opt
 * array, and each opt holds an ra with its a values. No member validates anything, so the only
 * checks are the serializer's text-to-number conversions, and an absent element leaves a number at
 * 0 and a reference or array null.
 */
using System;
using System.Xml.Serialization;

namespace RMS.Global.nsefo
{
    /// <summary>
    /// AnonymousType means this class has no schema type name of its own, so it is only read and
    /// written as the content of its parent's element; Serializable affects runtime serialization,
    /// not XmlSerializer.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFut {
    
        /// <summary>
        /// A byte holds 0 to 255, so element text such as 256 or -1 fails conversion and the whole
        /// Deserialize call throws, not just this entry.
        /// </summary>
        private byte cIdField;
    
        /// <summary>
        /// There is no Specified companion flag here, so a missing pe element and an explicit 0
        /// both read back as 0.
        /// </summary>
        private uint peField;
    
        /// <summary>
        /// Decimal text is parsed with invariant culture, so 12.50 is accepted while 12,50 fails;
        /// the digits are kept exactly, so 0.05 is not rounded as a double would be.
        /// </summary>
        private decimal pField;
    
        private decimal dField;
    
        private decimal vField;
    
        private decimal cvfField;
    
        private decimal scField;
    
        /// <summary>
        /// Kept as a plain unsigned number; nothing in this class turns it into a DateTime, so any
        /// conversion is up to the reader.
        /// </summary>
        private uint setlDateField;
    
        private decimal tField;
    
        /// <summary>
        /// Null when the undC element is absent, so code reading its members must check for null
        /// first.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undCField;
    
        private spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate intrRateField;
    
        private spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate scanRateField;
    
        /// <summary>
        /// Stays null when no ra element is present; its a values are then unavailable rather than
        /// empty.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfFutRA raField;
    
        public byte cId {
            get {
                return this.cIdField;
            }
            set {
                this.cIdField = value;
            }
        }
    
        public uint pe {
            get {
                return this.peField;
            }
            set {
                this.peField = value;
            }
        }
    
        public decimal p {
            get {
                return this.pField;
            }
            set {
                this.pField = value;
            }
        }
    
        public decimal d {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
    
        public decimal v {
            get {
                return this.vField;
            }
            set {
                this.vField = value;
            }
        }
    
        public decimal cvf {
            get {
                return this.cvfField;
            }
            set {
                this.cvfField = value;
            }
        }
    
        public decimal sc {
            get {
                return this.scField;
            }
            set {
                this.scField = value;
            }
        }
    
        public uint setlDate {
            get {
                return this.setlDateField;
            }
            set {
                this.setlDateField = value;
            }
        }
    
        public decimal t {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
    
        /// <summary>
        /// The setter stores the given reference as is, so later changes to that object show
        /// through this property.
        /// </summary>
        public spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undC {
            get {
                return this.undCField;
            }
            set {
                this.undCField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate intrRate {
            get {
                return this.intrRateField;
            }
            set {
                this.intrRateField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate scanRate {
            get {
                return this.scanRateField;
            }
            set {
                this.scanRateField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeFutPfFutRA ra {
            get {
                return this.raField;
            }
            set {
                this.raField = value;
            }
        }
    }

    /// <summary>
    /// Has the same exch, pfId, cId, s and i members as the series-level undC type, but the two are
    /// separate classes, so an instance of one cannot be assigned to a property of the other.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutUndC {
    
        /// <summary>
        /// An empty exch element reads as an empty string, while a missing one leaves null, so the
        /// two cases differ.
        /// </summary>
        private string exchField;
    
        /// <summary>
        /// A ushort holds 0 to 65535; larger or negative text makes deserialization throw.
        /// </summary>
        private ushort pfIdField;
    
        /// <summary>
        /// cId is a byte here but a ushort in the opt class, so a value like 300 reads fine for an
        /// opt and fails for an undC.
        /// </summary>
        private byte cIdField;
    
        private string sField;
    
        /// <summary>
        /// Parsed as decimal text; an exponent form such as 1E-3 is not accepted by the decimal
        /// conversion.
        /// </summary>
        private decimal iField;
    
        public string exch {
            get {
                return this.exchField;
            }
            set {
                this.exchField = value;
            }
        }
    
        public ushort pfId {
            get {
                return this.pfIdField;
            }
            set {
                this.pfIdField = value;
            }
        }
    
        public byte cId {
            get {
                return this.cIdField;
            }
            set {
                this.cIdField = value;
            }
        }
    
        public string s {
            get {
                return this.sField;
            }
            set {
                this.sField = value;
            }
        }
    
        public decimal i {
            get {
                return this.iField;
            }
            set {
                this.iField = value;
            }
        }
    }

    /// <summary>
    /// Same four members as the series-level intrRate class, kept as a separate type for the fut
    /// branch.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate {
    
        private decimal valField;
    
        /// <summary>
        /// rl, cpm and exm are bytes, so their text must be a whole number 0 to 255; 1.0 fails
        /// because byte conversion takes no decimal point.
        /// </summary>
        private byte rlField;
    
        private byte cpmField;
    
        private byte exmField;
    
        public decimal val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
            }
        }
    
        public byte rl {
            get {
                return this.rlField;
            }
            set {
                this.rlField = value;
            }
        }
    
        public byte cpm {
            get {
                return this.cpmField;
            }
            set {
                this.cpmField = value;
            }
        }
    
        public byte exm {
            get {
                return this.exmField;
            }
            set {
                this.exmField = value;
            }
        }
    }

    /// <summary>
    /// Holds the three scan values of one fut; null on the fut when no scanRate element is present.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate {
    
        /// <summary>
        /// A byte, so r values above 255 make the whole document fail to load.
        /// </summary>
        private byte rField;
    
        private decimal priceScanField;
    
        private decimal volScanField;
    
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
    
        public decimal priceScan {
            get {
                return this.priceScanField;
            }
            set {
                this.priceScanField = value;
            }
        }
    
        public decimal volScan {
            get {
                return this.volScanField;
            }
            set {
                this.volScanField = value;
            }
        }
    }

    /// <summary>
    /// Groups the r, a and d values of one fut's ra element.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutRA {
    
        private byte rField;
    
        /// <summary>
        /// With XmlElement("a") each repeated a child is appended directly, with no wrapper
        /// element, in document order; three a elements give a length-3 array with a[0] the first.
        /// Nothing checks the length, and with no a elements the array stays null rather than
        /// empty.
        /// </summary>
        private decimal[] aField;
    
        private decimal dField;
    
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
    
        /// <summary>
        /// Removing this attribute would make the serializer expect an a wrapper element holding
        /// decimal items, so existing flat a elements would no longer be read.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("a")]
        public decimal[] a {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
    
        public decimal d {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
    }

    /// <summary>
    /// One option product family: descriptive strings and decimals, an undPf reference and the
    /// repeated series entries that hold the option data itself.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPf {
    
        private ushort pfIdField;
    
        private string pfCodeField;
    
        private string nameField;
    
        /// <summary>
        /// exercise and the method strings are stored as raw text with no enum mapping, so any
        /// value is accepted and comparisons are case-sensitive ordinal string checks at the
        /// caller.
        /// </summary>
        private string exerciseField;
    
        private string currencyField;
    
        private decimal cvfField;
    
        /// <summary>
        /// priceDl and strikeDl are bytes; text outside 0 to 255 throws during deserialization.
        /// </summary>
        private byte priceDlField;
    
        /// <summary>
        /// Typed object, so the serializer does not convert the content to a number or string; a
        /// reader must inspect the runtime type before using it.
        /// </summary>
        private object priceFmtField;
    
        private byte strikeDlField;
    
        /// <summary>
        /// Like priceFmt, an object whose runtime type depends on what the serializer builds for
        /// the element content.
        /// </summary>
        private object strikeFmtField;
    
        private decimal cabField;
    
        private string valueMethField;
    
        private string priceMethField;
    
        private string setlMethField;
    
        private string priceModelField;
    
        /// <summary>
        /// Null when the undPf element is missing.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfUndPf undPfField;
    
        /// <summary>
        /// Filled from flat series elements; null, not empty, when the product has none.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfSeries[] seriesField;
    
        public ushort pfId {
            get {
                return this.pfIdField;
            }
            set {
                this.pfIdField = value;
            }
        }
    
        public string pfCode {
            get {
                return this.pfCodeField;
            }
            set {
                this.pfCodeField = value;
            }
        }
    
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    
        public string exercise {
            get {
                return this.exerciseField;
            }
            set {
                this.exerciseField = value;
            }
        }
    
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
    
        public decimal cvf {
            get {
                return this.cvfField;
            }
            set {
                this.cvfField = value;
            }
        }
    
        public byte priceDl {
            get {
                return this.priceDlField;
            }
            set {
                this.priceDlField = value;
            }
        }
    
        public object priceFmt {
            get {
                return this.priceFmtField;
            }
            set {
                this.priceFmtField = value;
            }
        }
    
        public byte strikeDl {
            get {
                return this.strikeDlField;
            }
            set {
                this.strikeDlField = value;
            }
        }
    
        public object strikeFmt {
            get {
                return this.strikeFmtField;
            }
            set {
                this.strikeFmtField = value;
            }
        }
    
        public decimal cab {
            get {
                return this.cabField;
            }
            set {
                this.cabField = value;
            }
        }
    
        public string valueMeth {
            get {
                return this.valueMethField;
            }
            set {
                this.valueMethField = value;
            }
        }
    
        public string priceMeth {
            get {
                return this.priceMethField;
            }
            set {
                this.priceMethField = value;
            }
        }
    
        public string setlMeth {
            get {
                return this.setlMethField;
            }
            set {
                this.setlMethField = value;
            }
        }
    
        public string priceModel {
            get {
                return this.priceModelField;
            }
            set {
                this.priceModelField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeOopPfUndPf undPf {
            get {
                return this.undPfField;
            }
            set {
                this.undPfField = value;
            }
        }
    
        /// <summary>
        /// series elements sit directly inside the oopPf element with no wrapper, and each becomes
        /// one array entry in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("series")]
        public spanFilePointInTimeClearingOrgExchangeOopPfSeries[] series {
            get {
                return this.seriesField;
            }
            set {
                this.seriesField = value;
            }
        }
    }

    /// <summary>
    /// Differs from the undC shape by carrying pfCode and pfType strings instead of a cId byte.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfUndPf {
    
        private string exchField;
    
        private ushort pfIdField;
    
        private string pfCodeField;
    
        private string pfTypeField;
    
        /// <summary>
        /// s is kept as raw text; nothing here parses it.
        /// </summary>
        private string sField;
    
        private decimal iField;
    
        public string exch {
            get {
                return this.exchField;
            }
            set {
                this.exchField = value;
            }
        }
    
        public ushort pfId {
            get {
                return this.pfIdField;
            }
            set {
                this.pfIdField = value;
            }
        }
    
        public string pfCode {
            get {
                return this.pfCodeField;
            }
            set {
                this.pfCodeField = value;
            }
        }
    
        public string pfType {
            get {
                return this.pfTypeField;
            }
            set {
                this.pfTypeField = value;
            }
        }
    
        public string s {
            get {
                return this.sField;
            }
            set {
                this.sField = value;
            }
        }
    
        public decimal i {
            get {
                return this.iField;
            }
            set {
                this.iField = value;
            }
        }
    }

    /// <summary>
    /// One series of an option product: its own undC, intrRate and scanRate plus the opt entries.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeries {
    
        /// <summary>
        /// Absent pe reads as 0, since there is no Specified flag to tell missing from zero.
        /// </summary>
        private uint peField;
    
        private decimal vField;
    
        /// <summary>
        /// An object member, so its content is left in whatever form the serializer builds rather
        /// than a typed value.
        /// </summary>
        private object volSrcField;
    
        private uint setlDateField;
    
        /// <summary>
        /// t, cvf and sc are decimals parsed from invariant-culture text.
        /// </summary>
        private decimal tField;
    
        private decimal cvfField;
    
        private decimal scField;
    
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC undCField;
    
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate intrRateField;
    
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate scanRateField;
    
        /// <summary>
        /// One entry per opt element under this series; stays null when the series has none.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt[] optField;
    
        public uint pe {
            get {
                return this.peField;
            }
            set {
                this.peField = value;
            }
        }
    
        public decimal v {
            get {
                return this.vField;
            }
            set {
                this.vField = value;
            }
        }
    
        public object volSrc {
            get {
                return this.volSrcField;
            }
            set {
                this.volSrcField = value;
            }
        }
    
        public uint setlDate {
            get {
                return this.setlDateField;
            }
            set {
                this.setlDateField = value;
            }
        }
    
        public decimal t {
            get {
                return this.tField;
            }
            set {
                this.tField = value;
            }
        }
    
        public decimal cvf {
            get {
                return this.cvfField;
            }
            set {
                this.cvfField = value;
            }
        }
    
        public decimal sc {
            get {
                return this.scField;
            }
            set {
                this.scField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC undC {
            get {
                return this.undCField;
            }
            set {
                this.undCField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate intrRate {
            get {
                return this.intrRateField;
            }
            set {
                this.intrRateField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate scanRate {
            get {
                return this.scanRateField;
            }
            set {
                this.scanRateField = value;
            }
        }
    
        /// <summary>
        /// Flat mapping: opt elements are read straight from the series element without an
        /// enclosing list element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("opt")]
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt[] opt {
            get {
                return this.optField;
            }
            set {
                this.optField = value;
            }
        }
    }

    /// <summary>
    /// Series-level undC, separate from the fut-level class of the same shape.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC {
    
        private string exchField;
    
        private ushort pfIdField;
    
        /// <summary>
        /// byte range applies: a cId above 255 here stops the whole Deserialize call.
        /// </summary>
        private byte cIdField;
    
        private string sField;
    
        private decimal iField;
    
        public string exch {
            get {
                return this.exchField;
            }
            set {
                this.exchField = value;
            }
        }
    
        public ushort pfId {
            get {
                return this.pfIdField;
            }
            set {
                this.pfIdField = value;
            }
        }
    
        public byte cId {
            get {
                return this.cIdField;
            }
            set {
                this.cIdField = value;
            }
        }
    
        public string s {
            get {
                return this.sField;
            }
            set {
                this.sField = value;
            }
        }
    
        public decimal i {
            get {
                return this.iField;
            }
            set {
                this.iField = value;
            }
        }
    }

    /// <summary>
    /// Series-level intrRate, a separate type from the fut-level one although both have val, rl,
    /// cpm and exm.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate {
    
        /// <summary>
        /// Decimal; an empty val element fails conversion rather than giving 0.
        /// </summary>
        private decimal valField;
    
        private byte rlField;
    
        private byte cpmField;
    
        private byte exmField;
    
        public decimal val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
            }
        }
    
        public byte rl {
            get {
                return this.rlField;
            }
            set {
                this.rlField = value;
            }
        }
    
        public byte cpm {
            get {
                return this.cpmField;
            }
            set {
                this.cpmField = value;
            }
        }
    
        public byte exm {
            get {
                return this.exmField;
            }
            set {
                this.exmField = value;
            }
        }
    }

    /// <summary>
    /// Series-level scanRate; null on the series when absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate {
    
        private byte rField;
    
        private decimal priceScanField;
    
        private decimal volScanField;
    
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
    
        public decimal priceScan {
            get {
                return this.priceScanField;
            }
            set {
                this.priceScanField = value;
            }
        }
    
        public decimal volScan {
            get {
                return this.volScanField;
            }
            set {
                this.volScanField = value;
            }
        }
    }

    /// <summary>
    /// One option entry: the o text, the k, p, d and v decimals and an ra.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt {
    
        /// <summary>
        /// Declared ushort, so this cId takes 0 to 65535, wider than the byte cId used by the fut
        /// and undC classes.
        /// </summary>
        private ushort cIdField;
    
        /// <summary>
        /// Kept as raw text; no mapping to an enum happens here.
        /// </summary>
        private string oField;
    
        /// <summary>
        /// Decimal text with invariant culture; a negative value is accepted because decimal allows
        /// a sign.
        /// </summary>
        private decimal kField;
    
        private decimal pField;
    
        private decimal dField;
    
        private decimal vField;
    
        /// <summary>
        /// Null when the opt element has no ra child.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA raField;
    
        public ushort cId {
            get {
                return this.cIdField;
            }
            set {
                this.cIdField = value;
            }
        }
    
        public string o {
            get {
                return this.oField;
            }
            set {
                this.oField = value;
            }
        }
    
        public decimal k {
            get {
                return this.kField;
            }
            set {
                this.kField = value;
            }
        }
    
        public decimal p {
            get {
                return this.pField;
            }
            set {
                this.pField = value;
            }
        }
    
        public decimal d {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
    
        public decimal v {
            get {
                return this.vField;
            }
            set {
                this.vField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA ra {
            get {
                return this.raField;
            }
            set {
                this.raField = value;
            }
        }
    }

    /// <summary>
    /// Same r, a and d shape as the fut-level ra class, but a distinct type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA {
    
        private byte rField;
    
        /// <summary>
        /// Each a element under this ra adds one entry in document order; with none the array is
        /// null, so loops must check it first.
        /// </summary>
        private decimal[] aField;
    
        private decimal dField;
    
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("a")]
        public decimal[] a {
            get {
                return this.aField;
            }
            set {
                this.aField = value;
            }
        }
    
        public decimal d {
            get {
                return this.dField;
            }
            set {
                this.dField = value;
            }
        }
    }

    /// <summary>
    /// One ccDef entry: naming and method strings, two bytes, and the linked pfLink, adjRate, tier
    /// and dSpread collections.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDef {
    
        private string ccField;
    
        private string nameField;
    
        private spanFilePointInTimeClearingOrgCcDefGroup groupField;
    
        private string currencyField;
    
        /// <summary>
        /// A byte, so riskExponent text outside 0 to 255 or with a decimal point makes
        /// deserialization throw.
        /// </summary>
        private byte riskExponentField;
    
        /// <summary>
        /// capAnov is a byte rather than a bool; only whole numbers convert, so the text true
        /// fails.
        /// </summary>
        private byte capAnovField;
    
        private string procMethField;
    
        private string wfprMethField;
    
        private string spotMethField;
    
        private string somMethField;
    
        private string cmbMethField;
    
        /// <summary>
        /// Flat pfLink elements, one array entry each, null when none appear.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefPfLink[] pfLinkField;
    
        /// <summary>
        /// Flat adjRate elements under the ccDef; null when none.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefAdjRate[] adjRateField;
    
        /// <summary>
        /// Unlike the flat arrays, this one comes from an intraTiers wrapper holding tier children;
        /// a missing wrapper leaves null and an empty wrapper gives an empty array.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefTier[] intraTiersField;
    
        /// <summary>
        /// A single object, not an array, so only its own type decides how the tiers inside are
        /// held.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefInterTiers interTiersField;

        private spanFilePointInTimeClearingOrgCcDefSomTiers somTiersField;

        /// <summary>
        /// Flat dSpread elements; each carries its own rate and pLeg list.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefDSpread[] dSpreadField;

        public string cc {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
            }
        }
    
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgCcDefGroup group {
            get {
                return this.groupField;
            }
            set {
                this.groupField = value;
            }
        }
    
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
    
        public byte riskExponent {
            get {
                return this.riskExponentField;
            }
            set {
                this.riskExponentField = value;
            }
        }
    
        public byte capAnov {
            get {
                return this.capAnovField;
            }
            set {
                this.capAnovField = value;
            }
        }
    
        public string procMeth {
            get {
                return this.procMethField;
            }
            set {
                this.procMethField = value;
            }
        }
    
        public string wfprMeth {
            get {
                return this.wfprMethField;
            }
            set {
                this.wfprMethField = value;
            }
        }
    
        public string spotMeth {
            get {
                return this.spotMethField;
            }
            set {
                this.spotMethField = value;
            }
        }
    
        public string somMeth {
            get {
                return this.somMethField;
            }
            set {
                this.somMethField = value;
            }
        }
    
        public string cmbMeth {
            get {
                return this.cmbMethField;
            }
            set {
                this.cmbMethField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("pfLink")]
        public spanFilePointInTimeClearingOrgCcDefPfLink[] pfLink {
            get {
                return this.pfLinkField;
            }
            set {
                this.pfLinkField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("adjRate")]
        public spanFilePointInTimeClearingOrgCcDefAdjRate[] adjRate {
            get {
                return this.adjRateField;
            }
            set {
                this.adjRateField = value;
            }
        }
    
        /// <summary>
        /// XmlArrayItem names the child elements tier inside the intraTiers wrapper;
        /// IsNullable=false means null entries are not written as nil elements.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("tier", IsNullable=false)]
        public spanFilePointInTimeClearingOrgCcDefTier[] intraTiers {
            get {
                return this.intraTiersField;
            }
            set {
                this.intraTiersField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgCcDefInterTiers interTiers {
            get {
                return this.interTiersField;
            }
            set {
                this.interTiersField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgCcDefSomTiers somTiers {
            get {
                return this.somTiersField;
            }
            set {
                this.somTiersField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("dSpread")]
        public spanFilePointInTimeClearingOrgCcDefDSpread[] dSpread {
            get {
                return this.dSpreadField;
            }
            set {
                this.dSpreadField = value;
            }
        }
    }

    /// <summary>
    /// One pfLink entry tying the ccDef to a product by exch, pfId, pfCode and pfType.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefPfLink {
    
        private string exchField;
    
        private ushort pfIdField;
    
        private string pfCodeField;
    
        private string pfTypeField;
    
        /// <summary>
        /// Decimal; missing sc reads as 0.
        /// </summary>
        private decimal scField;
    
        private string cmbMethField;
    
        /// <summary>
        /// A byte used as a flag; 0 and 1 convert, but text such as true or yes throws.
        /// </summary>
        private byte applyBasisRiskField;
    
        public string exch {
            get {
                return this.exchField;
            }
            set {
                this.exchField = value;
            }
        }
    
        public ushort pfId {
            get {
                return this.pfIdField;
            }
            set {
                this.pfIdField = value;
            }
        }
    
        public string pfCode {
            get {
                return this.pfCodeField;
            }
            set {
                this.pfCodeField = value;
            }
        }
    
        public string pfType {
            get {
                return this.pfTypeField;
            }
            set {
                this.pfTypeField = value;
            }
        }
    
        public decimal sc {
            get {
                return this.scField;
            }
            set {
                this.scField = value;
            }
        }
    
        public string cmbMeth {
            get {
                return this.cmbMethField;
            }
            set {
                this.cmbMethField = value;
            }
        }
    
        public byte applyBasisRisk {
            get {
                return this.applyBasisRiskField;
            }
            set {
                this.applyBasisRiskField = value;
            }
        }
    }

    /// <summary>
    /// One adjRate entry with two byte keys and a decimal val.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefAdjRate {
    
        /// <summary>
        /// r and baseR are bytes, limited to 0 to 255.
        /// </summary>
        private byte rField;
    
        private byte baseRField;
    
        private decimal valField;
    
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
            }
        }
    
        public byte baseR {
            get {
                return this.baseRField;
            }
            set {
                this.baseRField = value;
            }
        }
    
        public decimal val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
            }
        }
    }

    /// <summary>
    /// Tier entry used for intraTiers; sPe and ePe carry Specified flags, so an absent bound can be
    /// told apart from a bound of 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefTier {
    
        private byte tnField;
    
        /// <summary>
        /// Meaningful only when sPeFieldSpecified is true; otherwise it stays 0.
        /// </summary>
        private uint sPeField;
    
        /// <summary>
        /// The serializer sets this to true when it reads an sPe element and writes sPe only when
        /// it is true; setting sPe to 5 without setting sPeSpecified drops sPe from the output.
        /// </summary>
        private bool sPeFieldSpecified;
    
        private uint ePeField;
    
        private bool ePeFieldSpecified;
    
        public byte tn {
            get {
                return this.tnField;
            }
            set {
                this.tnField = value;
            }
        }
    
        public uint sPe {
            get {
                return this.sPeField;
            }
            set {
                this.sPeField = value;
            }
        }
    
        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML while the serializer still uses it to
        /// decide whether sPe is written.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool sPeSpecified {
            get {
                return this.sPeFieldSpecified;
            }
            set {
                this.sPeFieldSpecified = value;
            }
        }
    
        public uint ePe {
            get {
                return this.ePeField;
            }
            set {
                this.ePeField = value;
            }
        }
    
        /// <summary>
        /// Same pattern as sPeSpecified, governing ePe.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ePeSpecified {
            get {
                return this.ePeFieldSpecified;
            }
            set {
                this.ePeFieldSpecified = value;
            }
        }
    }

    /// <summary>
    /// Has the tn, sPe and ePe members of the intraTiers tier but no Specified flags, so sPe and
    /// ePe are always written and a missing one reads as 0.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefInterTiersTier {
    
        private byte tnField;
    
        private uint sPeField;
    
        private uint ePeField;
    
        public byte tn {
            get {
                return this.tnField;
            }
            set {
                this.tnField = value;
            }
        }
    
        public uint sPe {
            get {
                return this.sPeField;
            }
            set {
                this.sPeField = value;
            }
        }
    
        public uint ePe {
            get {
                return this.ePeField;
            }
            set {
                this.ePeField = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefDSpread {
    
        /// <summary>
        /// A byte here, while the spread-section dSpread class holds spread as an object.
        /// </summary>
        private byte spreadField;
    
        /// <summary>
        /// Raw text; nothing here checks which chargeMeth values are allowed.
        /// </summary>
        private string chargeMethField;
    
        /// <summary>
        /// Null when the dSpread has no rate element.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefDSpreadRate rateField;
    
        /// <summary>
        /// Flat pLeg elements, one per leg in document order; null when none are present.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefDSpreadPLeg[] pLegField;
    
        public byte spread {
            get {
                return this.spreadField;
            }
            set {
                this.spreadField = value;
            }
        }
    
        public string chargeMeth {
            get {
                return this.chargeMethField;
            }
            set {
                this.chargeMethField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgCcDefDSpreadRate rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("pLeg")]
        public spanFilePointInTimeClearingOrgCcDefDSpreadPLeg[] pLeg {
            get {
                return this.pLegField;
            }
            set {
                this.pLegField = value;
            }
        }
    }

    /// <summary>
    /// One leg of a dSpread: a cc reference, a pe number, an rs string and a decimal i.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCcDefDSpreadPLeg {
    
        private string ccField;
    
        /// <summary>
        /// uint, so a negative pe throws during deserialization.
        /// </summary>
        private uint peField;
    
        private string rsField;
    
        /// <summary>
        /// Decimal; exponent text fails conversion.
        /// </summary>
        private decimal iField;
    
        public string cc {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
            }
        }
    
        public uint pe {
            get {
                return this.peField;
            }
            set {
                this.peField = value;
            }
        }
    
        public string rs {
            get {
                return this.rsField;
            }
            set {
                this.rsField = value;
            }
        }
    
        public decimal i {
            get {
                return this.iField;
            }
            set {
                this.iField = value;
            }
        }
    }

    /// <summary>
    /// Has spread and chargeMeth as objects and no pLeg property, so pLeg children under this
    /// element are skipped as unknown elements rather than read.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgInterSpreadsDSpread {
    
        /// <summary>
        /// Held as an object, so the serializer leaves its content unconverted and readers must
        /// check its runtime type.
        /// </summary>
        private object spreadField;
    
        private object chargeMethField;
    
        /// <summary>
        /// Null when no rate element is present.
        /// </summary>
        private spanFilePointInTimeClearingOrgInterSpreadsDSpreadRate rateField;
    
        public object spread {
            get {
                return this.spreadField;
            }
            set {
                this.spreadField = value;
            }
        }
    
        public object chargeMeth {
            get {
                return this.chargeMethField;
            }
            set {
                this.chargeMethField = value;
            }
        }
    
        public spanFilePointInTimeClearingOrgInterSpreadsDSpreadRate rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
    }
}
