/*
 * Maps an XML document whose root element is spanFile onto a tree of plain classes that
 * XmlSerializer fills on read and walks on write. The root holds a definitions block of lookup
 * lists and a pointInTime block. pointInTime leads to a single clearingOrg, which carries scalar
 * settings, a currency conversion, rate and point definitions, and an exchange that lists its
 * portfolios. Every class is only private fields behind get/set properties with no logic, so all
 * parsing behaviour comes from the serializer and the attributes. Element names equal property
 * names unless an XmlElement attribute renames them, and arrays marked XmlElement are read from
 * repeated sibling elements with no wrapper element.
 */
using System;
using RMS.Reports;

namespace RMS.Global.nsefo
{
    /// <summary>
    /// Root class. XmlRoot with an empty Namespace means a document deserializes into spanFile only
    /// when its root element is spanFile in no namespace, and IsNullable=false stops the serializer
    /// from writing an xsi:nil root. AnonymousType=true keeps this and every nested class here out
    /// of any named schema type. DesignerCategory("code") makes the designer open the file as code.
    /// Serializable allows runtime field serialization, which is separate from the XML path.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class spanFile {
        
        /// <summary>
        /// Read through invariant-culture decimal parsing, so the file must use a dot as the
        /// separator and no exponent. decimal keeps scale, so a value read as 4.00 is written back
        /// as 4.00 and not as 4.
        /// </summary>
        private decimal fileFormatField;
        
        /// <summary>
        /// Unsigned 64-bit. A negative or non-numeric value in the file makes Deserialize throw an
        /// InvalidOperationException that wraps the parse error, and the whole read fails rather
        /// than skipping this member.
        /// </summary>
        private ulong createdField;
        
        /// <summary>
        /// Reference-typed children such as this one stay null when the file omits their element,
        /// so code walking down the tree has to null-check each level before it reads a member.
        /// </summary>
        private spanFileDefinitions definitionsField;
        
        /// <summary>
        /// Only path to the clearing data. Reaching a portfolio goes through pointInTime, then
        /// clearingOrg, then exchange, then phyPf or futPf, and any of these steps may be null.
        /// </summary>
        private spanFilePointInTime pointInTimeField;
        
        /// <summary>
        /// XmlSerializer reads and writes through these public properties, not the private fields.
        /// Renaming a property therefore changes the element name the file must use, unless an
        /// XmlElement attribute pins the old name.
        /// </summary>
        public decimal fileFormat {
            get {
                return this.fileFormatField;
            }
            set {
                this.fileFormatField = value;
            }
        }
        
        public ulong created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        public spanFileDefinitions definitions {
            get {
                return this.definitionsField;
            }
            set {
                this.definitionsField = value;
            }
        }
        
