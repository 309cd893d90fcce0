/*
 * Loads a template file from a path and returns the text of its single DefaultName element in the
 * root's default namespace.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.Xml.Linq;
    using System.Linq;
    
    public class XmlHelper {
        public static string GetDefaultItemName(string path) {
            XDocument doc = XDocument.Load(path);
            var errorIds = doc.Root.Descendants(doc.Root.GetDefaultNamespace() + "DefaultName");
            // Zero matches or several matches both return null.
            if(errorIds.Count() != 1) return null;
            return errorIds.First().Value;
        }
    }
}
