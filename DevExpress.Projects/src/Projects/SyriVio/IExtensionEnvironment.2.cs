/*
 * Contracts a template wizard works against: a generator that builds a template from a name,
 * extended value, language and template info and declares a Completed event, and an environment
 * exposing the EnvDTE automation object, the current project, settings, session settings and data
 * model. Language and platform are read through CurrentLanguage and CurrentPlatform and changed
 * through AssignLanguage and AssignPlatform.
 */
using System;
using EnvDTE;

namespace DevExpress.Projects.SyriVio {
    public interface IDTETemplateGenerator {
        void Generate(string name, string extendedValue, TemplateLanguage language, TemplateInfo templateInfo);
        event EventHandler Completed;
    }

    [System.CLSCompliant(false)]
    public interface IExtensionEnvironment {
        DTE Dte { get; }
        Project Project { get; }
        object StartupContext { get; }
        ExtensionSettings Settings { get; }
        SessionSettings SessionSettings { get; }
        WizardArgsInfo WizardArgsInfo { get; }
        IDTETemplateGenerator DteTemplateGenerator { get; }
        TemplateDataModel DataModel { get; }
        TemplateLanguage GetCurrentProjectLanguage();
        TemplateLanguage CurrentLanguage { get; }
        PlatformType CurrentPlatform { get; }
        void AssignLanguage(TemplateLanguage language);
        void AssignPlatform(PlatformType platformType);
        ProjectNameStorage ProjectNameStorage { get; }
        PlatformType? StartupPlatform { get; }
    }
}
