/*
 * Base for provider arguments: it stores one untyped source object that subclasses expose through
 * typed properties.
 */
namespace DevExpress.Projects.SyriVio {

    public abstract class DataProviderArgBase {
        private object sourceData;

        public DataProviderArgBase(object sourceData) {
            this.sourceData = sourceData;
        }

        protected object SourceData {
            get { return sourceData; }
        }
    }
}
