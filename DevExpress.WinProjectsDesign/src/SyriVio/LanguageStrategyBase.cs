/*
 * Emits C# or Visual Basic members into classes through the Visual Studio code model (EnvDTE). The
 * abstract base holds the language-neutral steps: adding functions, properties, classes and base
 * constructor calls, inserting body code, and rewriting a member's header text. The subclasses
 * supply the language details, such as constructor names, override keywords, and activation and
 * return syntax. C# marks overrides through the OverrideKind of CodeFunction2 and CodeProperty2,
 * while Visual Basic edits the header text to insert Overrides or Shadows.
 */
using System;
using System.Reflection;
using EnvDTE;
using EnvDTE80;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public abstract class LanguageStrategyBase {
        private CustomObjectOptions options;
        public LanguageStrategyBase(CustomObjectOptions options) {
            this.options = options;
        }
        public abstract CodeFunction AddCtor(CodeClass type);
        public abstract CodeFunction AddStaticCtor(CodeClass type);
        /// <summary>
        /// Joins the optional return keyword and the language's activation text with one space. For
        /// example, C# with ("Foo", true, "x") gives "return new Foo(x);" and Visual Basic gives
        /// "Return New Foo(x)". With includeReturn false, the result begins with a space.
        /// </summary>
        public string GetObjectActivationStatement(string typeName, bool includeReturn, string arg) {
            string returnStatement = includeReturn ? this.ReturnCodeStatement : string.Empty;
            return string.Format("{0} {1}", returnStatement, DoGetObjectActivationStatement(typeName, arg));
        }
        public abstract string DoGetObjectActivationStatement(string typeName, string arg);
        /// <summary>
        /// Writes code at the very start of the method body. When clearing applies, everything from
        /// body start to body end is deleted first, so the existing statements are replaced rather
        /// than left after the new code.
        /// </summary>
        public void InsertCode(CodeFunction codeMethod, string code, bool clearDefault = false) {
            EditPoint editPoint = codeMethod.GetStartPoint(vsCMPart.vsCMPartBody).CreateEditPoint();
            if (this.AlwayClearDefaultStatements || clearDefault)
                DoClearDefaultStatement(codeMethod, editPoint);
            DoInsertCode(editPoint, code);
        }
        /// <summary>
        /// Visual Basic overrides this to true, so its InsertCode always replaces the whole body.
        /// </summary>
        protected virtual bool AlwayClearDefaultStatements { get { return false; } }
        protected virtual void DoInsertCode(EditPoint editPoint, string code) {
            editPoint.Insert(code);
        }
        /// <summary>
        /// Deletes the text between the given edit point and the end of the method body.
        /// </summary>
        protected void DoClearDefaultStatement(CodeFunction codeMethod, EditPoint editPoint) {
            TextPoint textPoint = codeMethod.GetEndPoint(vsCMPart.vsCMPartBody);
            editPoint.Delete(textPoint);
        }
        /// <summary>
        /// Appends the method at the end of the class (position -1) as a function returning
        /// returnTypeName, then marks it as an override in the language's own way.
        /// </summary>
        public CodeFunction AddOverriddenMethod(CodeClass type, string methodName, string returnTypeName, vsCMAccess accessModifier) {
            return DoAddOverriddenMethod(type, methodName, vsCMFunction.vsCMFunctionFunction, returnTypeName, accessModifier);
        }
        /// <summary>
        /// Same as AddOverriddenMethod, but builds a Sub with return type "void".
        /// </summary>
        public CodeFunction AddOverriddenVoidMethod(CodeClass type, string methodName, vsCMAccess accessModifier) {
            return DoAddOverriddenMethod(type, methodName, vsCMFunction.vsCMFunctionSub, "void", accessModifier);
        }
        public CodeProperty AddOverriddenProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier) {
            // Position -1 appends the property at the end of the class;
            // DoSetOverridePropertyAttribute then marks it as an override.
            CodeProperty property = type.AddProperty(propertyName, null, propertyType, -1, accessModifier, Type.Missing);
            DoSetOverridePropertyAttribute(property);
            return property;
        }
        /// <summary>
        /// Like AddOverriddenProperty, but marks the property as hiding the base member (C# new,
        /// Visual Basic Shadows).
        /// </summary>
        public CodeProperty AddOverriddenNewProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier) {
            CodeProperty property = type.AddProperty(propertyName, null, propertyType, -1, accessModifier, Type.Missing);
            DoSetOverrideNewPropertyAttribute(property);
            return property;
        }
        protected CodeFunction DoAddOverriddenMethod(CodeClass type, string methodName, vsCMFunction kind, string returnTypeName, vsCMAccess accessModifier) {
            CodeFunction method = type.AddFunction(methodName, kind, returnTypeName, -1, accessModifier, Type.Missing);
            DoSetOverrideMethodAttribute(method);
            return method;
        }
        public void AddBaseCtorCall(CodeFunction ctor, string arg) {
            // Non-constructors are returned from unchanged, without an error.
            if (ctor.FunctionKind != vsCMFunction.vsCMFunctionConstructor)
                return;
            EditPoint editPoint = ctor.GetStartPoint(vsCMPart.vsCMPartHeader).CreateEditPoint();
            TextPoint endPoint = ctor.GetEndPoint(vsCMPart.vsCMPartBody);
            // The text runs from the start of the header to the end of the body. The whole range
            // is replaced, with autoformatting, by the same text carrying the base call.
            string ctorSignature = editPoint.GetText(endPoint);
            editPoint.ReplaceText(endPoint, DoFormatBaseCtorCall(ctorSignature, arg), (int)EnvDTE.vsEPReplaceTextOptions.vsEPReplaceTextAutoformat);
        }
        public string DoFormatBaseCtorCall(string ctorSignature, string arg) {
            // The call goes right after the last ')' in the text. For C#, "public Foo()\n{\n}"
            // with arg "x" becomes "public Foo(): base(x)\n{\n}"; Visual Basic inserts a line
            // break and "MyBase.New(x)" at that point instead. Text with no ')' throws
            // FormatException.
            int index = ctorSignature.LastIndexOf(')');
            if (index == -1)
                throw new FormatException("DevExpress Template Gallery: DoFormatBaseCtorCall - invalid signature");
            return ctorSignature.Insert(index + 1, string.Format(BaseCtorCallStatementFormat, arg));
        }
        public abstract string BaseCtorCallStatementFormat { get; }
        public abstract string ReturnCodeStatement { get; }
        public CodeFunction AddVoidMethod(CodeClass type, string methodName, bool shared, bool overridden) {
            // The function kind comes from the language (Function for C#, Sub for Visual Basic).
            // The method is always public and appended at the end, and it is optionally made
            // Shared and marked as an override.
            CodeFunction method = type.AddFunction(methodName, VoldMethodFunctionSpecificator, vsCMTypeRef.vsCMTypeRefVoid, -1, vsCMAccess.vsCMAccessPublic, Type.Missing);
            if (shared)
                method.IsShared = true;
            if (overridden)
                DoSetOverrideMethodAttribute(method);
            return method;
        }
        protected abstract void DoSetOverrideMethodAttribute(CodeFunction method);
        protected abstract void DoSetOverridePropertyAttribute(CodeProperty property);
        protected abstract void DoSetOverrideNewPropertyAttribute(CodeProperty property);
        public CodeClass AddClass(CodeClass sibling, string typeName, bool inTop = false) {
            // Position 0 places the class first in its container; -1 appends it at the end.
            object position = inTop ? 0 : -1;
            // The new class goes into the same container as sibling: its namespace if it has one,
            // otherwise the file's top level. Any other parent throws InvalidOperationException.
            if (IsClassInNamespace(sibling)) {
               CodeNamespace siblingParentAsCodeNamespace = (CodeNamespace)sibling.Parent;
                return siblingParentAsCodeNamespace.AddClass(typeName, position, Type.Missing, Type.Missing, vsCMAccess.vsCMAccessPublic);
            }
            else if (IsClassInFileRoot(sibling)) {
                FileCodeModel siblingFileRootNamespace = (FileCodeModel)sibling.Parent;
                return siblingFileRootNamespace.AddClass(typeName, position, Type.Missing, Type.Missing, vsCMAccess.vsCMAccessPublic);
            }
            else
                throw new InvalidOperationException(string.Format("Can't get container for the {0} type", sibling.Name));
        }
        protected bool IsClassInNamespace(CodeClass codeClass) {
            //if class added to namespace this call returns not null value
            bool result = false;
            // Parent is a COM object, and casting it to a code-model interface it does not
            // implement throws. The empty catch turns any such exception into false.
            try {
                CodeNamespace siblingParentAsCodeNamespace = (CodeNamespace)codeClass.Parent;
                result = siblingParentAsCodeNamespace != null;
            }
            catch { }
            return result;
        }
        protected bool IsClassInFileRoot(CodeClass codeClass) {
            bool result = false;
            // The same probe as IsClassInNamespace, but for a class declared directly at file
            // level.
            try {
                FileCodeModel siblingFileRootNamespace = (FileCodeModel)codeClass.Parent;
                result = siblingFileRootNamespace != null;
            }
            catch { }
            return result;
        }
        /// <summary>
        /// The function kind that AddVoidMethod passes to AddFunction.
        /// </summary>
        protected abstract vsCMFunction VoldMethodFunctionSpecificator { get; }
        protected void DoInsertMethodModifier(CodeFunction method, string modifier) {
            DoInsertModifierCore(GetMethodInfo(method), modifier);
        }
        protected void DoInsertPropertyModifier(CodeProperty property, string modifier) {
            DoInsertModifierCore(GetPropertyInfo(property), modifier);
        }
        /// <summary>
        /// Inserts the modifier and a space right after the first space in the member text. For
        /// example, "Public Function Foo() As Integer" with "Overrides" becomes "Public Overrides
        /// Function Foo() As Integer". Text with no space throws InvalidOperationException. The
        /// whole header-to-body range is then replaced, with autoformatting.
        /// </summary>
        protected void DoInsertModifierCore(DTECodeInfo item, string modifier) {
            const char separator = ' ';
            int sepIndex = item.Code.IndexOf(separator);
            if (sepIndex == -1)
                throw new InvalidOperationException(string.Format("Can't insert member modifier into the  '{0}' element", item.Code));
            string changedCode = item.Code.Insert(sepIndex + 1, modifier + separator);
            item.EditPoint.ReplaceText(item.EndPoint, changedCode, (int)vsEPReplaceTextOptions.vsEPReplaceTextAutoformat);
        }
        /// <summary>
        /// Captures the text from header start to body end together with both points, so
        /// DoInsertModifierCore can replace exactly that range.
        /// </summary>
        protected DTECodeInfo GetPropertyInfo(CodeProperty property) {
            EditPoint editPoint = property.GetStartPoint(vsCMPart.vsCMPartHeader).CreateEditPoint();
            TextPoint endPoint = property.GetEndPoint(vsCMPart.vsCMPartBody);
            return new DTECodeInfo(editPoint.GetText(endPoint), editPoint, endPoint);
        }
        /// <summary>
        /// The same capture as GetPropertyInfo, for a method.
        /// </summary>
        protected DTECodeInfo GetMethodInfo(CodeFunction method) {
            EditPoint editPoint = method.GetStartPoint(vsCMPart.vsCMPartHeader).CreateEditPoint();
            TextPoint endPoint = method.GetEndPoint(vsCMPart.vsCMPartBody);
            return new DTECodeInfo(editPoint.GetText(endPoint), editPoint, endPoint);
        }
        protected CustomObjectOptions Options { get { return this.options; } }
    }
    [CLSCompliant(false)]
    public abstract class CSharpLanguageStrategyBase : LanguageStrategyBase {
        public CSharpLanguageStrategyBase(CustomObjectOptions options)
            : base(options) {
        }
        public override CodeFunction AddCtor(CodeClass type) {
            return type.AddFunction(type.Name, vsCMFunction.vsCMFunctionConstructor, vsCMTypeRef.vsCMTypeRefVoid, -1, vsCMAccess.vsCMAccessPublic, Type.Missing);
        }
        public override CodeFunction AddStaticCtor(CodeClass type) {
            // A static constructor: added with default position and access, then IsShared turns it
            // static.
            CodeFunction ctor = type.AddFunction(type.Name, vsCMFunction.vsCMFunctionConstructor, vsCMTypeRef.vsCMTypeRefVoid, Type.Missing,
                    vsCMAccess.vsCMAccessDefault, Type.Missing);
            ctor.IsShared = true;
            return ctor;
        }
        protected override void DoSetOverrideMethodAttribute(CodeFunction method) {
            // The element must implement CodeFunction2; otherwise the cast throws
            // InvalidCastException.
            CodeFunction2 function2 = (CodeFunction2)method;
            function2.OverrideKind = vsCMOverrideKind.vsCMOverrideKindOverride;
        }
        protected override void DoSetOverridePropertyAttribute(CodeProperty property) {
            // Marks only the property's getter, using the method override path.
            DoSetOverrideMethodAttribute(property.Getter);
        }
        protected override void DoSetOverrideNewPropertyAttribute(CodeProperty property) {
            // Unlike the override case, new is set on the property itself through CodeProperty2.
            CodeProperty2 property2 = (CodeProperty2)property;
            property2.OverrideKind = vsCMOverrideKind.vsCMOverrideKindNew;
        }
        protected override vsCMFunction VoldMethodFunctionSpecificator {
            get { return vsCMFunction.vsCMFunctionFunction; }
        }
        public override string DoGetObjectActivationStatement(string typeName, string arg) {
            // A null arg gives empty parentheses: ("Foo", null) yields "new Foo();", including the
            // terminating semicolon.
            return string.Format("new {0}({1});", typeName, arg == null ? string.Empty : arg);
        }
        public override string ReturnCodeStatement { get { return "return"; } }
        /// <summary>
        /// {0} receives the argument list; DoFormatBaseCtorCall places this text after the
        /// constructor's parameter list.
        /// </summary>
        public override string BaseCtorCallStatementFormat { get { return ": base({0})"; } }
    }
    [CLSCompliant(false)]
    public abstract class VisualBasicLanguageStrategyBase : LanguageStrategyBase {
        public VisualBasicLanguageStrategyBase(CustomObjectOptions options)
            : base(options) {
        }
        public override CodeFunction AddCtor(CodeClass type) {
            // Added as an ordinary public Sub named New at the end of the class.
            return type.AddFunction("New", vsCMFunction.vsCMFunctionSub, vsCMTypeRef.vsCMTypeRefVoid, -1, vsCMAccess.vsCMAccessPublic, Type.Missing);
        }
        public override CodeFunction AddStaticCtor(CodeClass type) {
            CodeFunction ctor = type.AddFunction("New", vsCMFunction.vsCMFunctionSub, vsCMTypeRef.vsCMTypeRefVoid, Type.Missing,
                    vsCMAccess.vsCMAccessDefault, Type.Missing);
            ctor.IsShared = true;
            return ctor;
        }
        protected override bool AlwayClearDefaultStatements { get { return true; } }
        protected override void DoInsertCode(EditPoint editPoint, string code) {
            base.DoInsertCode(editPoint, code);
            // Ends the inserted code with a line break.
            editPoint.Insert(Environment.NewLine);
        }
        protected override void DoSetOverrideMethodAttribute(CodeFunction method) {
            // Lands after the first word of the header, which is normally the access keyword.
            DoInsertMethodModifier(method, "Overrides");
        }
        protected override void DoSetOverridePropertyAttribute(CodeProperty property) {
            DoInsertPropertyModifier(property, "Overrides");
        }
        protected override void DoSetOverrideNewPropertyAttribute(CodeProperty property) {
            DoInsertPropertyModifier(property, "Shadows");
        }
        protected override vsCMFunction VoldMethodFunctionSpecificator {
            get { return vsCMFunction.vsCMFunctionSub; }
        }
        public override string DoGetObjectActivationStatement(string typeName, string arg) {
            // No trailing semicolon, unlike C#: ("Foo", "x") yields "New Foo(x)".
            return string.Format("New {0}({1})", typeName, arg == null ? string.Empty : arg);
        }
        public override string ReturnCodeStatement { get { return "Return"; } }
        /// <summary>
        /// The leading line break puts MyBase.New on its own line after the constructor's closing
        /// parenthesis.
        /// </summary>
        public override string BaseCtorCallStatementFormat { get { return Environment.NewLine + "MyBase.New({0})"; } }
    }
}
