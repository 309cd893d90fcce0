/*
 * Holds data read from XML by System.Xml.Serialization.XmlSerializer as a tree of plain classes,
 * where each public read/write property maps to a child element with exactly the same name. The
 * serializer builds each object through its implicit parameterless constructor and fills it
 * through the setters. Nothing in these classes validates, converts or computes. From the exchange
 * type the tree splits into three portfolio arrays (phyPf, futPf, oopPf), each holding contract
 * records with their own nested children; curConv, pbRateDef and pointDef form separate small
 * trees. Objects share no state and need no call order.
 */
namespace RMS.Global.bsecd
{
    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCurConv
    {
        /// <summary>
        /// No XmlElementAttribute or XmlAttributeAttribute is applied, so fromCur, toCur and factor
        /// are read from child elements named exactly like the properties, not from XML attributes.
        /// The match is case-sensitive: an element spelled FromCur is ignored and the property
        /// stays null.
        /// </summary>
        private string fromCurField;

        private string toCurField;

        /// <summary>
        /// Decimal text is parsed by XmlConvert with invariant rules, so "1.25" reads as 1.25 and
        /// "1,25" fails deserialization. If the factor element is missing, the field keeps its
        /// default of 0. There is no companion Specified member, so a missing factor and an
        /// explicit 0 look the same.
        /// </summary>
        private decimal factorField;

        /// <remarks/>
        public string fromCur
        {
            // Each accessor only reads or writes its backing field. The serializer works through
            // these properties, so making a setter private or removing it stops the element from
            // being read back.
            get => this.fromCurField;
            set => this.fromCurField = value;
        }

        /// <remarks/>
        public string toCur
        {
            get => this.toCurField;
            set => this.toCurField = value;
        }

        /// <remarks/>
        public decimal factor
        {
            get => this.factorField;
            set => this.factorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPbRateDef
    {
        /// <summary>
        /// Three members (r, isCust, isM) are byte, so their element text must be an integer from 0
        /// to 255. A value such as 256 or -1 makes XmlSerializer throw an InvalidOperationException
        /// for the whole document, not just this object. An absent element leaves 0.
        /// </summary>
        private byte rField;

        private byte isCustField;

        /// <summary>
        /// Reference-typed members such as acctType and pbc stay null when their element is absent.
        /// An empty element such as &lt;pbc/&gt; sets an empty string, so callers can tell the two
        /// cases apart here, unlike with the byte members beside them.
        /// </summary>
        private string acctTypeField;

        private byte isMField;

        private string pbcField;

        /// <remarks/>
        public byte r
        {
            // When writing, XmlSerializer emits elements in the order the properties are declared.
            // Reordering these properties therefore changes the order of the output elements.
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        public byte isCust
        {
            get => this.isCustField;
            set => this.isCustField = value;
        }

        /// <remarks/>
        public string acctType
        {
            get => this.acctTypeField;
            set => this.acctTypeField = value;
        }

        /// <remarks/>
        public byte isM
        {
            get => this.isMField;
            set => this.isMField = value;
        }

        /// <remarks/>
        public string pbc
        {
            get => this.pbcField;
            set => this.pbcField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDef
    {
        /// <summary>
        /// A pointDef holds one byte r and two arrays of point records. The arrays are typed
        /// separately: scan records carry pairedPoint, delta records do not.
        /// </summary>
        private byte rField;

        /// <summary>
        /// The scanPointDef array stays null, not empty, when the pointDef element has no
        /// scanPointDef children. Code that walks the array must check for null before using Length
        /// or foreach.
        /// </summary>
        private spanFilePointInTimeClearingOrgPointDefScanPointDef[] scanPointDefField;

        private spanFilePointInTimeClearingOrgPointDefDeltaPointDef[] deltaPointDefField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("scanPointDef")]
        public spanFilePointInTimeClearingOrgPointDefScanPointDef[] scanPointDef
        {
            // XmlElementAttribute("scanPointDef") flattens the array: each item is a sibling
            // <scanPointDef> element directly under pointDef, with no wrapping element. For
            // example,
            // <pointDef><r>1</r><scanPointDef>…</scanPointDef><scanPointDef>…</scanPointDef></pointDef>
            // yields r = 1 and an array of length 2, in document order.
            get => this.scanPointDefField;
            set => this.scanPointDefField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("deltaPointDef")]
        public spanFilePointInTimeClearingOrgPointDefDeltaPointDef[] deltaPointDef
        {
            // The delta records use the same flattening as scanPointDef, keyed on the
            // <deltaPointDef> element name. If a document interleaves scan and delta elements,
            // each one still goes to its own array by name.
            get => this.deltaPointDefField;
            set => this.deltaPointDefField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefScanPointDef
    {
        /// <summary>
        /// The point member is a byte (0 to 255). Nothing here ties it to an array index, so it
        /// need not match the record's position in scanPointDef.
        /// </summary>
        private byte pointField;

        /// <summary>
        /// priceScanDef and volScanDef use two separate classes, although both hold the same mult,
        /// numerator and denominator trio. A value of one type cannot be assigned to the other;
        /// data has to be copied member by member.
        /// </summary>
        private spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef priceScanDefField;

        private spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef volScanDefField;

        /// <summary>
        /// The weight element is parsed as an invariant-culture decimal and defaults to 0 when it
        /// is missing.
        /// </summary>
        private decimal weightField;

        /// <summary>
        /// pairedPoint is a plain byte that nothing here checks against the point values of other
        /// records. Any lookup of the record it names has to be done by the caller.
        /// </summary>
        private byte pairedPointField;

        /// <remarks/>
        public byte point
        {
            get => this.pointField;
            set => this.pointField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef priceScanDef
        {
            get => this.priceScanDefField;
            set => this.priceScanDefField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef volScanDef
        {
            get => this.volScanDefField;
            set => this.volScanDefField = value;
        }

        /// <remarks/>
        public decimal weight
        {
            get => this.weightField;
            set => this.weightField = value;
        }

        /// <remarks/>
        public byte pairedPoint
        {
            get => this.pairedPointField;
            set => this.pairedPointField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefScanPointDefPriceScanDef
    {
        /// <summary>
        /// mult, numerator and denominator are stored exactly as read; no division or
        /// multiplication happens here. If a caller divides numerator by denominator, it has to
        /// handle a denominator of 0, which is also the value left when the element is missing. For
        /// example, 1 over 3 with mult 1 stays as the three decimals 1, 1 and 3.
        /// </summary>
        private decimal multField;

        private decimal numeratorField;

        private decimal denominatorField;

        /// <remarks/>
        public decimal mult
        {
            get => this.multField;
            set => this.multField = value;
        }

        /// <remarks/>
        public decimal numerator
        {
            get => this.numeratorField;
            set => this.numeratorField = value;
        }

        /// <remarks/>
        public decimal denominator
        {
            get => this.denominatorField;
            set => this.denominatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefScanPointDefVolScanDef
    {
        /// <summary>
        /// This type has the same three decimal members as the price scan definition above but is a
        /// distinct class. Editing one of them, for instance to rename a member, does not change
        /// the other, and renaming a property changes the element name the serializer looks for.
        /// </summary>
        private decimal multField;

        private decimal numeratorField;

        private decimal denominatorField;

        /// <remarks/>
        public decimal mult
        {
            get => this.multField;
            set => this.multField = value;
        }

        /// <remarks/>
        public decimal numerator
        {
            get => this.numeratorField;
            set => this.numeratorField = value;
        }

        /// <remarks/>
        public decimal denominator
        {
            get => this.denominatorField;
            set => this.denominatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefDeltaPointDef
    {
        /// <summary>
        /// A delta point record has point, priceScanDef, volScanDef and weight, but no pairedPoint.
        /// A &lt;pairedPoint&gt; element under deltaPointDef is therefore ignored on read instead
        /// of causing an error, because XmlSerializer skips unknown elements by default.
        /// </summary>
        private byte pointField;

        /// <summary>
        /// These nested definitions use the delta-specific classes, which are not the scan-point
        /// ones even though their members are the same. Code that handles both kinds has to branch
        /// on type or copy values.
        /// </summary>
        private spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef priceScanDefField;

        private spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef volScanDefField;

        /// <summary>
        /// Like the scan record's weight, this is a decimal that defaults to 0 when absent.
        /// </summary>
        private decimal weightField;

        /// <remarks/>
        public byte point
        {
            get => this.pointField;
            set => this.pointField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef priceScanDef
        {
            get => this.priceScanDefField;
            set => this.priceScanDefField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef volScanDef
        {
            get => this.volScanDefField;
            set => this.volScanDefField = value;
        }

        /// <remarks/>
        public decimal weight
        {
            get => this.weightField;
            set => this.weightField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefDeltaPointDefPriceScanDef
    {
        /// <summary>
        /// This class repeats the mult, numerator and denominator trio for delta-point price data.
        /// Its values are kept exactly as parsed, with no arithmetic applied.
        /// </summary>
        private decimal multField;

        private decimal numeratorField;

        private decimal denominatorField;

        /// <remarks/>
        public decimal mult
        {
            get => this.multField;
            set => this.multField = value;
        }

        /// <remarks/>
        public decimal numerator
        {
            get => this.numeratorField;
            set => this.numeratorField = value;
        }

        /// <remarks/>
        public decimal denominator
        {
            get => this.denominatorField;
            set => this.denominatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgPointDefDeltaPointDefVolScanDef
    {
        /// <summary>
        /// This is the fourth copy of the mult, numerator and denominator shape. A change to this
        /// trio has to be made in each of the four classes for them to stay alike.
        /// </summary>
        private decimal multField;

        private decimal numeratorField;

        private decimal denominatorField;

        /// <remarks/>
        public decimal mult
        {
            get => this.multField;
            set => this.multField = value;
        }

        /// <remarks/>
        public decimal numerator
        {
            get => this.numeratorField;
            set => this.numeratorField = value;
        }

        /// <remarks/>
        public decimal denominator
        {
            get => this.denominatorField;
            set => this.denominatorField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchange
    {
        /// <summary>
        /// An exchange groups three independent portfolio arrays next to the scalar exch and name.
        /// Each array is filled only from sibling elements with its own name, so a document may
        /// contain any mix of them, including none.
        /// </summary>
        private string exchField;

        private string nameField;

        private spanFilePointInTimeClearingOrgExchangePhyPf[] phyPfField;

        /// <summary>
        /// futPf becomes null, not an empty array, when no &lt;futPf&gt; element appears under the
        /// exchange. The same holds for phyPf and oopPf.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPf[] futPfField;

        private spanFilePointInTimeClearingOrgExchangeOopPf[] oopPfField;

        /// <remarks/>
        public string exch
        {
            get => this.exchField;
            set => this.exchField = value;
        }

        /// <remarks/>
        public string name
        {
            get => this.nameField;
            set => this.nameField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("phyPf")]
        public spanFilePointInTimeClearingOrgExchangePhyPf[] phyPf
        {
            // XmlElementAttribute("phyPf") makes each <phyPf> child one array item, in document
            // order, with no wrapper element. Two <phyPf> children give a two-item array.
            get => this.phyPfField;
            set => this.phyPfField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("futPf")]
        public spanFilePointInTimeClearingOrgExchangeFutPf[] futPf
        {
            get => this.futPfField;
            set => this.futPfField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("oopPf")]
        public spanFilePointInTimeClearingOrgExchangeOopPf[] oopPf
        {
            // Each <oopPf> sibling becomes one item of this array. Only element names decide which
            // of the three arrays an element goes to, so renaming one of the attribute strings
            // moves data into or out of that array.
            get => this.oopPfField;
            set => this.oopPfField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPf
    {
        /// <summary>
        /// pfId is a byte, so portfolio identifiers above 255 make deserialization fail. The
        /// futures and options portfolio types declare pfId the same way.
        /// </summary>
        private byte pfIdField;

        private string pfCodeField;

        private string nameField;

        private string currencyField;

        /// <summary>
        /// cvf appears at two levels, here on the portfolio and again on each phy record. The two
        /// are separate fields with no link between them; neither is copied into the other.
        /// </summary>
        private decimal cvfField;

        private byte priceDlField;

        private string priceFmtField;

        private string valueMethField;

        private string priceMethField;

        private string setlMethField;

        /// <summary>
        /// Each portfolio of this kind holds a single phy object, not an array. A second
        /// &lt;phy&gt; element under the same phyPf is not collected. The property is null when no
        /// &lt;phy&gt; element is present.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangePhyPfPhy phyField;

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public string pfCode
        {
            get => this.pfCodeField;
            set => this.pfCodeField = value;
        }

        /// <remarks/>
        public string name
        {
            get => this.nameField;
            set => this.nameField = value;
        }

        /// <remarks/>
        public string currency
        {
            get => this.currencyField;
            set => this.currencyField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public byte priceDl
        {
            get => this.priceDlField;
            set => this.priceDlField = value;
        }

        /// <remarks/>
        public string priceFmt
        {
            get => this.priceFmtField;
            set => this.priceFmtField = value;
        }

        /// <remarks/>
        public string valueMeth
        {
            get => this.valueMethField;
            set => this.valueMethField = value;
        }

        /// <remarks/>
        public string priceMeth
        {
            get => this.priceMethField;
            set => this.priceMethField = value;
        }

        /// <remarks/>
        public string setlMeth
        {
            get => this.setlMethField;
            set => this.setlMethField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangePhyPfPhy phy
        {
            get => this.phyField;
            set => this.phyField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPfPhy
    {
        /// <summary>
        /// Unlike the futures record, whose pe is uint, pe here is a byte. The same element text
        /// can therefore load into a futures record but fail here once it exceeds 255.
        /// </summary>
        private byte cIdField;

        private byte peField;

        private decimal pField;

        private decimal dField;

        private decimal vField;

        private decimal cvfField;

        /// <summary>
        /// Each decimal here (p, d, v, cvf, val, sc) is stored exactly as read. Nothing derives one
        /// from another, so a val that disagrees with p and cvf is kept unchanged.
        /// </summary>
        private decimal valField;

        private decimal scField;

        /// <summary>
        /// scanRate and ra are single nested objects and stay null if their elements are missing.
        /// Callers reading scanRate.priceScan or ra.a need null checks at both levels.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate scanRateField;

        private spanFilePointInTimeClearingOrgExchangePhyPfPhyRA raField;

        /// <remarks/>
        public byte cId
        {
            get => this.cIdField;
            set => this.cIdField = value;
        }

        /// <remarks/>
        public byte pe
        {
            get => this.peField;
            set => this.peField = value;
        }

        /// <remarks/>
        public decimal p
        {
            get => this.pField;
            set => this.pField = value;
        }

        /// <remarks/>
        public decimal d
        {
            get => this.dField;
            set => this.dField = value;
        }

        /// <remarks/>
        public decimal v
        {
            get => this.vField;
            set => this.vField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public decimal val
        {
            get => this.valField;
            set => this.valField = value;
        }

        /// <remarks/>
        public decimal sc
        {
            get => this.scField;
            set => this.scField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate scanRate
        {
            get => this.scanRateField;
            set => this.scanRateField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangePhyPfPhyRA ra
        {
            get => this.raField;
            set => this.raField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPfPhyScanRate
    {
        /// <summary>
        /// This holds one byte r and two decimals. The futures and options series levels each have
        /// their own class with these same three members, so values cannot be shared across those
        /// types by reference.
        /// </summary>
        private byte rField;

        private decimal priceScanField;

        private decimal volScanField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        public decimal priceScan
        {
            get => this.priceScanField;
            set => this.priceScanField = value;
        }

        /// <remarks/>
        public decimal volScan
        {
            get => this.volScanField;
            set => this.volScanField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangePhyPfPhyRA
    {
        /// <summary>
        /// r and d are scalars, and a is a flattened decimal array built from repeated &lt;a&gt;
        /// child elements.
        /// </summary>
        private byte rField;

        private decimal[] aField;

        private decimal dField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("a")]
        public decimal[] a
        {
            // XmlElementAttribute("a") turns each <a> child into one array entry, in order. For
            // example, <ra><r>1</r><a>0.5</a><a>-0.25</a><d>0.1</d></ra> gives a = [0.5, -0.25].
            // With no <a> children the array is null. The shown code fixes no length for it.
            get => this.aField;
            set => this.aField = value;
        }

        /// <remarks/>
        public decimal d
        {
            get => this.dField;
            set => this.dField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPf
    {
        /// <summary>
        /// The futures portfolio carries the same ten scalar members as the physical portfolio,
        /// plus an undPf object and a fut array in place of the single phy object. The two classes
        /// share no base type.
        /// </summary>
        private byte pfIdField;

        private string pfCodeField;

        private string nameField;

        private string currencyField;

        private decimal cvfField;

        private byte priceDlField;

        private string priceFmtField;

        private string valueMethField;

        private string priceMethField;

        private string setlMethField;

        /// <summary>
        /// undPf is a single nested object. It stays null when the element is absent, which is a
        /// separate case from an undPf whose pfId happens to be 0.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPfField;

        private spanFilePointInTimeClearingOrgExchangeFutPfFut[] futField;

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public string pfCode
        {
            get => this.pfCodeField;
            set => this.pfCodeField = value;
        }

        /// <remarks/>
        public string name
        {
            get => this.nameField;
            set => this.nameField = value;
        }

        /// <remarks/>
        public string currency
        {
            get => this.currencyField;
            set => this.currencyField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public byte priceDl
        {
            get => this.priceDlField;
            set => this.priceDlField = value;
        }

        /// <remarks/>
        public string priceFmt
        {
            get => this.priceFmtField;
            set => this.priceFmtField = value;
        }

        /// <remarks/>
        public string valueMeth
        {
            get => this.valueMethField;
            set => this.valueMethField = value;
        }

        /// <remarks/>
        public string priceMeth
        {
            get => this.priceMethField;
            set => this.priceMethField = value;
        }

        /// <remarks/>
        public string setlMeth
        {
            get => this.setlMethField;
            set => this.setlMethField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeFutPfUndPf undPf
        {
            get => this.undPfField;
            set => this.undPfField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("fut")]
        public spanFilePointInTimeClearingOrgExchangeFutPfFut[] fut
        {
            // Every <fut> child of futPf becomes one item in this array, in document order; with
            // none present the array is null.
            get => this.futField;
            set => this.futField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfUndPf
    {
        /// <summary>
        /// Nothing here resolves exch, pfId and pfCode to any other object in the tree. Code that
        /// needs that portfolio has to search the exchange arrays itself, and a search on pfId must
        /// also allow for a missing element having become 0.
        /// </summary>
        private string exchField;

        private byte pfIdField;

        private string pfCodeField;

        private string pfTypeField;

        private string sField;

        /// <summary>
        /// i is a decimal and s is a string, both read as they stand. The options portfolio has an
        /// identical copy of this type under its own name.
        /// </summary>
        private decimal iField;

        /// <remarks/>
        public string exch
        {
            get => this.exchField;
            set => this.exchField = value;
        }

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public string pfCode
        {
            get => this.pfCodeField;
            set => this.pfCodeField = value;
        }

        /// <remarks/>
        public string pfType
        {
            get => this.pfTypeField;
            set => this.pfTypeField = value;
        }

        /// <remarks/>
        public string s
        {
            get => this.sField;
            set => this.sField = value;
        }

        /// <remarks/>
        public decimal i
        {
            get => this.iField;
            set => this.iField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFut
    {
        /// <summary>
        /// A futures record keeps the same scalar members as the phy record, but pe is uint rather
        /// than byte. It adds setlDate, t, undC and intrRate beside scanRate and ra.
        /// </summary>
        private byte cIdField;

        private uint peField;

        private decimal pField;

        private decimal dField;

        private decimal vField;

        private decimal cvfField;

        private decimal valField;

        private decimal scField;

        /// <summary>
        /// setlDate is a uint, so its text must be a non-negative integer up to 4294967295. Text
        /// with separators or letters fails deserialization, and the member is not turned into a
        /// DateTime anywhere here.
        /// </summary>
        private uint setlDateField;

        private decimal tField;

        /// <summary>
        /// undC, intrRate, scanRate and ra are each single optional objects. Any of them can be
        /// null after deserialization even when the surrounding fut element is present.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undCField;

        private spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate intrRateField;

        private spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate scanRateField;

        private spanFilePointInTimeClearingOrgExchangeFutPfFutRA raField;

        /// <remarks/>
        public byte cId
        {
            get => this.cIdField;
            set => this.cIdField = value;
        }

        /// <remarks/>
        public uint pe
        {
            get => this.peField;
            set => this.peField = value;
        }

        /// <remarks/>
        public decimal p
        {
            get => this.pField;
            set => this.pField = value;
        }

        /// <remarks/>
        public decimal d
        {
            get => this.dField;
            set => this.dField = value;
        }

        /// <remarks/>
        public decimal v
        {
            get => this.vField;
            set => this.vField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public decimal val
        {
            get => this.valField;
            set => this.valField = value;
        }

        /// <remarks/>
        public decimal sc
        {
            get => this.scField;
            set => this.scField = value;
        }

        /// <remarks/>
        public uint setlDate
        {
            get => this.setlDateField;
            set => this.setlDateField = value;
        }

        /// <remarks/>
        public decimal t
        {
            get => this.tField;
            set => this.tField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeFutPfFutUndC undC
        {
            get => this.undCField;
            set => this.undCField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate intrRate
        {
            get => this.intrRateField;
            set => this.intrRateField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate scanRate
        {
            get => this.scanRateField;
            set => this.scanRateField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeFutPfFutRA ra
        {
            get => this.raField;
            set => this.raField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutUndC
    {
        /// <summary>
        /// This type links a record to a contract by exch, pfId and cId. pfId and cId are both byte
        /// here, while the option record's cId is ushort. A cId above 255 can sit on an option but
        /// cannot be named here.
        /// </summary>
        private string exchField;

        private byte pfIdField;

        private byte cIdField;

        private string sField;

        private decimal iField;

        /// <remarks/>
        public string exch
        {
            get => this.exchField;
            set => this.exchField = value;
        }

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public byte cId
        {
            get => this.cIdField;
            set => this.cIdField = value;
        }

        /// <remarks/>
        public string s
        {
            get => this.sField;
            set => this.sField = value;
        }

        /// <remarks/>
        public decimal i
        {
            get => this.iField;
            set => this.iField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutIntrRate
    {
        /// <summary>
        /// val is a decimal, and rl, cpm and exm are bytes limited to 0 through 255. All four are
        /// stored without checks between them.
        /// </summary>
        private decimal valField;

        private byte rlField;

        private byte cpmField;

        private byte exmField;

        /// <remarks/>
        public decimal val
        {
            get => this.valField;
            set => this.valField = value;
        }

        /// <remarks/>
        public byte rl
        {
            get => this.rlField;
            set => this.rlField = value;
        }

        /// <remarks/>
        public byte cpm
        {
            get => this.cpmField;
            set => this.cpmField = value;
        }

        /// <remarks/>
        public byte exm
        {
            get => this.exmField;
            set => this.exmField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutScanRate
    {
        /// <summary>
        /// This type has the same shape as the phy and series scan-rate classes. A mapper that
        /// fills all three has to be updated in three places if the shape changes.
        /// </summary>
        private byte rField;

        private decimal priceScanField;

        private decimal volScanField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        public decimal priceScan
        {
            get => this.priceScanField;
            set => this.priceScanField = value;
        }

        /// <remarks/>
        public decimal volScan
        {
            get => this.volScanField;
            set => this.volScanField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeFutPfFutRA
    {
        /// <summary>
        /// The futures copy of the r, a, d record has the same flattening rule: repeated &lt;a&gt;
        /// elements load in order into a decimal array, which is null when none appear.
        /// </summary>
        private byte rField;

        private decimal[] aField;

        private decimal dField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("a")]
        public decimal[] a
        {
            get => this.aField;
            set => this.aField = value;
        }

        /// <remarks/>
        public decimal d
        {
            get => this.dField;
            set => this.dField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPf
    {
        /// <summary>
        /// The options portfolio extends the common portfolio scalars with exercise, strikeDl,
        /// strikeFmt, cab and priceModel, and holds a series array instead of fut. strikeDl is a
        /// byte like priceDl.
        /// </summary>
        private byte pfIdField;

        private string pfCodeField;

        private string nameField;

        private string exerciseField;

        private string currencyField;

        private decimal cvfField;

        private byte priceDlField;

        private string priceFmtField;

        private byte strikeDlField;

        private string strikeFmtField;

        /// <summary>
        /// cab is read as an invariant-culture decimal, defaults to 0 when missing, and is not used
        /// by any logic in these classes.
        /// </summary>
        private decimal cabField;

        private string valueMethField;

        private string priceMethField;

        private string setlMethField;

        private string priceModelField;

        /// <summary>
        /// This uses the options-specific underlying portfolio class, which has the same members as
        /// the futures one. Values must be copied between the two; they cannot be assigned across.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfUndPf undPfField;

        private spanFilePointInTimeClearingOrgExchangeOopPfSeries[] seriesField;

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public string pfCode
        {
            get => this.pfCodeField;
            set => this.pfCodeField = value;
        }

        /// <remarks/>
        public string name
        {
            get => this.nameField;
            set => this.nameField = value;
        }

        /// <remarks/>
        public string exercise
        {
            get => this.exerciseField;
            set => this.exerciseField = value;
        }

        /// <remarks/>
        public string currency
        {
            get => this.currencyField;
            set => this.currencyField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public byte priceDl
        {
            get => this.priceDlField;
            set => this.priceDlField = value;
        }

        /// <remarks/>
        public string priceFmt
        {
            get => this.priceFmtField;
            set => this.priceFmtField = value;
        }

        /// <remarks/>
        public byte strikeDl
        {
            get => this.strikeDlField;
            set => this.strikeDlField = value;
        }

        /// <remarks/>
        public string strikeFmt
        {
            get => this.strikeFmtField;
            set => this.strikeFmtField = value;
        }

        /// <remarks/>
        public decimal cab
        {
            get => this.cabField;
            set => this.cabField = value;
        }

        /// <remarks/>
        public string valueMeth
        {
            get => this.valueMethField;
            set => this.valueMethField = value;
        }

        /// <remarks/>
        public string priceMeth
        {
            get => this.priceMethField;
            set => this.priceMethField = value;
        }

        /// <remarks/>
        public string setlMeth
        {
            get => this.setlMethField;
            set => this.setlMethField = value;
        }

        /// <remarks/>
        public string priceModel
        {
            get => this.priceModelField;
            set => this.priceModelField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeOopPfUndPf undPf
        {
            get => this.undPfField;
            set => this.undPfField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("series")]
        public spanFilePointInTimeClearingOrgExchangeOopPfSeries[] series
        {
            // Each <series> child of oopPf becomes one array item, in document order. Each item in
            // turn holds its own flattened opt array.
            get => this.seriesField;
            set => this.seriesField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfUndPf
    {
        private string exchField;

        private byte pfIdField;

        private string pfCodeField;

        private string pfTypeField;

        private string sField;

        private decimal iField;

        /// <remarks/>
        public string exch
        {
            get => this.exchField;
            set => this.exchField = value;
        }

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public string pfCode
        {
            get => this.pfCodeField;
            set => this.pfCodeField = value;
        }

        /// <remarks/>
        public string pfType
        {
            get => this.pfTypeField;
            set => this.pfTypeField = value;
        }

        /// <remarks/>
        public string s
        {
            get => this.sField;
            set => this.sField = value;
        }

        /// <remarks/>
        public decimal i
        {
            get => this.iField;
            set => this.iField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeries
    {
        /// <summary>
        /// A series holds shared values (pe as uint, v, volSrc, setlDate, t, cvf, svf, sc), three
        /// optional nested objects, and the opt array of individual option records. It has no ra
        /// member of its own; ra sits on each opt instead.
        /// </summary>
        private uint peField;

        private decimal vField;

        /// <summary>
        /// volSrc is a string, stored as read. The shown code does not check it against v or any
        /// other member.
        /// </summary>
        private string volSrcField;

        private uint setlDateField;

        private decimal tField;

        private decimal cvfField;

        private decimal svfField;

        private decimal scField;

        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC undCField;

        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate intrRateField;

        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate scanRateField;

        /// <summary>
        /// The opt array stays null when a series has no &lt;opt&gt; children. Code counting
        /// options across series must treat null as zero items, not dereference it.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt[] optField;

        /// <remarks/>
        public uint pe
        {
            get => this.peField;
            set => this.peField = value;
        }

        /// <remarks/>
        public decimal v
        {
            get => this.vField;
            set => this.vField = value;
        }

        /// <remarks/>
        public string volSrc
        {
            get => this.volSrcField;
            set => this.volSrcField = value;
        }

        /// <remarks/>
        public uint setlDate
        {
            get => this.setlDateField;
            set => this.setlDateField = value;
        }

        /// <remarks/>
        public decimal t
        {
            get => this.tField;
            set => this.tField = value;
        }

        /// <remarks/>
        public decimal cvf
        {
            get => this.cvfField;
            set => this.cvfField = value;
        }

        /// <remarks/>
        public decimal svf
        {
            get => this.svfField;
            set => this.svfField = value;
        }

        /// <remarks/>
        public decimal sc
        {
            get => this.scField;
            set => this.scField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC undC
        {
            get => this.undCField;
            set => this.undCField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate intrRate
        {
            get => this.intrRateField;
            set => this.intrRateField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate scanRate
        {
            get => this.scanRateField;
            set => this.scanRateField = value;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("opt")]
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt[] opt
        {
            get => this.optField;
            set => this.optField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesUndC
    {
        /// <summary>
        /// This repeats the futures undC shape (exch, byte pfId, byte cId, s, i) under its own type
        /// name, so the series level and the futures level cannot share one instance.
        /// </summary>
        private string exchField;

        private byte pfIdField;

        private byte cIdField;

        private string sField;

        private decimal iField;

        /// <remarks/>
        public string exch
        {
            get => this.exchField;
            set => this.exchField = value;
        }

        /// <remarks/>
        public byte pfId
        {
            get => this.pfIdField;
            set => this.pfIdField = value;
        }

        /// <remarks/>
        public byte cId
        {
            get => this.cIdField;
            set => this.cIdField = value;
        }

        /// <remarks/>
        public string s
        {
            get => this.sField;
            set => this.sField = value;
        }

        /// <remarks/>
        public decimal i
        {
            get => this.iField;
            set => this.iField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesIntrRate
    {
        /// <summary>
        /// This is a separate class with the same val, rl, cpm and exm members as the futures
        /// interest-rate type, including byte limits of 0 to 255 on the last three.
        /// </summary>
        private decimal valField;

        private byte rlField;

        private byte cpmField;

        private byte exmField;

        /// <remarks/>
        public decimal val
        {
            get => this.valField;
            set => this.valField = value;
        }

        /// <remarks/>
        public byte rl
        {
            get => this.rlField;
            set => this.rlField = value;
        }

        /// <remarks/>
        public byte cpm
        {
            get => this.cpmField;
            set => this.cpmField = value;
        }

        /// <remarks/>
        public byte exm
        {
            get => this.exmField;
            set => this.exmField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesScanRate
    {
        /// <summary>
        /// This is the third scan-rate class with the r, priceScan and volScan members. It is set
        /// on the series, not on each option record.
        /// </summary>
        private byte rField;

        private decimal priceScanField;

        private decimal volScanField;

        /// <remarks/>
        public byte r
        {
            get => this.rField;
            set => this.rField = value;
        }

        /// <remarks/>
        public decimal priceScan
        {
            get => this.priceScanField;
            set => this.priceScanField = value;
        }

        /// <remarks/>
        public decimal volScan
        {
            get => this.volScanField;
            set => this.volScanField = value;
        }
    }

    /// <remarks/>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesOpt
    {
        /// <summary>
        /// cId is a ushort here (0 to 65535), wider than the byte cId on phy, fut and undC records.
        /// Comparing an option's cId with those values needs a widening conversion, and any undC
        /// that refers to an option above 255 cannot be stored.
        /// </summary>
        private ushort cIdField;

        /// <summary>
        /// o is a string and k is a decimal. Both are kept as read, and nothing checks o against a
        /// fixed set of values.
        /// </summary>
        private string oField;

        private decimal kField;

        private decimal pField;

        /// <summary>
        /// pq is a byte (0 to 255). It stays 0 both when its element is missing and when the
        /// element contains 0.
        /// </summary>
        private byte pqField;

        private decimal dField;

        private decimal vField;

        private decimal valField;

        /// <summary>
        /// Each option record owns its own ra object, with the flattened &lt;a&gt; decimal array,
        /// or null if no &lt;ra&gt; element is present.
        /// </summary>
        private spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA raField;

        /// <remarks/>
        public ushort cId
        {
            get => this.cIdField;
            set => this.cIdField = value;
        }

        /// <remarks/>
        public string o
        {
            get => this.oField;
            set => this.oField = value;
        }

        /// <remarks/>
        public decimal k
        {
            get => this.kField;
            set => this.kField = value;
        }

        /// <remarks/>
        public decimal p
        {
            get => this.pField;
            set => this.pField = value;
        }

        /// <remarks/>
        public byte pq
        {
            get => this.pqField;
            set => this.pqField = value;
        }

        /// <remarks/>
        public decimal d
        {
            get => this.dField;
            set => this.dField = value;
        }

        /// <remarks/>
        public decimal v
        {
            get => this.vField;
            set => this.vField = value;
        }

        /// <remarks/>
        public decimal val
        {
            get => this.valField;
            set => this.valField = value;
        }

        /// <remarks/>
        public spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA ra
        {
            get => this.raField;
            set => this.raField = value;
        }
    }
}
