// Stands in for DevExpress.Utils.Design.DXGalleryServiceProvider (DevExpress design-time library):
// the channel through which a designer command hands its startup context to the gallery wizard.
// No designer command exists here, so no context is ever handed over.
namespace DevExpress.Utils.Design {
    public class DXGalleryServiceProvider {
        public static readonly DXGalleryServiceProvider Service = new DXGalleryServiceProvider();
        public GalleryStartupContext GetStartupContext() {
            return GalleryStartupContext.Null;
        }
    }
}
