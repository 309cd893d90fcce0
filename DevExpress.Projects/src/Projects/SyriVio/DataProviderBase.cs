/*
 * Abstract source of a TemplateDataModel, built from a provider-specific argument object.
 */
namespace DevExpress.Projects.SyriVio {
    public abstract class DataProviderBase {
        public abstract TemplateDataModel CreateDataModel(DataProviderArgBase arg);
    }
}
