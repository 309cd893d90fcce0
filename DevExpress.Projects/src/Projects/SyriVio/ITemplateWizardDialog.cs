/*
 * Lets a wizard dialog expose its underlying WPF Window.
 */
using System.Windows;

namespace DevExpress.Projects.SyriVio {

    public interface ITemplateWizardDialog{
        Window Window { get; }
    }
}
