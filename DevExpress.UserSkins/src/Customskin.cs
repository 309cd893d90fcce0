/*
 * Exposes a fixed pair of skin name strings through one read-only property.
 */
namespace DevExpress.UserSkins {
    public class Customskin {
        public Customskin() {}
        public string[] SkinInfo1 {
            get {
                // Each read builds a new array.
                return new string[] { "MySkin_DevExpress Style1", "myskin_devexpress style1." };
            }
        }
    }
}
