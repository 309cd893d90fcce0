/*
 * Context handed to gallery extensions while a template runs. It carries the parent generator's
 * language, extended field value and DTE, a root folder that can be swapped, and a cancel flag.
 * AddItem lets an extension add further items: it looks up a template by strong name and runs a
 * fresh item generator that takes this context as its parent.
 */
using System;
using EnvDTE;
using DevExpress.SyriVio.Extensions;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
    internal class GalleryContextObj : IGalleryContext {
        private Action<IGalleryContext, string> doDefault;
        private bool cancel;
        private ProjectItems rootFolder;
        private DteTemplateGeneratorBase gen;
        private IGalleryContext parentContext;
        private IGalleryExtension parentExtObj;
        private string itemName;
        public GalleryContextObj(DteTemplateGeneratorBase gen, IGalleryContext parentContext, IGalleryExtension parentExtObj, Action<IGalleryContext, string> doDefault, ProjectItems rootFolder, string itemName) {
            this.gen = gen;
            this.parentContext = parentContext;
            this.parentExtObj = parentExtObj;
            this.cancel = false;
            this.doDefault = doDefault;
            this.rootFolder = rootFolder;
            this.itemName = itemName;
        }
        public string ItemName { get { return this.itemName; } }
        /// <summary>
        /// Only sets the flag exposed through Cancel; nothing in this class acts on it.
        /// </summary>
        public void CancelDefault() {
            this.cancel = true;
        }
        public void ChangeRootFolder(object root) {
            // The argument must be an EnvDTE ProjectItems collection; any other object makes the
            // cast throw InvalidCastException.
            this.rootFolder = (ProjectItems)root;
        }
        public void AddItem(object rootFolder, string strongName, string itemName) {
            // Shorthand that passes no extension object and picks the plain
            // DteItemTemplateGenerator rather than the synchronous one.
            AddItem(rootFolder, strongName, itemName, null, false);
        }
        public void AddItem(object rootFolder, string strongName, string itemName, IGalleryExtension extensionObj, bool syncCall) {
            // If the data model has no template with this strong name,
            // TemplateNotFoundGalleryExtensionException is thrown before any generator is created.
            TemplateInfo template = this.gen.Environment.DataModel.FindItemTemplateByStrongName(strongName);
            if (template == null)
                throw new TemplateNotFoundGalleryExtensionException();
            DteItemTemplateGenerator itemGen = CreateItemGen(this.gen.Environment, this, extensionObj, syncCall);
            itemGen.RootFolder = (ProjectItems)rootFolder;
            // The new item inherits the parent generator's extended field value and language, and
            // is placed in the folder passed to this call, not in this context's RootFolder.
            itemGen.Generate(itemName, this.gen.ExtendedFieldValue, this.gen.Language, template);
        }
        protected virtual DteItemTemplateGenerator CreateItemGen(IExtensionEnvironment environment, IGalleryContext parentContext, IGalleryExtension extensionObj, bool syncCall) {
            // A true syncCall selects SynchronousDteItemTemplateGenerator; otherwise the plain
            // generator is built.
            if (syncCall)
                return new SynchronousDteItemTemplateGenerator(environment, parentContext, extensionObj);
            return new DteItemTemplateGenerator(this.gen.Environment, this, extensionObj);
        }
        public bool IsCSharp { get { return this.gen.Language == TemplateLanguage.CSharp; } }
        public bool IsVb { get { return this.gen.Language == TemplateLanguage.VisualBasic; } }
        public object Dte { get { return this.gen.Environment.Dte; } }
        public IGalleryContext ParentContext { get { return this.parentContext; } }
        public IGalleryExtension ParentExtensionObj { get { return this.parentExtObj; } }
        public object RootFolder { get { return this.rootFolder; } }
        public bool Cancel { get { return this.cancel; } }
        public Action<IGalleryContext, string> DoDefault { get { return this.doDefault; } }
        public string ExtendedFieldValue { get { return this.gen.ExtendedFieldValue; } }
    }
}
