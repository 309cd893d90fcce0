/*
 * Builds an ExtensionSettings from the replacement dictionary passed to a template wizard. A
 * missing key reads as an empty string, so every getter treats empty as "not set" and falls back
 * to null or a default. Typed values are parsed from their text, and a value that fails to parse
 * is rethrown as InvalidVstemplateFileException naming the field. Folder values come from the
 * destination directory, the project name, the exclusive-project flag and whether the destination
 * starts like a web address.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using System.Windows;
using DevExpress.Projects.SyriVio.Extensions;

namespace DevExpress.Projects.SyriVio {
	[CLSCompliant(false)]
	public class ExtensionSettingsExtractor {
		static readonly string DestinationDirectoryKey = "$destinationdirectory$";
		static readonly string SolutionNameKey = "$specifiedsolutionname$";
		static readonly string ProjectNameKey = "$projectname$";
		static readonly string RootNameKey = "$rootname$";
		static readonly string LanguageKey = "$language$";
		static readonly string PlatformKey = "$platform$";
		static readonly string UsageModeKey = "$usagemode$";
		static readonly string DesiredPlatformKey = "$desiredPlatform$";
		static readonly string ExclusiveProjectFlagKey = "$exclusiveproject$";

		/// <summary>
		/// Created on first use; a destination directory that starts with either prefix marks a
		/// web-specific deployment.
		/// </summary>
		static string[] webSpecificPrefixesCore = null;
		static string[] WebSpecificPrefixes {
			get {
				if(webSpecificPrefixesCore == null)
					webSpecificPrefixesCore = new string[] { "http:", "ftp:" };
				return webSpecificPrefixesCore;
			}
		}

		DTE dte;
		public ExtensionSettingsExtractor(DTE dte) {
			this.dte = dte;
		}
		public ExtensionSettings ExtractFromReplacements(TemplateType templateType, Dictionary<string, string> replacements) {
			ExtensionSettings settings = new ExtensionSettings(templateType);
			// Folders are resolved only for item templates; the other fields are read for every
			// template type.
			if(templateType == TemplateType.Item) {
				settings.RootFolder = GetRootFolder(replacements);
				settings.TargetFolder = GetTargetFolder(replacements);
			}
			settings.ProjectName = GetValue(ProjectNameKey, replacements);
			settings.SolutionName = GetValue(SolutionNameKey, replacements);
			settings.ItemName = GetValue(RootNameKey, replacements);
			settings.Language = GetLanguage(replacements);
			settings.Platform = GetPlatform(replacements);
			settings.DesiredPlatform = GetDesiredPlatform(replacements);
			settings.UsageMode = GetUsageMode(replacements);
			settings.DeploymentType = GetDeploymentType(replacements);
			settings.IsExclusiveProject = GetExclusiveProjectFlag(replacements);
			return settings;
		}
		protected DTE DTE { get { return dte; } }
		/// <summary>
		/// Decides whether the destination directory already sits inside a folder named after the
		/// project. Web deployments, non-exclusive projects and runs with a solution name pass
		/// outright. Otherwise, with destination C:\Work\App\Views and project App, the parent
		/// folder name App matches case-insensitively, so the structure is valid.
		/// </summary>
		protected bool IsValidProjectStructure(Dictionary<string, string> replacements) {
			if(GetDeploymentType(replacements) == DeploymentType.WebSpecific) return true;
			if(!GetExclusiveProjectFlag(replacements))
				return true;
			string projectName = GetValue(ProjectNameKey, replacements);
			string destinationDir = GetValue(DestinationDirectoryKey, replacements);
			if(IsSolutionNameSpacified(replacements))
				return true;
			return string.Equals(Directory.GetParent(destinationDir).Name, projectName, StringComparison.OrdinalIgnoreCase);
		}
		protected string GetTargetFolder(Dictionary<string, string> replacements) {
			string projectName = GetValue(ProjectNameKey, replacements);
			string destinationDir = GetValue(DestinationDirectoryKey, replacements);
			// Take an exclusive project App with destination C:\Work and no solution name: the
			// parent name does not match App, so the target becomes C:\Work\App.
			if(!IsValidProjectStructure(replacements))
				destinationDir = Path.Combine(destinationDir, projectName);
			return destinationDir;
		}
		protected string GetRootFolder(Dictionary<string, string> replacements) {
			string targetFolder = GetTargetFolder(replacements);
			// For web deployments the target itself is the root; otherwise a target of C:\Work\App
			// gives a root of C:\Work.
			if(GetDeploymentType(replacements) == DeploymentType.WebSpecific)
				return targetFolder;
			return Directory.GetParent(targetFolder).FullName;
		}
		protected TemplateLanguage? GetLanguage(Dictionary<string, string> replacements) {
			string lang = GetValue(LanguageKey, replacements);
			if(string.IsNullOrEmpty(lang))
				return null;
			TemplateLanguage? template = null;
			// Accepts both display names and enum names, such as Visual C# or CSharp. The
			// NotSupportedException raised for any other text becomes an
			// InvalidVstemplateFileException.
			try {
				template = lang.StringToLanguage();
			}
			catch {
				throw new InvalidVstemplateFileException("Language");
			}
			return template;
		}
		protected PlatformType? GetPlatform(Dictionary<string, string> replacements) {
			string platform = GetValue(PlatformKey, replacements);
			if(string.IsNullOrEmpty(platform))
				return null;
			PlatformType? platformType = null;
			try {
				platformType = platform.ToPlatformType();
			}
			catch {
				throw new InvalidVstemplateFileException("Platform");
			}
			return platformType;
		}
		protected DesiredPlatformType GetDesiredPlatform(Dictionary<string, string> replacements) {
			string desiredPlatform = GetValue(DesiredPlatformKey, replacements);
			if(string.IsNullOrEmpty(desiredPlatform))
				return DesiredPlatformType.None;
			try {
				// Enum.Parse here is case-sensitive and also accepts numeric text.
				return (DesiredPlatformType)Enum.Parse(typeof(DesiredPlatformType), desiredPlatform);
			}
			catch {
				throw new InvalidVstemplateFileException("DesiredPlatform");
			}
		}
		protected GalleryUsageMode GetUsageMode(Dictionary<string, string> replacements) {
			string usageMode = GetValue(UsageModeKey, replacements);
			if(string.IsNullOrEmpty(usageMode))
				return GalleryUsageMode.Application;
			try {
				return (GalleryUsageMode)Enum.Parse(typeof(GalleryUsageMode), usageMode);
			}
			catch {
				throw new InvalidVstemplateFileException("UsageMode");
			}
		}
		protected DeploymentType GetDeploymentType(Dictionary<string, string> replacements) {
			string destinationDir = GetValue(DestinationDirectoryKey, replacements);
			// Only leading whitespace is ignored, and StartsWith compares case-sensitively. So "
			// ftp:site" counts as web-specific while "HTTP:site" does not.
			string trimedDestinationDir = destinationDir.TrimStart();
			foreach(string prefix in WebSpecificPrefixes) {
				if(trimedDestinationDir.StartsWith(prefix))
					return DeploymentType.WebSpecific;
			}
			return DeploymentType.Default;
		}
		protected bool GetExclusiveProjectFlag(Dictionary<string, string> replacements) {
			string flag = GetValue(ExclusiveProjectFlagKey, replacements);
			if(string.IsNullOrEmpty(flag)) return false;
			// Any text other than true or false, in any letter case, makes bool.Parse throw
			// FormatException, and that exception is not wrapped.
			return bool.Parse(flag);
		}
		protected bool IsSolutionNameSpacified(Dictionary<string, string> replacements) {
			string solutionName = GetValue(SolutionNameKey, replacements);
			return !string.IsNullOrEmpty(solutionName);
		}
		/// <summary>
		/// Returns an empty string for a missing key, so callers need only one emptiness test.
		/// </summary>
		protected string GetValue(string key, Dictionary<string, string> replacements) {
			if(!replacements.ContainsKey(key))
				return string.Empty;
			return replacements[key];
		}
	}
}
