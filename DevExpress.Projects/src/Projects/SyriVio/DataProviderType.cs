/*
 * Two data provider kinds: a database or an embedded resource.
 */
namespace DevExpress.Projects.SyriVio {
    public enum DataProviderType {
        Database,
        EmbeddedResource
    }
}
