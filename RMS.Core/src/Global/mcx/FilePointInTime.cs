/*
 * Maps the point-in-time section of an XML document onto nested plain objects for XmlSerializer.
 * The top level holds a date and settlement header and one clearing organisation. Under that
 * organisation sit currency conversion, rate definitions, scan and delta point definitions, one
 * exchange with its phyPf, futPf and oofPf portfolios, and inter spreads. Each class only stores
 * values: the serializer walks the XML tree and builds the matching object tree, creating a child
 * object only when its element is present. Numeric members are byte, ushort, uint or decimal, so
 * each element's text must parse within that type's range or the whole deserialization fails. On
 * output, elements follow property declaration order.
 */
using System.Xml.Serialization;

namespace RMS.Global.mcx {

/// <summary>
/// date, isSetl and setlQualifier are scalars, while clearingOrg is a single nested object, so this
/// level models one clearing organisation.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTime {
    
    private uint dateField;
    
    private byte isSetlField;
    
    private string setlQualifierField;
    
    private spanFilePointInTimeClearingOrg clearingOrgField;
    
    /// <summary>
    /// date is a uint, so the element must hold digits only; separators or a minus sign fail
    /// parsing. An absent element reads as 0, not null.
    /// </summary>
    public uint date {
        get {
            return this.dateField;
        }
        set {
            this.dateField = value;
        }
    }
    
    /// <summary>
    /// isSetl is a byte, so 0 and 1 parse while text such as true does not.
    /// </summary>
    public byte isSetl {
        get {
            return this.isSetlField;
        }
        set {
            this.isSetlField = value;
        }
    }
    
