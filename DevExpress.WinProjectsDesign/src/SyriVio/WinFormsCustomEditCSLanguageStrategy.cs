/*
 * Produces C# source fragments for a generated WinForms custom editor and its repository item,
 * filling in type and method names taken from Options. Each property or method returns one
 * fragment as a string, with no surrounding declaration. The editor class calls the repository
 * item's registration method, exposes typed Properties and its name, and may create a popup form.
 * The repository item registers the editor with its view-info and painter types and copies
 * settings in Assign.
 */
using System;
using System.Text;
using DevExpress.DalratraEditors;
namespace DevExpress.Win.Projects.Design.SyriVio {
	[System.CLSCompliant(false)]
	public class WinFormsCustomEditCSLanguageStrategy : CSharpLanguageStrategyBase, IWinFormsCustomEditLanguageStrategy {
		public WinFormsCustomEditCSLanguageStrategy(WinFormsCustomEditOptions options)
			: base(options) {
		}
		/// <summary>
		/// With RepositoryItemTypeName "RepositoryItemMyEdit" and method "RegisterMyEdit", this
		/// yields "RepositoryItemMyEdit.RegisterMyEdit();".
		/// </summary>
		public virtual string CustomEditStaticCtorCode {
			get {
				return string.Format("{0}.{1}();",
					Options.RepositoryItemTypeName, Options.RegisterCustomEditMethodName);
			}			
		}
		public virtual string CustomEditPropertiesGetterCode {
			get {
				return string.Format("return base.Properties as {0};",
					Options.RepositoryItemTypeName);
			}
		}
		public virtual string CustomEditEditorTypeNameGetterCode {
			get {
				return string.Format("return {0}.CustomEditName;",
					Options.RepositoryItemTypeName);
			}
		}
		public virtual string CustomEditCreatePopupFormMethodCode {
			get {
				StringBuilder sb = new StringBuilder();
				// The generated null check is added only when the editor type is
				// PopupContainerEdit or derives from it; then no form is created while no popup
				// control is assigned.
				if (typeof(PopupContainerEdit).IsAssignableFrom(Options.EditorInfo.EditorType)) {
					sb.AppendLine("if(Properties.PopupControl == null) return null;");
				}
				sb.AppendFormat("return new {0}(this);", Options.CustomEditPopupFormTypeName);
				return sb.ToString();
			}
		}
		public virtual string RepositoryItemCustomEditStaticCtorCode {
			get {
				return string.Format("{0}();", Options.RegisterCustomEditMethodName);
			}
		}
		public virtual string RepositoryItemEditorTypeNameGetterCode {
			get {
				return "return CustomEditName;";
			}
		}
		public virtual string NotImplementedExceptionCode {
			get {
				return "throw new NotImplementedException();";
			}
		}
		public virtual string GetRepositoryItemCustomEditRegisterCustomEditCode() {
			StringBuilder sb = new StringBuilder();
			// The icon variable is emitted as null, so the generated registration passes no image.
			sb.AppendLine("Image img = null;");
			sb.AppendFormat("EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomEditName, typeof({0}), typeof({1}), typeof({2}), new {3}(), true, img));",
				Options.EditorClassName,
				Options.RepositoryItemTypeName,
				Options.GetViewInfoTypeName(),
				Options.GetPainterTypeName());
			return sb.ToString();
		}
		public virtual string GetRepositoryItemCustomEditAssignCode() {
			StringBuilder sb = new StringBuilder();
			sb.AppendLine("BeginUpdate();");
			sb.AppendLine("try {");
			sb.AppendLine("base.Assign(item);");
			// AppendFormat adds no line end, so the newline is appended explicitly.
			sb.AppendFormat("{0} source = item as {0};{1}", Options.RepositoryItemTypeName, Environment.NewLine);
			sb.AppendLine("if(source == null) return;");
			// Emits an empty C# comment line after the type check inside the try.
			sb.AppendLine("//");
			sb.AppendLine("}");
			sb.AppendLine("finally {");
			// Unlike the other lines, the closing text ends without a newline.
			sb.Append("EndUpdate();}");
			return sb.ToString();
		}
		protected WinFormsCustomEditOptions Options { get { return base.Options as WinFormsCustomEditOptions; } }
	}
}
