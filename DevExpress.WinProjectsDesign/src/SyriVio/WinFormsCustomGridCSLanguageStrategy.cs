/*
 * Builds C# statement text for the bodies of the generated grid classes, with each method filling
 * a fixed format string. For example, GetCreateHandlerMethodReturnCode("CustomGridView2Handler",
 * "view", "CustomGridView2") yields: return new CustomGridView2Handler(view as CustomGridView2);
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio {
	[CLSCompliant(false)]
	public class WinFormsCustomGridCSLanguageStrategy : CSharpLanguageStrategyBase, IWinFormsCustomGridLanguageStrategy {
		public WinFormsCustomGridCSLanguageStrategy(WinFormsCustomGridOptions options) : base(options) { }

		public string GetCreateDefaultViewReturnCode(string gridViewClassName) {
			return string.Format("return CreateView(\"{0}\");", gridViewClassName);
		}

		public string GetCreateHandlerMethodReturnCode(object gridViewHandlerClassName, string baseViewParameterName, string gridViewClassName) {
			// The as cast hands the new object null when the base view is of another type, instead
			// of throwing.
			return string.Format("return new {0}({1} as {2});", gridViewHandlerClassName, baseViewParameterName, gridViewClassName);
		}

		public string GetCreatePainterMethodReturnCode(object gridPainterClassName, string baseViewParameterName, string gridViewClassName) {
			return string.Format("return new {0}({1} as {2});", gridPainterClassName, baseViewParameterName, gridViewClassName);
		}

		public string GetCreateViewInfoReturnCode(string gridViewInfoClassName, string baseViewName, string gridViewClassName) {
			return string.Format("return new {0}({1} as {2});", gridViewInfoClassName, baseViewName, gridViewClassName);
		}

		public string GetCreateViewReturnCode(string gridViewClassName, string gridParameterName) {
			return string.Format("return new {0}({1});", gridViewClassName, gridParameterName);
		}

		public string GetRegisterAvailableViewsCore(string gridInfoRegistratorName) {
			// Emits two statements joined by CRLF. The literal name collection must match the
			// parameter name the generator adds to this method, which the options supply as
			// collection.
			return string.Format("base.RegisterAvailableViewsCore(collection);\r\ncollection.Add(new {0}());", gridInfoRegistratorName);
		}

		/// <summary>
		/// The same class name is quoted here and in GetCreateDefaultViewReturnCode, so the default
		/// view name and both ViewName getters agree.
		/// </summary>
		public string GetViewNameGetterCode(string gridViewClassName) {
			return string.Format("return \"{0}\";", gridViewClassName);
		}
	}
}
