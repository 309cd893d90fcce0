// Stands in for DevExpress.Utils.About.UAlgo (DevExpress library): the product-usage recorder the
// wizard and the template generators report their events to. It counts the events it is given.
using System.Collections.Generic;

namespace DevExpress.Utils.About {
    public enum ProductKind : byte { DXperienceWin = 1 }
    public enum ActionClassID : byte { TemplateGenerated = 1 }
    public class UAlgo {
        public static readonly UAlgo Default = new UAlgo();
        public Dictionary<string, int> Events { get; } = new Dictionary<string, int>();
        public void DoEventTemplate(byte product, object wizard, object[] customParams) {
            Count(product + ":" + wizard.GetType().Name);
        }
        public void DoEvent(byte action, byte platform, string name) {
            Count(action + ":" + platform + ":" + name);
        }
        void Count(string key) {
            int n;
            Events.TryGetValue(key, out n);
            Events[key] = n + 1;
        }
    }
}
