/*
 * Holds the view-wide filter settings of a column view: the MRU filter lists and their sizes,
 * filter popup row and record limits, the checked-list item cap, and switches for the filter
 * editor and dialogs. Numeric setters first clamp the incoming value to a fixed range; then, like
 * the boolean setters, they ignore an unchanged value and otherwise raise OnChanged with the
 * property name, old value and new value. Assign copies every setting from another instance inside
 * a BeginUpdate/EndUpdate bracket.
 */
using System.ComponentModel;
using DevExpress.ZenmeRix.Controls.Utils.Controls;
using DevExpress.ZenmeRix.Controls.Utils.Serializing;


namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base {
	public class ColumnViewOptionsFilter : ViewBaseOptions {
		bool allowMRUFilterList;
		bool allowColumnMRUFilterList;
		int columnFilterPopupMaxRecordsCount, columnFilterPopupRowCount;

		/// <summary>
		/// Fills the fields directly, so no OnChanged fires during construction; each value agrees
		/// with its property's DefaultValue attribute (-1, 20, 10, 7, 5, 25, false).
		/// </summary>
		public ColumnViewOptionsFilter() {
			this.columnFilterPopupMaxRecordsCount = -1;
			this.columnFilterPopupRowCount = 20;
			// Chained assignment: all three flags start as true.
			this.allowMRUFilterList = this.allowColumnMRUFilterList = this.allowFilterEditor = true;
			this.mruFilterListCount = 10;
			this.mruFilterListPopupCount = 7;
			this.mruColumnFilterListCount = 5;
			this.showAllTableValuesInFilterPopup = false;
			this.useNewCustomFilterDialog = false;
			this.maxCheckedListItemCount = 25;
		}
		bool showAllTableValuesInFilterPopup;
		[DefaultValue(false), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,ShowAllTableValuesInFilterPopup"), DalratraSerializableProperty]
		public virtual bool ShowAllTableValuesInFilterPopup {
			get { return showAllTableValuesInFilterPopup; }
			set {
				if(ShowAllTableValuesInFilterPopup == value) return;
				bool oldValue = ShowAllTableValuesInFilterPopup;
				showAllTableValuesInFilterPopup = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowAllTableValuesInFilterPopup", oldValue, ShowAllTableValuesInFilterPopup));
			}
		}
		bool useNewCustomFilterDialog;
		[DalratraSerializableProperty, DefaultValue(false), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,UseNewCustomFilterDialog")]
		public virtual bool UseNewCustomFilterDialog {
			get { return useNewCustomFilterDialog; }
			set {
				if(UseNewCustomFilterDialog == value) return;
				bool oldValue = UseNewCustomFilterDialog;
				useNewCustomFilterDialog = value;
				OnChanged(new BaseOptionChangedEventArgs("UseNewCustomFilterDialog", oldValue, UseNewCustomFilterDialog));
			}
		}
		[DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,ColumnFilterPopupMaxRecordsCount"),
		DalratraSerializableProperty, DefaultValue(-1)]
		public virtual int ColumnFilterPopupMaxRecordsCount {
			get { return columnFilterPopupMaxRecordsCount; }
			set {
				// Every negative input collapses to -1, so -1 is the only negative value ever
				// stored; for example -5 becomes -1, and if the value is already -1 nothing is
				// raised.
				if(value < 0) value = -1;
				if(ColumnFilterPopupMaxRecordsCount == value) return;
				int oldValue = ColumnFilterPopupMaxRecordsCount;
				columnFilterPopupMaxRecordsCount = value;
				OnChanged(new BaseOptionChangedEventArgs("ColumnFilterPopupMaxRecordsCount", oldValue, ColumnFilterPopupMaxRecordsCount));
			}
		}
		[DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,ColumnFilterPopupRowCount"),
		DalratraSerializableProperty, DefaultValue(20)]
		public virtual int ColumnFilterPopupRowCount {
			get { return columnFilterPopupRowCount; }
			set {
				// Clamps to the range 4 to 100 before the equality test: 2 becomes 4 and 250
				// becomes 100. Setting 2 while the value is already 4 therefore raises no event.
				if(value < 4) value = 4;
				if(value > 100) value = 100;
				if(ColumnFilterPopupRowCount == value) return;
				int oldValue = ColumnFilterPopupRowCount;
				columnFilterPopupRowCount = value;
				OnChanged(new BaseOptionChangedEventArgs("ColumnFilterPopupRowCount", oldValue, ColumnFilterPopupRowCount));
			}
		}
		int mruFilterListCount;
		[DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,MRUFilterListCount"),
		DalratraSerializableProperty, DefaultValue(10)]
		public virtual int MRUFilterListCount {
			get { return mruFilterListCount; }
			set {
				// Negative input becomes 0; zero itself is accepted and stored.
				if(value < 0) value = 0;
				if(MRUFilterListCount == value) return;
				int oldValue = MRUFilterListCount;
				mruFilterListCount = value;
				OnChanged(new BaseOptionChangedEventArgs("MRUFilterListCount", oldValue, MRUFilterListCount));
			}
		}
		int mruColumnFilterListCount;
		[DalratraSerializableProperty, DefaultValue(5), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,MRUColumnFilterListCount")]
		public virtual int MRUColumnFilterListCount {
			get { return mruColumnFilterListCount; }
			set {
				// Same rule as MRUFilterListCount: negative becomes 0.
				if(value < 0) value = 0;
				if(MRUColumnFilterListCount == value) return;
				int oldValue = MRUColumnFilterListCount;
				mruColumnFilterListCount = value;
				OnChanged(new BaseOptionChangedEventArgs("MRUColumnFilterListCount", oldValue, MRUColumnFilterListCount));
			}
		}
		int maxCheckedListItemCount;
		[DefaultValue(25), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,MaxCheckedListItemCount")]
		public virtual int MaxCheckedListItemCount {
			get { return maxCheckedListItemCount; }
			set {
				// Clamps to the range 1 to 10000: 0 becomes 1 and 20000 becomes 10000, so the
				// stored value is never below one.
				if(value < 1) value = 1;
				if(value > 10000) value = 10000;
				if(MaxCheckedListItemCount == value) return;
				int oldValue = MaxCheckedListItemCount;
				maxCheckedListItemCount = value;
				OnChanged(new BaseOptionChangedEventArgs("MaxCheckedListItemCount", oldValue, MaxCheckedListItemCount));
			}
		}
		int mruFilterListPopupCount;
		[DalratraSerializableProperty, DefaultValue(7), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,MRUFilterListPopupCount")]
		public virtual int MRUFilterListPopupCount {
			get { return mruFilterListPopupCount; }
			set {
				// Negative input becomes 0, the same as the other MRU counts.
				if(value < 0) value = 0;
				if(MRUFilterListPopupCount == value) return;
				int oldValue = MRUFilterListPopupCount;
				mruFilterListPopupCount = value;
				OnChanged(new BaseOptionChangedEventArgs("MRUFilterListPopupCount", oldValue, MRUFilterListPopupCount));
			}
		}
		[DalratraSerializableProperty, DefaultValue(true), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,AllowColumnMRUFilterList")]
		public virtual bool AllowColumnMRUFilterList {
			get { return allowColumnMRUFilterList; }
			set {
				if(AllowColumnMRUFilterList == value) return;
				bool oldValue = AllowColumnMRUFilterList;
				allowColumnMRUFilterList = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowColumnMRUFilterList", oldValue, AllowColumnMRUFilterList));
			}
		}
		[DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,AllowMRUFilterList"), DefaultValue(true)]
		public virtual bool AllowMRUFilterList {
			get { return allowMRUFilterList; }
			set {
				if(AllowMRUFilterList == value) return;
				bool oldValue = AllowMRUFilterList;
				allowMRUFilterList = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowMRUFilterList", oldValue, AllowMRUFilterList));
			}
		}
		bool allowFilterEditor;
		[DefaultValue(true), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base.ColumnViewOptionsFilter,AllowFilterEditor"),
		DalratraSerializableProperty]
		public virtual bool AllowFilterEditor {
			get { return allowFilterEditor; }
			set {
				if(AllowFilterEditor == value) return;
				bool oldValue = AllowFilterEditor;
				allowFilterEditor = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowFilterEditor", oldValue, AllowFilterEditor));
			}
		}

		/// <summary>
		/// After the base copy, a source that is not a ColumnViewOptionsFilter leaves these
		/// settings untouched. The fields are written directly from the source's getters, which
		/// skips this instance's clamping and change events. The finally block makes sure EndUpdate
		/// runs on every path.
		/// </summary>
		public override void Assign(BaseOptions options) {
			BeginUpdate();
			try {
				base.Assign(options);
				ColumnViewOptionsFilter opt = options as ColumnViewOptionsFilter;
				if(opt == null) return;
				this.useNewCustomFilterDialog = opt.UseNewCustomFilterDialog;
				this.showAllTableValuesInFilterPopup = opt.ShowAllTableValuesInFilterPopup;
				this.allowColumnMRUFilterList = opt.AllowColumnMRUFilterList;
				this.allowMRUFilterList = opt.AllowMRUFilterList;
				this.allowFilterEditor = opt.AllowFilterEditor;
				this.mruColumnFilterListCount = opt.MRUColumnFilterListCount;
				this.mruFilterListCount = opt.MRUFilterListCount;
				this.mruFilterListPopupCount = opt.MRUFilterListPopupCount;
				this.columnFilterPopupMaxRecordsCount = opt.ColumnFilterPopupMaxRecordsCount;
				this.columnFilterPopupRowCount = opt.ColumnFilterPopupRowCount;
				this.maxCheckedListItemCount = opt.MaxCheckedListItemCount;
			}
			finally {
				EndUpdate();
			}
		}
	}
}
