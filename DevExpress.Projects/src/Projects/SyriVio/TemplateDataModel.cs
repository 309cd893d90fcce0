/*
 * Keeps the in-memory template catalog: platforms, categories, project templates and item
 * templates, each in its own collection owned by TemplateDataModel. The model answers lookups over
 * these collections, such as known platform by type, item template by strong name, template kind
 * and owning category. Each PlatformInfo holds its categories and decides compatibility with other
 * platform types. It checks an exact or All match first, then an optional caller-supplied callback
 * for partially compatible types, then a per-subclass rule. TemplateInfo carries template metadata
 * and per-language data, and can create an extension object from an "assembly, class" style string
 * by reflection. The collection classes add find helpers over their backing List, a reorder step,
 * and a sort that puts templates with an explicit SortOrder first.
 */
using System.Collections;

namespace DevExpress.Projects.SyriVio {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DevExpress.Projects.SyriVio.Extensions;

    /// <summary>
    /// Owns the four top-level collections. The lookups here search them in insertion order and
    /// return the first match.
    /// </summary>
    public class TemplateDataModel : IDisposable {

        public TemplateDataModel() {
            AllPlatforms = new PlatformCollection();
            AllCategories = new CategoryCollection();
            AllTemplates = new TemplateCollection();
            AllItemTemplates = new TemplateCollection();
        }

        public PlatformCollection AllPlatforms { get; private set; }
        public CategoryCollection AllCategories { get; private set; }
        public TemplateCollection AllTemplates { get; private set; }
        public TemplateCollection AllItemTemplates { get; private set; }
        
        /// <summary>
        /// Matches the platform's ToString text, which is its Platform string, against the type's
        /// string form while ignoring case. It throws instead of returning null when no platform
        /// matches.
        /// </summary>
        public PlatformInfo GetKnownPlatform(PlatformType platformType) {
            string platform = platformType.PlatformTypeToString();
            foreach(PlatformInfo pi in AllPlatforms) {
                if(string.Equals(pi.ToString(), platform, StringComparison.OrdinalIgnoreCase))
                    return pi;
            }
            throw new CannotFindKnownPlatformInfoException();
        }
        /// <summary>
        /// Any exception from converting the Platform string is wrapped, so callers only need to
        /// catch CannotFindKnownPlatformTypeException.
        /// </summary>
        public PlatformType GetKnownPlatformType(PlatformInfo platformInfo) {
            try {
                return platformInfo.Platform.ToPlatformType();
            }
            catch(Exception e) {
                throw new CannotFindKnownPlatformTypeException(e);
            }
        }
        /// <summary>
        /// Returns a new collection that holds the same TemplateInfo references, so callers can
        /// add, remove or sort it without changing the model's lists.
        /// </summary>
        public TemplateCollection GetAllTemplates(TemplateType templateType) {
            return templateType == TemplateType.Project ? GetAllProjectTemplatesCore() : GetAllItemTemplatesCore();
        }
        /// <summary>
        /// Searches item templates only, ignoring case. A null or empty name returns null without
        /// searching.
        /// </summary>
        public TemplateInfo FindItemTemplateByStrongName(string strongName) {
            if(string.IsNullOrEmpty(strongName))
                return null;
            foreach(TemplateInfo ti in AllItemTemplates) {
                if(string.Equals(ti.StrongName, strongName, StringComparison.OrdinalIgnoreCase))
                    return ti;
            }
            return null;
        }
        /// <summary>
        /// Anything not found in AllTemplates counts as an item template, including a template the
        /// model does not hold at all. TemplateInfo does not override Equals, so Contains compares
        /// references.
        /// </summary>
        public TemplateType GetTemplateType(TemplateInfo ti) {
            if(!AllTemplates.Contains(ti))
                return TemplateType.Item;
            return TemplateType.Project;
        }
        /// <summary>
        /// Checks both the project and item lists of each category, and returns null when no
        /// category holds the template.
        /// </summary>
        public CategoryInfo FindOwnerCategory(TemplateInfo ti) {
            foreach(CategoryInfo ci in AllCategories) {
                if(ci.Contains(ti))
                    return ci;
            }
            return null;
        }
        /// <summary>
        /// Visits project templates first and then item templates.
        /// </summary>
        public void ForEachTemplate(Action<TemplateInfo> action) {
            foreach(TemplateInfo ti in AllTemplates) {
                action(ti);
            }
            foreach(TemplateInfo ti in AllItemTemplates) {
                action(ti);
            }
        }

