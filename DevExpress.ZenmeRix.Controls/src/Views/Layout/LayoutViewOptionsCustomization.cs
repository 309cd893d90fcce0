namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout {
	using System.ComponentModel;
	using DevExpress.ZenmeRix.Controls.Utils.Controls;
	using DevExpress.ZenmeRix.Controls.Utils.Serializing;
	using DevExpress.ZenmeRix.Controls.DalratraGrid;
	using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base;
	using System.ComponentModel.Design.Serialization;

	/// <summary>
	/// Options for what the layout customization dialog offers end users. Every option starts true
	/// except UseAdvancedRuntimeCustomization. A setter raises OnChanged only when the value really
	/// changes, and passes the option name, the old value and the new value.
	/// </summary>
	public class LayoutViewOptionsCustomization : Base.ViewBaseOptions {
		private LayoutView viewCore;
		/// <summary>
		/// Each field backs one property and is also copied in Assign. A new option needs both, or
		/// Assign leaves the target's earlier value in place.
		/// </summary>
		private bool allowSortCore, allowFilterCore;
		private bool useAdvancedRuntimeCustomizationCore;
		private bool showGroupHiddenItemsCore;
		private bool showGroupLayoutTreeViewCore;
		private bool showGroupPropertyGridCore;
		private bool showUndoRedoButtonsCore;
		private bool showResetShrinkButtonsCore;
        private bool showGroupCardIndentsCore;
		private bool showGroupCardCaptionsCore;
		private bool showSaveLoadLayoutButtonsCore;
		private bool showGroupViewCore;
		private bool showGroupLayoutCore;	
		private bool showGroupCardsCore;
		private bool showGroupFieldsCore;

		/// <summary>
		/// These starting values must match the DefaultValue attributes on the properties.
		/// Designers compare against those attributes to decide whether to serialize a value and
		/// what Reset restores, so a mismatch silently drops or persists settings.
		/// </summary>
		public LayoutViewOptionsCustomization(LayoutView view) {
			viewCore = view;
			allowSortCore = true;
			allowFilterCore = true;
			// This is the only option that starts false, which agrees with its
			// DefaultValue(false).
			useAdvancedRuntimeCustomizationCore = false;
			showGroupHiddenItemsCore = true;
			showGroupLayoutTreeViewCore = true;
			showGroupPropertyGridCore = true;
			showUndoRedoButtonsCore = true;
			showResetShrinkButtonsCore = true;
            showGroupCardIndentsCore = true;
			showGroupCardCaptionsCore = true;
			showSaveLoadLayoutButtonsCore = true;
			showGroupViewCore = true;
			showGroupLayoutCore = true;	
			showGroupCardsCore = true;
			showGroupFieldsCore = true;
		}
		/// <summary>
		/// Copies every option from another instance. options must be a
		/// LayoutViewOptionsCustomization. For any other type, the as-cast gives null and the first
		/// field read throws NullReferenceException.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			LayoutViewOptionsCustomization opt = options as LayoutViewOptionsCustomization;
			// The fields are written directly, not through the properties, so these lines raise no
			// per-option change notification even when a value differs.
			allowSortCore = opt.allowSortCore;
			allowFilterCore = opt.allowFilterCore;
			useAdvancedRuntimeCustomizationCore = opt.useAdvancedRuntimeCustomizationCore;
			showGroupHiddenItemsCore = opt.showGroupHiddenItemsCore;
			showGroupLayoutTreeViewCore = opt.showGroupLayoutTreeViewCore;
			showGroupPropertyGridCore = opt.showGroupPropertyGridCore;
			showUndoRedoButtonsCore = opt.showUndoRedoButtonsCore;
			showResetShrinkButtonsCore = opt.showResetShrinkButtonsCore;
			showGroupCardIndentsCore = opt.showGroupCardIndentsCore;
			showGroupCardCaptionsCore = opt.showGroupCardCaptionsCore;
			showSaveLoadLayoutButtonsCore = opt.showSaveLoadLayoutButtonsCore;
			showGroupViewCore = opt.showGroupViewCore;
			showGroupLayoutCore = opt.showGroupLayoutCore;
			showGroupCardsCore = opt.showGroupCardsCore;
			showGroupFieldsCore = opt.showGroupFieldsCore;
		}
		/// <summary>
		/// Gets or sets a value indicating whether the end-user can sort card fields.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,AllowSort"),
		System.ComponentModel.DefaultValue(true)]
		public bool AllowSort {
			get {
				return allowSortCore;
			}
			set {
				// Returning on an equal value stops OnChanged from firing for no-op assignments.
				// Every setter below follows the same guard-capture-write-notify order.
				if(AllowSort == value) return;
				// The old value must be captured before the field is overwritten. The new value is
				// then read back through the getter.
				bool oldValue = AllowSort;
				allowSortCore = value;
				// The name passed is the property's own name. Keep this string in step if the
				// property is ever renamed.
				OnChanged(new BaseOptionChangedEventArgs("AllowSort", oldValue, AllowSort));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the end-user can filter card fields.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,AllowFilter"),
		System.ComponentModel.DefaultValue(true)]
		public bool AllowFilter {
			get {
				return allowFilterCore;
			}
			set {
				if(AllowFilter == value) return;
				bool oldValue = AllowFilter;
				allowFilterCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowFilter", oldValue, AllowFilter));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the end-user can customize the View layout at runtime.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,UseAdvancedRuntimeCustomization"),
		System.ComponentModel.DefaultValue(false)]
		public bool UseAdvancedRuntimeCustomization {
			get {
				return useAdvancedRuntimeCustomizationCore;
			}
			set {
				if(UseAdvancedRuntimeCustomization == value) return;
				bool oldValue = UseAdvancedRuntimeCustomization;
				useAdvancedRuntimeCustomizationCore = value;
				OnChanged(new BaseOptionChangedEventArgs("UseAdvancedRuntimeCustomization", oldValue, UseAdvancedRuntimeCustomization));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the "General" section of the customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupLayoutTreeView"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupLayoutTreeView {
			get {
				return showGroupLayoutTreeViewCore;
			}
			set {
				if(ShowGroupLayoutTreeView == value) return;
				bool oldValue = ShowGroupLayoutTreeView;
				showGroupLayoutTreeViewCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupLayoutTreeView", oldValue, ShowGroupLayoutTreeView));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Hidden items group of the advanced customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupHiddenItems"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupHiddenItems {
			get {
				return showGroupHiddenItemsCore;
			}
			set {
				if(ShowGroupHiddenItems == value) return;
				bool oldValue = ShowGroupHiddenItems;
				showGroupHiddenItemsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupHiddenItems", oldValue, ShowGroupHiddenItems));
			}
		}
		/// <summary>
		/// This option is not public and has no serialization, description or default-value
		/// attributes. The constructor still starts it at true, and Assign still copies it.
		/// </summary>
		protected internal bool ShowGroupPropertyGrid {
			get {
				return showGroupPropertyGridCore;
			}
			set {
				if(ShowGroupPropertyGrid == value) return;
				bool oldValue = ShowGroupPropertyGrid;
				showGroupPropertyGridCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupPropertyGrid", oldValue, ShowGroupPropertyGrid));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Reset buttons are available on the customization form.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowResetShrinkButtons"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowResetShrinkButtons {
			get { return showResetShrinkButtonsCore; }
			set {
				if(ShowResetShrinkButtons == value) return;
				bool oldValue = ShowResetShrinkButtons;
				showResetShrinkButtonsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowResetShrinkButtons", oldValue, ShowResetShrinkButtons));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the "Horizontal Card Indent" and "Vertical Card Indent" options are available on the customization form.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupCardIndents"),
		System.ComponentModel.DefaultValue(true)]
        public bool ShowGroupCardIndents {
            get { return showGroupCardIndentsCore; }
			set {
				if(ShowGroupCardIndents == value) return;
				bool oldValue = ShowGroupCardIndents;
				showGroupCardIndentsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupCardIndents", oldValue, ShowGroupCardIndents));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the "Show Card Captions" and "Card Caption Width" options are available on the customization form.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupCardCaptions"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupCardCaptions {
			get { return showGroupCardCaptionsCore; }
			set {
				if(ShowGroupCardCaptions == value) return;
				bool oldValue = ShowGroupCardCaptions;
				showGroupCardCaptionsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupCardCaptions", oldValue, ShowGroupCardCaptions));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Layout load and save buttons are available on the customization form.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowSaveLoadLayoutButtons"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowSaveLoadLayoutButtons {
			get { return showSaveLoadLayoutButtonsCore; }
			set {
				if(ShowSaveLoadLayoutButtons == value) return;
				bool oldValue = ShowSaveLoadLayoutButtons;
				showSaveLoadLayoutButtonsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowSaveLoadLayoutButtons", oldValue, ShowSaveLoadLayoutButtons));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the View Options group of the customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupView"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupView {
			get { return showGroupViewCore; }
			set {
				if(ShowGroupView == value) return;
				bool oldValue = ShowGroupView;
				showGroupViewCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupView", oldValue, ShowGroupView));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Layout Options group of the customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupLayout"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupLayout {
			get { return showGroupLayoutCore; }
			set {
				if(ShowGroupLayout == value) return;
				bool oldValue = ShowGroupLayout;
				showGroupLayoutCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupLayout", oldValue, ShowGroupLayout));
			}
		}		
		/// <summary>
		/// Gets or sets a value indicating whether the Card Options group of the customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupCards"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupCards {
			get { return showGroupCardsCore; }
			set {
				if(ShowGroupCards == value) return;
				bool oldValue = ShowGroupCards;
				showGroupCardsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupCards", oldValue, ShowGroupCards));
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the Field Options group of the customization form is visible.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCustomization,ShowGroupFields"),
		System.ComponentModel.DefaultValue(true)]
		public bool ShowGroupFields {
			get { return showGroupFieldsCore; }
			set {
				if(ShowGroupFields == value) return;
				bool oldValue = ShowGroupFields;
				showGroupFieldsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ShowGroupFields", oldValue, ShowGroupFields));
			}
		}
	}
}
