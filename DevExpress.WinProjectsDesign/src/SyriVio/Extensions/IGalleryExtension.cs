using System.Collections.Generic;
using System.Windows;

namespace DevExpress.SyriVio.Extensions {
    /// <summary>
    /// A template's extension object, created by reflection from TemplateInfo.ExtensionType: it
    /// supplies the options UI and takes part in adding the item.
    /// </summary>
    [System.CLSCompliant(false)]
    public interface IGalleryExtension {
        void Initialize(GalleryExtensionArgs args, string lang);
        string InitializeParam(GalleryExtensionArgs args, string key, string value);
        IEnumerable<string> GetUsings(GalleryExtensionArgs args);
        IEnumerable<string> GetXmlns(GalleryExtensionArgs args);
        UIElement CreateCustomizationControl();
        void InitOptionsPanel(IOptionsPanel panelOptions);
        int? OptionsAreaWidth { get; }
        void AddItem(IGalleryContext context);
        void ProjectItemAdded(object projectItem);
    }
}
