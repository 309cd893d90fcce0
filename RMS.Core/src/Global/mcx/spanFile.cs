/*
 * Maps the document's root element for XmlSerializer: the type carries the root name in no
 * namespace, and Deserialize returns one instance whose four properties come from same-named child
 * elements. definitions and pointInTime nest further typed objects.
 */
using System.Xml.Serialization;

namespace RMS.Global.mcx
{
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class spanFile {
    
        private decimal fileFormatField;
    
        /// <summary>
        /// created is a ulong, so negative or fractional text makes Deserialize throw; if the
        /// element is absent it stays 0.
        /// </summary>
        private ulong createdField;
    
        private spanFileDefinitions definitionsField;
    
        private spanFilePointInTime pointInTimeField;
    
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

}
