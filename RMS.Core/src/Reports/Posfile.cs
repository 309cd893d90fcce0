/*
 * Object model for an XML position file that XmlSerializer reads and writes. posFile is the
 * document element and holds a format number, a created value and one pointInTime; that in turn
 * holds a date, settlement fields and one portfolio. The portfolio carries account fields,
 * balances, repeated acctSubType entries and an ecPort, whose ccPort holds repeated np position
 * entries. Each property maps to a child element of the same name. The classes only store what the
 * serializer assigns and do no validation of their own.
 */
using System.Xml.Serialization;

namespace RMS.Reports
{
    /// <summary>
    /// Marks posFile as the root element with no XML namespace, so its child elements are
    /// unqualified. IsNullable false means a null root is not written as an xsi:nil element.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class posFile
    {

        private decimal fileFormatField;

        /// <summary>
        /// created is typed as uint, so its text must be a non-negative whole number within uint
        /// range, or deserialization fails.
        /// </summary>
        private uint createdField;

        private posFilePointInTime pointInTimeField;

        /// <summary>
        /// fileFormat is decimal and is parsed from invariant XML number text, so a dot is the
        /// separator whatever the machine's culture.
        /// </summary>
        public decimal fileFormat
        {
            get
            {
                return this.fileFormatField;
            }
            set
            {
                this.fileFormatField = value;
            }
        }

        public uint created
        {
            get
            {
                return this.createdField;
            }
            set
            {
                this.createdField = value;
            }
        }

        public posFilePointInTime pointInTime
        {
            get
            {
                return this.pointInTimeField;
            }
            set
            {
                this.pointInTimeField = value;
            }
        }
    }

