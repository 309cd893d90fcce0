/*
 * Keeps the arguments of an IWizard.RunStarted call and reads named options from its custom
 * parameters, which are name=value strings.
 */
using System;
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace DevExpress.Projects.SyriVio {
	[CLSCompliant(false)]
	public class WizardArgsInfo {
		public static readonly string RelativeUrlKey = "$relurlnamespace$";
		public static readonly string TargetFrameworkVersionKey = "$targetframeworkversion$";

		public WizardArgsInfo(object dteObj, Dictionary<string, string> replacements, WizardRunKind runKind, object[] customParams) {
			this.DteObj = dteObj;
			this.RunKind = runKind;
			this.CustomParams = customParams;
			this.Replacements = replacements;
		}
		public object DteObj { get; private set; }
		public Dictionary<string, string> Replacements { get; private set; }
		public WizardRunKind RunKind { get; private set; }
		public object[] CustomParams { get; private set; }
		public string TargetFrameworkVersionOption {
			get {
				string tmp;
				// Returns the full "name=value" string, as RunOptions passes it on to AddFromTemplate.
				GetCustomParameter(TargetFrameworkVersionKey, out tmp);
				return tmp;
			}
		}
		public bool IsTargetFrameworkVersionOptionExists { get { return !string.IsNullOrEmpty(TargetFrameworkVersionOption); } }
		public string RelativeUrlNamespace { get { return GetCustomParameter(RelativeUrlKey); } }
		public bool ShouldUseRelativeUrlNamespace { get { return !string.IsNullOrEmpty(RelativeUrlNamespace); } }
		protected internal string GetCustomParameter(string paramName) {
			string fullParam;
			return GetCustomParameter(paramName, out fullParam);
		}
		/// <summary>
		/// Scans the parameters in order and skips non-strings and empty strings; the first string
		/// with exactly one '=' whose name matches case-insensitively wins. For
		/// "$targetframeworkversion$=4.5" it returns 4.5 and sets fullParam to the whole string. A
		/// string with two '=' signs never matches, and when nothing matches both results are null.
		/// </summary>
		protected internal string GetCustomParameter(string paramName, out string fullParam) {
			fullParam = null;
			for(int i = 0; i < CustomParams.Length; i++) {
				string paramStr = CustomParams[i] as string;
				if(!string.IsNullOrEmpty(paramStr)) {
					string[] tmp = paramStr.Split(new char[] { '=' });
					if(tmp.Length == 2 && string.Equals(tmp[0], paramName, StringComparison.OrdinalIgnoreCase)) {
						fullParam = paramStr;
						return tmp[1];
					}
				}
			}
			return null;
		}
		protected internal bool IsParameterExists(string paramName) {
			// A parameter written as "$relurlnamespace$=" returns an empty value. It therefore
			// exists here even though ShouldUseRelativeUrlNamespace is false.
			return GetCustomParameter(paramName) != null;
		}
	}
}
