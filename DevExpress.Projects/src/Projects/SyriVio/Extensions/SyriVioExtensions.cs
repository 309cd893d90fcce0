/*
 * Converts platform and language enum values to and from the text used in template files. Display
 * aliases are matched case-insensitively: ToPlatformType("asp.net") gives Asp, and
 * PlatformTypeToString turns Asp back into ASP.NET. Other platforms use their enum names.
 */
using System;

namespace DevExpress.Projects.SyriVio.Extensions {
	public static class SyriVioExtensions {
		static readonly string AspAlias = "ASP.NET";
		static readonly string UWPAlias = "Windows 10 Apps";

		public static string PlatformTypeToString(this PlatformType platformType) {
			if(platformType == PlatformType.Asp) return AspAlias;
			if(platformType == PlatformType.UWP) return UWPAlias;
			return platformType.ToString();
		}
		public static PlatformType ToPlatformType(this string platform) {
			if(IsEquals(platform, AspAlias)) return PlatformType.Asp;
			if(IsEquals(platform, UWPAlias)) return PlatformType.UWP;
			// Names other than the aliases go through case-sensitive Enum.Parse, which throws
			// ArgumentException for unknown text.
			return (PlatformType)Enum.Parse(typeof(PlatformType), platform);
		}
		public static string LanguageToString(this TemplateLanguage language) {
			if(language == TemplateLanguage.CSharp)
				return "Visual C#";
			if(language == TemplateLanguage.VisualBasic)
				return "Visual Basic";
			// Only C# and Visual Basic have display names; any other language throws.
			throw new NotSupportedException(string.Format("Language {0} is not supported now", language.ToString()));
		}
		public static TemplateLanguage StringToLanguage(this string language) {
			if(IsEquals(language, "Visual C#", "CSharp"))
				return TemplateLanguage.CSharp;
			if(IsEquals(language, "Visual Basic", "VisualBasic"))
				return TemplateLanguage.VisualBasic;
			throw new NotSupportedException(string.Format("Can't convert {0} to TemplateLanguage enum", language));
		}
		/// <summary>
		/// True when text equals any target, ignoring case; a null text matches none of the
		/// targets.
		/// </summary>
		static bool IsEquals(string text, params string[] targets) {
			foreach(string target in targets) {
				if(string.Equals(text, target, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