    /// <summary>
    /// setlQualifier is a plain string with no format check, so any text is kept exactly as read.
    /// </summary>
    public string setlQualifier {
        get {
            return this.setlQualifierField;
        }
        set {
            this.setlQualifierField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrg clearingOrg {
        get {
            return this.clearingOrgField;
        }
        set {
            this.clearingOrgField = value;
        }
    }
}

/// <summary>
/// Reference members stay null when their element is missing, while value-type members fall back to
/// zero. Code walking down from here should check each nested object before use.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrg {
    
    private string ecField;
    
    private string nameField;
    
    private byte isContractScaleField;
    
    private byte isNetMarginField;
    
    private string finalizeMethField;
    
    private string oopDeltaMethField;
    
    private byte capAnovField;
    
    private decimal lookAheadYearsField;
    
    private byte lookAheadDaysField;
    
    private ushort daysPerYearField;
    
    private byte limitSubAccountOffsetField;
    
    private spanFilePointInTimeClearingOrgCurConv curConvField;
    
    private spanFilePointInTimeClearingOrgPbRateDef[] pbRateDefField;
    
    private spanFilePointInTimeClearingOrgPointDef pointDefField;
    
    private spanFilePointInTimeClearingOrgExchange exchangeField;
    
    private spanFilePointInTimeClearingOrgCcDef[] ccDefField;
    
    private spanFilePointInTimeClearingOrgDSpread[] interSpreadsField;
    
    public string ec {
        get {
            return this.ecField;
        }
        set {
            this.ecField = value;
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
    /// isContractScale, isNetMargin, capAnov and limitSubAccountOffset are bytes, not bools, so the
    /// XML must carry integers from 0 to 255.
    /// </summary>
    public byte isContractScale {
        get {
            return this.isContractScaleField;
        }
        set {
            this.isContractScaleField = value;
        }
    }
    
    public byte isNetMargin {
        get {
            return this.isNetMarginField;
        }
        set {
            this.isNetMarginField = value;
        }
    }
    
    /// <summary>
    /// finalizeMeth and oopDeltaMeth are free strings; nothing in this type restricts them to known
    /// values.
    /// </summary>
    public string finalizeMeth {
        get {
            return this.finalizeMethField;
        }
        set {
            this.finalizeMethField = value;
        }
    }
    
    public string oopDeltaMeth {
        get {
            return this.oopDeltaMethField;
        }
        set {
            this.oopDeltaMethField = value;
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
    
    /// <summary>
    /// lookAheadYears is decimal, so fractional values keep their written digits exactly.
    /// lookAheadDays is a byte and rejects anything over 255. daysPerYear is a ushort and accepts
    /// up to 65535.
    /// </summary>
    public decimal lookAheadYears {
        get {
            return this.lookAheadYearsField;
        }
        set {
            this.lookAheadYearsField = value;
        }
    }
    
    public byte lookAheadDays {
        get {
            return this.lookAheadDaysField;
        }
        set {
            this.lookAheadDaysField = value;
        }
    }
    
    public ushort daysPerYear {
        get {
            return this.daysPerYearField;
        }
        set {
            this.daysPerYearField = value;
        }
    }
    
    public byte limitSubAccountOffset {
        get {
            return this.limitSubAccountOffsetField;
        }
        set {
            this.limitSubAccountOffsetField = value;
        }
    }
    
    /// <summary>
    /// curConv is a single object, not an array, so this model holds at most one conversion per
    /// organisation.
    /// </summary>
    public spanFilePointInTimeClearingOrgCurConv curConv {
        get {
            return this.curConvField;
        }
        set {
            this.curConvField = value;
        }
    }
    
    /// <summary>
    /// pbRateDef entries come from repeated &lt;pbRateDef&gt; siblings directly inside the
    /// organisation element, in document order, with no wrapping element.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("pbRateDef")]
    public spanFilePointInTimeClearingOrgPbRateDef[] pbRateDef {
        get {
            return this.pbRateDefField;
        }
        set {
            this.pbRateDefField = value;
        }
    }
    
    /// <summary>
    /// pointDef and exchange are single nested objects. Reaching a scan point means going through
    /// clearingOrg.pointDef.scanPointDef, with a null check at each step.
    /// </summary>
    public spanFilePointInTimeClearingOrgPointDef pointDef {
        get {
            return this.pointDefField;
        }
        set {
            this.pointDefField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgExchange exchange {
        get {
            return this.exchangeField;
        }
        set {
            this.exchangeField = value;
        }
    }
    
    /// <summary>
    /// Like pbRateDef, each &lt;ccDef&gt; sibling becomes one array entry in document order.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("ccDef")]
    public spanFilePointInTimeClearingOrgCcDef[] ccDef {
        get {
            return this.ccDefField;
        }
        set {
            this.ccDefField = value;
        }
    }
    
    /// <summary>
    /// Unlike the other arrays, interSpreads is wrapped: the XML holds one &lt;interSpreads&gt;
    /// element whose &lt;dSpread&gt; children become the entries. IsNullable=false stops the
    /// serializer from writing null entries as xsi:nil elements.
    /// </summary>
    [System.Xml.Serialization.XmlArrayItemAttribute("dSpread", IsNullable=false)]
    public spanFilePointInTimeClearingOrgDSpread[] interSpreads {
        get {
            return this.interSpreadsField;
        }
        set {
            this.interSpreadsField = value;
        }
    }
}

/// <summary>
/// The factor is only stored here. No code in this type applies it to amounts in either direction.
/// Being decimal, a value such as 0.7512 stays exact, with no binary rounding.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgCurConv {
    
    private string fromCurField;
    
    private string toCurField;
    
    private decimal factorField;
    
    public string fromCur {
        get {
            return this.fromCurField;
        }
        set {
            this.fromCurField = value;
        }
    }
    
    public string toCur {
        get {
            return this.toCurField;
        }
        set {
            this.toCurField = value;
        }
    }
    
    public decimal factor {
        get {
            return this.factorField;
        }
        set {
            this.factorField = value;
        }
    }
}

/// <summary>
/// Shares isCust and acctType with the account type definitions of the definitions section, but no
/// code here links the two, so a pair with no matching definition still loads.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPbRateDef {
    
    private byte rField;
    
    private byte isCustField;
    
    private string acctTypeField;
    
    private byte isMField;
    
    private string pbcField;
    
    public byte r {
        get {
            return this.rField;
        }
        set {
            this.rField = value;
        }
    }
    
    public byte isCust {
        get {
            return this.isCustField;
        }
        set {
            this.isCustField = value;
        }
    }
    
    public string acctType {
        get {
            return this.acctTypeField;
        }
        set {
            this.acctTypeField = value;
        }
    }
    
    public byte isM {
        get {
            return this.isMField;
        }
        set {
            this.isMField = value;
        }
    }
    
    public string pbc {
        get {
            return this.pbcField;
        }
        set {
            this.pbcField = value;
        }
    }
}

/// <summary>
/// scanPointDef and deltaPointDef each come from their own repeated sibling elements. The two
/// arrays can therefore differ in length, and neither is checked against the other.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDef {
    
    private byte rField;
    
    private spanFilePointInTimeClearingOrgPointDefScanPointDef[] scanPointDefField;
    
    private spanFilePointInTimeClearingOrgPointDefDeltaPointDef[] deltaPointDefField;
    
    public byte r {
        get {
            return this.rField;
        }
        set {
            this.rField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("scanPointDef")]
    public spanFilePointInTimeClearingOrgPointDefScanPointDef[] scanPointDef {
        get {
            return this.scanPointDefField;
        }
        set {
            this.scanPointDefField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("deltaPointDef")]
    public spanFilePointInTimeClearingOrgPointDefDeltaPointDef[] deltaPointDef {
        get {
            return this.deltaPointDefField;
        }
        set {
            this.deltaPointDefField = value;
        }
    }
}

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefScanPointDef {
    
    private byte pointField;
    
    private spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef priceScanDefField;
    
    private spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef volScanDefField;
    
    private decimal weightField;
    
    private byte pairedPointField;
    
    /// <summary>
    /// point is a byte with no uniqueness check, so duplicate values in the XML load as separate
    /// entries.
    /// </summary>
    public byte point {
        get {
            return this.pointField;
        }
        set {
            this.pointField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef priceScanDef {
        get {
            return this.priceScanDefField;
        }
        set {
            this.priceScanDefField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef volScanDef {
        get {
            return this.volScanDefField;
        }
        set {
            this.volScanDefField = value;
        }
    }
    
    /// <summary>
    /// weight is decimal, so fractional weights keep their exact written digits.
    /// </summary>
    public decimal weight {
        get {
            return this.weightField;
        }
        set {
            this.weightField = value;
        }
    }
    
    /// <summary>
    /// pairedPoint holds a number only; nothing here checks that a scan point with that point value
    /// exists in the same array.
    /// </summary>
    public byte pairedPoint {
        get {
            return this.pairedPointField;
        }
        set {
            this.pairedPointField = value;
        }
    }
}

/// <summary>
/// mult, numerator and denominator are stored separately and never combined here, so a zero
/// denominator loads without error. Any division is left to whatever reads these values.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef {
    
    private decimal multField;
    
    private decimal numeratorField;
    
    private decimal denominatorField;
    
    public decimal mult {
        get {
            return this.multField;
        }
        set {
            this.multField = value;
        }
    }
    
    public decimal numerator {
        get {
            return this.numeratorField;
        }
        set {
            this.numeratorField = value;
        }
    }
    
    public decimal denominator {
        get {
            return this.denominatorField;
        }
        set {
            this.denominatorField = value;
        }
    }
}

/// <summary>
/// Same three members as the price scan type, but a distinct class, so an instance of one cannot be
/// assigned to the other's property even though the XML looks alike.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef {
    
    private decimal multField;
    
    private decimal numeratorField;
    
    private decimal denominatorField;
    
    public decimal mult {
        get {
            return this.multField;
        }
        set {
            this.multField = value;
        }
    }
    
    public decimal numerator {
        get {
            return this.numeratorField;
        }
        set {
            this.numeratorField = value;
        }
    }
    
    public decimal denominator {
        get {
            return this.denominatorField;
        }
        set {
            this.denominatorField = value;
        }
    }
}

/// <summary>
/// Mirrors the scan point shape without pairedPoint. A pairedPoint element under deltaPointDef has
/// no matching member, so XmlSerializer skips it as an unknown element rather than failing.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefDeltaPointDef {
    
    private byte pointField;
    
    private spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef priceScanDefField;
    
    private spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef volScanDefField;
    
    private decimal weightField;
    
    public byte point {
        get {
            return this.pointField;
        }
        set {
            this.pointField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef priceScanDef {
        get {
            return this.priceScanDefField;
        }
        set {
            this.priceScanDefField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef volScanDef {
        get {
            return this.volScanDefField;
        }
        set {
            this.volScanDefField = value;
        }
    }
    
    public decimal weight {
        get {
            return this.weightField;
        }
        set {
            this.weightField = value;
        }
    }
}

/// <summary>
/// A separate class from the scan point's price type, with identical members, so a change to one
/// shape does not carry over to the other.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef {
    
    private decimal multField;
    
    private decimal numeratorField;
    
    private decimal denominatorField;
    
    public decimal mult {
        get {
            return this.multField;
        }
        set {
            this.multField = value;
        }
    }
    
    public decimal numerator {
        get {
            return this.numeratorField;
        }
        set {
            this.numeratorField = value;
        }
    }
    
    public decimal denominator {
        get {
            return this.denominatorField;
        }
        set {
            this.denominatorField = value;
        }
    }
}

/// <summary>
/// Likewise separate from the scan point's vol type; both must be edited together to keep the two
/// point kinds alike.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef {
    
    private decimal multField;
    
    private decimal numeratorField;
    
    private decimal denominatorField;
    
    public decimal mult {
        get {
            return this.multField;
        }
        set {
            this.multField = value;
        }
    }
    
    public decimal numerator {
        get {
            return this.numeratorField;
        }
        set {
            this.numeratorField = value;
        }
    }
    
    public decimal denominator {
        get {
            return this.denominatorField;
        }
        set {
            this.denominatorField = value;
        }
    }
}

/// <summary>
/// Three portfolio lists, each filled from repeated siblings named phyPf, futPf and oofPf. A list
/// may be null when its element name never appears, so check before iterating.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchange {
    
    private string exchField;
    
    private string nameField;
    
    private spanFilePointInTimeClearingOrgExchangePhyPf[] phyPfField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPf[] futPfField;
    
    private spanFilePointInTimeClearingOrgExchangeOofPf[] oofPfField;
    
    public string exch {
        get {
            return this.exchField;
        }
        set {
            this.exchField = value;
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
    
    [System.Xml.Serialization.XmlElementAttribute("phyPf")]
    public spanFilePointInTimeClearingOrgExchangePhyPf[] phyPf {
        get {
            return this.phyPfField;
        }
        set {
            this.phyPfField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("futPf")]
    public spanFilePointInTimeClearingOrgExchangeFutPf[] futPf {
        get {
            return this.futPfField;
        }
        set {
            this.futPfField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("oofPf")]
    public spanFilePointInTimeClearingOrgExchangeOofPf[] oofPf {
        get {
            return this.oofPfField;
        }
        set {
            this.oofPfField = value;
        }
    }
}

/// <summary>
/// Portfolio-level values sit here, while the single phy member holds the contract-level values.
/// Both levels carry their own cvf, read separately.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangePhyPf {
    
    private byte pfIdField;
    
    private string pfCodeField;
    
    private string nameField;
    
    private string currencyField;
    
    private decimal cvfField;
    
    private byte priceDlField;
    
    private object priceFmtField;
    
    private string valueMethField;
    
    private string priceMethField;
    
    private string setlMethField;
    
    private spanFilePointInTimeClearingOrgExchangePhyPfPhy phyField;
    
    /// <summary>
    /// pfId is a byte, so ids above 255 fail to load. undPf and undC also type pfId as byte, so
    /// references to a portfolio use the same range.
    /// </summary>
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
    
    public string currency {
        get {
            return this.currencyField;
        }
        set {
            this.currencyField = value;
        }
    }
    
    /// <summary>
    /// This portfolio cvf is independent of phy.cvf; this type never copies or combines one into
    /// the other.
    /// </summary>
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
    
    /// <summary>
    /// priceFmt is typed as object. Unless the element carries an xsi:type, XmlSerializer hands
    /// back its content as XML nodes rather than a typed value, so reading it needs a type check,
    /// not a plain cast.
    /// </summary>
    public object priceFmt {
        get {
            return this.priceFmtField;
        }
        set {
            this.priceFmtField = value;
        }
    }
    
    /// <summary>
    /// valueMeth, priceMeth and setlMeth are free text; no member here maps them to behaviour.
    /// </summary>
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
    
    /// <summary>
    /// phy is one object, not an array, unlike fut in the futures portfolio, so this model keeps
    /// one contract entry per physical portfolio.
    /// </summary>
    public spanFilePointInTimeClearingOrgExchangePhyPfPhy phy {
        get {
            return this.phyField;
        }
        set {
            this.phyField = value;
        }
    }
}

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangePhyPfPhy {
    
    private byte cIdField;
    
    private byte peField;
    
    private decimal pField;
    
    private decimal dField;
    
    private decimal vField;
    
    private decimal cvfField;
    
    private decimal valField;
    
    private decimal scField;
    
    private spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate scanRateField;
    
    private spanFilePointInTimeClearingOrgExchangePhyPfPhyRA raField;
    
    public byte cId {
        get {
            return this.cIdField;
        }
        set {
            this.cIdField = value;
        }
    }
    
    /// <summary>
    /// pe is a byte here but a uint in the futures contract type, so a value above 255 loads there
    /// yet fails under phy.
    /// </summary>
    public byte pe {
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
    
    public decimal val {
        get {
            return this.valField;
        }
        set {
            this.valField = value;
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
    
    /// <summary>
    /// scanRate and ra are optional nested objects; either is null when its element is missing.
    /// </summary>
    public spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate scanRate {
        get {
            return this.scanRateField;
        }
        set {
            this.scanRateField = value;
        }
    }
    
    public spanFilePointInTimeClearingOrgExchangePhyPfPhyRA ra {
        get {
            return this.raField;
        }
        set {
            this.raField = value;
        }
    }
}

/// <summary>
/// Holds a byte r and two decimals. The futures contract has its own class with this same shape, so
/// the two are not interchangeable in code.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate {
    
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
public class spanFilePointInTimeClearingOrgExchangePhyPfPhyRA {
    
    private byte rField;
    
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
    /// a is filled from repeated &lt;a&gt; children directly under this element, in order. For
    /// example, three &lt;a&gt; elements give an array of length 3 with a[0] from the first. No
    /// fixed length is enforced, so code indexing it must check Length.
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
/// Carries the same portfolio-level members as the physical portfolio, plus undPf and a fut array,
/// so one futures portfolio can list many contracts.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangeFutPf {
    
    private byte pfIdField;
    
    private string pfCodeField;
    
    private string nameField;
    
    private string currencyField;
    
    private decimal cvfField;
    
    private byte priceDlField;
    
    private object priceFmtField;
    
    private string valueMethField;
    
    private string priceMethField;
    
    private string setlMethField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPfField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPfFut[] futField;
    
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
    
    /// <summary>
    /// Same object typing as priceFmt in the physical portfolio, with the same need for a type
    /// check when read.
    /// </summary>
    public object priceFmt {
        get {
            return this.priceFmtField;
        }
        set {
            this.priceFmtField = value;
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
    
    /// <summary>
    /// undPf is one object per portfolio, while each contract carries its own undC. Both sit side
    /// by side, and nothing here checks that they agree.
    /// </summary>
    public spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPf {
        get {
            return this.undPfField;
        }
        set {
            this.undPfField = value;
        }
    }
    
    /// <summary>
    /// Each repeated &lt;fut&gt; sibling becomes one contract, in document order; the array may be
    /// null when the portfolio lists none.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("fut")]
    public spanFilePointInTimeClearingOrgExchangeFutPfFut[] fut {
        get {
            return this.futField;
        }
        set {
            this.futField = value;
        }
    }
}

/// <summary>
/// References another portfolio by exch, pfId and pfCode as plain values. No lookup happens here,
/// so a reference to a portfolio absent from the document still loads.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangeFutPfUndPf {
    
    private string exchField;
    
    private byte pfIdField;
    
    private string pfCodeField;
    
    private string pfTypeField;
    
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
/// Adds setlDate, t and three nested objects to the contract members it shares with the physical
/// contract. pe and setlDate are uints, so wider numbers fit than in the physical contract's byte
/// pe.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangeFutPfFut {
    
    private byte cIdField;
    
    private uint peField;
    
    private decimal pField;
    
    private decimal dField;
    
    private decimal vField;
    
    private decimal cvfField;
    
    private decimal valField;
    
    private decimal scField;
    
    private uint setlDateField;
    
    private decimal tField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undCField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate intrRateField;
    
    private spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate scanRateField;
    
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
    
    public decimal val {
        get {
            return this.valField;
        }
        set {
            this.valField = value;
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
    
    /// <summary>
    /// setlDate must be digits only. An absent element and an explicit 0 both read as 0, so the two
    /// cannot be told apart after loading.
    /// </summary>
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
    /// When present, undC's exch, pfId and cId are stored as read, with no check against the
    /// portfolios in this document.
    /// </summary>
    public spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undC {
        get {
            return this.undCField;
        }
        set {
            this.undCField = value;
        }
    }
    
    /// <summary>
    /// An absent intrRate element leaves the whole member null, not a zero-filled object, so check
    /// it before reading val.
    /// </summary>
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
    
    /// <summary>
    /// scanRate and ra repeat the physical contract's shapes in their own classes, so a helper
    /// written for one type cannot take the other.
    /// </summary>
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
/// Holds cId where the portfolio-level undPf holds pfCode and pfType; exch, pfId, s and i appear in
/// both.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangeFutPfFutUndC {
    
    private string exchField;
    
    private byte pfIdField;
    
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
public class spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate {
    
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
    
    /// <summary>
    /// rl, cpm and exm accept only integers from 0 to 255; a value such as 1.5 fails to parse.
    /// </summary>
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
/// Same members as the physical contract's scan rate type: a byte r plus decimal priceScan and
/// volScan.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate {
    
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
public class spanFilePointInTimeClearingOrgExchangeFutPfFutRA {
    
    private byte rField;
    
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
    /// As in the physical contract's ra, the length of a is set only by how many &lt;a&gt; elements
    /// appear, so code indexing it must check Length first.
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

}
