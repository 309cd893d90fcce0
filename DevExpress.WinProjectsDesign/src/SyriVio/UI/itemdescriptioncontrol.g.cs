#pragma warning disable 1591

namespace DevExpress.Win.Projects.Design.SyriVio.UI {
    
    
    /// <summary>
    /// ItemDescriptionControl
    /// </summary>
    [System.CLSCompliant(false)]
    public class ItemDescriptionControl : System.Windows.Controls.UserControl, DevExpress.Win.Projects.Design.SyriVio.IChildElement, DevExpress.Win.Projects.Design.SyriVio.IAllowGenerateValidationSupports, System.Windows.Markup.IComponentConnector {
        
        private PanelOptions panelOptions;
        
        private DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ItemDescriptionViewModel viewModel;

        internal DevExpress.Win.Projects.Design.SyriVio.UI.ItemDescriptionControl detailControl;

        internal System.Windows.Controls.Grid content;

        internal System.Windows.Controls.Grid optionsDefaultOwner;

        private bool _contentLoaded;

        public ItemDescriptionControl(DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ItemDescriptionViewModel viewModel) {
            this.viewModel = viewModel;
            this.panelOptions = this.CreateOptionsPanel(this.viewModel);
            this.InitializeComponent();
            this.DataContext = viewModel;
            System.Windows.EventManager.RegisterClassHandler(typeof(DevExpress.Win.Projects.Design.SyriVio.UI.ItemDescriptionControl), DevExpress.Win.Projects.Design.SyriVio.ExtensionControl.GalleryExtensionChangedEvent, new DevExpress.Win.Projects.Design.SyriVio.GalleryExtensionChangedEventHandler(this.OnGalleryExtensionChanged));
        }
        
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e) {
            this.Window = DevExpress.Win.Projects.Design.SyriVio.Helpers.VisualTreeHelpers.FindTopWindow(this);
            if ((this.Window != null)) {
                this.Window.AddChild(this);
                this.InitializeValidationParameter();
            }
            this.SetOptionsPanel();
            this.SelectElementNameTextBox();
            this.DoUpdateChildrens();
        }
        
        private void DoUpdateChildrens() {
            if ((this.Window != null)) {
                this.Window.UpdateChildrenState();
            }
        }
        
        private void OnGalleryExtensionChanged(object sender, DevExpress.Win.Projects.Design.SyriVio.GalleryExtensionChangedEventArg e) {
            this.DoUpdateChildrens();
        }
        
        private void InitializeValidationParameter() {
            DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ElementNameValidationParameter param = this.FindResource("validationParam") as DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ElementNameValidationParameter;
            if ((param != null)) {
                param.EnvironmentCore = this.Environment;
            }
        }
        
        protected virtual DevExpress.Win.Projects.Design.SyriVio.UI.PanelOptions CreateOptionsPanel(DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ItemDescriptionViewModel viewModel) {
            return new PanelOptions(viewModel);
        }
        
        private void SetOptionsPanel() {
            this.ViewModel.DoInitOptionsPanel(this.OptionsPanel);
            System.Windows.Controls.Panel panel = this.GetOptionsPanelOwner();
            if ((this.OptionsPanel.Parent != panel)) {
                panel.Children.Add(this.OptionsPanel);
            }
            this.OptionsPanel.SelectElementName();
        }
        
        private System.Windows.Controls.Panel GetOptionsPanelOwner() {
            System.Windows.Controls.Panel result = DevExpress.Win.Projects.Design.SyriVio.Helpers.VisualTreeHelpers.FindPanel(this, "ItemNamePlaceHolder");
            return (result ?? this.optionsDefaultOwner);
        }
        
        private void SelectElementNameTextBox() {
            this.OptionsPanel.SelectElementName();
        }
        
        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e) {
            if ((this.Window != null)) {
                this.Window.RemoveChild(this);
            }
        }
        
        public PanelOptions OptionsPanel {
            get {
                return this.panelOptions;
            }
        }

        void DevExpress.Win.Projects.Design.SyriVio.IChildElement.OnPrepareGeneration() {
            this.viewModel.OnPrepareGeneration();
        }

        void DevExpress.Win.Projects.Design.SyriVio.IChildElement.OnClosed() {
            this.viewModel.Clear();
        }

        bool DevExpress.Win.Projects.Design.SyriVio.IAllowGenerateValidationSupports.AllowGenerate {
            get {
                if (this.OptionsPanel.HasError()) {
                    return false;
                }
                if (this.ViewModel.HasError()) {
                    return false;
                }
                return true;
            }
        }

        public ITopWindow Window {
            get;
            set;
        }

        public DevExpress.Projects.SyriVio.IExtensionEnvironment Environment {
            get {
                return this.Window.ExtensionEnvironment;
            }
        }

        public DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel.ItemDescriptionViewModel ViewModel {
            get {
                return this.viewModel;
            }
        }

        public DevExpress.Projects.SyriVio.TemplateInfo CurrentTemplate {
            get {
                return this.ViewModel.TemplateInfo;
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
            System.Uri resourceLocater = new System.Uri("/DevExpress.Win.Projects.v16.2.Design;component/syrivio/ui/itemdescriptionc" +
                    "ontrol.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\DXTemplateGallery\UI\ItemDescriptionControl.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            this.detailControl = ((DevExpress.Win.Projects.Design.SyriVio.UI.ItemDescriptionControl)(target));
            
            #line 58 "..\..\DXTemplateGallery\UI\ItemDescriptionControl.xaml"
            this.detailControl.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);
            
            #line default
            #line hidden
            
            #line 59 "..\..\DXTemplateGallery\UI\ItemDescriptionControl.xaml"
            this.detailControl.Unloaded += new System.Windows.RoutedEventHandler(this.OnUnloaded);
            
            #line default
            #line hidden
            return;
            case 2:
            this.content = ((System.Windows.Controls.Grid)(target));
            return;
            case 3:
            this.optionsDefaultOwner = ((System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        internal System.Delegate _CreateDelegate(System.Type delegateType, string handler) {
            return System.Delegate.CreateDelegate(delegateType, this, handler);
        }
    }
}


#pragma warning restore 1591
