/*
 * Maps further parts of a spanFile XML tree for XmlSerializer. The oofPf part holds product
 * settings, one undPf child and a list of series. Each series has single undC, intrRate and
 * scanRate children and a list of opt entries, and each opt can hold an ra element with a list of
 * a values. The ccDef part holds pfLink entries, scanTiers, intraTiers and somTiers lists, one
 * interTiers wrapper, and dSpread entries that each carry a rate and tLeg entries. Every property
 * just reads or writes a field, so parsing rules come from the serializer and the declared CLR
 * types.
 */
namespace RMS.Global.mcx {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPf {
        
        /// <summary>
        /// No property here carries XmlAttribute, so every value, including pfId, is a child
        /// element. pfId is a byte, so text outside 0 to 255 makes Deserialize throw.
        /// </summary>
        private byte pfIdField;
        
        /// <summary>
        /// pfCode is text and pfId a byte, stored side by side. Nothing here keeps them consistent
        /// with the pfId and pfCode held by undPf.
        /// </summary>
        private string pfCodeField;
        
        private string nameField;
        
        private string exerciseField;
        
        /// <summary>
        /// currency is plain text; this class does not check it against any list of currency codes.
        /// </summary>
        private string currencyField;
        
        /// <summary>
        /// cvf, svf and cab are decimals parsed with XmlConvert, independent of culture. Each
        /// series carries its own cvf and svf, and nothing in these classes copies the product
        /// values down, so the two levels can hold different numbers.
        /// </summary>
        private decimal cvfField;
        
        private decimal svfField;
        
        /// <summary>
        /// priceDl and strikeDl are bytes, limited to 0 to 255 and read from numeric text only.
        /// </summary>
        private byte priceDlField;
        
        /// <summary>
        /// priceFmt and strikeFmt are typed object. Without an xsi:type on the element, the
        /// serializer hands back the element's raw XML nodes as an XmlNode array, not a string, and
        /// callers must handle that shape. Writing a plain string back produces an element with an
        /// xsi:type marker.
        /// </summary>
        private object priceFmtField;
        
        private byte strikeDlField;
        
        private object strikeFmtField;
        
        private decimal cabField;
        
        /// <summary>
        /// The method and model fields are kept as raw text. No enum or check limits which strings
        /// they hold, so an unknown value loads without error.
        /// </summary>
        private string valueMethField;
        
        private string priceMethField;
        
        private string setlMethField;
        
        private string priceModelField;
        
        private spanFilePointInTimeClearingOrgExchangeOofPfUndPf undPfField;
        
        private spanFilePointInTimeClearingOrgExchangeOofPfSeries[] seriesField;
        
