/*
 * Two interfaces over the EnvDTE code model: members returning string produce source text, while
 * Add members take a CodeClass and return a CodeFunction, CodeClass or CodeProperty.
 * IWinFormsCustomEditLanguageStrategy and IWinFormsCustomGridLanguageStrategy repeat the same
 * AddCtor, AddStaticCtor, AddClass, AddVoidMethod, AddOverriddenMethod, AddOverriddenProperty,
 * AddOverriddenNewProperty, AddBaseCtorCall and InsertCode signatures without sharing a base
 * interface, so changing a signature in one leaves the other untouched. Both are marked
 * non-CLS-compliant.
 */
using System;
using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Custom-edit interface: its string properties and Get methods return source text, and
    /// DoFormatBaseCtorCall builds a base constructor call from a signature and an argument.
    /// </summary>
    [CLSCompliant(false)]
    public interface IWinFormsCustomEditLanguageStrategy {
        string CustomEditStaticCtorCode { get; }
        string CustomEditPropertiesGetterCode { get; }
        string CustomEditEditorTypeNameGetterCode { get; }
        string CustomEditCreatePopupFormMethodCode { get; }
        string RepositoryItemCustomEditStaticCtorCode { get; }
        string RepositoryItemEditorTypeNameGetterCode { get; }
        string GetRepositoryItemCustomEditRegisterCustomEditCode();
        string GetRepositoryItemCustomEditAssignCode();
        string DoFormatBaseCtorCall(string ctorSignature, string arg);
        string NotImplementedExceptionCode { get; }
        void AddBaseCtorCall(EnvDTE.CodeFunction ctor, string arg);
        /// <summary>
        /// InsertCode takes the target CodeFunction, the code text and a clearDefault flag.
        /// </summary>
        void InsertCode(CodeFunction codeMethod, string code, bool clearDefault);
        string GetObjectActivationStatement(string typeName, bool includeReturn, string arg);
        CodeFunction AddCtor(CodeClass type);
        CodeFunction AddStaticCtor(CodeClass type);
        /// <summary>
        /// AddClass takes a sibling CodeClass, the new type name and an inTop flag.
        /// </summary>
        CodeClass AddClass(CodeClass sibling, string typeName, bool inTop);
        CodeFunction AddVoidMethod(CodeClass type, string methodName, bool shared, bool overridden);
        /// <summary>
        /// Access is a vsCMAccess value, the EnvDTE code model's access-modifier enum.
        /// </summary>
        CodeFunction AddOverriddenMethod(CodeClass type, string methodName, string returnTypeName, vsCMAccess accessModifier);
        CodeProperty AddOverriddenProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier);
        CodeProperty AddOverriddenNewProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier);
    }
    /// <summary>
    /// Grid interface adds AddOverriddenVoidMethod and string builders for view, default view, view
    /// info, handler, painter, registration and view-name code.
    /// </summary>
    [CLSCompliant(false)]
    public interface IWinFormsCustomGridLanguageStrategy {
        void AddBaseCtorCall(EnvDTE.CodeFunction ctor, string arg);
        CodeFunction AddCtor(CodeClass type);
        CodeFunction AddStaticCtor(CodeClass type);
        CodeClass AddClass(CodeClass sibling, string typeName, bool inTop);
        CodeFunction AddVoidMethod(CodeClass type, string methodName, bool shared, bool overridden);
        CodeFunction AddOverriddenMethod(CodeClass type, string methodName, string returnTypeName, vsCMAccess accessModifier);
        CodeFunction AddOverriddenVoidMethod(CodeClass type, string methodName, vsCMAccess accessModifier);
        CodeProperty AddOverriddenProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier);
        CodeProperty AddOverriddenNewProperty(CodeClass type, string propertyName, string propertyType, vsCMAccess accessModifier);
        void InsertCode(CodeFunction codeMethod, string code, bool clearDefault);
        string GetCreateViewReturnCode(string gridViewClassName, string gridParameterName);
        string GetCreateDefaultViewReturnCode(string gridViewClassName);
        string GetCreateViewInfoReturnCode(string gridViewInfoClassName, string baseViewName, string gridViewClassName);
        string GetCreateHandlerMethodReturnCode(object gridViewHandlerClassName, string baseViewParameterName, string gridViewClassName);
        string GetCreatePainterMethodReturnCode(object gridPainterClassName, string baseViewParameterName, string gridViewClassName);
        string GetRegisterAvailableViewsCore(string gridInfoRegistratorName);
        string GetViewNameGetterCode(string gridViewClassName);
    }
}
