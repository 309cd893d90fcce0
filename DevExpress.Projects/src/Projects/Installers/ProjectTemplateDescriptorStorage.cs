/*
 * Holds project template descriptors keyed by string, which each subclass fills in the abstract
 * method that the constructor calls.
 */
namespace DevExpress.Projects.Installers {
    using System.Collections.Generic;

    public abstract class ProjectTemplateDescriptorStorage {
        public Dictionary<string, ProjectTemplateDescriptor> Projects;

        public ProjectTemplateDescriptorStorage() {
            // This call runs before the derived constructor's body, so the override sees only the
            // derived fields that initializers set.
            CreateEmbededResourceFileDescriptors();
        }
        protected abstract void CreateEmbededResourceFileDescriptors();
    }
}
