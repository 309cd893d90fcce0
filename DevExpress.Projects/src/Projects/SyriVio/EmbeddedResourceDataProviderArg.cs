/*
 * Carries a manifest resource name and the assembly to read it from. The name is stored as the
 * base class's source data and read back through Resource.
 */
namespace DevExpress.Projects.SyriVio {
    using System.Reflection;
    
    public class EmbeddedResourceDataProviderArg : DataProviderArgBase {
        private Assembly assembly;
        public EmbeddedResourceDataProviderArg(string resource) 
            : this(resource, null) {
        }
        public EmbeddedResourceDataProviderArg(string resource, Assembly assembly)
            : base(resource) {
            this.assembly = assembly;
        }

        public Assembly Assembly {
            get {
                // When no assembly was given, the first read caches
                // Assembly.GetExecutingAssembly(), which is the assembly containing this code.
                if (assembly == null)
                    assembly = Assembly.GetExecutingAssembly();
                return assembly;
            }
        }
        public string Resource {
            get {
                return SourceData as string;
            }
        }
    }
}
