/*
 * Builds a template data model from an XML manifest resource. The argument supplies the resource
 * name and the assembly, and DataLoader parses the stream, which is disposed afterward.
 */
namespace DevExpress.Projects.SyriVio {
    using System.IO;
    using System.Reflection;

    public class EmbeddedResourceDataProvider : DataProviderBase {
        public override TemplateDataModel CreateDataModel(DataProviderArgBase arg) {
            // Any other argument type throws InvalidCastException here.
            EmbeddedResourceDataProviderArg args = (EmbeddedResourceDataProviderArg)arg;
            return CreateDataModelCore(args.Resource, args.Assembly);
        }

        protected virtual TemplateDataModel CreateDataModelCore(string resource, Assembly assembly) {
            TemplateDataModel model;
            using (Stream stream = assembly.GetManifestResourceStream(resource)) {
                model = DataLoader.Load(stream);
            }
            return model;
        }
    }
}