        public spanFilePointInTime pointInTime {
            get {
                return this.pointInTimeField;
            }
            set {
                this.pointInTimeField = value;
            }
        }
    }
    
    /// <summary>
    /// Lookup lists that accompany the point-in-time data. Two of its members are repeated-element
    /// arrays, and groupTypeDef is a single child object.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFileDefinitions {
        
        private spanFileDefinitionsCurrencyDef[] currencyDefField;
        
        private spanFileDefinitionsAcctTypeDef[] acctTypeDefField;
        
        private spanFileDefinitionsGroupTypeDef groupTypeDefField;
        
        /// <summary>
        /// XmlElement on an array flattens it. Each currencyDef element directly under definitions
        /// becomes one array entry in document order, with no enclosing list element. If there are
        /// none, the property stays null and is not a zero-length array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("currencyDef")]
        public spanFileDefinitionsCurrencyDef[] currencyDef {
            get {
                return this.currencyDefField;
            }
            set {
                this.currencyDefField = value;
            }
        }
        
        /// <summary>
        /// Same flattening as currencyDef. For example, three acctTypeDef siblings give a length-3
        /// array with index 0 holding the first one in the file.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("acctTypeDef")]
        public spanFileDefinitionsAcctTypeDef[] acctTypeDef {
            get {
                return this.acctTypeDefField;
            }
            set {
                this.acctTypeDefField = value;
            }
        }
        
        /// <summary>
        /// A single object, not an array, unlike the two lists above.
        /// </summary>
        public spanFileDefinitionsGroupTypeDef groupTypeDef {
            get {
                return this.groupTypeDefField;
            }
            set {
                this.groupTypeDefField = value;
            }
        }
    }
    
    /// <summary>
    /// One currency entry. None of the members carries XmlAttribute, so each one must appear as a
    /// child element and not as an attribute of currencyDef.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFileDefinitionsCurrencyDef {
        
        /// <summary>
        /// Strings come through as written. An absent element leaves null, and an empty element
        /// such as &lt;symbol/&gt; gives an empty string, so callers can tell the two cases apart.
        /// </summary>
        private string currencyField;
        
        private string symbolField;
        
        private string nameField;
        
        /// <summary>
        /// A byte holds 0 to 255. A missing decimalPos element reads as 0, the same as an explicit
        /// 0, because no matching Specified flag exists to mark presence.
        /// </summary>
        private byte decimalPosField;
        
        public string currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public string symbol {
            get {
                return this.symbolField;
            }
            set {
                this.symbolField = value;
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
        
        public byte decimalPos {
            get {
                return this.decimalPosField;
            }
            set {
                this.decimalPosField = value;
            }
        }
    }
    
    /// <summary>
    /// One account-type entry. The is-prefixed members are bytes and not bools, so the file must
    /// hold digits such as 1 or 0. Text such as true fails byte parsing and aborts the whole
    /// deserialization.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFileDefinitionsAcctTypeDef {
        
        private byte isCustField;
        
        /// <summary>
        /// A string code. Rate entries in pbRateDef carry a same-named acctType string, but no
        /// reference links the two, so any matching is left to callers.
        /// </summary>
        private string acctTypeField;
        
        private string nameField;
        
        private byte isNetMarginField;
        
        /// <summary>
        /// Stored as a byte. Nothing here sorts acctTypeDef entries by it, so the array keeps file
        /// order.
        /// </summary>
        private byte priorityField;
        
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
        
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
        
        public byte priority {
            get {
                return this.priorityField;
            }
            set {
                this.priorityField = value;
            }
        }
    }
    
    /// <summary>
    /// An id-and-name pair. id is a byte, so an id above 255 in the file makes the read fail.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFileDefinitionsGroupTypeDef {
        
        private byte idField;
        
        private string nameField;
        
        public byte id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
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
    }
    
    /// <summary>
    /// Header values for the clearing data plus the one clearingOrg block beneath them.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTime {
        
        /// <summary>
        /// Kept as an unsigned integer and not as a DateTime, so no date parsing or validation
        /// happens during deserialization. Callers must interpret the number themselves.
        /// </summary>
        private uint dateField;
        
        /// <summary>
        /// A byte flag, read like the other is-prefixed members as a digit. It defaults to 0 when
        /// absent.
        /// </summary>
        private byte isSetlField;
        
        private string setlQualifierField;
        
        /// <summary>
        /// Declared as one object and not an array, so the shape holds exactly one clearing
        /// organisation per file.
        /// </summary>
        private spanFilePointInTimeClearingOrg clearingOrgField;
        
        public uint date {
            get {
                return this.dateField;
            }
            set {
                this.dateField = value;
            }
        }
        
        public byte isSetl {
            get {
                return this.isSetlField;
            }
            set {
                this.isSetlField = value;
            }
        }
        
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
    /// The largest block. The scalar settings come first, followed by curConv, pbRateDef, pointDef,
    /// exchange, ccDef and interSpreads. On save, XmlSerializer writes child elements in this
    /// property declaration order.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrg {
        
        /// <summary>
        /// ec and name are kept as plain strings with no validation.
        /// </summary>
        private string ecField;
        
        private string nameField;
        
        /// <summary>
        /// Flag bytes, so they read as 0 when missing and must be digits when present.
        /// </summary>
        private byte isContractScaleField;
        
        private byte isNetMarginField;
        
        /// <summary>
        /// Method names are stored as raw strings. Nothing here checks them against a fixed set of
        /// allowed values, so an unknown value passes through unchanged.
        /// </summary>
        private string finalizeMethField;
        
        private string oopDeltaMethField;
        
        /// <summary>
        /// Another byte flag. Its meaning is not interpreted anywhere in these classes.
        /// </summary>
        private byte capAnovField;
        
        /// <summary>
        /// A decimal, so fractional values such as 0.5 are held exactly with no binary rounding.
        /// </summary>
        private decimal lookAheadYearsField;
        
        /// <summary>
        /// A single conversion entry and not a list.
        /// </summary>
        private spanFilePointInTimeClearingOrgCurConv curConvField;
        
        /// <summary>
        /// Flattened from repeated pbRateDef elements under clearingOrg. The array is null when
        /// none appear.
        /// </summary>
        private spanFilePointInTimeClearingOrgPbRateDef[] pbRateDefField;
        
        /// <summary>
        /// One pointDef object that holds both the scan-point list and the delta-point list.
        /// </summary>
        private spanFilePointInTimeClearingOrgPointDef pointDefField;
        
        private spanFilePointInTimeClearingOrgExchange exchangeField;
        
        /// <summary>
        /// Flattened from repeated ccDef siblings in document order.
        /// </summary>
        private spanFilePointInTimeClearingOrgCcDef[] ccDefField;
        
        private spanFilePointInTimeClearingOrgInterSpreads interSpreadsField;
        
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
        
        public decimal lookAheadYears {
            get {
                return this.lookAheadYearsField;
            }
            set {
                this.lookAheadYearsField = value;
            }
        }
        
        public spanFilePointInTimeClearingOrgCurConv curConv {
            get {
                return this.curConvField;
            }
            set {
                this.curConvField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("pbRateDef")]
        public spanFilePointInTimeClearingOrgPbRateDef[] pbRateDef {
            get {
                return this.pbRateDefField;
            }
            set {
                this.pbRateDefField = value;
            }
        }
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("ccDef")]
        public spanFilePointInTimeClearingOrgCcDef[] ccDef {
            get {
                return this.ccDefField;
            }
            set {
                this.ccDefField = value;
            }
        }
        
        public spanFilePointInTimeClearingOrgInterSpreads interSpreads {
            get {
                return this.interSpreadsField;
            }
            set {
                this.interSpreadsField = value;
            }
        }
    }
    
    /// <summary>
    /// A conversion between two currency codes with one factor. This class does not apply the
    /// factor and does not check fromCur or toCur against the currencyDef list.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgCurConv {
        
        private string fromCurField;
        
        private string toCurField;
        
        /// <summary>
        /// A missing factor element reads as 0. Code that multiplies by it gets 0 silently, with no
        /// error raised.
        /// </summary>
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
    /// One rate-definition entry. r, isCust and isM are bytes, so each accepts only 0 to 255 and
    /// reads as 0 when absent.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgPbRateDef {
        
        private byte rField;
        
        private byte isCustField;
        
        private string acctTypeField;
        
        private byte isMField;
        
        /// <summary>
        /// A string, carried through unchanged.
        /// </summary>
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
    /// Groups the two point lists. Their element classes share the priceScanDef and volScanDef
    /// shape but are distinct types.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgPointDef {
        
        /// <summary>
        /// The same member name r also appears as a byte on pbRateDef, scanRate and ra. Each is its
        /// own field, with nothing tying the values together.
        /// </summary>
        private byte rField;
        
        /// <summary>
        /// Flattened from repeated scanPointDef elements. Entries keep file order, and the point
        /// byte inside each entry is not used to reorder or index them.
        /// </summary>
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
        
        /// <summary>
        /// The array index is the position in the file and not the point value. If points are
        /// listed 2, 1, then scanPointDef[0].point is 2.
        /// </summary>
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
    
    /// <summary>
    /// One scan point, with its price and volume definitions, a weight and a paired point number.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgPointDefScanPointDef {
        
        private byte pointField;
        
        private spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef priceScanDefField;
        
        private spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef volScanDefField;
        
        /// <summary>
        /// Read as a decimal. A missing weight element yields 0 and not 1.
        /// </summary>
        private decimal weightField;
        
        /// <summary>
        /// A byte like point. Nothing here checks that it names an existing scanPointDef, and it
        /// reads as 0 when absent.
        /// </summary>
        private byte pairedPointField;
        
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
        
        public decimal weight {
            get {
                return this.weightField;
            }
            set {
                this.weightField = value;
            }
        }
        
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
    /// mult, numerator and denominator are read as three independent decimals. Nothing in this
    /// class combines them, and a missing or zero denominator arrives as 0 unchecked, so any code
    /// that divides by it must guard first.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
    /// Same three members as the price class, but a separate type. Each nested class here is tied
    /// to its own path, so a value cannot be assigned between the scan and delta variants without
    /// copying it member by member.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
    /// Like a scan point but without pairedPoint. It has its own priceScanDef and volScanDef
    /// classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgPointDefDeltaPointDef {
        
        private byte pointField;
        
        private spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef priceScanDefField;
        
        private spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef volScanDefField;
        
        /// <summary>
        /// Read as a decimal. A missing weight element gives 0.
        /// </summary>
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
    /// The delta-point copy of the price definition, with the same member names and the same
    /// zero-denominator caveat.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
    /// The delta-point copy of the volume definition, with the same shape as the other three
    /// mult/numerator/denominator classes.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
    /// One exchange with its three portfolio lists. Each list is flattened independently, so the
    /// file may hold any mix of them, and every absent kind leaves its array null.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchange {
        
        private string exchField;
        
        private string nameField;
        
        /// <summary>
        /// Each phyPf element directly under exchange adds one entry in file order.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangePhyPf[] phyPfField;
        
        /// <summary>
        /// Each futPf element adds one entry. These are kept apart from phyPf, and ids are not
        /// shared or checked across the lists.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPf[] futPfField;
        
        private spanFilePointInTimeClearingOrgExchangeOopPf[] oopPfField;
        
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
        
        [System.Xml.Serialization.XmlElementAttribute("oopPf")]
        public spanFilePointInTimeClearingOrgExchangeOopPf[] oopPf {
            get {
                return this.oopPfField;
            }
            set {
                this.oopPfField = value;
            }
        }
    }
    
    /// <summary>
    /// One physical portfolio entry. Its header members (pfId through setlMeth) repeat on futPf as
    /// separate fields of a separate type.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPf {
        
        /// <summary>
        /// A ushort holds 0 to 65535. A larger id in the file makes deserialization throw.
        /// </summary>
        private ushort pfIdField;
        
        private string pfCodeField;
        
        private string nameField;
        
        private string currencyField;
        
        private decimal cvfField;
        
        /// <summary>
        /// A byte, with no check against any price value.
        /// </summary>
        private byte priceDlField;

        /// <summary>
        /// Typed as object, so XmlSerializer does not parse it into a number or string. The
        /// element's content comes back as XmlNode objects and has to be inspected by callers.
        /// </summary>
        private object priceFmtField;

        private string valueMethField;
        
        private string priceMethField;
        
        private string setlMethField;
        
        /// <summary>
        /// A single phy child per portfolio, not a list.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangePhyPfPhy phyField;
        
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
        
        public spanFilePointInTimeClearingOrgExchangePhyPfPhy phy {
            get {
                return this.phyField;
            }
            set {
                this.phyField = value;
            }
        }
    }
    
    /// <summary>
    /// The phy child of a phyPf. Its decimal members are read with invariant-culture parsing. cvf
    /// here is stored separately from the portfolio-level cvf, and nothing keeps the two equal.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPfPhy {
        
        /// <summary>
        /// cId and pe are bytes. They read as 0 when absent, like every other byte member in this
        /// file.
        /// </summary>
        private byte cIdField;
        
        private byte peField;
        
        private decimal pField;
        
        private decimal dField;
        
        private decimal vField;
        
        private decimal cvfField;
        
        /// <summary>
        /// A decimal that defaults to 0 when the element is missing.
        /// </summary>
        private decimal scField;
        
        /// <summary>
        /// scanRate and ra are single child objects and stay null when absent.
        /// </summary>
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
        
        public decimal sc {
            get {
                return this.scField;
            }
            set {
                this.scField = value;
            }
        }
        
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
    /// Holds a byte r and two decimals. Like every class here, it reads only child elements, so
    /// values written as attributes on scanRate are ignored.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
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
    
    /// <summary>
    /// Holds the byte r, the repeated a values and the decimal d.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPfPhyRA {
        
        private byte rField;
        
        /// <summary>
        /// A flattened list of plain decimals. Each a element under ra becomes one entry, so the
        /// array length equals the number of a elements, and position is the only key. Three a
        /// elements give a length-3 array, with a[0] taken from the first one.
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
    /// One futures portfolio. It has the same header members as phyPf, plus an underlying reference
    /// and a list of fut entries.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPf {
        
        private ushort pfIdField;
        
        private string pfCodeField;
        
        private string nameField;
        
        private string currencyField;
        
        private decimal cvfField;
        
        private byte priceDlField;

        /// <summary>
        /// Typed as object like phyPf's priceFmt, so its content arrives as raw XML nodes and not
        /// as a parsed value.
        /// </summary>
        private object priceFmtField;

        private string valueMethField;
        
        private string priceMethField;
        
        private string setlMethField;
        
        /// <summary>
        /// One undPf child that names another portfolio by value.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPfField;
        
        /// <summary>
        /// Flattened from repeated fut elements inside futPf. It is null when there are none.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfFut[] futField;
        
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
        
        public spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPf {
            get {
                return this.undPfField;
            }
            set {
                this.undPfField = value;
            }
        }
        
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
    /// Identifies a portfolio by exch, pfId, pfCode and pfType. The values are only stored and are
    /// not resolved to a phyPf or futPf object, so any lookup has to match them against the
    /// exchange lists.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfUndPf {
        
        private string exchField;
        
        private ushort pfIdField;
        
        private string pfCodeField;
        
        private string pfTypeField;
        
        /// <summary>
        /// s is a string and i a decimal, each kept exactly as read.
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
}
