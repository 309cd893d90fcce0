/*
 * Maps the definitions section of an XML document onto plain objects that XmlSerializer fills and
 * writes. A root type holds repeated currency, account type and account sub-type entries, plus a
 * single group type entry. No member has logic: each property only reads or writes its private
 * backing field, so every shape rule comes from the property types and the serialization
 * attributes. Array members take their items from repeated sibling elements named by their
 * XmlElement attribute, with no wrapping element.
 */
using System.Xml.Serialization;

namespace RMS.Global.mcx {

/// <summary>
/// AnonymousType=true gives this type no named schema type of its own; it only describes the
/// content of the element that holds it.
/// </summary>
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFileDefinitions {
    
    private spanFileDefinitionsCurrencyDef[] currencyDefField;
    
    private spanFileDefinitionsAcctTypeDef[] acctTypeDefField;
    
    private spanFileDefinitionsAcctSubTypeDef[] acctSubTypeDefField;
    
    private spanFileDefinitionsGroupTypeDef groupTypeDefField;
    
    /// <summary>
    /// Each &lt;currencyDef&gt; child becomes one entry, in document order. The attribute string,
    /// not the property name, decides which element is read. The array may be null when no such
    /// child appears.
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
    
    [System.Xml.Serialization.XmlElementAttribute("acctTypeDef")]
    public spanFileDefinitionsAcctTypeDef[] acctTypeDef {
        get {
            return this.acctTypeDefField;
        }
        set {
            this.acctTypeDefField = value;
        }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("acctSubTypeDef")]
    public spanFileDefinitionsAcctSubTypeDef[] acctSubTypeDef {
        get {
            return this.acctSubTypeDefField;
        }
        set {
            this.acctSubTypeDefField = value;
        }
    }
    
    /// <summary>
    /// Without an attribute, the element name is the property name itself. Renaming the property
    /// stops existing files from filling it. It is one object, not an array, and stays null when
    /// the element is absent.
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
public class spanFileDefinitionsCurrencyDef {
    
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
    /// decimalPos is a byte, so the XML text must be an integer from 0 to 255 or deserialization
    /// fails. An absent element leaves 0.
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
public class spanFileDefinitionsAcctTypeDef {
    
    private byte isCustField;
    
    private string acctTypeField;
    
    private string nameField;
    
    private byte isNetMarginField;
    
    private byte priorityField;
    
    /// <summary>
    /// isCust, isNetMargin and priority are bytes rather than bools, so values like 1 parse while
    /// true or false fail.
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
public class spanFileDefinitionsAcctSubTypeDef {
    
    /// <summary>
    /// All three members are strings, so any text is kept as read, and nothing here checks dataType
    /// against a fixed set.
    /// </summary>
    private string acctSubTypeCodeField;
    
    private string dataTypeField;
    
    private string descriptionField;
    
    public string acctSubTypeCode {
        get {
            return this.acctSubTypeCodeField;
        }
        set {
            this.acctSubTypeCodeField = value;
        }
    }
    
    public string dataType {
        get {
            return this.dataTypeField;
        }
        set {
            this.dataTypeField = value;
        }
    }
    
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
}

[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public class spanFileDefinitionsGroupTypeDef {
    
    private byte idField;
    
    private byte nameField;
    
    public byte id {
        get {
            return this.idField;
        }
        set {
            this.idField = value;
        }
    }
    
    /// <summary>
    /// Unlike the string name members of the sibling types, this name is a byte, so text content in
    /// this element fails to deserialize.
    /// </summary>
    public byte name {
        get {
            return this.nameField;
        }
        set {
            this.nameField = value;
        }
    }
}

}
