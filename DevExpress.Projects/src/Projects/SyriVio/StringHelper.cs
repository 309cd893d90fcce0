/*
 * Splits item names into stem and extension, and splits 'assembly, type' extension specs into
 * their two parts.
 */
namespace DevExpress.Projects.SyriVio {
    using System;

    public class StringHelper {
        public static void ParseDefaultItemName(string itemName, out string prefix, out string suffix) {
            prefix = suffix = string.Empty;

            // The split is at the last dot, so the suffix keeps the dot: 'My.Form.cs' gives
            // 'My.Form' and '.cs'. A name without a dot throws.
            int extensionIndex = itemName.LastIndexOf('.');
            if(extensionIndex == -1)
                throw new InvalidDefaultItemNameException();

            prefix = itemName.Substring(0, extensionIndex);
            suffix = itemName.Substring(extensionIndex, itemName.Length - extensionIndex);
        }

        public static bool ParseExtensionType(string extension, out string assembly, out string typeName) {
            assembly = typeName = string.Empty;
            if(string.IsNullOrEmpty(extension))
                return false;
            string[] items = extension.Split(',');
            // Exactly one comma is required. 'Asm, Ns.Type' gives 'Asm' and 'Ns.Type', while an
            // assembly-qualified name with version parts returns false with both outputs empty.
            if(items.Length != 2)
                return false;
            assembly = items[0].Trim();
            typeName = items[1].Trim();
            return true;
        }
    }
}
