/*
 * Describes a file whose bytes come from a resource embedded in an assembly. Reading FileContent
 * passes the stored resource URI to LoadResource, which gives the assembly and resource name to a
 * ContentProcessor that is created on first use and kept for later reads.
 */
namespace DevExpress.Projects.Installers {
    using System.Reflection;

    public class EmbededResourceFileDescriptor : FileDescriptor {
        ContentProcessor instanceCore;

        public EmbededResourceFileDescriptor(Assembly assembly, string fileName, string fileUri) {
            Assembly = assembly;
            FileName = fileName;
            EmbededResourceURI = fileUri;
        }
        public byte[] LoadResource(string resource) {
            return Instance.Process(Assembly, resource);
        }
        public override byte[] FileContent {
            get { return LoadResource(EmbededResourceURI); }
            // Assignments are ignored, so every read of FileContent loads the resource again.
            set { }
        }
        public Assembly Assembly { get; private set; }
        public string EmbededResourceURI { get; set; }
        public TemplateInfo TemplateInfo { get; private set; }

        protected ContentProcessor Instance {
            get {
                if(instanceCore == null) {
                    instanceCore = CreateInstanceCore();
                }
                return instanceCore;
            }
        }
        protected virtual ContentProcessor CreateInstanceCore() {
            return new ContentProcessor(this);
        }
    }
}
