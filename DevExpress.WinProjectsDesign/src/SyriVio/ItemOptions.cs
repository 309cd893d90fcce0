using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Which item template (by strong name) to add, and under which file name.
    /// </summary>
    [System.CLSCompliant(false)]
    public class ItemOptions {
        public ItemOptions(string templateId, string itemName, WizardArgsInfo args) {
            TemplateId = templateId;
            ItemName = itemName;
        }
        public string TemplateId { get; private set; }
        public string ItemName { get; private set; }
    }
}
