/*
 * Abstract factory for the wizard dialog. TemplateWizardBase calls CreateDialog from OnRunStarted,
 * passing itself as the environment along with its navigation controller.
 */
using System;
using Microsoft.VisualStudio.TemplateWizard;
using System.Windows;
using EnvDTE;

namespace DevExpress.Projects.SyriVio {
	[CLSCompliant(false)]
	public abstract class TemplateDialogFactoryBase {
		protected TemplateDialogFactoryBase() {
		}
		public abstract ITemplateWizardDialog CreateDialog(IExtensionEnvironment extensionEnvironment, INavigationController controller);
	}
}
