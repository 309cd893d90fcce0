/*
 * Maps a DataProviderType to a provider. Only EmbeddedResource is supported; every other value
 * throws ProviderNotFoundException.
 */
namespace DevExpress.Projects.SyriVio {

    public class DataProviderBaseFactory {
        public static DataProviderBase CreateProvider(DataProviderType providerType) {
            switch(providerType) {
                case DataProviderType.EmbeddedResource: return new EmbeddedResourceDataProvider();
                default: throw new ProviderNotFoundException();
            }
        }
    }
}
