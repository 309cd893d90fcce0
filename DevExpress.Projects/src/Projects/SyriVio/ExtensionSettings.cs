/*
 * Holds the values a template wizard run reads from its replacement dictionary;
 * ExtensionSettingsExtractor fills them in. It derives a few answers from those values: a filter
 * string encoded in the item name, the base folder for generated projects, and the effective
 * solution name, which falls back to the project name when no solution name is given.
 */
using System;
using System.IO;
using System.Xml.XPath;
using EnvDTE;

namespace DevExpress.Projects.SyriVio {
	public class ExtensionSettings {
		internal static readonly string FilterStringKey = "$filterstring$";

		/// <summary>
		/// Starts from neutral defaults: application usage mode, default deployment, no language or
		/// platform, and no names or folders.
		/// </summary>
		public ExtensionSettings(TemplateType templateType) {
			UsageMode = GalleryUsageMode.Application;
			DeploymentType = SyriVio.DeploymentType.Default;
			TargetFolder = null;
			RootFolder = null;
			ProjectName = SolutionName = null;
			ItemName = null;
			TemplateType = templateType;
			Language = null;
			Platform = null;
			DesiredPlatform = DesiredPlatformType.None;
			IsExclusiveProject = false;
		}
		public string RootFolder { get; set; }
		public string TargetFolder { get; set; }
		public string ProjectName { get; set; }
		public string SolutionName { get; set; }
		public string ItemName { get; internal set; }
		public TemplateType TemplateType { get; internal set; }
		public TemplateLanguage? Language { get; internal set; }
		public PlatformType? Platform { get; internal set; }
		public DesiredPlatformType DesiredPlatform { get; internal set; }
		public GalleryUsageMode UsageMode { get; internal set; }
		public DeploymentType DeploymentType { get; internal set; }
		public bool IsExclusiveProject { get; internal set; }
		public string FilterString {
			get {
				// ItemName is read as key=value, so "$filterstring$=Grid" yields "Grid". A name
				// with no '=' or with two of them gives null; the key itself is checked only by
				// IsFilterStringExists.
				string[] parts = ItemName.Split(new char[] { '=' });
				if(parts.Length != 2) return null;
				return parts[1];
			}
		}
		public bool IsFilterStringExists {
			get {
				string[] parts = ItemName.Split(new char[] { '=' });
				if(parts.Length != 2) return false;
				// The key comparison ignores case, so "$FilterString$=Grid" also counts.
				return string.Equals(parts[0], FilterStringKey, StringComparison.OrdinalIgnoreCase);
			}
		}
		public string BaseFolder {
			get {
				// Web-specific deployments have no local base folder. For an exclusive project
				// with RootFolder C:\Work\App the base is C:\Work; otherwise it is RootFolder
				// itself.
				if(string.IsNullOrEmpty(RootFolder) || DeploymentType != DeploymentType.Default) return string.Empty;
				if(!IsExclusiveProject)
					return RootFolder;
				return Directory.GetParent(RootFolder).FullName;
			}
		}
		public bool IsSolutionNameSpacified { get { return !String.IsNullOrEmpty(SolutionName); } }
		public string GetSolutionName() {
			return IsSolutionNameSpacified ? SolutionName : ProjectName;
		}
	}
}
