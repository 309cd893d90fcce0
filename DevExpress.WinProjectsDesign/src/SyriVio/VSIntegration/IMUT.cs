/*
 * Exposes TemplateInfo entries as Templates; AddItem takes a Visual Studio DTE, a target Project
 * and one TemplateInfo; marked non-CLS-compliant.
 */
using System;
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using DevExpress.Utils;
using DevExpress.Utils.Design;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    [CLSCompliant(false)]
    public interface IMUT {
        IEnumerable<TemplateInfo> Templates { get; }
        void AddItem(EnvDTE.DTE dte, Project project, TemplateInfo templateInfo);
    }
}
