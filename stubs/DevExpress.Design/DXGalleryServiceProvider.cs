// Stands in for DevExpress.Utils.Design.DXGalleryServiceProvider (DevExpress design-time library):
// the channel through which a designer command hands its startup context to the gallery wizard.
namespace DevExpress.Utils.Design {
    public class DXGalleryServiceProvider {
        public static readonly DXGalleryServiceProvider Service = new DXGalleryServiceProvider();
        GalleryStartupContext context = GalleryStartupContext.Null;
        public void SetStartupContext(GalleryStartupContext startupContext) {
            context = startupContext ?? GalleryStartupContext.Null;
        }
        public GalleryStartupContext GetStartupContext() {
            return context;
        }
    }
}
