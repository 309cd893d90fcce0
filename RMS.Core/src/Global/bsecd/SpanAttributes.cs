/*
 * Plain classes that XmlSerializer maps onto nested XML elements, one class per element level. The
 * option-series class carries r, a list of a values and d, while the CcDef class sits above
 * repeating pfLink entries, three tier wrappers and repeating dSpread entries, and each dSpread
 * holds one rate and repeating pLeg entries. Every public read/write property without an attribute
 * becomes a child element of the same name, so property names are the XML names and renaming one
 * changes the format. The classes hold no logic: each property only reads and writes its private
 * field, and value-type fields stay 0 when their element is absent.
 */
using System.Xml.Serialization;

namespace RMS.Global.bsecd
{
    /// <summary>
    /// AnonymousType = true makes the serializer treat this class as an unnamed schema type defined
    /// inline inside its parent element rather than a reusable named type; all classes in this file
    /// carry the same attribute.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgExchangeOopPfSeriesOptRA
    {
        /// <summary>
        /// Backed by a byte, so r only accepts 0 to 255; element text that is out of that range or
        /// not numeric makes deserialization fail rather than clamp.
        /// </summary>
        private byte rField;

        private decimal[] aField;

        /// <summary>
        /// If the d element is missing, the field keeps its default of 0, so a missing d and an
        /// explicit 0 look the same after reading.
        /// </summary>
        private decimal dField;
        public byte r
        {
            get
            {
                return this.rField;
            }
            set
            {
                this.rField = value;
            }
        }
        /// <summary>
        /// XmlElement("a") writes each array item as a repeated sibling a element directly under
        /// this element, with no wrapping container; for example, three a elements holding 1.5, 0
        /// and -2 read back as a three-item array in document order. A null array writes no a
        /// elements.
        /// </summary>
        [XmlElement("a")]
        public decimal[] a
        {
            get
            {
                return this.aField;
            }
            set
            {
                this.aField = value;
            }
        }
        public decimal d
        {
            get
            {
                return this.dField;
            }
            set
            {
                this.dField = value;
            }
        }
    }
    /// <summary>
    /// Groups the cc, name and currency strings with method strings, byte settings, repeating
    /// pfLink and dSpread entries and three tier wrappers; string properties left null are not
    /// written on output.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDef
    {

        /// <summary>
        /// cc is a plain string here; nothing in these classes ties it to the cc values carried by
        /// pLeg entries.
        /// </summary>
        private string ccField;

        private string nameField;

        private string currencyField;

        /// <summary>
        /// riskExponent and capAnov are bytes, so their element text must parse as a whole number
        /// from 0 to 255.
        /// </summary>
        private byte riskExponentField;

        private byte capAnovField;

        private string procMethField;

        private string wfprMethField;

        private string spotMethField;

        private string somMethField;

        /// <summary>
        /// This cmbMeth is independent of the cmbMeth on each pfLink entry; the serializer fills
        /// and writes both separately.
        /// </summary>
        private string cmbMethField;

        private string marginMethField;

        private byte interCurScanField;

        /// <summary>
        /// Companion flag for interCurScanField; it is false on a newly created object, so
        /// interCurScan is left out of the output until something sets it to true.
        /// </summary>
        private bool interCurScanFieldSpecified;

        private spanFilePointInTimeClearingOrgCcDefPfLink[] pfLinkField;

        private spanFilePointInTimeClearingOrgCcDefIntraTiers intraTiersField;

        private spanFilePointInTimeClearingOrgCcDefInterTiers interTiersField;

        private spanFilePointInTimeClearingOrgCcDefSomTiers somTiersField;

        private spanFilePointInTimeClearingOrgCcDefDSpread[] dSpreadField;
        public string cc
        {
            get
            {
                return this.ccField;
            }
            set
            {
                this.ccField = value;
            }
        }

        public string name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        public string currency
        {
            get
            {
                return this.currencyField;
            }
            set
            {
                this.currencyField = value;
            }
        }

        public byte riskExponent
        {
            get
            {
                return this.riskExponentField;
            }
            set
            {
                this.riskExponentField = value;
            }
        }

        public byte capAnov
        {
            get
            {
                return this.capAnovField;
            }
            set
            {
                this.capAnovField = value;
            }
        }

        public string procMeth
        {
            get
            {
                return this.procMethField;
            }
            set
            {
                this.procMethField = value;
            }
        }

        public string wfprMeth
        {
            get
            {
                return this.wfprMethField;
            }
            set
            {
                this.wfprMethField = value;
            }
        }

        public string spotMeth
        {
            get
            {
                return this.spotMethField;
            }
            set
            {
                this.spotMethField = value;
            }
        }

        public string somMeth
        {
            get
            {
                return this.somMethField;
            }
            set
            {
                this.somMethField = value;
            }
        }

        public string cmbMeth
        {
            get
            {
                return this.cmbMethField;
            }
            set
            {
                this.cmbMethField = value;
            }
        }

        public string marginMeth
        {
            get
            {
                return this.marginMethField;
            }
            set
            {
                this.marginMethField = value;
            }
        }

        /// <summary>
        /// Because byte cannot be null, a value of 0 here does not by itself show whether the
        /// element was present; interCurScanSpecified carries that.
        /// </summary>
        public byte interCurScan
        {
            get
            {
                return this.interCurScanField;
            }
            set
            {
                this.interCurScanField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag out of the XML, but XmlSerializer recognizes the name pattern
        /// of interCurScan plus Specified: when reading, it sets this to true only if an
        /// interCurScan element was present, and when writing, it emits interCurScan only while
        /// this is true. Code that assigns interCurScan must also set this to true or the value is
        /// dropped on output.
        /// </summary>
        [XmlIgnore()]
        public bool interCurScanSpecified
        {
            get
            {
                return this.interCurScanFieldSpecified;
            }
            set
            {
                this.interCurScanFieldSpecified = value;
            }
        }

        /// <summary>
        /// Each pfLink element is a direct child of this element and becomes one array item in
        /// document order; a null array writes no pfLink elements.
        /// </summary>
        [XmlElement("pfLink")]
        public spanFilePointInTimeClearingOrgCcDefPfLink[] pfLink
        {
            get
            {
                return this.pfLinkField;
            }
            set
            {
                this.pfLinkField = value;
            }
        }

        /// <summary>
        /// Holds a single tier object, not a list, so this mapping carries only one intraTiers
        /// tier.
        /// </summary>
        public spanFilePointInTimeClearingOrgCcDefIntraTiers intraTiers
        {
            get
            {
                return this.intraTiersField;
            }
            set
            {
                this.intraTiersField = value;
            }
        }

        /// <summary>
        /// Same single-tier shape as intraTiers, but its tier type carries only tn.
        /// </summary>
        public spanFilePointInTimeClearingOrgCcDefInterTiers interTiers
        {
            get
            {
                return this.interTiersField;
            }
            set
            {
                this.interTiersField = value;
            }
        }

        /// <summary>
        /// The som tier differs from the other two by also nesting a rate element.
        /// </summary>
        public spanFilePointInTimeClearingOrgCcDefSomTiers somTiers
        {
            get
            {
                return this.somTiersField;
            }
            set
            {
                this.somTiersField = value;
            }
        }

        /// <summary>
        /// Repeated dSpread elements are read as flat siblings, with no wrapper element, into this
        /// array.
        /// </summary>
        [XmlElement("dSpread")]
        public spanFilePointInTimeClearingOrgCcDefDSpread[] dSpread
        {
            get
            {
                return this.dSpreadField;
            }
            set
            {
                this.dSpreadField = value;
            }
        }
    }

    /// <summary>
    /// One pfLink entry; all its members are single child elements, so none of them can repeat
    /// within one entry.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefPfLink
    {

        private string exchField;

        /// <summary>
        /// pfId and applyBasisRisk are bytes, limiting each to 0 to 255 on read.
        /// </summary>
        private byte pfIdField;

        private string pfCodeField;

        private string pfTypeField;

        /// <summary>
        /// sc is held as decimal, which keeps the exact decimal digits of the element text instead
        /// of rounding through binary floating point.
        /// </summary>
        private decimal scField;

        private string cmbMethField;

        private byte applyBasisRiskField;

        private string oopDeltaMethField;

        /// <summary>
        /// arrayPrecision is a byte like pfId, so values above 255 fail to deserialize.
        /// </summary>
        private byte arrayPrecisionField;
        public string exch
        {
            get
            {
                return this.exchField;
            }
            set
            {
                this.exchField = value;
            }
        }

        public byte pfId
        {
            get
            {
                return this.pfIdField;
            }
            set
            {
                this.pfIdField = value;
            }
        }

        public string pfCode
        {
            get
            {
                return this.pfCodeField;
            }
            set
            {
                this.pfCodeField = value;
            }
        }

        public string pfType
        {
            get
            {
                return this.pfTypeField;
            }
            set
            {
                this.pfTypeField = value;
            }
        }

        public decimal sc
        {
            get
            {
                return this.scField;
            }
            set
            {
                this.scField = value;
            }
        }

        public string cmbMeth
        {
            get
            {
                return this.cmbMethField;
            }
            set
            {
                this.cmbMethField = value;
            }
        }

        public byte applyBasisRisk
        {
            get
            {
                return this.applyBasisRiskField;
            }
            set
            {
                this.applyBasisRiskField = value;
            }
        }

        public string oopDeltaMeth
        {
            get
            {
                return this.oopDeltaMethField;
            }
            set
            {
                this.oopDeltaMethField = value;
            }
        }

        public byte arrayPrecision
        {
            get
            {
                return this.arrayPrecisionField;
            }
            set
            {
                this.arrayPrecisionField = value;
            }
        }
    }

    /// <summary>
    /// Wrapper that exists so the XML has an intraTiers element containing one tier element; the
    /// tier itself carries the values.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefIntraTiers
    {

        private spanFilePointInTimeClearingOrgCcDefIntraTiersTier tierField;
        public spanFilePointInTimeClearingOrgCcDefIntraTiersTier tier
        {
            get
            {
                return this.tierField;
            }
            set
            {
                this.tierField = value;
            }
        }
    }

    /// <summary>
    /// tn is a byte, while sPe and ePe are uints that accept 0 to 4294967295; negative text in
    /// either fails to parse.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefIntraTiersTier
    {

        private byte tnField;

        private uint sPeField;

        private uint ePeField;

        public byte tn
        {
            get
            {
                return this.tnField;
            }
            set
            {
                this.tnField = value;
            }
        }

        public uint sPe
        {
            get
            {
                return this.sPeField;
            }
            set
            {
                this.sPeField = value;
            }
        }

        public uint ePe
        {
            get
            {
                return this.ePeField;
            }
            set
            {
                this.ePeField = value;
            }
        }
    }

    /// <summary>
    /// Wrapper giving interTiers a single tier child with the same element name as the intra and
    /// som tiers, but a different type.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefInterTiers
    {

        private spanFilePointInTimeClearingOrgCcDefInterTiersTier tierField;
        public spanFilePointInTimeClearingOrgCcDefInterTiersTier tier
        {
            get
            {
                return this.tierField;
            }
            set
            {
                this.tierField = value;
            }
        }
    }

    /// <summary>
    /// Carries only tn, so any other child elements of an interTiers tier have no property to land
    /// in.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefInterTiersTier
    {

        private byte tnField;
        public byte tn
        {
            get
            {
                return this.tnField;
            }
            set
            {
                this.tnField = value;
            }
        }
    }

    /// <summary>
    /// Wrapper around one som tier; its tier adds a rate element under tn.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefSomTiers
    {

        private spanFilePointInTimeClearingOrgCcDefSomTiersTier tierField;
        public spanFilePointInTimeClearingOrgCcDefSomTiersTier tier
        {
            get
            {
                return this.tierField;
            }
            set
            {
                this.tierField = value;
            }
        }
    }

    /// <summary>
    /// Pairs tn with one nested rate object; a null rate writes no rate element.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefSomTiersTier
    {

        private byte tnField;

        private spanFilePointInTimeClearingOrgCcDefSomTiersTierRate rateField;
        public byte tn
        {
            get
            {
                return this.tnField;
            }
            set
            {
                this.tnField = value;
            }
        }

        public spanFilePointInTimeClearingOrgCcDefSomTiersTierRate rate
        {
            get
            {
                return this.rateField;
            }
            set
            {
                this.rateField = value;
            }
        }
    }

    /// <summary>
    /// Same members as the dSpread rate class (r as byte, val as decimal), but a separate type, so
    /// instances cannot be assigned across without copying.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefSomTiersTierRate
    {

        private byte rField;

        /// <summary>
        /// val is decimal, so text such as 0.25 is read back exactly.
        /// </summary>
        private decimal valField;
        public byte r
        {
            get
            {
                return this.rField;
            }
            set
            {
                this.rField = value;
            }
        }

        public decimal val
        {
            get
            {
                return this.valField;
            }
            set
            {
                this.valField = value;
            }
        }
    }

    /// <summary>
    /// One dSpread entry: spread is a ushort limited to 0 to 65535, rate is a single nested element
    /// and pLeg repeats.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefDSpread
    {

        private ushort spreadField;

        private string chargeMethField;

        private spanFilePointInTimeClearingOrgCcDefDSpreadRate rateField;

        private spanFilePointInTimeClearingOrgCcDefDSpreadPLeg[] pLegField;
        public ushort spread
        {
            get
            {
                return this.spreadField;
            }
            set
            {
                this.spreadField = value;
            }
        }

        public string chargeMeth
        {
            get
            {
                return this.chargeMethField;
            }
            set
            {
                this.chargeMethField = value;
            }
        }

        public spanFilePointInTimeClearingOrgCcDefDSpreadRate rate
        {
            get
            {
                return this.rateField;
            }
            set
            {
                this.rateField = value;
            }
        }

        /// <summary>
        /// pLeg items appear as flat repeated siblings of spread and rate; two pLeg elements yield
        /// a two-item array.
        /// </summary>
        [XmlElement("pLeg")]
        public spanFilePointInTimeClearingOrgCcDefDSpreadPLeg[] pLeg
        {
            get
            {
                return this.pLegField;
            }
            set
            {
                this.pLegField = value;
            }
        }
    }

    /// <summary>
    /// r is limited to 0 to 255 and val is a decimal; neither has a Specified flag, so a missing
    /// element reads as 0.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefDSpreadRate
    {

        private byte rField;

        private decimal valField;
        public byte r
        {
            get
            {
                return this.rField;
            }
            set
            {
                this.rField = value;
            }
        }

        public decimal val
        {
            get
            {
                return this.valField;
            }
            set
            {
                this.valField = value;
            }
        }
    }

    /// <summary>
    /// One pLeg entry: cc and rs are strings that stay null when absent, pe is a uint and i is a
    /// decimal that defaults to 0.
    /// </summary>
    [XmlType(AnonymousType = true)]
    public class spanFilePointInTimeClearingOrgCcDefDSpreadPLeg
    {

        private string ccField;

        /// <summary>
        /// pe shares the uint range of sPe and ePe on the intra tier, from 0 to 4294967295.
        /// </summary>
        private uint peField;

        private string rsField;

        private decimal iField;
        public string cc
        {
            get
            {
                return this.ccField;
            }
            set
            {
                this.ccField = value;
            }
        }

        public uint pe
        {
            get
            {
                return this.peField;
            }
            set
            {
                this.peField = value;
            }
        }

        public string rs
        {
            get
            {
                return this.rsField;
            }
            set
            {
                this.rsField = value;
            }
        }

        public decimal i
        {
            get
            {
                return this.iField;
            }
            set
            {
                this.iField = value;
            }
        }
    }
}
