/*
 * Drives a cascading selection of technology, product and template for a window, raising
 * PropertyChanged for each change. The loader constructor defaults the technology to "WinForms",
 * loads its products and selects the first one. That selection loads the product's templates and
 * selects the first template or null. The parameterless constructor leaves the loader null, so
 * SelectedProduct must not be set to a new value on such an instance.
 */
using System.ComponentModel;
using System.Linq;
namespace DevExpress.Win.Projects.Design.SyriVio {
    public class MainWindowViewModel : INotifyPropertyChanged {
        string selectedTechnology;
        Item selectedProduct;
        Item selectedTemplate;
        Item[] products;
        Item[] templates;

        private IDataLoader dataLoader;

        public MainWindowViewModel() {
        }
        public MainWindowViewModel(IDataLoader loader) {
            dataLoader = loader;
            // A freshly built object has a null technology here, so the default always applies.
            if (this.SelectedTechnology == null) {
                this.SelectedTechnology = "WinForms";
            }
            this.Products = dataLoader.LoadProducts(this.SelectedTechnology);
            // First throws if the loader returns no products.
            this.SelectedProduct = this.Products.First();
        }
        public string SelectedTechnology {
            get { return selectedTechnology; }
            set {
                // Arrays and Items are compared by reference, so equal-content replacements still
                // notify.
                if (selectedTechnology == value) return;
                selectedTechnology = value;
                OnPropertyChanged("SelectedTechnology");
            }
        }
        public Item SelectedTemplate {
            get { return selectedTemplate; }
            set {
                if (selectedTemplate == value) return;
                selectedTemplate = value;
                OnPropertyChanged("SelectedTemplate");
            }
        }
        public Item SelectedProduct {
            get { return selectedProduct; }
            set {
                if (selectedProduct == value) return;
                selectedProduct = value;
                // Templates and SelectedTemplate notifications fire before the SelectedProduct
                // one. A null product throws in LoadTemplates, which reads its FriendlyName.
                LoadTemplates();
                OnPropertyChanged("SelectedProduct");
            }
        }
        void LoadTemplates() {
            // Passes the folder name, not FullPath; the loader rebuilds the path from technology
            // and product name.
            this.Templates = dataLoader.LoadTemplates(this.SelectedTechnology, this.SelectedProduct.FriendlyName);
            this.SelectedTemplate = this.Templates.FirstOrDefault();
        }
        public Item[] Templates {
            get { return templates; }
            set {
                if (templates == value) return;
                templates = value;
                OnPropertyChanged("Templates");
            }
        }
        public Item[] Products {
            get { return products; }
            set {
                if (products == value) return;
                products = value;
                OnPropertyChanged("Products");
            }
        }
        protected void OnPropertyChanged(string propertyName) {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
