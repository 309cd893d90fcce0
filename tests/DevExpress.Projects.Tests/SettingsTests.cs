/*
 * Tests two project-wizard settings helpers: a saved SessionSettings loads back equal, and
 * ProjectNameStorage proposes the next unused numbered name for a platform from the folders
 * already in a directory, while keeping the name it was given for its own platform.
 */
using System.IO;
using DevExpress.Projects.SyriVio;
using Xunit;

namespace DevExpress.Projects.Tests {
    public class SettingsTests {
        [Fact]
        public void SessionSettingsRoundTrip() {
            var items = new MUTItemCollection { new MUTItem(3, 2) };
            var saved = new SessionSettings(TemplateLanguage.VisualBasic, PlatformType.Asp, "Data", items);
            SessionSettingsHelper.SaveSessionSettings(saved);
            Assert.Equal(saved, SessionSettingsHelper.LoadSessionSettings());
        }

        [Fact]
        public void ProjectNameStorageGivesNextFreeName() {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(folder, "WPFApp1"));
            Directory.CreateDirectory(Path.Combine(folder, "WPFApp2"));
            var storage = new ProjectNameStorage(folder, PlatformType.WinForms, "WindowsApp1");
            // WPFApp1 and WPFApp2 already exist as folders, so 3 is the next free number.
            Assert.Equal("WPFApp3", storage[PlatformType.WPF]);
            Assert.Equal("WindowsApp1", storage[PlatformType.WinForms]);
        }
    }
}
