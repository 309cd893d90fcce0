/*
 * Loads and saves session settings as settings.xml in isolated storage scoped to the machine and
 * this assembly, with SettingsProvider doing the serialization. Every failure is swallowed. A
 * missing or unreadable file loads as SessionSettings.DefaultSettings, and a failed save is
 * dropped without notice.
 */
using System.IO.IsolatedStorage;
using System.IO;

namespace DevExpress.Projects.SyriVio {
	public static class SessionSettingsHelper {
		public static readonly string SessionSettingsFileName = "settings.xml";
		public static SessionSettings LoadSessionSettings() {
			SessionSettings result = LoadSessionSettingsFromIsolatedStorage();
			return result ?? SessionSettings.DefaultSettings;
		}
		public static void SaveSessionSettings(SessionSettings settings) {
			try {
				SaveSessionSettingsCore(settings);
			} catch {
			}
		}
		static void SaveSessionSettingsCore(SessionSettings settings) {
			// CreateFile replaces any earlier file of the same name.
			using(IsolatedStorageFile fileStorage = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null))
			using(IsolatedStorageFileStream stream = fileStorage.CreateFile(SessionSettingsFileName)) {
				SettingsProvider.Save(settings, stream);
			}
		}
		static SessionSettings LoadSessionSettingsFromIsolatedStorage() {
			try {
				using(IsolatedStorageFile fileStorage = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null))
				using(IsolatedStorageFileStream stream = fileStorage.OpenFile(SessionSettingsFileName, FileMode.Open, FileAccess.Read)) {
					return SettingsProvider.Load(stream);
				}
			} catch {
			}
			return null;
		}
	}
}