        protected virtual TemplateCollection GetAllProjectTemplatesCore() {
            TemplateCollection res = new TemplateCollection();
            res.AddTemplatesRange(AllTemplates);
            return res;
        }
        protected virtual TemplateCollection GetAllItemTemplatesCore() {
            TemplateCollection res = new TemplateCollection();
            res.AddTemplatesRange(AllItemTemplates);
            return res;
        }
        #region IDisposable Members
        public void Dispose() {
            Dispose(true);
        }
        /// <summary>
        /// The base implementation releases nothing. Subclasses override it to free their own
        /// resources.
        /// </summary>
        protected virtual void Dispose(bool disposing) {

        }
        #endregion       
    }

    /// <summary>
    /// Platforms compare equal by Id alone, so two instances of different subclasses with the same
    /// Id are treated as the same platform by Equals, hashing and collection lookups.
    /// </summary>
    public abstract class PlatformInfo : ModelItemBase {
        private CategoryCollection categories;
        private PlatformType[] partiallyCompatiblePlatforms;
        /// <summary>
        /// Optional caller-supplied check for the partially compatible platform types. It is given
        /// the requested type and the project object.
        /// </summary>
        private readonly Func<PlatformType, object, bool> getIsCompatible;

        public PlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible) {
            Id = id;
            Platform = platform;
            categories = new CategoryCollection();
            this.getIsCompatible = getIsCompatible;
            // This virtual call runs before the subclass constructor body, so an override may rely
            // only on constants, not on fields its own constructor sets.
            this.partiallyCompatiblePlatforms = GetPartiallyCompatiblePlatforms();
        }

