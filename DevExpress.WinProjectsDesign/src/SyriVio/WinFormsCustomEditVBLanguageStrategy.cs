/*
 * Produces Visual Basic fragments matching the C# strategy one for one, for the same generated
 * custom editor and repository item. The differences are VB syntax: no semicolons, TryCast for the
 * "as" cast, MyBase and Me, Nothing, GetType and explicit block terminators. Each member returns
 * one fragment built from Options names, so both languages stay aligned only if both strategies
 * are edited together.
 */
using System.Text;
using DevExpress.DalratraEditors;
namespace DevExpress.Win.Projects.Design.SyriVio {
	[System.CLSCompliant(false)]
	public class WinFormsCustomEditVBLanguageStrategy : VisualBasicLanguageStrategyBase, IWinFormsCustomEditLanguageStrategy {
		public WinFormsCustomEditVBLanguageStrategy(WinFormsCustomEditOptions options)
			: base(options) {
		}
		public virtual string CustomEditStaticCtorCode {
			get {
				// Yields, for example, "RepositoryItemMyEdit.RegisterMyEdit()", the C# output
				// without its semicolon.
				return string.Format("{0}.{1}()",
					Options.RepositoryItemTypeName, Options.RegisterCustomEditMethodName);
			}
		}
		public virtual string CustomEditPropertiesGetterCode {
			get {
				// TryCast yields Nothing on a type mismatch, as the C# "as" does with null.
				return string.Format("Return TryCast(MyBase.Properties, {0})",
					Options.RepositoryItemTypeName);
			}
		}
		public virtual string CustomEditEditorTypeNameGetterCode {
			get {
				return string.Format("Return {0}.CustomEditName",
					Options.RepositoryItemTypeName);
			}
		}
		public virtual string RepositoryItemCustomEditStaticCtorCode {
			get {
				return string.Format("{0}()", Options.RegisterCustomEditMethodName);
			}
		}
		public virtual string RepositoryItemEditorTypeNameGetterCode {
			get {
				return "Return CustomEditName";
			}
		}
		public virtual string CustomEditCreatePopupFormMethodCode {
			get {
				StringBuilder sb = new StringBuilder();
				// VB needs the three-line If block closed with End If where C# uses one line.
				if (typeof(PopupContainerEdit).IsAssignableFrom(Options.EditorInfo.EditorType)) {
					sb.AppendLine("If Properties.PopupControl Is Nothing Then");
					sb.AppendLine("Return Nothing");
					sb.AppendLine("End If");
				}
				sb.AppendFormat("Return New {0}(Me)", Options.CustomEditPopupFormTypeName);
				return sb.ToString();
			}
		}
		public virtual string NotImplementedExceptionCode {
			get {
				return "Throw New NotImplementedException()";
			}
		}
		public virtual string GetRepositoryItemCustomEditRegisterCustomEditCode() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("Dim img As Image = Nothing");
			sb.AppendFormat("EditorRegistrationInfo.Default.Editors.Add(New EditorClassInfo(CustomEditName, GetType({0}), GetType({1}), GetType({2}), New {3}(), True, img))",
				Options.EditorClassName,
				Options.RepositoryItemTypeName,
				Options.GetViewInfoTypeName(),
				Options.GetPainterTypeName());
			return sb.ToString();
		}
		public virtual string GetRepositoryItemCustomEditAssignCode() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("BeginUpdate()");
			sb.AppendLine("Try");
			sb.AppendLine("MyBase.Assign(item)");
			// The newline is appended explicitly because AppendFormat adds none.
			sb.AppendFormat("Dim source As {0} = TryCast(item, {0}){1}", Options.RepositoryItemTypeName, System.Environment.NewLine);
			sb.AppendLine("If source Is Nothing Then");
			sb.AppendLine("Return");
			sb.AppendLine("End If");
			// A lone apostrophe emits an empty VB comment line after the type check.
			sb.AppendLine("'");
			sb.AppendLine("Finally");
			sb.AppendLine("EndUpdate()");
			// Every line here ends with a newline, including End Try, unlike the C# Assign
			// fragment.
			sb.AppendLine("End Try");
			return sb.ToString();
		}
		protected WinFormsCustomEditOptions Options { get { return base.Options as WinFormsCustomEditOptions; } }
	}
}
