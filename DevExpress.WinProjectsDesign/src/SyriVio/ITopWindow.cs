/*
 * Top window holding IChildElement children through AddChild and RemoveChild and listing them in
 * Children; RequestGenerate takes the sender asking for generation, and AllowGenerate is
 * read-only.
 */
using System;
using System.Collections.Generic;

using DevExpress.Win.Projects.Design.SyriVio.UI;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio {
    /// <summary>
    /// Marked non-CLS-compliant, so CLS checks do not flag its members.
    /// </summary>
    [CLSCompliant(false)]
    public interface ITopWindow {
        void AddChild(IChildElement element);
        void RemoveChild(IChildElement element);
        void RequestGenerate(object sender);
        bool AllowGenerate { get; }
        void UpdateChildrenState();

        ITemplateInfoProvider TemplateProvider { get; }
        List<IChildElement> Children { get; }
        IExtensionEnvironment ExtensionEnvironment { get; }
    }
}
