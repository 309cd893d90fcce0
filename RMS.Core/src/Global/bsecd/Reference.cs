/*
 * Maps the top of an XML document whose root element is spanFile, so that
 * System.Xml.Serialization.XmlSerializer can turn that XML into an object tree and write it back.
 * spanFile holds a file format number, a creation value and two children. The first, definitions,
 * has repeated currencyDef and acctTypeDef entries plus one groupTypeDef. The second, pointInTime,
 * carries a date, settlement fields and one clearingOrg. Each property only reads or writes its
 * backing field, so any checking of values happens while the serializer parses text into the
 * declared CLR types.
 */
namespace RMS.Global.bsecd {
    
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class spanFile {
        
        /// <summary>
        /// The attributes on spanFile bind it to a root element named spanFile in no XML namespace.
        /// A document whose root carries a default xmlns therefore makes Deserialize throw instead
        /// of matching. IsNullable=false keeps the serializer from writing an xsi:nil root for a
        /// null object.
        /// </summary>
        private decimal fileFormatField;
        
        private ulong createdField;
        
        private spanFileDefinitions definitionsField;
        
        private spanFilePointInTime pointInTimeField;
        
        /// <summary>
        /// XmlSerializer parses decimal text with XmlConvert, which ignores the machine culture:
        /// text 4.00 becomes 4.00m everywhere, while 4,00 fails. An absent fileFormat element
        /// leaves the field at 0.
        /// </summary>
        public decimal fileFormat {
            get {
                return this.fileFormatField;
            }
            set {
                this.fileFormatField = value;
            }
        }
        
        /// <summary>
        /// This is read as an unsigned 64-bit value. Text with a minus sign, or a value above
        /// 18446744073709551615, makes Deserialize throw rather than wrap around. A missing element
        /// leaves 0, which cannot be told apart from an explicit 0.
        /// </summary>
        public ulong created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
        
        /// <summary>
        /// Null when the document has no definitions element, since nothing here creates a default.
        /// Code walking the tree should check it before reading currencyDef or acctTypeDef.
        /// </summary>
        public spanFileDefinitions definitions {
            get {
                return this.definitionsField;
            }
            set {
                this.definitionsField = value;
            }
        }
        
        /// <summary>
        /// pointInTime is likewise null when absent, and clearingOrg sits one level below it, so
        /// reaching clearingOrg needs two null checks.
        /// </summary>
        public spanFilePointInTime pointInTime {
            get {
                return this.pointInTimeField;
            }
            set {
                this.pointInTimeField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFileDefinitions {
        
        /// <summary>
        /// Every class in this file is marked AnonymousType=true, so it is reached only through the
        /// element name of its parent property, not through a named schema type. The implicit
        /// public parameterless constructor is what the serializer calls to create each instance.
        /// </summary>
        private spanFileDefinitionsCurrencyDef[] currencyDefField;
        
        private spanFileDefinitionsAcctTypeDef[] acctTypeDefField;
        
        private spanFileDefinitionsGroupTypeDef groupTypeDefField;
        
        /// <summary>
        /// XmlElement on an array flattens it: each currencyDef element directly inside definitions
        /// becomes one entry, in document order, with no wrapping list element. Three currencyDef
        /// siblings give an array of length 3.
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
        /// Same flattened mapping as currencyDef. The two lists are filled independently, so their
        /// lengths and orders need not match.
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
        /// A single object rather than an array, so the type can hold only one groupTypeDef. With
        /// no XmlElement attribute, it uses the property name as the element name.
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFileDefinitionsCurrencyDef {
        
        /// <summary>
        /// These string fields stay null when their element is missing. An empty symbol element
        /// gives an empty string instead, so null and empty mean different things to callers.
        /// </summary>
        private string currencyField;
        
        private string symbolField;
        
        private string nameField;
        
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
        
        /// <summary>
        /// Stored as a byte, so the element text must be an integer from 0 to 255; 256 or -1 makes
        /// Deserialize throw.
        /// </summary>
        public byte decimalPos {
            get {
                return this.decimalPosField;
            }
            set {
                this.decimalPosField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFileDefinitionsAcctTypeDef {
        
        private byte isCustField;
        
        private string acctTypeField;
        
        private string nameField;
        
        private byte isNetMarginField;
        
        private byte priorityField;
        
        /// <summary>
        /// The byte flags isCust and isNetMargin are plain integers to the serializer. Text true or
        /// false is rejected, and any number from 0 to 255 is accepted, not only 0 and 1.
        /// </summary>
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFileDefinitionsGroupTypeDef {
        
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
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTime {
        
        private uint dateField;
        
        private byte isSetlField;
        
        private string setlQualifierField;
        
        private spanFilePointInTimeClearingOrg clearingOrgField;
        
        /// <summary>
        /// date is an unsigned 32-bit number, not a DateTime, so the serializer applies no calendar
        /// check. Any integer text from 0 to 4294967295 is kept as is, and any date meaning is left
        /// to callers.
        /// </summary>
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
        
        /// <summary>
        /// One clearingOrg per pointInTime; the property is null when the element is absent.
        /// </summary>
        public spanFilePointInTimeClearingOrg clearingOrg {
            get {
                return this.clearingOrgField;
            }
            set {
                this.clearingOrgField = value;
            }
        }
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class spanFilePointInTimeClearingOrg {
        
        /// <summary>
        /// clearingOrg mixes text, byte flags and decimals with several nested lists and children.
        /// Each of those starts out null until the serializer finds its element.
        /// </summary>
        private string ecField;
        
        private string nameField;
        
        private byte isContractScaleField;
        
        private byte isNetMarginField;
        
        private string finalizeMethField;
        
        private string oopDeltaMethField;
        
        private byte capAnovField;
        
        private decimal lookAheadYearsField;
        
        private spanFilePointInTimeClearingOrgCurConv[] curConvField;
        
        private spanFilePointInTimeClearingOrgPbRateDef[] pbRateDefField;
        
        private spanFilePointInTimeClearingOrgPointDef pointDefField;
        
        private spanFilePointInTimeClearingOrgExchange exchangeField;
        
        private spanFilePointInTimeClearingOrgCcDef[] ccDefField;
        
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
        
        /// <summary>
        /// lookAheadYears is a decimal, so a fractional value such as 1.5 keeps its exact digits
        /// instead of passing through binary floating point.
        /// </summary>
        public decimal lookAheadYears {
            get {
                return this.lookAheadYearsField;
            }
            set {
                this.lookAheadYearsField = value;
            }
        }
        
        /// <summary>
        /// curConv, pbRateDef and ccDef are flattened lists whose entries appear as repeated
        /// elements straight under clearingOrg. Each may be null when the file has none, so check
        /// before looping.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("curConv")]
        public spanFilePointInTimeClearingOrgCurConv[] curConv {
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
        
        /// <summary>
        /// pointDef and exchange are single children, each null if its element does not appear.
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
        
        [System.Xml.Serialization.XmlElementAttribute("ccDef")]
        public spanFilePointInTimeClearingOrgCcDef[] ccDef {
            get {
                return this.ccDefField;
            }
            set {
                this.ccDefField = value;
            }
        }
    }
}
