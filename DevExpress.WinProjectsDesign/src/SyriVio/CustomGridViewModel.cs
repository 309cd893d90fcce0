/*
 * Exposes a WinFormsCustomGridOptions object to WPF binding: each setter writes straight into the
 * options and raises PropertyChanged so bound controls refresh. The list of selectable views is
 * built lazily on first read of GridViewTypes, with seven entries that each pair a view type with
 * its registrator, handler, view info and painter types. The constructor selects the first entry,
 * which pushes it into the options through SetSelectedGridView. Changing the selected view or
 * defaultNumber raises a change for GridViewClassName, so bindings re-read the class name after
 * either changes.
 */
using System.Collections.ObjectModel;
using DevExpress.Projects.Installers;
using System.ComponentModel;
using IO = System.IO;

namespace DevExpress.Win.Projects.Design.SyriVio {
	public class CustomGridViewModel : INotifyPropertyChanged {
		/// <summary>
		/// Backing store for every editable value; apart from the selected view and the view list,
		/// the view model holds no state of its own.
		/// </summary>
		WinFormsCustomGridOptions options;
		ObservableCollection<GridViewTypeViewModel> gridViewTypesViewModel;
		GridViewTypeViewModel gridView;
		public CustomGridViewModel(WinFormsCustomGridOptions options) {
			this.options = options;
			// Goes through the GridView setter, so the options receive the default selection and a
			// GridViewClassName change is raised; options must be non-null or SetSelectedGridView
			// throws.
			GridView = GetDefaultGridView();
		}
		/// <summary>
		/// The base version returns index 0, the plain grid view entry, which always exists because
		/// the default list has seven items.
		/// </summary>
		protected virtual GridViewTypeViewModel GetDefaultGridView() {
			return GridViewTypes[0];
		}
		public ObservableCollection<GridViewTypeViewModel> GridViewTypes {
			get {
				// Created once and then reused, so every caller gets the same collection instance,
				// including any items added to it later.
				if(gridViewTypesViewModel == null) {
					gridViewTypesViewModel = CreateDefaultViewTypes();
				}
				return gridViewTypesViewModel;
			}
		}
		static ObservableCollection<GridViewTypeViewModel> CreateDefaultViewTypes() {
			// Each entry passes five types in a fixed order: view, registrator, handler, view
			// info, painter.
			return new ObservableCollection<GridViewTypeViewModel> {
					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.Grid.GridView),
						typeof(DevExpress.DalratraGrid.Registrator.GridInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.Grid.Handler.GridHandler),
						typeof(DevExpress.DalratraGrid.Views.Grid.ViewInfo.GridViewInfo),
						typeof(DevExpress.DalratraGrid.Views.Grid.Drawing.GridPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.Card.CardView),
					    typeof(DevExpress.DalratraGrid.Registrator.CardInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.Card.Handler.CardHandler),
						typeof(DevExpress.DalratraGrid.Views.Card.ViewInfo.CardViewInfo),
						typeof(DevExpress.DalratraGrid.Views.Card.Drawing.CardPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.BandedGridView),
						typeof(DevExpress.DalratraGrid.Registrator.BandedGridInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.Handler.BandedGridHandler),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.ViewInfo.BandedGridViewInfo),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.Drawing.BandedGridPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.AdvBandedGridView),
						typeof(DevExpress.DalratraGrid.Registrator.AdvBandedGridInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.Handler.AdvBandedGridHandler),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.ViewInfo.AdvBandedGridViewInfo),
						typeof(DevExpress.DalratraGrid.Views.BandedGrid.Drawing.AdvBandedGridPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.Layout.LayoutView),
						typeof(DevExpress.DalratraGrid.Registrator.LayoutViewInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.Layout.Handler.LayoutViewHandler),
						typeof(DevExpress.DalratraGrid.Views.Layout.ViewInfo.LayoutViewInfo),
						typeof(DevExpress.DalratraGrid.Views.Layout.Drawing.LayoutViewPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.WinExplorer.WinExplorerView),
						typeof(DevExpress.DalratraGrid.Registrator.WinExplorerViewInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.WinExplorer.Handler.WinExplorerViewHandler),
						typeof(DevExpress.DalratraGrid.Views.WinExplorer.ViewInfo.WinExplorerViewInfo),
						typeof(DevExpress.DalratraGrid.Views.WinExplorer.Drawing.WinExplorerViewPainter)),

					new GridViewTypeViewModel(
						typeof(DevExpress.DalratraGrid.Views.Tile.TileView),
						typeof(DevExpress.DalratraGrid.Registrator.TileViewInfoRegistrator),
						typeof(DevExpress.DalratraGrid.Views.Tile.Handler.TileViewHandler),
						typeof(DevExpress.DalratraGrid.Views.Tile.ViewInfo.TileViewInfo),
						typeof(DevExpress.DalratraGrid.Views.Tile.Drawing.TileViewPainter)),
			};
		}
		public GridViewTypeViewModel GridView {
			get { return gridView; }
			set {
				// Reference comparison skips the update when the same entry is set again; the
				// first set from the constructor always proceeds because gridView starts null.
				if((object)GridView == (object)value)
					return;
				gridView = value;
				Options.SetSelectedGridView(value);
				// Notifies GridViewClassName rather than GridView, so bindings on the selection
				// itself get no event.
				this.RaisePropertyChanged("GridViewClassName");
			}
		}
		public WinFormsCustomGridOptions Options {
			get { return options; }
		}
		public bool? AllowCreateCustomHandler {
			get { return Options.AllowCreateCustomHandler; }
			// A null written by a binding, for example from a three-state check box, makes this
			// cast throw InvalidOperationException.
			set { Options.AllowCreateCustomHandler = (bool)value; }
		}
		public bool? AllowCreateViewInfo {
			get { return Options.AllowCreateViewInfo; }
			set { Options.AllowCreateViewInfo = (bool)value; }
		}
		public bool? AllowCreatePainter {
			get { return Options.AllowCreatePainter; }
			set { Options.AllowCreatePainter = (bool)value; }
		}
		public string GridViewClassName {
			get { return Options.GridViewClassName; }
			set {
				// Equal strings return early, so setting the same text raises no event.
				if(Options.GridViewClassName == value)
					return;
				Options.GridViewClassName = value;
				RaisePropertyChanged("GridViewClassName");
			}
		}
		public string GridControlClassName {
			get { return Options.GridControlClassName; }
			set {
				if(Options.GridControlClassName == value)
					return;
				Options.GridControlClassName = value;
				RaisePropertyChanged("GridControlClassName");
			}
		}
		/// <summary>
		/// Stored in the options; a change raises GridViewClassName so the displayed name is read
		/// again.
		/// </summary>
		internal int defaultNumber {
			get { return Options.defaultNumber; }
			set {
				if(Options.defaultNumber == value)
					return;
				Options.defaultNumber = value;
				RaisePropertyChanged("GridViewClassName");
			}
		}
		protected void RaisePropertyChanged(string propertyName) {
			// Does nothing when no handler is attached.
			if(PropertyChanged != null) {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		public event PropertyChangedEventHandler PropertyChanged;
	}
}