        public byte pfId {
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
        
        public decimal svf {
            get {
                return this.svfField;
            }
            set {
                this.svfField = value;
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
        
        /// <summary>
        /// undPf is a single child, null when the oofPf entry has no undPf element.
        /// </summary>
        public spanFilePointInTimeClearingOrgExchangeOofPfUndPf undPf {
            get {
                return this.undPfField;
            }
            set {
                this.undPfField = value;
            }
        }
        
        /// <summary>
        /// Flattened list: each series element directly inside the oofPf entry becomes one array
        /// slot, in document order, with no wrapping element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("series")]
        public spanFilePointInTimeClearingOrgExchangeOofPfSeries[] series {
            get {
                return this.seriesField;
            }
            set {
                this.seriesField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfUndPf {
        
        /// <summary>
        /// undPf and the series-level undC share exch, pfId, s and i. undPf adds pfCode and pfType,
        /// while undC adds cId. They are separate types, so a change to one shape leaves the other
        /// as it is.
        /// </summary>
        private string exchField;
        
        /// <summary>
        /// This pfId is a byte like the product's own, so both share the 0 to 255 range.
        /// </summary>
        private byte pfIdField;
        
        private string pfCodeField;
        
        private string pfTypeField;
        
        private string sField;
        
        /// <summary>
        /// i is a decimal read culture-independently, while s stays text; a missing i element
        /// leaves 0.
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
        
        public byte pfId {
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeries {
        
        /// <summary>
        /// pe and setlDate are unsigned 32-bit numbers, not DateTime values, so no calendar check
        /// is made. Any integer text from 0 to 4294967295 is kept as is.
        /// </summary>
        private uint peField;
        
        /// <summary>
        /// v, t and sc are decimals. A missing element leaves each at 0, which reads the same as an
        /// explicit 0.
        /// </summary>
        private decimal vField;
        
        /// <summary>
        /// volSrc is typed object, like priceFmt, so it comes back as raw XML nodes unless its
        /// element carries an xsi:type.
        /// </summary>
        private object volSrcField;
        
        private uint setlDateField;
        
        private decimal tField;
        
        private decimal cvfField;
        
        private decimal svfField;
        
        private decimal scField;
        
        /// <summary>
        /// undC, intrRate and scanRate are single children of each series, each null when its
        /// element is missing.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOofPfSeriesUndC undCField;
        
        private spanFilePointInTimeClearingOrgExchangeOofPfSeriesIntrRate intrRateField;
        
        private spanFilePointInTimeClearingOrgExchangeOofPfSeriesScanRate scanRateField;
        
        private spanFilePointInTimeClearingOrgExchangeOofPfSeriesOpt[] optField;
        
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
        
        public decimal svf {
            get {
                return this.svfField;
            }
            set {
                this.svfField = value;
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
        
        public spanFilePointInTimeClearingOrgExchangeOofPfSeriesUndC undC {
            get {
                return this.undCField;
            }
            set {
                this.undCField = value;
            }
        }
        
        public spanFilePointInTimeClearingOrgExchangeOofPfSeriesIntrRate intrRate {
            get {
                return this.intrRateField;
            }
            set {
                this.intrRateField = value;
            }
        }
        
        public spanFilePointInTimeClearingOrgExchangeOofPfSeriesScanRate scanRate {
            get {
                return this.scanRateField;
            }
            set {
                this.scanRateField = value;
            }
        }
        
        /// <summary>
        /// Each opt element directly inside a series becomes one entry. A series with 40 opt
        /// elements yields an array of length 40, in the same order as the file.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("opt")]
        public spanFilePointInTimeClearingOrgExchangeOofPfSeriesOpt[] opt {
            get {
                return this.optField;
            }
            set {
                this.optField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeriesUndC {
        
        private string exchField;
        
        private byte pfIdField;
        
        /// <summary>
        /// undC's cId is a byte while opt's cId is a ushort. A value of 300 loads into an opt entry
        /// but makes Deserialize throw inside undC.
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
        
        public byte pfId {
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeriesIntrRate {
        
        /// <summary>
        /// val is a decimal, while rl, cpm and exm are bytes, so each of those three accepts
        /// integer text from 0 to 255 only.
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeriesScanRate {
        
        /// <summary>
        /// r is a byte. priceScan and volScan are decimals parsed with invariant rules, so 0.25
        /// reads the same on every machine.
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeriesOpt {
        
        /// <summary>
        /// cId is a ushort, accepting integer text from 0 to 65535.
        /// </summary>
        private ushort cIdField;
        
        /// <summary>
        /// o is kept as text, and nothing here restricts it to a fixed set of values.
        /// </summary>
        private string oField;
        
        /// <summary>
        /// k, p, d, v and val are decimals. Each stays 0 when its element is missing, so a zero can
        /// mean either absent or given.
        /// </summary>
        private decimal kField;
        
        private decimal pField;
        
        /// <summary>
        /// pq is a byte, read from numeric text from 0 to 255.
        /// </summary>
        private byte pqField;
        
        private decimal dField;
        
        private decimal vField;
        
        private decimal valField;
        
        /// <summary>
        /// ra is a single child, null for an opt that has no ra element.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOofPfSeriesOptRA raField;
        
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
        
        public byte pq {
            get {
                return this.pqField;
            }
            set {
                this.pqField = value;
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
        
        public decimal val {
            get {
                return this.valField;
            }
            set {
                this.valField = value;
            }
        }
        
        public spanFilePointInTimeClearingOrgExchangeOofPfSeriesOptRA ra {
            get {
                return this.raField;
            }
            set {
                this.raField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgExchangeOofPfSeriesOptRA {
        
        private byte rField;
        
        /// <summary>
        /// Flattened decimal list: each a element inside ra becomes one value in document order. An
        /// ra holding a elements 1.5, -2 and 0 gives an array of 1.5m, -2m and 0m, with sign and
        /// exact digits kept.
        /// </summary>
        private decimal[] aField;
        
        /// <summary>
        /// d is a single decimal beside the a list; this class does not derive it from the a
        /// values.
        /// </summary>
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDef {
        
        /// <summary>
        /// cc, name, currency and the method strings are raw text. The byte fields riskExponent and
        /// capAnov take integers from 0 to 255 only.
        /// </summary>
        private string ccField;
        
        private string nameField;
        
        private string currencyField;
        
        private byte riskExponentField;
        
        private byte capAnovField;
        
        private string procMethField;
        
        private string wfprMethField;
        
        private string spotMethField;
        
        private string somMethField;
        
        private string cmbMethField;
        
        private string marginMethField;
        
        private spanFilePointInTimeClearingOrgCcDefPfLink[] pfLinkField;
        
        private spanFilePointInTimeClearingOrgCcDefTier[] scanTiersField;
        
        private spanFilePointInTimeClearingOrgCcDefTier1[] intraTiersField;
        
        private spanFilePointInTimeClearingOrgCcDefInterTiers interTiersField;
        
        private spanFilePointInTimeClearingOrgCcDefTier2[] somTiersField;
        
        private spanFilePointInTimeClearingOrgCcDefDSpread[] dSpreadField;
        
        /// <summary>
        /// tLeg entries also carry a cc string, but these classes hold both as plain text with no
        /// lookup between them.
        /// </summary>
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
        
        /// <summary>
        /// This currency is independent of the currency on each oofPf entry; the classes do not
        /// link the two.
        /// </summary>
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
        
        public string marginMeth {
            get {
                return this.marginMethField;
            }
            set {
                this.marginMethField = value;
            }
        }
        
        /// <summary>
        /// pfLink and dSpread are flattened lists of repeated elements directly under ccDef.
        /// scanTiers, intraTiers and somTiers use XmlArrayItem instead, so each is a wrapper
        /// element, named after its property, that contains tier elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("pfLink")]
        public spanFilePointInTimeClearingOrgCcDefPfLink[] pfLink {
            get {
                return this.pfLinkField;
            }
            set {
                this.pfLinkField = value;
            }
        }
        
        /// <summary>
        /// A scanTiers wrapper holding two tier elements gives an array of length 2, and
        /// IsNullable=false means entries are not marked with xsi:nil. All three tier lists use the
        /// item name tier, but each maps to a different class, chosen by the property rather than
        /// by the XML.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("tier", IsNullable=false)]
        public spanFilePointInTimeClearingOrgCcDefTier[] scanTiers {
            get {
                return this.scanTiersField;
            }
            set {
                this.scanTiersField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("tier", IsNullable=false)]
        public spanFilePointInTimeClearingOrgCcDefTier1[] intraTiers {
            get {
                return this.intraTiersField;
            }
            set {
                this.intraTiersField = value;
            }
        }
        
        /// <summary>
        /// interTiers is a wrapper object rather than an array, so it holds only one tier. A file
        /// with several tier elements inside interTiers cannot keep them all in this type.
        /// </summary>
        public spanFilePointInTimeClearingOrgCcDefInterTiers interTiers {
            get {
                return this.interTiersField;
            }
            set {
                this.interTiersField = value;
            }
        }
        
        /// <summary>
        /// somTiers entries are Tier2, which carries a rate and has no Specified flags, unlike the
        /// scanTiers and intraTiers classes.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("tier", IsNullable=false)]
        public spanFilePointInTimeClearingOrgCcDefTier2[] somTiers {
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefPfLink {
        
        /// <summary>
        /// exch, pfId, pfCode and pfType repeat the fields of undPf. pfLink is a separate class, so
        /// values are not shared between the two.
        /// </summary>
        private string exchField;
        
        private byte pfIdField;
        
        private string pfCodeField;
        
        private string pfTypeField;
        
        /// <summary>
        /// sc is a decimal. applyBasisRisk is a byte flag, so numeric text from 0 to 255 is
        /// accepted and true or false is rejected.
        /// </summary>
        private decimal scField;
        
        /// <summary>
        /// pfLink has its own cmbMeth beside the ccDef-level cmbMeth. Both are plain strings, and
        /// neither overrides the other in this code.
        /// </summary>
        private string cmbMethField;
        
        private byte applyBasisRiskField;
        
        public string exch {
            get {
                return this.exchField;
            }
            set {
                this.exchField = value;
            }
        }
        
        public byte pfId {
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefTier {
        
        /// <summary>
        /// Tier gives sPe and ePe companion Specified flags. The serializer writes sPe only when
        /// sPeSpecified is true, and sets the flag to true when it reads an sPe element. Setting
        /// sPe to 201 without also setting sPeSpecified therefore drops it from the output.
        /// </summary>
        private byte tnField;
        
        private uint sPeField;
        
        private bool sPeFieldSpecified;
        
        private uint ePeField;
        
        private bool ePeFieldSpecified;
        
        /// <summary>
        /// tn has no Specified flag, so it is always written, as 0 if never set.
        /// </summary>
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
        /// XmlIgnore keeps the flag itself out of the XML; it only controls whether sPe is written.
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
        /// ePeSpecified works the same way for ePe. A tier read without ePe keeps the flag false
        /// and ePe at 0.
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefTier1 {
        
        /// <summary>
        /// Tier1 has the same shape and Specified rules as Tier but is a separate class, used for
        /// intraTiers, so changing one does not change the other.
        /// </summary>
        private byte tnField;
        
        private uint sPeField;
        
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefInterTiers {
        
        /// <summary>
        /// Maps the interTiers element, whose child element tier is read into this property by
        /// name.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefInterTiersTier tierField;
        
        public spanFilePointInTimeClearingOrgCcDefInterTiersTier tier {
            get {
                return this.tierField;
            }
            set {
                this.tierField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefInterTiersTier {
        
        /// <summary>
        /// No Specified flags here: sPe and ePe are always written, as 0 when unset. A missing
        /// element reads as 0, so callers cannot tell an absent bound from a zero one.
        /// </summary>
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefTier2 {
        
        /// <summary>
        /// Like the interTiers tier, sPe and ePe have no Specified flags and are always written.
        /// rate is null when the tier has no rate element.
        /// </summary>
        private byte tnField;
        
        private uint sPeField;
        
        private uint ePeField;
        
        private spanFilePointInTimeClearingOrgCcDefTierRate rateField;
        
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
        
        public spanFilePointInTimeClearingOrgCcDefTierRate rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefTierRate {
        
        /// <summary>
        /// r is a byte and val a decimal; a missing val leaves 0.
        /// </summary>
        private byte rField;
        
        private decimal valField;
        
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefDSpread {
        
        /// <summary>
        /// spread is a byte, and chargeMeth is raw text with no fixed set of values.
        /// </summary>
        private byte spreadField;
        
        private string chargeMethField;
        
        /// <summary>
        /// rate is a single child, null when the dSpread entry has no rate element.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDefDSpreadRate rateField;
        
        private spanFilePointInTimeClearingOrgCcDefDSpreadTLeg[] tLegField;
        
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
        
        /// <summary>
        /// Flattened list of tLeg elements directly under the dSpread entry, kept in document
        /// order. A dSpread with two tLeg elements yields an array of length 2.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("tLeg")]
        public spanFilePointInTimeClearingOrgCcDefDSpreadTLeg[] tLeg {
            get {
                return this.tLegField;
            }
            set {
                this.tLegField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefDSpreadRate {
        
        private byte rField;
        
        private decimal valField;
        
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgCcDefDSpreadTLeg {
        
        /// <summary>
        /// cc and rs are text, tn a byte from 0 to 255, and i a decimal. Nothing in this class
        /// checks that cc or tn match any ccDef or tier.
        /// </summary>
        private string ccField;
        
        private byte tnField;
        
        private string rsField;
        
        private decimal iField;
        
        public string cc {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
            }
        }
        
        public byte tn {
            get {
                return this.tnField;
            }
            set {
                this.tnField = value;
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgDSpread {
        
        /// <summary>
        /// Same shape as the ccDef-level dSpread, with its own rate and tLeg classes. Because the
        /// types differ, an instance of one cannot be assigned to a property of the other without
        /// copying field by field.
        /// </summary>
        private byte spreadField;
        
        private string chargeMethField;
        
        private spanFilePointInTimeClearingOrgDSpreadRate rateField;
        
        private spanFilePointInTimeClearingOrgDSpreadTLeg[] tLegField;
        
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
        
        /// <summary>
        /// rate and tLeg behave as in the ccDef-level dSpread: rate is null when absent, and tLeg
        /// is a flattened list in document order.
        /// </summary>
        public spanFilePointInTimeClearingOrgDSpreadRate rate {
            get {
                return this.rateField;
            }
            set {
                this.rateField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("tLeg")]
        public spanFilePointInTimeClearingOrgDSpreadTLeg[] tLeg {
            get {
                return this.tLegField;
            }
            set {
                this.tLegField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgDSpreadRate {
        
        /// <summary>
        /// r is a byte and val a decimal, matching the ccDef-level dSpread rate.
        /// </summary>
        private byte rField;
        
        private decimal valField;
        
        public byte r {
            get {
                return this.rField;
            }
            set {
                this.rField = value;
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrgDSpreadTLeg {
        
        /// <summary>
        /// Field-for-field match of the ccDef-level tLeg: cc and rs as text, tn as a byte and i as
        /// a decimal.
        /// </summary>
        private string ccField;
        
        private byte tnField;
        
        private string rsField;
        
        private decimal iField;
        
        public string cc {
            get {
                return this.ccField;
            }
            set {
                this.ccField = value;
            }
        }
        
        public byte tn {
            get {
                return this.tnField;
            }
            set {
                this.tnField = value;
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
}
