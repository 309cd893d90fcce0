/*
 * Rewrites a project item's template class, through the Visual Studio code model, into a custom
 * grid control. The item is expected to hold a grid class template. DoCreate renames and rebases
 * that class. It then nests a registrator class and a view class inside it, and optionally view
 * info, handler and painter classes. Class names, base types and flags come from
 * WinFormsCustomGridOptions. The language strategy adds the members and supplies the C# or VB body
 * text, so the same steps produce either language.
 */
using System;
using EnvDTE;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace DevExpress.Win.Projects.Design.SyriVio {
    [CLSCompliant(false)]
    public class WinFormsCustomGridGenerationStrategy : CustomObjectGenerationStrategyBase {

        /// <summary>
        /// The interface is cast through object to LanguageStrategyBase, so the passed object must
        /// also derive from that class, or construction throws InvalidCastException.
        /// </summary>
        public WinFormsCustomGridGenerationStrategy(IWinFormsCustomGridLanguageStrategy languageStragety) : base((LanguageStrategyBase)(object)languageStragety) { }

        protected override void DoCreate(ProjectItem item) {
            Project project = item.ContainingProject;
            CodeElements codeElements = item.FileCodeModel.CodeElements;
            // A template without a class element stops generation here with
            // InvalidOperationException, before anything is renamed.
            CodeClass gridControlClass = FindElement(codeElements, vsCMElement.vsCMElementClass) as CodeClass;
            if (gridControlClass == null) throw new InvalidOperationException("Can't find Grid's template class");
            CodeClass customGridControlClass = DoInitGridControlClassTemplate(gridControlClass);
            CreateInfoRegistrator(customGridControlClass);
            CreateView(customGridControlClass);
            // The same three flags decide, inside the registrator, whether the CreateViewInfo,
            // CreateHandler and CreatePainter overrides are emitted. Because of that, an override
            // and the class it instantiates are created together or not at all.
            if (Options.AllowCreateViewInfo) CreateViewInfo(customGridControlClass);
            if (Options.AllowCreateCustomHandler) CreateHandler(customGridControlClass);
			if (Options.AllowCreatePainter) CreatePainter(customGridControlClass);
        }
        public void InsertCode(CodeFunction codeMethod, string code, bool clearDefault = false) {
			LanguageStrategy.InsertCode(codeMethod, code, clearDefault);
        }

        /// <summary>
        /// Turns the template into the public grid control. CreateDefaultView returns a view
        /// created by class name, and RegisterAvailableViewsCore adds an instance of the nested
        /// registrator to the base list.
        /// </summary>
        protected virtual CodeClass DoInitGridControlClassTemplate(CodeClass gridControlClassObject) {
            gridControlClassObject.Name = Options.GridControlClassName;
            gridControlClassObject.Access = vsCMAccess.vsCMAccessPublic;
            gridControlClassObject.AddAttribute("ToolboxItem", "true");
            // The base is the simple name GridControl, whatever view type was selected.
            gridControlClassObject.AddBase(Options.SelectedGridViewType.GridControlType.Name);
            CodeFunction overrideMethod = LanguageStrategy.AddOverriddenMethod(gridControlClassObject, Options.GetMethodNameCreateDefaultView(),
				Options.GetReturnTypeNameBaseView(), vsCMAccess.vsCMAccessProtected);
			InsertCode(overrideMethod, LanguageStrategy.GetCreateDefaultViewReturnCode(Options.GridViewClassName), true);
			CodeFunction registerMethod = LanguageStrategy.AddOverriddenVoidMethod(gridControlClassObject, Options.GetMethodNameRegisterAvailableViewsCore(),
				vsCMAccess.vsCMAccessProtected);
			registerMethod.AddParameter(Options.GetInfoCollectionName(), Options.GetInfoCollectionTypeName());
			// Unlike the other insertions, this body is inserted with clearDefault left false.
			InsertCode(registerMethod, LanguageStrategy.GetRegisterAvailableViewsCore(Options.GridInfoRegistratorName));
            return gridControlClassObject;
        }

        protected virtual CodeClass CreateInfoRegistrator(CodeClass gridControlClass)
        {
            // The registrator is nested in the grid control class, and its name is derived from
            // GridViewClassName, for example CustomGridView2InfoRegistrator.
            CodeClass regeistratorClassObject = LanguageStrategy.AddClass(gridControlClass, Options.GridInfoRegistratorName, false);
            DoInitInfoRegistratorCodeClass(regeistratorClassObject);
            return regeistratorClassObject;
        }

        void DoInitInfoRegistratorCodeClass(CodeClass infoRegistratorCodeClass) {
            // The registrator derives from the selected type's registrator by simple name. Its
            // overrides return the view name and construct the generated view, plus the optional
            // view info, handler and painter, each taking the base view as view.
            infoRegistratorCodeClass.AddBase(Options.SelectedGridViewType.RegistratorSimpleName);
            infoRegistratorCodeClass.Access = vsCMAccess.vsCMAccessPublic;
            CodeProperty overridenProperty = LanguageStrategy.AddOverriddenProperty(infoRegistratorCodeClass, "ViewName", "string",
				vsCMAccess.vsCMAccessPublic);
			InsertCode(overridenProperty.Getter, LanguageStrategy.GetViewNameGetterCode(Options.GridViewClassName), true);
			CodeFunction overriddenMethod = LanguageStrategy.AddOverriddenMethod(infoRegistratorCodeClass, Options.GetMethodNameCreateView(),
				Options.GetReturnTypeNameBaseView(), vsCMAccess.vsCMAccessPublic);
			// CreateView's grid parameter is typed by the simple name GridControl, matching the
			// parameter of the second view constructor.
			overriddenMethod.AddParameter(Options.GetCreateViewParameterGridName(), Options.SelectedGridViewType.GridControlType.Name);
			InsertCode(overriddenMethod, LanguageStrategy.GetCreateViewReturnCode(Options.GridViewClassName, Options.GetCreateViewParameterGridName()), true);
            if (Options.AllowCreateViewInfo)
            {
                CodeFunction overridenViewInfoMethod = LanguageStrategy.AddOverriddenMethod(infoRegistratorCodeClass, Options.GetMethodNameCreateViewInfo(),
					Options.GetReturnTypeNameBaseViewInfo(), vsCMAccess.vsCMAccessPublic);
				overridenViewInfoMethod.AddParameter(Options.GetBaseViewParameterName(), Options.GetReturnTypeNameBaseView());
				InsertCode(overridenViewInfoMethod, LanguageStrategy.GetCreateViewInfoReturnCode(Options.GridViewInfoClassName,
					Options.GetBaseViewParameterName(), Options.GridViewClassName), true);
            }
            if (Options.AllowCreateCustomHandler)
            {
                CodeFunction overrideHandlerMethod = LanguageStrategy.AddOverriddenMethod(infoRegistratorCodeClass, Options.GetMethodNameCreateHandler(),
					Options.GetReturnTypeNameBaseViewHandler(), vsCMAccess.vsCMAccessPublic);
				overrideHandlerMethod.AddParameter(Options.GetBaseViewParameterName(), Options.GetReturnTypeNameBaseView());
				InsertCode(overrideHandlerMethod, LanguageStrategy.GetCreateHandlerMethodReturnCode(Options.GridViewHandlerClassName, Options.GetBaseViewParameterName(), Options.GridViewClassName), true);
            }
			if (Options.AllowCreatePainter) {
				CodeFunction overridenPainterMethod = LanguageStrategy.AddOverriddenMethod(infoRegistratorCodeClass, Options.GetMethodNameCreatePainter(),
					Options.GetReturnTypeNameBaseViewPainter(), vsCMAccess.vsCMAccessPublic);
				overridenPainterMethod.AddParameter(Options.GetBaseViewParameterName(), Options.GetReturnTypeNameBaseView());
				InsertCode(overridenPainterMethod, LanguageStrategy.GetCreatePainterMethodReturnCode(Options.GridViewPainterClassName,
					Options.GetBaseViewParameterName(), Options.GridViewClassName), true);
			}
        }

        CodeClass CreateView(CodeClass gridControlClass)
        {
            // The view class is nested inside the grid control class and derives from the selected
            // view type's full name.
            CodeClass viewObject = LanguageStrategy.AddClass(gridControlClass, Options.GridViewClassName, false);
            DoInitGridViewCodeClass(viewObject);
            return viewObject;
        }

        void DoInitGridViewCodeClass(CodeClass gridViewClass)
        {
            gridViewClass.AddBase(Options.SelectedGridViewType.GridViewTypeFullName);
            // Two constructors are added: the first is left without parameters, and the second
            // takes the grid and passes it to the base constructor.
            LanguageStrategy.AddCtor(gridViewClass);
            CodeFunction gridViewCtorMethod = LanguageStrategy.AddCtor(gridViewClass);
			gridViewCtorMethod.AddParameter(Options.GetCreateViewParameterGridName(), Options.SelectedGridViewType.GridControlType.Name);
			LanguageStrategy.AddBaseCtorCall(gridViewCtorMethod, Options.GetCreateViewParameterGridName());
			// The view's own ViewName override is protected, while the registrator's is public.
			CodeProperty overriddenViewNameCodeProperty = LanguageStrategy.AddOverriddenProperty(gridViewClass, "ViewName", "string",
				vsCMAccess.vsCMAccessProtected);
			InsertCode(overriddenViewNameCodeProperty.Getter, LanguageStrategy.GetViewNameGetterCode(Options.GridViewClassName), true);
        }

        CodeClass CreateViewInfo(CodeClass gridControlClass)
        {
            CodeClass gridViewInfoObject = LanguageStrategy.AddClass(gridControlClass, Options.GridViewInfoClassName, false);
            DoInitGridViewInfoCodeClass(gridViewInfoObject);
            return gridViewInfoObject;
        }

        /// <summary>
        /// The view info, handler and painter classes share one shape: a base given by full name,
        /// and one constructor taking the base view typed as the selected view type and forwarding
        /// it to the base constructor.
        /// </summary>
        void DoInitGridViewInfoCodeClass(CodeClass viewInfoCodeClass)
        {
            viewInfoCodeClass.AddBase(Options.SelectedGridViewType.GridViewInfoTypeFullName);
            CodeFunction gridViewInfoMethod = LanguageStrategy.AddCtor(viewInfoCodeClass);
            gridViewInfoMethod.AddParameter(Options.GetBaseViewParameterName(), Options.SelectedGridViewType.GridViewTypeFullName);
            LanguageStrategy.AddBaseCtorCall(gridViewInfoMethod, Options.GetBaseViewParameterName());
        }

        CodeClass CreateHandler(CodeClass gridControlClass)
        {
            CodeClass handlerCodeClass = LanguageStrategy.AddClass(gridControlClass, Options.GridViewHandlerClassName, false);
            DoInitGridHandlerCodeClass(handlerCodeClass);
            return handlerCodeClass;
        }

        void DoInitGridHandlerCodeClass(CodeClass HandlerCodeClass)
        {
            HandlerCodeClass.AddBase(Options.SelectedGridViewType.GridHandlerTypeFullName);
            CodeFunction gridHandlerMethod = LanguageStrategy.AddCtor(HandlerCodeClass);
            gridHandlerMethod.AddParameter(Options.GetBaseViewParameterName(), Options.SelectedGridViewType.GridViewTypeFullName);
			LanguageStrategy.AddBaseCtorCall(gridHandlerMethod, Options.GetBaseViewParameterName());
        }

		CodeClass CreatePainter(CodeClass gridControlClass) {
			CodeClass painterObject = LanguageStrategy.AddClass(gridControlClass, Options.GridViewPainterClassName, false);
			DoInitGridPainterCodeClass(painterObject);
			return painterObject;
		}

		void DoInitGridPainterCodeClass(CodeClass PainterCodeClass) {
			PainterCodeClass.AddBase(Options.SelectedGridViewType.GridPainterTypeFullName);
			CodeFunction gridPainterMethod = LanguageStrategy.AddCtor(PainterCodeClass);
			gridPainterMethod.AddParameter(Options.GetBaseViewParameterName(), Options.SelectedGridViewType.GridViewTypeFullName);
			LanguageStrategy.AddBaseCtorCall(gridPainterMethod, Options.GetBaseViewParameterName());
		}

		/// <summary>
		/// Both accessors cast base values with as, so they give null when the base holds another
		/// options or strategy type.
		/// </summary>
		protected WinFormsCustomGridOptions Options {
			get { return base.Options as WinFormsCustomGridOptions; }
		}

		protected IWinFormsCustomGridLanguageStrategy LanguageStrategy {
			get { return base.LanguageStrategy as IWinFormsCustomGridLanguageStrategy; }
		}
	}
}
