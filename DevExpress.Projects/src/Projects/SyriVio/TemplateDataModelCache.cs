/*
 * Lazily builds one template data model from an embedded resource in this class's assembly and
 * serves it through the static DataModel property; Destroy clears it so the next read reloads.
 */
namespace DevExpress.Projects.SyriVio {
	public class TemplateDataModelCache {
		private static TemplateDataModelCache instance = null;
		private TemplateDataModel dataModel;
		internal static readonly string StorageResourceId = "DevExpress.Projects.Installers.SyriVio.Templates.templates.auto";
		protected TemplateDataModelCache() {
			// The resource is read once per instance, during the first DataModel access.
			dataModel = CreateDataModel(GetType().Assembly);
		}
		protected virtual TemplateDataModel CreateDataModel(System.Reflection.Assembly assembly) {
			DataProviderBase provider = DataProviderBaseFactory.CreateProvider(DataProviderType.EmbeddedResource);
			return provider.CreateDataModel(new EmbeddedResourceDataProviderArg(StorageResourceId, assembly));
		}
		private static TemplateDataModelCache Instance {
			get {
				if(instance == null) {
					instance = new TemplateDataModelCache();
				}
				return instance;
			}
		}
		public static TemplateDataModel DataModel { get { return TemplateDataModelCache.Instance.dataModel; } }
		public static void Destroy() {
			// The next DataModel read builds a new instance and reloads the resource.
			instance = null;
		}
	}
}