    /// <summary>
    /// AnonymousType keeps this nested type from appearing as a named type in a generated schema.
    /// It is reached only through posFile.pointInTime.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTime
    {

        private uint dateField;

        /// <summary>
        /// isSetl is a byte, so the element must hold a number from 0 to 255. Text such as true or
        /// false fails to parse.
        /// </summary>
        private byte isSetlField;

        private string setlQualifierField;

        /// <summary>
        /// There is one portfolio per point in time. A missing portfolio element leaves this null,
        /// so readers must check before walking further down.
        /// </summary>
        private posFilePointInTimePortfolio portfolioField;

        /// <summary>
        /// date is a uint, so the element text must be an unsigned whole number. Separators or
        /// dashes make deserialization fail.
        /// </summary>
        public uint date
        {
            get
            {
                return this.dateField;
            }
            set
            {
                this.dateField = value;
            }
        }

        public byte isSetl
        {
            get
            {
                return this.isSetlField;
            }
            set
            {
                this.isSetlField = value;
            }
        }

        public string setlQualifier
        {
            get
            {
                return this.setlQualifierField;
            }
            set
            {
                this.setlQualifierField = value;
            }
        }

        public posFilePointInTimePortfolio portfolio
        {
            get
            {
                return this.portfolioField;
            }
            set
            {
                this.portfolioField = value;
            }
        }
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTimePortfolio
    {

        /// <summary>
        /// Account-level portfolio data: identifiers and flags, balances, subtype entries and the
        /// exchange-level ecPort tree.
        /// </summary>
        private string firmField;

        private string acctIdField;

        private string acctTypeField;

        /// <summary>
        /// isCust, isNew and custPortUseLov are bytes and follow the same 0 to 255 numeric rule as
        /// isSetl.
        /// </summary>
        private byte isCustField;

        private string segField;

        private posFilePointInTimePortfolioAcctSubType[] acctSubTypeField;

        private byte isNewField;

        private byte custPortUseLovField;

        private string currencyField;

        /// <summary>
        /// The four balance amounts use decimal, so a value such as 0.1 keeps its exact decimal
        /// digits when read.
        /// </summary>
        private decimal ledgerBalField;

        private decimal oteField;

        private decimal securitiesField;

        private decimal lueField;

        private posFilePointInTimePortfolioEcPort ecPortField;

        public string firm
        {
            get
            {
                return this.firmField;
            }
            set
            {
                this.firmField = value;
            }
        }

        public string acctId
        {
            get
            {
                return this.acctIdField;
            }
            set
            {
                this.acctIdField = value;
            }
        }

        public string acctType
        {
            get
            {
                return this.acctTypeField;
            }
            set
            {
                this.acctTypeField = value;
            }
        }

        public byte isCust
        {
            get
            {
                return this.isCustField;
            }
            set
            {
                this.isCustField = value;
            }
        }

        public string seg
        {
            get
            {
                return this.segField;
            }
            set
            {
                this.segField = value;
            }
        }

        /// <summary>
        /// XmlElement on an array makes each entry a repeated sibling acctSubType element directly
        /// under portfolio, with no wrapper element. A null array writes no entries.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("acctSubType")]
        public posFilePointInTimePortfolioAcctSubType[] acctSubType
        {
            get
            {
                return this.acctSubTypeField;
            }
            set
            {
                this.acctSubTypeField = value;
            }
        }

        public byte isNew
        {
            get
            {
                return this.isNewField;
            }
            set
            {
                this.isNewField = value;
            }
        }

        public byte custPortUseLov
        {
            get
            {
                return this.custPortUseLovField;
            }
            set
            {
                this.custPortUseLovField = value;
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

        public decimal ledgerBal
        {
            get
            {
                return this.ledgerBalField;
            }
            set
            {
                this.ledgerBalField = value;
            }
        }

        public decimal ote
        {
            get
            {
                return this.oteField;
            }
            set
            {
                this.oteField = value;
            }
        }

        public decimal securities
        {
            get
            {
                return this.securitiesField;
            }
            set
            {
                this.securitiesField = value;
            }
        }

        public decimal lue
        {
            get
            {
                return this.lueField;
            }
            set
            {
                this.lueField = value;
            }
        }

        public posFilePointInTimePortfolioEcPort ecPort
        {
            get
            {
                return this.ecPortField;
            }
            set
            {
                this.ecPortField = value;
            }
        }
    }

    /// <summary>
    /// Each acctSubType element holds a code string and a byte value limited to 0 to 255.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTimePortfolioAcctSubType
    {

        private string acctSubTypeCodeField;

        private byte valueField;

        public string acctSubTypeCode
        {
            get
            {
                return this.acctSubTypeCodeField;
            }
            set
            {
                this.acctSubTypeCodeField = value;
            }
        }

        public byte value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }

    /// <summary>
    /// Links the portfolio to a ccPort through an ec string. A portfolio without an ecPort element
    /// leaves its ecPort property null.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTimePortfolioEcPort
    {

        private string ecField;

        private posFilePointInTimePortfolioEcPortCcPort ccPortField;

        public string ec
        {
            get
            {
                return this.ecField;
            }
            set
            {
                this.ecField = value;
            }
        }

        public posFilePointInTimePortfolioEcPortCcPort ccPort
        {
            get
            {
                return this.ccPortField;
            }
            set
            {
                this.ccPortField = value;
            }
        }
    }

    /// <summary>
    /// Groups positions under a cc code and a currency. pss is a byte, and the np array lists the
    /// positions themselves.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTimePortfolioEcPortCcPort
    {

        private string ccField;

        private string currencyField;

        private byte pssField;

        private posFilePointInTimePortfolioEcPortCcPortNP[] npField;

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

        public byte pss
        {
            get
            {
                return this.pssField;
            }
            set
            {
                this.pssField = value;
            }
        }

        /// <summary>
        /// Each position appears as its own np element, repeated directly under ccPort.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("np")]
        public posFilePointInTimePortfolioEcPortCcPortNP[] np
        {
            get
            {
                return this.npField;
            }
            set
            {
                this.npField = value;
            }
        }
    }

    /// <summary>
    /// One position line. pe is a uint, so negative or out-of-range text fails deserialization.
    /// undPe and k are optional and are governed by their Specified flags.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class posFilePointInTimePortfolioEcPortCcPortNP
    {

        private string exchField;

        private string pfCodeField;

        private string pfTypeField;

        private uint peField;

        private byte undPeField;

        /// <summary>
        /// XmlSerializer writes undPe only when this flag is true, and it sets the flag true when
        /// reading a document that contains undPe. Setting undPe without also setting the flag
        /// drops it from the output.
        /// </summary>
        private bool undPeFieldSpecified;

        private string oField;

        private decimal kField;

        /// <summary>
        /// k follows the same rule: when this flag is false, k is omitted on write, and k reads as
        /// 0 when the element was absent.
        /// </summary>
        private bool kFieldSpecified;

        private int netField;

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

        public byte undPe
        {
            get
            {
                return this.undPeField;
            }
            set
            {
                this.undPeField = value;
            }
        }

        /// <summary>
        /// XmlIgnore keeps the flag itself out of the XML. The serializer pairs it with undPe
        /// through the Specified name suffix.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool undPeSpecified
        {
            get
            {
                return this.undPeFieldSpecified;
            }
            set
            {
                this.undPeFieldSpecified = value;
            }
        }

        public string o
        {
            get
            {
                return this.oField;
            }
            set
            {
                this.oField = value;
            }
        }

        public decimal k
        {
            get
            {
                return this.kField;
            }
            set
            {
                this.kField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool kSpecified
        {
            get
            {
                return this.kFieldSpecified;
            }
            set
            {
                this.kFieldSpecified = value;
            }
        }

        /// <summary>
        /// A signed integer, so a short (negative) or large net quantity reads as it stands.
        /// </summary>
        public int net
        {
            get
            {
                return this.netField;
            }
            set
            {
                this.netField = value;
            }
        }
    }
}
