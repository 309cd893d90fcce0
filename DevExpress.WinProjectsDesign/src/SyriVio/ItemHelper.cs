using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Adds the item template named by strong name in the options; an unknown name throws.
    /// </summary>
    [System.CLSCompliant(false)]
    public class ItemHelper {
        readonly EnvDTE.DTE dte;
        readonly ItemOptions options;
        public ItemHelper(EnvDTE.DTE dte, ItemOptions options) {
            this.dte = dte;
            this.options = options;
        }
        public void AddItem() {
            TemplateInfo template = TemplateDataModelCache.DataModel.FindItemTemplateByStrongName(options.TemplateId);
            if(template == null)
                throw new TemplateNotFoundException(options.TemplateId);
            new MUTItemHelper(dte, template, options.ItemName).AddItem();
        }
    }
}
