/*
 * Defines what a wizard dialog can read from its host: the DTE, current project, extracted
 * settings, data model, session settings and project names. TemplateWizardBase implements it and
 * passes itself to the dialog factory.
 */
using System.Windows;
using Microsoft.VisualStudio.TemplateWizard;
using EnvDTE;
using System.Windows.Controls;

namespace DevExpress.Projects.SyriVio {
	public interface IExtensionEnvironment {
		WizardArgsInfo WizardArgsInfo { get; }
		DTE Dte { get; }
		Project Project { get; }
		ExtensionSettings Settings { get; }
		IDTETemplateGenerator DteTemplateGenerator { get; }
		TemplateDataModel DataModel { get; }
		TemplateLanguage GetCurrentProjectLanguage();
		SessionSettings SessionSettings { get; }
		ProjectNameStorage ProjectNameStorage { get; }
		object StartupContext { get; }
	}
}
