/*
 * Reads required attributes and child elements from template XML and converts their text to typed
 * values. A missing node is reported through RaiseException, which always throws
 * InvalidTemplateStorageFormatException with a message naming the parent and the missing name. The
 * typed getters all go through GetStringElementValue, so a missing child fails the same way. Badly
 * formatted text fails with the framework's parse exceptions instead.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.Xml.Linq;
    
    public class LoaderXmlUtils {
        public static string GetAttributeValue(XElement element, string attributeName) {
            XAttribute attr = element.Attribute(attributeName);
            // RaiseException never returns, so attr is non-null below.
            if(attr == null) RaiseException(string.Format("{0} attribute is not found for {1} element", attributeName, element.Name));

            return attr.Value;
        }

        public static XElement GetChildElement(XDocument element, string childElementName) {
            // For a document, the only possible child is its root, and error messages name the
            // parent 'XDocument'.
            return GetChildElementCore(element, "XDocument", childElementName);
        }

        public static XElement GetChildElement(XElement element, string childElementName) {
            return GetChildElementCore(element, element.Name.ToString(), childElementName);
        }

        public static bool ContainsProperty(XElement element, string propertyName) {
            // Checks presence only, so callers can test for optional elements without triggering
            // the required-element exception.
            return element.Element(propertyName) != null;
        }

        static XElement GetChildElementCore(XContainer element, string elementName, string childElementName) {
            XElement childElement = element.Element(childElementName);
            if(childElement == null) RaiseException(string.Format("{0} element must contain the {1} element", elementName, childElementName));
            return childElement;
        }

        public static void RaiseException(string msg) {
            throw new InvalidTemplateStorageFormatException(msg);
        }

        public static int GetIntElementValue(XElement element, string childElementName) {
            string value = GetStringElementValue(element, childElementName);
            return int.Parse(value);
        }

        public static string GetStringElementValue(XElement element, string childElementName) {
            XElement childElement = GetChildElement(element, childElementName);
            return childElement.Value;
        }

        public static T GetEnumElementValue<T>(XElement element, string childElementName) where T : struct {
            string value = GetStringElementValue(element, childElementName);
            // Enum.Parse is case-sensitive and also accepts numeric text, so '2' parses even
            // without a matching named member.
            return (T) Enum.Parse(typeof(T), value);
        }

        public static bool GetBooleanElementValue(XElement element, string childElementName) {
            string value = GetStringElementValue(element, childElementName);
            // bool.Parse ignores case but accepts only True or False, not 1 or 0.
            return bool.Parse(value);
        }

        public static byte[] GetBinaryElementValue(XElement element, string childElementName) {
            string value = GetStringElementValue(element, childElementName);
            // An empty element means no data and yields null rather than an empty array.
            if(!string.IsNullOrEmpty(value))
                return Convert.FromBase64String(value);
            return null;
        }
    }

    public class InvalidTemplateStorageFormatException : Exception {
        public InvalidTemplateStorageFormatException(string msg) : base(msg) { }
    }
}
