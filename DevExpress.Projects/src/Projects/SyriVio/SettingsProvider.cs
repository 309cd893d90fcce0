/*
 * Reads and writes session settings as a small XML file. The root holds Language, Platform and
 * Category elements plus an ItemTemplatesStatistic list of ItemTemplate elements with Id and Count
 * attributes. Save writes the same element names that Load reads, with enums converted to text by
 * extension methods.
 */
namespace DevExpress.Projects.SyriVio {
    using System;
    using System.IO;
    using System.Xml.Linq;
    using System.Linq;
    using DevExpress.Projects.SyriVio.Extensions;
    
    public static class SettingsProvider {
        static readonly string LanguageOption = "Language";
        static readonly string PlatformTypeOption = "Platform";
        static readonly string CategoryOption = "Category";
        static readonly string ItemTemplateStatisticOption = "ItemTemplatesStatistic";
        static readonly string ItemTemplateElementName = "ItemTemplate";
        static readonly string RootElementName = "TemplateGalleryOptions";

        public static SessionSettings Load(FileStream fs) {
            XDocument xdoc = XDocument.Load(fs);
            // Options are looked up as children of the root; the root's own name is not checked.
            XElement el = xdoc.Root;

            TemplateLanguage language = ReadCore(el, LanguageOption).StringToLanguage();
            PlatformType platformType = ReadCore(el, PlatformTypeOption).ToPlatformType();
            // An empty category is saved as an empty element and reads back as an empty string.
            string category = ReadCore(el, CategoryOption);

            MUTItemCollection mutItems = LoadMUT(el);

            return new SessionSettings(language, platformType, category, mutItems);
        }

        static MUTItemCollection LoadMUT(XElement settingsElement) {
            MUTItemCollection res = new MUTItemCollection();
            XElement mutElement = ReadElementCore(settingsElement, ItemTemplateStatisticOption);
            // A file without a statistic element loads with an empty usage list rather than
            // failing.
            if(mutElement == null)
                return res;

            foreach(XElement el in mutElement.Elements()) {
                // Every child is read as a usage entry regardless of its element name, and its Id
                // and Count must be integers.
                int id = int.Parse(el.Attribute("Id").Value);
                int count = int.Parse(el.Attribute("Count").Value);
                res.Add(new MUTItem(id, count));
            }
            return res;
        }

        public static void Save(SessionSettings settings, Stream fs) {
            XDocument savedFile = new XDocument();
            // Items are written in collection order, which Load keeps when reading them back.
            savedFile.Add(new XElement(RootElementName,
                new XElement(LanguageOption, settings.Language.LanguageToString()),
                new XElement(PlatformTypeOption, settings.PlatformType.PlatformTypeToString()),
                new XElement(CategoryOption, settings.Category),
                 new XElement(ItemTemplateStatisticOption, from item in settings.MUTItems select
                    new XElement(ItemTemplateElementName, new XAttribute("Id", item.Id.ToString()), new XAttribute("Count", item.Count.ToString()))
                    )));
            savedFile.Save(fs);
        }

        static string ReadCore(XElement settingsElement, string propertyName) {
            XElement element = ReadElementCore(settingsElement, propertyName);
            return element.Value;
        }
        static XElement ReadElementCore(XElement settingsElement, string propertyName) {
            return settingsElement.Element(propertyName);
        }
    }
}