        public int Id { get; private set; }
        public string Platform { get; private set; }
        public abstract PlatformType PlatformTypeCore { get; }
        public abstract byte UAlgoPlatformCode { get; }
        public override bool Equals(object obj) {
            PlatformInfo pi = obj as PlatformInfo;
            if(pi == null)
                return false;
            return Id == pi.Id;
        }
        public override int GetHashCode() {
            return Id;
        }
        public override string ToString() {
            return Platform;
        }
        /// <summary>
        /// True if at least one category of this platform has a template of the given kind whose
        /// Visual Studio flags are not all disabled.
        /// </summary>
        public bool ContainsAnyVisibleTemplate(TemplateType templateType) {
            foreach(CategoryInfo ci in categories) {
                if(ci.ContainsAnyVisibleTemplate(templateType))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Decides in three steps. An exact type match or All is true. A partially compatible type
        /// is decided by the callback when one was supplied. Otherwise the subclass rule answers.
        /// For example, WinForms asked about XAF returns the callback's result, or false through
        /// IsCompatibleWithCore when the callback is null. WinForms asked about WPF returns true.
        /// </summary>
        public bool IsCompatibleWith(PlatformType platformType, object project) {
            if(PlatformTypeCore == platformType || platformType == PlatformType.All)
                return true;
            if(PartiallyCompatiblePlatforms.Contains(platformType) && getIsCompatible != null)
                return getIsCompatible(platformType, project);
            return IsCompatibleWithCore(platformType);
        }
        protected abstract bool IsCompatibleWithCore(PlatformType platformType);

        /// <summary>
        /// Called from within the assembly when a category is attached. Repeated calls add the same
        /// category again.
        /// </summary>
        internal void AddCategory(CategoryInfo category) {
            categories.Add(category);
        }
        protected virtual PlatformType[] GetPartiallyCompatiblePlatforms() {
            return new PlatformType[0];
        }
        protected PlatformType[] PartiallyCompatiblePlatforms {
            get { return partiallyCompatiblePlatforms; }
        }
    }

    public class WinFormsPlatformInfo : PlatformInfo {
        public WinFormsPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible)
            : base(id, platform, getIsCompatible) {
        }
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return platformType == PlatformType.WPF;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.WinForms; }
        }
        public override byte UAlgoPlatformCode {
            get { return 1; }
        }
        /// <summary>
        /// XAF is the only type that reaches the callback for WinForms.
        /// </summary>
        protected override PlatformType[] GetPartiallyCompatiblePlatforms() {
            return new PlatformType[] { PlatformType.XAF };
        }
    }

    public class WpfPlatformInfo : PlatformInfo {
        public WpfPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible)
            : base(id, platform, getIsCompatible) {
        }
        /// <summary>
        /// WPF and WinForms each accept the other, so the compatibility between them is symmetric.
        /// </summary>
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return platformType == PlatformType.WinForms;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.WPF; }
        }
        public override byte UAlgoPlatformCode {
            get { return 3; }
        }
        protected override PlatformType[] GetPartiallyCompatiblePlatforms() {
            return new PlatformType[] { PlatformType.XAF };
        }
    }

    public class SilverlightPlatformInfo : PlatformInfo {
        public SilverlightPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible)
            : base(id, platform, getIsCompatible) {
        }
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return false;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.Silverlight; }
        }
        public override byte UAlgoPlatformCode {
            get { return 4; }
        }
    }

    public class AspPlatformInfo : PlatformInfo {
        public AspPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible)
            : base(id, platform, getIsCompatible) {
        }
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return false;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.Asp; }
        }
        public override byte UAlgoPlatformCode {
            get { return 2; }
        }
    }

    public class UwpPlatformInfo : PlatformInfo {
        public UwpPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible) : base(id, platform, getIsCompatible) { }
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return false;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.UWP; }
        }
        public override byte UAlgoPlatformCode {
            get { return 5; }
        }
    }

    public class XafPlatformInfo : PlatformInfo {
        public XafPlatformInfo(int id, string platform, Func<PlatformType, object, bool> getIsCompatible) : base(id, platform, getIsCompatible) { }
        /// <summary>
        /// Beyond its own type, XAF accepts WPF here. WinForms requests are rejected unless handled
        /// earlier.
        /// </summary>
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return platformType == PlatformType.All || platformType == PlatformType.WPF;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.XAF; }
        }
        public override byte UAlgoPlatformCode {
            get { return 6; }
        }
    }

    /// <summary>
    /// The "All" pseudo-platform has Id -1 and no callback, and accepts every platform type.
    /// </summary>
    public class AllPlatformInfo : PlatformInfo {
        public AllPlatformInfo() : base(-1, "All", null) { }
        protected override bool IsCompatibleWithCore(PlatformType platformType) {
            return true;
        }
        public override PlatformType PlatformTypeCore {
            get { return PlatformType.All; }
        }
        public override byte UAlgoPlatformCode {
            get { return 0; }
        }
    }

    /// <summary>
    /// Groups a platform's project templates and item templates in two separate lists.
    /// </summary>
    public class CategoryInfo : ModelItemBase {
        private PlatformInfo platform;

        public CategoryInfo(PlatformInfo platform, string name) {
            this.platform = platform;
            Name = name;
            Templates = new TemplateCollection();
            ItemTemplates = new TemplateCollection();
        }

        public PlatformInfo Platform {
            get { return platform; }
        }
        public string Name { get; private set; }
        public TemplateCollection Templates { get; private set; }
        public TemplateCollection ItemTemplates { get; private set; }

        /// <summary>
        /// Returns the first visible template of the given kind whose web flag equals isWeb, in
        /// list order, or null when none matches.
        /// </summary>
        public TemplateInfo GetDefaultTemplate(TemplateType templateType, bool isWeb) {
            return GetTemplates(templateType).Where(t => t.IsWebTemplate == isWeb && t.IsVisible).FirstOrDefault();
        }
        public TemplateCollection GetTemplates(TemplateType templateType) {
            return templateType == TemplateType.Project ? Templates :  ItemTemplates;
        }
        public bool Contains(TemplateInfo ti) {
            return Templates.Contains(ti) || ItemTemplates.Contains(ti);
        }
        /// <summary>
        /// A template counts as visible unless all of its Visual Studio flags are disabled.
        /// </summary>
        public bool ContainsAnyVisibleTemplate(TemplateType templateType) {
            TemplateCollection col = GetTemplates(templateType);
            return col.Any(x => x.IsVisible);
        }
        public override string ToString() {
            return Name;
        }
    }

    /// <summary>
    /// Holds one template's metadata. The constructor sets every settable property to a neutral
    /// default, such as empty strings, null data and images, default sort order, and no disabled
    /// flags.
    /// </summary>
    public class TemplateInfo : ModelItemBase {
        /// <summary>
        /// Marks a template without an explicit position. The comparer in TemplateCollection sorts
        /// such templates after every template that has an explicit order.
        /// </summary>
        public static readonly int DefaultSortOrder = -1;

        int counter;
        PlatformInfo platform;
        object extensionObjCore;

        public TemplateInfo(PlatformInfo platform, int id, string name, string description ) {
            this.platform = platform;
            Id = id;
            Name = name;
            Description = description;
            WizardContext = null;
            IsWizard = false;
            ReplaceExistingItem = false;
            Tags = StrongName = string.Empty;
            DescriptionTextSize = TextSize.Default;
            SortOrder = DefaultSortOrder;
            CsData = VbData = null;
            TemplateSource = string.Empty;
            SmallImage = LargeImage = null;
            DisableRenaming = false;
            CompatibleWithMruList = true;
            IsWebTemplate = ForceWizardExtension = false;
            DisableVisualStudioFlags = VisualStudioFlags.None;
            DisableLanguageFlags = LanguageFlags.None;
            ExtensionType = string.Empty;
            counter = 0;
        }
        public override string ToString() {
            return Name;
        }

        public int Id { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public TemplateData CsData { get; set; }
        public TemplateData VbData { get; set; }
        public string TemplateSource { get; set; }
        public string WizardContext { get; set; }
        public bool IsWizard { get; set; }
        public bool ReplaceExistingItem { get; set; }
        public string Tags { get; set; }
        public TextSize DescriptionTextSize { get; set; }
        public string StrongName { get; set; }
        public int SortOrder { get; set; }
        public byte[] SmallImage { get; set; }
        public byte[] LargeImage { get; set; }
        public bool DisableRenaming { get; set; }
        public bool CompatibleWithMruList { get; set; }
        public bool IsWebTemplate { get; set; }
        public bool ForceWizardExtension { get; set; }
        public string ExtensionType { get; set; }
        public PlatformInfo Platform { get { return platform; } }
        
        public VisualStudioFlags DisableVisualStudioFlags { get; set; }
        public LanguageFlags DisableLanguageFlags { get; set; }

        public void IncCounter() {
            counter++;
        }
        public void AssignCounter(int count) {
            counter = count;
        }

        /// <summary>
        /// Does nothing when no extension type is set. Otherwise it parses the type string into an
        /// assembly name and a class name, and creates the instance once. Later calls reuse the
        /// instance until ReleaseExtension clears it.
        /// </summary>
        public void EnsureExtensionType() {
            if (string.IsNullOrEmpty(ExtensionType)) return;

            if (extensionObjCore == null) {
                string assemblyName;
                string className;
                if (!StringHelper.ParseExtensionType(ExtensionType, out assemblyName, out className))
                    throw new InvalidExtensionTypeFormatException();

                var assembly = EnsureLoadAssembly(assemblyName);
                // The class must exist in the loaded assembly and have a public parameterless
                // constructor. A name that is not found gives a null type, which makes
                // CreateInstance throw.
                extensionObjCore = Activator.CreateInstance(assembly.GetType(className));
            }
        }
        public void ReleaseExtension() {
            extensionObjCore = null;
        }
        /// <summary>
        /// Copies the executing assembly's full name and replaces only the simple name, so the
        /// loaded assembly must match the executing assembly's version, culture and public key
        /// token.
        /// </summary>
        protected System.Reflection.Assembly EnsureLoadAssembly(string assembly) {
            var name = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            name.Name = assembly;
            return System.Reflection.Assembly.Load(name); 
        }

        public object ExtensionObj { get { return extensionObjCore; } }
        public bool ExtensionSupports { get { return !string.IsNullOrEmpty(ExtensionType); } }
        public int Counter { get { return counter; } }
        /// <summary>
        /// Only the exact All value hides a template. Partial disabled flags leave it visible.
        /// </summary>
        public bool IsVisible { get { return DisableVisualStudioFlags != VisualStudioFlags.All; } }
        
        /// <summary>
        /// Any language other than CSharp gets the Visual Basic data.
        /// </summary>
        public TemplateData GetData(TemplateLanguage language) {
            return language == TemplateLanguage.CSharp ? CsData : VbData;
        }
        /// <summary>
        /// Splits on semicolons without removing empty entries, so "a;b" gives ["a", "b"] and the
        /// default empty Tags gives one empty string.
        /// </summary>
        public string[] GetTags() {
            return Tags.Split(new char[] { ';' });
        }
    }

    public class TemplateData : ModelItemBase {

        /// <summary>
        /// Keeps its own copy of the bytes, so later changes to the source array do not affect
        /// Data. The source must not be null.
        /// </summary>
        public TemplateData(TemplateInfo templateInfo, byte[] source) {
            this.TemplateInfo = templateInfo;
            Data = new byte[source.Length];
            Array.Copy(source, Data, source.Length);
        }

        public byte[] Data { get; set; }
        public TemplateInfo TemplateInfo { get; set; }
    }

    public class PlatformCollection : System.Collections.ObjectModel.Collection<PlatformInfo> {
        public PlatformInfo AddPlatform(PlatformInfo platformInfo) {
            Add(platformInfo);
            return platformInfo;
        }
        public PlatformInfo FindPlatform(PlatformInfo platformInfo) {
            return FindPlatform(platformInfo.Id);
        }
        /// <summary>
        /// Returns null when no platform has the given Id.
        /// </summary>
        public PlatformInfo FindPlatform(int id) {
            return List.Find(pi => pi.Id == id);
        }
        /// <summary>
        /// Collection&lt;T&gt; created with its default constructor stores items in a
        /// List&lt;T&gt;, so this cast succeeds and gives access to Find, AddRange and Sort.
        /// </summary>
        protected List<PlatformInfo> List {
            get { return Items as List<PlatformInfo>; }
        }
    }

    public class CategoryCollection : System.Collections.ObjectModel.Collection<CategoryInfo> {
        public CategoryInfo AddCategory(CategoryInfo categoryInfo) {
            Add(categoryInfo);
            return categoryInfo;
        }
        /// <summary>
        /// Places categoryInfo immediately after landmark. For example, in [A,B,C,D], Move(A, C)
        /// removes A, giving [B,C,D], and inserts it at index 2, giving [B,C,A,D]. Move(D, A)
        /// inserts D at index 1, giving [A,D,B,C].
        /// </summary>
        protected void Move(CategoryInfo categoryInfo, CategoryInfo landmark) {
            int index = List.IndexOf(landmark);
            // A missing landmark leaves the order unchanged. A category already right after the
            // landmark also needs no move.
            if(index == -1) {
                return;
            } else if(List.IndexOf(categoryInfo) == index + 1) {
                return;
            }
            int current = List.IndexOf(categoryInfo);
            List.Remove(categoryInfo);
            // If the category was before the landmark, removing it shifts the landmark left by
            // one, so it is inserted at the landmark's old index. A category not yet in the list
            // is added at index + 1.
            List.Insert(current != -1 && current < index ? index : index + 1, categoryInfo);
        }
        protected List<CategoryInfo> List {
            get { return Items as List<CategoryInfo>; }
        }
    }

    public class TemplateCollection : System.Collections.ObjectModel.Collection<TemplateInfo> {
        public TemplateInfo AddTemplate(TemplateInfo templateInfo) {
            Add(templateInfo);
            return templateInfo;
        }
        /// <summary>
        /// Appends straight to the backing List, so the Collection&lt;T&gt; InsertItem hook is not
        /// called for these items.
        /// </summary>
        public void AddTemplatesRange(IEnumerable<TemplateInfo> collection) {
            List.AddRange(collection);
        }
        public TemplateInfo FindTemplate(TemplateInfo templateInfo) {
            return FindTemplate(templateInfo.Id);
        }
        public TemplateInfo FindTemplate(int id) {
            return List.Find(ti => ti.Id == id);
        }
        /// <summary>
        /// Compares names exactly, with case sensitivity, unlike the strong-name lookup in
        /// TemplateDataModel.
        /// </summary>
        public TemplateInfo FindTemplate(string name) {
            return List.Find(ti => string.Equals(ti.Name, name, StringComparison.Ordinal));
        }
        /// <summary>
        /// List&lt;T&gt;.Sort is not stable, so templates with equal SortOrder may end up in any
        /// relative order.
        /// </summary>
        public void Sort() {
            this.List.Sort(new TemplateInfoComparer());
        }
        protected List<TemplateInfo> List {
            get { return Items as List<TemplateInfo>; }
        }
        public class TemplateInfoComparer : IComparer, IComparer<TemplateInfo> {
            #region IComparer Members
            /// <summary>
            /// Casts both arguments, so anything that is not a TemplateInfo throws
            /// InvalidCastException.
            /// </summary>
            public int Compare(object x, object y) {
                return Compare((TemplateInfo)x, (TemplateInfo)y);
            }
            #endregion
            #region IComparer<TemplateInfo> Members
            public int Compare(TemplateInfo x, TemplateInfo y) {
                return CompareCore(x.SortOrder, y.SortOrder);
            }
            #endregion
            /// <summary>
            /// Places explicit orders before the default -1, and otherwise compares numerically.
            /// For example, sort orders [-1, 5, 2] sort to [2, 5, -1].
            /// </summary>
            protected internal virtual int CompareCore(int sortOrderX, int sortOrderY) {
                if(sortOrderX != TemplateInfo.DefaultSortOrder && sortOrderY == TemplateInfo.DefaultSortOrder) {
                    return -1;
                }
                if(sortOrderX == TemplateInfo.DefaultSortOrder && sortOrderY != TemplateInfo.DefaultSortOrder) {
                    return 1;
                }
                return sortOrderX.CompareTo(sortOrderY);
            }
        }
    }
}
