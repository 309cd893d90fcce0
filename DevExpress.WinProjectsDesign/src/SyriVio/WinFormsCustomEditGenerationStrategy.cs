/*
 * Turns the template class in a Visual Studio project item into a custom editor class. It then
 * adds a repository item class, plus optional view info, painter, object painter and popup form
 * classes, beside it. All generated code text and member shapes come from the language strategy
 * given to the constructor. DoCreate fixes the order: the editor class first, because it anchors
 * every other class and receives the CreatePopupForm override, and the assembly reference last,
 * after all code model edits. Each Create method is virtual, so a subclass can replace one
 * generated piece without changing the sequence.
 */
using System;
using EnvDTE;
using VSLangProj;
using DevExpress.DalratraEditors;
using DevExpress.DalratraEditors.Repository;
using System.Windows.Forms;
using EnvDTE80;
using System.ComponentModel;
using System.Windows;
using System.Reflection;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsCustomEditGenerationStrategy : CustomObjectGenerationStrategyBase {
        /// <summary>
        /// The strategy is cast to LanguageStrategyBase for the base constructor, so an object that
        /// implements the interface but does not derive from that class throws InvalidCastException
        /// here.
        /// </summary>
        public WinFormsCustomEditGenerationStrategy(IWinFormsCustomEditLanguageStrategy languageStragety)
            : base((LanguageStrategyBase)languageStragety) {
        }
        /// <summary>
        /// The object painter depends on the painter: ShouldCreateObjectPainter is checked here
        /// only when AllowCreatePainter is true. CreateViewInfoType checks it on its own, so the
        /// activation method and the object painter class are gated separately.
        /// </summary>
        protected override void DoCreate(ProjectItem item) {
            Project project = item.ContainingProject;
            CodeElements topElements = item.FileCodeModel.CodeElements;
            CodeClass editorClassObj = FindElement(topElements, vsCMElement.vsCMElementClass) as CodeClass;
            // The check comes before the template class is renamed or extended, so a missing class
            // leaves the item's code model untouched by this method.
            if (editorClassObj == null) {
                throw new InvalidOperationException("Can't find Editor's template class");
            }
            CodeClass editorType = DoInitEditorClassTemplate(editorClassObj);
            CreateRepositoryItemType(editorType);
            if (this.Options.AllowCreateViewInfo)
                CreateViewInfoType(editorType);
            if (this.Options.AllowCreatePainter) {
                CreatePainterType(editorType);
                if (this.Options.ShouldCreateObjectPainter())
                    CreateObjectPainterType(editorType);
            }
            if(this.Options.ShouldCreatePopupForm)
                CreatePopupFormType(editorType, editorType);
            EnsureReferences(project);
        }
        /// <summary>
        /// The template is renamed to EditorClassName, made public, marked ToolboxItem(true) and
        /// derived from the short name of the chosen editor type. The Properties property is typed
        /// by RepositoryItemTypeName, the class CreateRepositoryItemType adds next, so both must
        /// use the same name.
        /// </summary>
        protected virtual CodeClass DoInitEditorClassTemplate(CodeClass editorClassObj) {
            editorClassObj.Name = this.Options.EditorClassName;
            editorClassObj.Access = vsCMAccess.vsCMAccessPublic;
            editorClassObj.AddAttribute("ToolboxItem", "true", Missing.Value);
            editorClassObj.AddBase(this.Options.EditorInfo.EditorType.Name, Missing.Value);
            CodeFunction staticCtor = CreateStaticCtor(editorClassObj);
            CodeFunction ctor = CreateCtor(editorClassObj, staticCtor);
            CreatePropertiesProperty(editorClassObj, ctor);
            CreateEditorTypeNameProperty(editorClassObj);
            return editorClassObj;
        }
        /// <summary>
        /// Callers pass true for property getters and overridden methods and leave the default
        /// false for constructors and newly added methods.
        /// </summary>
        public void InsertCode(CodeFunction codeMethod, string code, bool clearDefault = false) {
            this.LanguageStrategy.InsertCode(codeMethod, code, clearDefault);
        }
        protected virtual CodeFunction CreateStaticCtor(CodeClass editorClassObj) {
            CodeFunction staticCtor = this.LanguageStrategy.AddStaticCtor(editorClassObj);
            InsertCode(staticCtor, this.LanguageStrategy.CustomEditStaticCtorCode);
            return staticCtor;
        }
        protected virtual CodeFunction CreateCtor(CodeClass editorClassObj, CodeFunction staticCtor) {
            CodeFunction ctor = this.LanguageStrategy.AddCtor(editorClassObj);
            return ctor;
        }
        protected virtual CodeProperty CreatePropertiesProperty(CodeClass editorClassObj, CodeFunction ctor) {
            // AddOverriddenNewProperty narrows Properties to the generated repository item type
            // rather than the base repository type.
            CodeProperty properties = this.LanguageStrategy.AddOverriddenNewProperty(editorClassObj, "Properties", this.Options.RepositoryItemTypeName, vsCMAccess.vsCMAccessPublic);
            // The attribute text is built from the type name, giving
            // DesignerSerializationVisibility(DesignerSerializationVisibility.Content), so the
            // designer serializes the property's contents rather than replacing the object.
            properties.AddAttribute(typeof(DesignerSerializationVisibility).Name, typeof(DesignerSerializationVisibility).Name + ".Content", Missing.Value);
            InsertCode(properties.Getter, this.LanguageStrategy.CustomEditPropertiesGetterCode, true);
            return properties;
        }
        protected virtual CodeProperty CreateEditorTypeNameProperty(CodeClass editorClassObj) {
            CodeProperty editorTypeName = this.LanguageStrategy.AddOverriddenProperty(editorClassObj, "EditorTypeName", "string", vsCMAccess.vsCMAccessPublic);
            InsertCode(editorTypeName.Getter, this.LanguageStrategy.CustomEditEditorTypeNameGetterCode, true);
            return editorTypeName;
        }
        protected virtual CodeClass CreateRepositoryItemType(CodeClass sibling) {
            CodeClass repositoryItem = this.LanguageStrategy.AddClass(sibling, this.Options.RepositoryItemTypeName, true);
            DoInitRepositoryItemType(repositoryItem);
            return repositoryItem;
        }
        /// <summary>
        /// The attribute argument is the register method name in quotes. For example,
        /// RegisterCustomEditMethodName "RegisterMyEdit" yields
        /// UserRepositoryItem("RegisterMyEdit"), which matches the method
        /// CreateRepositoryItemRegisterCustomEditMethod adds below. Members are then added in a
        /// fixed order: constant, static constructor, constructor, EditorTypeName, register method,
        /// Assign.
        /// </summary>
        protected virtual void DoInitRepositoryItemType(CodeClass type) {
            type.AddAttribute("UserRepositoryItem", string.Format("\"{0}\"", this.Options.RegisterCustomEditMethodName), Missing.Value);
            type.AddBase(this.Options.EditorInfo.RepositoryType.Name, Missing.Value);
            CreateRepositoryItemCustomEditNameVar(type);
            CreateRepositoryItemStaticCtor(type);
            CreateRepositoryItemCtor(type);
            CreateRepositoryItemEditorTypeNameProperty(type);
            CreateRepositoryItemRegisterCustomEditMethod(type);
            CreateRepositoryItemAssignMethod(type);
        }
        /// <summary>
        /// Produces a public string constant holding the editor class name. For example,
        /// EditorClassName "MyEdit" gives CustomEditName = "MyEdit". IsConstant is set before the
        /// initializer is assigned.
        /// </summary>
        protected virtual CodeVariable CreateRepositoryItemCustomEditNameVar(CodeClass type) {
            CodeVariable customEditName = type.AddVariable("CustomEditName", "string", 0, vsCMAccess.vsCMAccessPublic, Missing.Value);
            customEditName.IsConstant = true;
            customEditName.InitExpression = string.Format("\"{0}\"", this.Options.EditorClassName);
            return customEditName;
        }
        protected virtual CodeFunction CreateRepositoryItemStaticCtor(CodeClass type) {
            CodeFunction cctor = this.LanguageStrategy.AddStaticCtor(type);
            InsertCode(cctor, this.LanguageStrategy.RepositoryItemCustomEditStaticCtorCode);
            return cctor;
        }
        protected virtual CodeFunction CreateRepositoryItemCtor(CodeClass type) {
            CodeFunction ctor = this.LanguageStrategy.AddCtor(type);
            return ctor;
        }
        /// <summary>
        /// The method name comes from the same option as the UserRepositoryItem attribute, so the
        /// attribute and the method keep the same name.
        /// </summary>
        protected virtual CodeFunction CreateRepositoryItemRegisterCustomEditMethod(CodeClass type) {
            CodeFunction registerCustomEditMethod = this.LanguageStrategy.AddVoidMethod(type, this.Options.RegisterCustomEditMethodName, true, false);
            InsertCode(registerCustomEditMethod, this.LanguageStrategy.GetRepositoryItemCustomEditRegisterCustomEditCode());
            return registerCustomEditMethod;
        }
        protected virtual CodeProperty CreateRepositoryItemEditorTypeNameProperty(CodeClass type) {
            CodeProperty editorTypeName = this.LanguageStrategy.AddOverriddenProperty(type, "EditorTypeName", "string", vsCMAccess.vsCMAccessPublic);
            InsertCode(editorTypeName.Getter, this.LanguageStrategy.RepositoryItemEditorTypeNameGetterCode, true);
            return editorTypeName;
        }
        protected virtual CodeFunction CreateRepositoryItemAssignMethod(CodeClass type) {
            // The cast to CodeFunction2 throws InvalidCastException if the strategy returns a
            // different code function implementation.
            CodeFunction2 assignMethod = (CodeFunction2)this.LanguageStrategy.AddVoidMethod(type, "Assign", false, true);
            assignMethod.AddParameter("item", typeof(RepositoryItem).Name, Missing.Value);
            InsertCode(assignMethod, this.LanguageStrategy.GetRepositoryItemCustomEditAssignCode());
            return assignMethod;
        }
        /// <summary>
        /// The generated constructor takes a RepositoryItem named item and passes it to the base
        /// constructor. The object painter activation override is added here only when
        /// ShouldCreateObjectPainter is true.
        /// </summary>
        protected virtual CodeClass CreateViewInfoType(CodeClass sibling) {
            CodeClass viewInfo = this.LanguageStrategy.AddClass(sibling, Options.GetViewInfoTypeName(), false);
            viewInfo.AddBase(this.Options.EditorInfo.ViewInfoType.Name, Missing.Value);
            CodeFunction ctor = this.LanguageStrategy.AddCtor(viewInfo);
            ctor.AddParameter("item", typeof(RepositoryItem).Name, Missing.Value);
            this.LanguageStrategy.AddBaseCtorCall(ctor, "item");
            if (this.Options.ShouldCreateObjectPainter())
                DoCreateObjectPainterActivationMethod(viewInfo);
            return viewInfo;
        }
        protected virtual void DoCreateObjectPainterActivationMethod(CodeClass ownerType) {
            // Name and return type come from the options. The body, which replaces the default, is
            // the strategy's activation statement for the object painter type, built with the
            // arguments true and "LookAndFeel".
            CodeFunction activateMethod = this.LanguageStrategy.AddOverriddenMethod(ownerType, Options.GetObjectPainterActivationMethodName(), this.Options.GetObjectPainterActivationMethodReturnTypeName(), vsCMAccess.vsCMAccessPublic);
            InsertCode(activateMethod, this.LanguageStrategy.GetObjectActivationStatement(Options.GetObjectPainterTypeName(), true, "LookAndFeel"), true);
        }
        protected virtual CodeClass CreatePainterType(CodeClass sibling) {
            CodeClass painter = this.LanguageStrategy.AddClass(sibling, this.Options.GetPainterTypeName(), false);
            // The base name comes from the runtime type of the EditorInfo.Painter instance, so a
            // subclass instance gives the subclass name rather than a declared type.
            painter.AddBase(this.Options.EditorInfo.Painter.GetType().Name, Missing.Value);
            this.LanguageStrategy.AddCtor(painter);
            return painter;
        }
        protected virtual CodeClass CreateObjectPainterType(CodeClass sibling) {
            CodeClass painter = this.LanguageStrategy.AddClass(sibling, this.Options.GetObjectPainterTypeName(), false);
            painter.AddBase(this.Options.GetObjectPainterBaseTypeName(), Missing.Value);
            CodeFunction ctor = this.LanguageStrategy.AddCtor(painter);
            // This parameter uses FullName, which includes the namespace, while the other
            // generated parameters use the short Name.
            ctor.AddParameter("provider", typeof(DevExpress.Skins.ISkinProvider).FullName, Missing.Value);
            this.LanguageStrategy.AddBaseCtorCall(ctor, "provider");
            return painter;
        }
        /// <summary>
        /// DoCreate passes the editor class as both arguments: sibling decides where the popup form
        /// class is placed, and editorType receives the CreatePopupForm override. CalcFormSizeCore
        /// and ResultValue are added only when ShouldExtendPopupForm is true, and both get
        /// NotImplementedException bodies.
        /// </summary>
        protected virtual CodeClass CreatePopupFormType(CodeClass sibling, CodeClass editorType) {
            CodeClass popupForm = this.LanguageStrategy.AddClass(sibling,this.Options.CustomEditPopupFormTypeName, false);
            popupForm.AddBase(this.Options.GetPopupFormType().Name, Missing.Value);
            CreatePopupFormCtor(popupForm);
            CreateCustomEditCreatePopupFormMethod(editorType);
            if (this.Options.ShouldExtendPopupForm) {
                CreatePopupFormCalcFormSizeCoreMethod(popupForm);
                CreatePopupFormResultValueProperty(popupForm);
            }
            return popupForm;
        }
        protected virtual CodeFunction CreatePopupFormCtor(CodeClass popupFormType) {
            CodeFunction ctor = this.LanguageStrategy.AddCtor(popupFormType);
            // The owner parameter is typed by the generated editor class name, not by a base
            // editor type.
            ctor.AddParameter("ownerEdit", this.Options.EditorClassName, Missing.Value);
            this.LanguageStrategy.AddBaseCtorCall(ctor, "ownerEdit");
            return ctor;
        }
        protected virtual CodeFunction CreateCustomEditCreatePopupFormMethod(CodeClass editorType) {
            // The declared return type is DefaultPopupFormType's name, not the generated popup
            // form class; the body text comes from CustomEditCreatePopupFormMethodCode.
            CodeFunction createPopupFormMethod = this.LanguageStrategy.AddOverriddenMethod(editorType, "CreatePopupForm", this.Options.DefaultPopupFormType.Name, vsCMAccess.vsCMAccessProtected);
            InsertCode(createPopupFormMethod, this.LanguageStrategy.CustomEditCreatePopupFormMethodCode, true);
            return createPopupFormMethod;
        }
        protected virtual CodeFunction CreatePopupFormCalcFormSizeCoreMethod(CodeClass popupFormType) {
            CodeFunction calcSizeMethod = this.LanguageStrategy.AddOverriddenMethod(popupFormType, "CalcFormSizeCore", typeof(Size).Name, vsCMAccess.vsCMAccessProtected);
            InsertCode(calcSizeMethod, this.LanguageStrategy.NotImplementedExceptionCode, true);
            return calcSizeMethod;
        }
        protected virtual CodeProperty CreatePopupFormResultValueProperty(CodeClass popupFormType) {
            CodeProperty resultValue = this.LanguageStrategy.AddOverriddenProperty(popupFormType, "ResultValue", typeof(object).Name, vsCMAccess.vsCMAccessPublic);
            InsertCode(resultValue.Getter, this.LanguageStrategy.NotImplementedExceptionCode, true);
            return resultValue;
        }
        protected virtual void EnsureReferences(Project project) {
            // Only the assembly of the editor type is referenced. Any existing reference whose
            // simple name matches in any casing counts as present, whatever its version.
            Assembly editorAssembley = this.Options.EditorInfo.EditorType.Assembly;
            // project.Object is cast to VSProject, so a project without that automation object
            // throws InvalidCastException here.
            VSLangProj.VSProject proj = (VSLangProj.VSProject)project.Object;
            if (ContainsReference(proj, editorAssembley.GetName().Name))
                return;
            AddReference(proj, editorAssembley);
        }
        /// <summary>
        /// Compares reference names with the simple assembly name, ignoring case, and returns false
        /// when the project has no references.
        /// </summary>
        protected bool ContainsReference(VSLangProj.VSProject vsProj, string assemblyName) {
            foreach (VSLangProj.Reference r in vsProj.References) {
                if (string.Equals(r.Name, assemblyName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// The reference is added by the assembly's full display name. Any exception from Add is
        /// discarded, so DoCreate completes even if the reference is not added.
        /// </summary>
        protected void AddReference(VSLangProj.VSProject vsProj, Assembly asm) {
            try {
                vsProj.References.Add(asm.FullName);
            }
            catch {
            }
        }
        /// <summary>
        /// Hides the base Options with an as cast, so it yields null when the base object is not
        /// WinFormsCustomEditOptions. LanguageStrategy below narrows its base value the same way.
        /// </summary>
        protected WinFormsCustomEditOptions Options { get { return base.Options as WinFormsCustomEditOptions; } }
        protected IWinFormsCustomEditLanguageStrategy LanguageStrategy { get { return base.LanguageStrategy as IWinFormsCustomEditLanguageStrategy; } }
    }
}
