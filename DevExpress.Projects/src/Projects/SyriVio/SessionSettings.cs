/*
 * Holds gallery state kept between sessions: language, platform, category and item-template usage
 * counts. IsDefault recognises a shared default instance (C# and WinForms, an empty category and
 * no counts) by reference. Value equality compares every field, including the counts in order.
 */
namespace DevExpress.Projects.SyriVio {
    using System;

    public class SessionSettings {
        /// <summary>
        /// Created once. IsDefault compares against this exact object, so an equal copy does not
        /// count as default.
        /// </summary>
        static SessionSettings defaultSettingsCore = new SessionSettings();

        protected SessionSettings() : this(TemplateLanguage.CSharp, PlatformType.WinForms, string.Empty, new MUTItemCollection()) { }

        public SessionSettings(TemplateLanguage language, PlatformType platformType, string category, MUTItemCollection items) {
            Language = language;
            PlatformType = platformType;
            Category = category;
            MUTItems = items;
        }

        public void AssignMUT(MUTItemCollection items) {
            MUTItems = items;
        }

        public PlatformType PlatformType { get; set; }
        public TemplateLanguage Language { get; set; }
        public string Category { get; set; }
        public MUTItemCollection MUTItems { get; set; }
        public bool IsDefault { get { return object.ReferenceEquals(this, DefaultSettings); } }
        public static SessionSettings DefaultSettings { get { return defaultSettingsCore; } }

        public override bool Equals(object obj) {
            SessionSettings ss = obj as SessionSettings;
            if(ss == null)
                return false;

            // The usage lists must match in length and order, so the same items in a different
            // order compare unequal.
            if(this.MUTItems.Count != ss.MUTItems.Count)
                return false;

            for(int i = 0; i < this.MUTItems.Count; i++) {
                if(!this.MUTItems[i].Equals(ss.MUTItems[i]))
                    return false;
            }

            return this.Language == ss.Language &&
                this.PlatformType == ss.PlatformType &&
                this.Category == ss.Category;
        }
        public override int GetHashCode() {
            // Hashes only language and platform, a subset of what Equals compares, so equal
            // settings still get the same hash.
            return ((int)this.Language) ^ ((int)this.PlatformType);
        }
    }
}
