#pragma warning disable 1591

namespace DevExpress.Win.Projects.Design.SyriVio.VSIntegration {
    
    
    /// <summary>
    /// ItemNameDialog
    /// </summary>
    [System.CLSCompliant(false)]
    public class ItemNameDialog : System.Windows.Window, System.Windows.Markup.IComponentConnector {

        private DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogViewModel viewModel;

        internal System.Windows.Controls.TextBlock ItemName;

        internal System.Windows.Controls.TextBox tbName;

        private bool _contentLoaded;

        /// <summary>
        /// ItemNameDialog
        /// </summary>
        public ItemNameDialog(DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogViewModel viewInfo) {
            this.InitializeComponent();
            this.DataContext = this.viewModel = viewInfo;
        }
        
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            this.InitValidationRule();
            this.tbName.Focus();
            this.tbName.SelectAll();
        }
        
        private void InitValidationRule() {
            DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogValidationRule rule = this.GetTextBoxValidationRule();
            rule.Initialize(this.ViewModel.Project, this.ViewModel.DefaultName);
            this.GetTextBoxTextPropertyBindingExpression().UpdateTarget();
        }
        
        protected DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogValidationRule GetTextBoxValidationRule() {
            return System.Linq.Enumerable.First(this.GetTextBoxTextPropertyBindingExpression().ParentBinding.ValidationRules) as DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogValidationRule;
        }

        protected System.Windows.Data.BindingExpression GetTextBoxTextPropertyBindingExpression() {
            return this.tbName.GetBindingExpression(System.Windows.Controls.TextBox.TextProperty);
        }
        
        private void OnCaptionMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.DragMove();
        }
        
        private void OnOkButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            this.DialogResult = true;
        }
        
        private void OnCancelButtonClick(object sender, System.Windows.RoutedEventArgs e) {
            this.DialogResult = false;
        }

        private DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogViewModel ViewModel {
            get {
                return this.DataContext as DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialogViewModel;
            }
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/DevExpress.Win.Projects.v16.2.Design;component/syrivio/vsintegration/itemnam" +
                    "edialog.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\DXTemplateGallery\VSIntegration\ItemNameDialog.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            ((DevExpress.Win.Projects.Design.SyriVio.VSIntegration.ItemNameDialog)(target)).Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            return;
            case 2:
            
            #line 13 "..\..\..\DXTemplateGallery\VSIntegration\ItemNameDialog.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnCaptionMouseLeftButtonDown);
            
            #line default
            #line hidden
            return;
            case 3:
            this.ItemName = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 4:
            
            #line 49 "..\..\..\DXTemplateGallery\VSIntegration\ItemNameDialog.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.OnCancelButtonClick);
            
            #line default
            #line hidden
            return;
            case 5:
            this.tbName = ((System.Windows.Controls.TextBox)(target));
            return;
            case 6:
            
            #line 48 "..\..\..\DXTemplateGallery\VSIntegration\ItemNameDialog.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.OnOkButtonClick);
            
            #line default
            #line hidden
            return;
            }
            this._contentLoaded = true;
        }
    }
}


#pragma warning restore 1591
