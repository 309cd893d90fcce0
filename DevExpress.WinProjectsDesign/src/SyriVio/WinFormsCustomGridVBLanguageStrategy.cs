/*
 * Builds Visual Basic statement text for the bodies of the generated grid classes, the counterpart
 * of the C# strategy. It uses Return, New, MyBase and TryCast in place of return, new, base and
 * as. For example, GetCreateViewInfoReturnCode("CustomGridView2Info", "view", "CustomGridView2")
 * yields: Return New CustomGridView2Info(TryCast(view, CustomGridView2))
 */
using System;

namespace DevExpress.Win.Projects.Design.SyriVio {
	[CLSCompliant(false)]
	public class WinFormsCustomGridVBLanguageStrategy : VisualBasicLanguageStrategyBase, IWinFormsCustomGridLanguageStrategy {
		public WinFormsCustomGridVBLanguageStrategy(WinFormsCustomGridOptions options) : base(options) { }

		public string GetCreateDefaultViewReturnCode(string gridViewClassName) {
			return string.Format("Return CreateView(\"{0}\")", gridViewClassName);
		}

		public string GetCreateHandlerMethodReturnCode(object gridViewHandlerClassName, string baseViewParameterName, string gridViewClassName) {
			return string.Format("Return New {0}(TryCast({1}, {2}))", gridViewHandlerClassName, baseViewParameterName, gridViewClassName);
		}

		public string GetCreatePainterMethodReturnCode(object gridPainterClassName, string baseViewParameterName, string gridViewClassName) {
			return string.Format("Return New {0}(TryCast({1}, {2}))", gridPainterClassName, baseViewParameterName, gridViewClassName);
		}

		public string GetCreateViewInfoReturnCode(string gridViewInfoClassName, string baseViewName, string gridViewClassName) {
			return string.Format("Return New {0}(TryCast({1}, {2}))", gridViewInfoClassName, baseViewName, gridViewClassName);
		}

		public string GetCreateViewReturnCode(string gridViewClassName, string gridParameterName) {
			// Unlike the C# version, the grid argument is wrapped in TryCast to GridControl before
			// it reaches the view constructor.
			return string.Format("Return New {0}(TryCast({1}, GridControl))", gridViewClassName, gridParameterName);
		}

		public string GetRegisterAvailableViewsCore(string gridInfoRegistratorName) {
			// Emits two statements joined by CRLF, calling the base method through MyBase. The
			// literal name collection must equal the parameter name the generator adds.
			return string.Format("MyBase.RegisterAvailableViewsCore(collection)\r\ncollection.Add(New {0}())", gridInfoRegistratorName);
		}

		public string GetViewNameGetterCode(string gridViewClassName) {
			return string.Format("Return \"{0}\"", gridViewClassName);
		}
	}
}
