/*
 * Builds a TemplateDataModel from template-gallery XML by walking a fixed hierarchy: the root
 * TemplateDataModel element, then Platform elements, then category elements, then Project and Item
 * lists of templates. Load parses the stream and passes the document to one lazily created
 * instance. That instance's virtual DoLoad, LoadPlatform, DoLoadCategory and LoadTemplate steps
 * call down into each other, adding each category and template both to its owner and to the
 * model's flat collections. A missing required element or attribute throws
 * InvalidTemplateStorageFormatException through LoaderXmlUtils, while a badly formatted value
 * throws the framework's parse exceptions.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.IO;
    using System.Xml.Linq;
    using EnvDTE;

    public class DataLoader {
        /// <summary>
        /// The single shared instance, created on first use by the Loader property. It holds no
        /// per-load state, so every load goes through the same object.
        /// </summary>
        private static DataLoader loader = null;

        /// <summary>
        /// Names of the child elements under a template that hold the C# and Visual Basic payloads.
        /// Each one must contain a Data element.
        /// </summary>
        static readonly string CsLanguageElementName = "CsData",
            VbLanguageElementName = "VbData";

        /// <summary>
        /// Names of the child elements read from each template element. All are required except
        /// CompatibleWithMruList and DescriptionTextSize, which LoadTemplate checks first. BindTo
        /// names an attribute, not an element.
        /// </summary>
        static class Elements {
            public const string DisableLanguageFlags = "DisableLanguageFlags";
            public const string DisableRenaming = "DisableRenaming";
            public const string CompatibleWithMruList = "CompatibleWithMruList";
            public const string DisableVisualStudioFlags = "DisableVisualStudioFlags";
            public const string ExtensionType = "ExtensionType";
            public const string ForceWizardExtension = "ForceWizardExtension";
            public const string IsWebTemplate = "IsWebTemplate";
            public const string IsWizard = "IsWizard";
            public const string LargeImage = "LargeImage";
            public const string SortOrder = "SortOrder";
            public const string StrongName = "StrongName";
            public const string Tags = "Tags";
            public const string DescriptionTextSize = "DescriptionTextSize";

            public const string Id = "Id";
            public const string Name = "Name";
            public const string Description = "Description";
            public const string Data = "Data";
            public const string BindTo = "BindTo";
        }

        private DataLoader() {
        }
        private static DataLoader Loader {
            get {
                if(loader == null)
                    loader = new DataLoader();
                return loader;
            }
        }

        /// <summary>
        /// The whole stream is parsed into memory before the model is built, so the caller can
        /// dispose the stream as soon as this returns. Invalid XML throws from XDocument.Load.
        /// </summary>
        public static TemplateDataModel Load(Stream dataStream) {
            XDocument doc = XDocument.Load(dataStream);
            return Loader.DoLoad(doc);
        }

        protected virtual TemplateDataModel DoLoad(XDocument doc) {
            TemplateDataModel dataModel = new TemplateDataModel();
            
            // The document's root must be named TemplateDataModel, or GetChildElement throws.
            // Every direct child of the root is then treated as a platform.
            XElement docElement = LoaderXmlUtils.GetChildElement(doc, "TemplateDataModel");
            foreach(XElement element in docElement.Elements()) {
                PlatformInfo platform = LoadPlatform(dataModel, element);
                dataModel.AllPlatforms.Add(platform);
            }

            return dataModel;
        }

        protected virtual PlatformInfo LoadPlatform(TemplateDataModel model, XElement platformElement) {
            PlatformInfo platform = LoadPlatformCore(platformElement);
            // Every child of a Platform element is loaded as a category. Each category is
            // registered both in the model-wide list and on its platform.
            foreach(XElement categoryElement in platformElement.Elements()) {
                CategoryInfo category = DoLoadCategory(model, platform, categoryElement);
                model.AllCategories.Add(category);
                platform.AddCategory(category);
            }

            return platform;
        }

        protected virtual PlatformInfo LoadPlatformCore(XElement platformElement) {
            // Non-Platform children of the root are rejected here rather than skipped, so the root
            // may hold only Platform elements.
            if(platformElement.Name != "Platform")
                LoaderXmlUtils.RaiseException(string.Format("'Platform' element expected instead of '{0}'", platformElement.Name));

            PlatformInfo platform = null;
            string platformName = LoaderXmlUtils.GetAttributeValue(platformElement, "Name");

            // Maps the Name attribute to a concrete PlatformInfo subtype and its PlatformType id.
            // The match is exact and case-sensitive, so for example 'wpf' falls to the default
            // branch.
            switch(platformName) {
                case "WinForms":
                    // WinForms and WPF receive a predicate that is true only for a non-null
                    // project that ProjectHeuristicHelper.IsXafProject accepts. The other
                    // platforms pass null.
                    platform = new WinFormsPlatformInfo((int)PlatformType.WinForms, platformName, (PlatformType x, object proj) => proj != null && ProjectHeuristicHelper.IsXafProject(proj));
                    break;
                case "WPF":
                    platform = new WpfPlatformInfo((int)PlatformType.WPF, platformName, (PlatformType x, object proj) => proj != null && ProjectHeuristicHelper.IsXafProject(proj));
                    break;
                case "Silverlight":
                    platform = new SilverlightPlatformInfo((int)PlatformType.Silverlight, platformName, null);
                    break;
                case "ASP.NET":
                    platform = new AspPlatformInfo((int)PlatformType.Asp, platformName, null);
                    break;
				case "Windows 10 Apps":
					platform = new UwpPlatformInfo((int)PlatformType.UWP, platformName, null);
					break;
                case "XAF":
                    platform = new XafPlatformInfo((int)PlatformType.XAF, platformName, null);
                    break;
                default:
                    // RaiseException always throws, so a null platform is never returned.
                    LoaderXmlUtils.RaiseException(string.Format("Unknown platform: {0}", platformName));
                    break;
            }

            return platform;
        }

        protected virtual CategoryInfo DoLoadCategory(TemplateDataModel model, PlatformInfo platform, XElement categoryElement) {
            CategoryInfo category = DoLoadCategoryCore(platform, categoryElement);

            // Only the first Project child and the first Item child are read. Either may be
            // absent, in which case no templates of that kind are loaded.
            XElement projectElement = categoryElement.Element("Project");
            if(projectElement != null) {
                DoLoadProjects(platform, model, category, projectElement);
            }

            XElement itemElement = categoryElement.Element("Item");
            if(itemElement != null) {
                DoLoadItems(platform, model, category, itemElement);
            }

            return category;
        }
        /// <summary>
        /// Project templates go into the category's Templates and the model's AllTemplates. The
        /// item variant below uses ItemTemplates and AllItemTemplates.
        /// </summary>
        protected void DoLoadProjects(PlatformInfo platform, TemplateDataModel model, CategoryInfo category, XElement element) {
            DoLoadTemplates(platform, category.Templates, model.AllTemplates, element);
        }
        protected void DoLoadItems(PlatformInfo platform, TemplateDataModel model, CategoryInfo category, XElement element) {
            DoLoadTemplates(platform, category.ItemTemplates, model.AllItemTemplates, element);
        }
        /// <summary>
        /// Each child element is one template. It is added to both collections passed in, so the
        /// category and the model-wide list share the same TemplateInfo instance.
        /// </summary>
        protected void DoLoadTemplates(PlatformInfo platform, TemplateCollection all, TemplateCollection categoryCol, XElement element) {
            foreach(XElement itemTemplateElement in element.Elements()) {
                TemplateInfo template = LoadTemplate(platform, itemTemplateElement);
                all.Add(template);
                categoryCol.Add(template);
            }
        }

        protected virtual CategoryInfo DoLoadCategoryCore(PlatformInfo platform, XElement categoryElement) {
            return new CategoryInfo(platform, LoaderXmlUtils.GetAttributeValue(categoryElement, "Name"));
        }

        protected virtual TemplateInfo LoadTemplate(PlatformInfo platform, XElement element) {
            // Id, Name and Description are required, and Id must parse as an int.
            TemplateInfo template = new TemplateInfo(platform, 
                LoaderXmlUtils.GetIntElementValue(element, Elements.Id),
                LoaderXmlUtils.GetStringElementValue(element, Elements.Name),
                LoaderXmlUtils.GetStringElementValue(element, Elements.Description));

            // Both the CsData and VbData children are required, even if only one language is used.
            // An empty Data element yields null bytes.
            template.CsData = LoadCsData(template, element);
            template.VbData = LoadVbData(template, element);

            // The template source always comes from the BindTo attribute of the CsData/Data
            // element, never from VbData.
            template.TemplateSource = GetTemplateSource(element);

            // Enum.Parse accepts a member name or a number, and for flag enums a comma-separated
            // list such as 'A, B'.
            template.DisableLanguageFlags = LoaderXmlUtils.GetEnumElementValue<LanguageFlags>(element, Elements.DisableLanguageFlags);
            template.DisableRenaming = LoaderXmlUtils.GetBooleanElementValue(element, Elements.DisableRenaming);
            // CompatibleWithMruList and DescriptionTextSize are optional. When the element is
            // absent, the property keeps the value TemplateInfo gives it.
            if(LoaderXmlUtils.ContainsProperty(element, Elements.CompatibleWithMruList))
                template.CompatibleWithMruList = LoaderXmlUtils.GetBooleanElementValue(element, Elements.CompatibleWithMruList);
            template.DisableVisualStudioFlags = LoaderXmlUtils.GetEnumElementValue<VisualStudioFlags>(element, Elements.DisableVisualStudioFlags);
            template.ExtensionType = LoaderXmlUtils.GetStringElementValue(element, Elements.ExtensionType);
            template.ForceWizardExtension = LoaderXmlUtils.GetBooleanElementValue(element, Elements.ForceWizardExtension);
            template.IsWebTemplate = LoaderXmlUtils.GetBooleanElementValue(element, Elements.IsWebTemplate);
            template.IsWizard = LoaderXmlUtils.GetBooleanElementValue(element, Elements.IsWizard);
            // LargeImage holds base64 text. An empty element leaves the image null.
            template.LargeImage = LoaderXmlUtils.GetBinaryElementValue(element, Elements.LargeImage);
            template.SortOrder = LoaderXmlUtils.GetIntElementValue(element, Elements.SortOrder);
            template.StrongName = LoaderXmlUtils.GetStringElementValue(element, Elements.StrongName);
            template.Tags = LoaderXmlUtils.GetStringElementValue(element, Elements.Tags);
            if(LoaderXmlUtils.ContainsProperty(element, Elements.DescriptionTextSize))
                template.DescriptionTextSize = LoaderXmlUtils.GetEnumElementValue<TextSize>(element, Elements.DescriptionTextSize);
            return template;
        }

        protected TemplateData LoadCsData(TemplateInfo template, XElement element) {
            return LoadBinaryTemplateData(template, element, CsLanguageElementName);
        }
        protected TemplateData LoadVbData(TemplateInfo template, XElement element) {
            return LoadBinaryTemplateData(template, element, VbLanguageElementName);
        }

        /// <summary>
        /// Finds the named language child and decodes its Data element. A missing child or a
        /// missing Data element throws InvalidTemplateStorageFormatException.
        /// </summary>
        protected TemplateData LoadBinaryTemplateData(TemplateInfo template, XElement element, string childElementName) {
            XElement csDataElement = LoaderXmlUtils.GetChildElement(element, childElementName);
            byte[] binData = LoaderXmlUtils.GetBinaryElementValue(csDataElement, Elements.Data);
            return new TemplateData(template, binData);
        }

        protected string GetTemplateSource(XElement templateElement) {
            return templateElement.Element(CsLanguageElementName).Element(Elements.Data).Attribute(Elements.BindTo).Value;
        }
    }
}
