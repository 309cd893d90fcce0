/*
 * Holds the per-column filter switches of the grid: whether filtering and the auto filter are
 * allowed, whether auto-filter input applies at once, the auto-filter condition and the filter
 * popup style. Each setter stores a new value only when it differs from the current one, then
 * reports the property name, old value and new value through OnChanged. Assign copies all five
 * settings from another instance inside one BeginUpdate/EndUpdate bracket.
 */
using System.Collections.Generic;

using System.ComponentModel;

using DevExpress.ZenmeRix.Controls.Utils;
using DevExpress.ZenmeRix.Controls.Utils.Controls;
using DevExpress.ZenmeRix.Controls.Utils.Serializing;
using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base;


namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Columns {
	/// <summary>
	/// Values for OptionsColumnFilter.FilterPopupMode; a new options object starts at Default.
	/// </summary>
	public enum FilterPopupMode { Default, Checked, Excel, List };

	public class OptionsColumnFilter : ViewBaseOptions {
		private bool allowFilter;
		private bool allowAutoFilter;
		private bool immediateUpdateAutoFilter;

		/// <summary>
		/// Writes the fields directly, so building the object raises no OnChanged; the starting
		/// values match the DefaultValue attributes on the properties.
		/// </summary>
		public OptionsColumnFilter() {
			this.autoFilterCondition = AutoFilterCondition.Default;
			this.filterPopupMode = FilterPopupMode.Default;
			this.allowFilter = true;
			this.allowAutoFilter = true;
			this.immediateUpdateAutoFilter = true;
		}
		/// <summary>
		/// The base part is copied first; if the source is not an OptionsColumnFilter, only that
		/// base part is taken. The fields are written directly, so this class's setters raise no
		/// per-property OnChanged here, and the finally block runs EndUpdate even after the early
		/// return.
		/// </summary>
		public override void Assign(BaseOptions options) {
			BeginUpdate();
			try {
				base.Assign(options);
				OptionsColumnFilter opt = options as OptionsColumnFilter;
				if(opt == null) return;
				this.autoFilterCondition = opt.AutoFilterCondition;
				this.filterPopupMode = opt.FilterPopupMode;
				this.allowFilter = opt.AllowFilter;
				this.allowAutoFilter = opt.AllowAutoFilter;
				this.immediateUpdateAutoFilter = opt.ImmediateUpdateAutoFilter;
			}
			finally {
				EndUpdate();
			}
		}
		#region Properties
		[DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Columns.OptionsColumnFilter,AllowFilter"), DefaultValue(true)]
		public virtual bool AllowFilter {
			get { return allowFilter; }
			// The equality check goes through the virtual getter and returns before any event, so
			// setting AllowFilter to false when it is already false raises nothing; the same
			// pattern guards every setter below.
			set {
				if(AllowFilter == value) return;
				bool oldValue = AllowFilter;
				allowFilter = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowFilter", oldValue, AllowFilter));
			}
		}
		private AutoFilterCondition autoFilterCondition;
		private FilterPopupMode filterPopupMode;
		[DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Columns.OptionsColumnFilter,AutoFilterCondition"),
		DalratraSerializableProperty, DefaultValue(AutoFilterCondition.Default)]
		public virtual AutoFilterCondition AutoFilterCondition {
			get { return autoFilterCondition; }
			set {
				if(AutoFilterCondition == value) return;
				AutoFilterCondition oldValue = AutoFilterCondition;
				autoFilterCondition = value;
				OnChanged(new BaseOptionChangedEventArgs("AutoFilterCondition", oldValue, AutoFilterCondition));
			}
		}
		[DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Columns.OptionsColumnFilter,AllowAutoFilter"), DefaultValue(true)]
		public virtual bool AllowAutoFilter {
			get { return allowAutoFilter; }
			set {
				if(AllowAutoFilter == value) return;
				bool oldValue = AllowAutoFilter;
				allowAutoFilter = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowAutoFilter", oldValue, AllowAutoFilter));
			}
		}
		[DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Columns.OptionsColumnFilter,ImmediateUpdateAutoFilter"), DefaultValue(true)]
		public virtual bool ImmediateUpdateAutoFilter {
			get { return immediateUpdateAutoFilter; }
			set {
				if(ImmediateUpdateAutoFilter == value) return;
				bool oldValue = ImmediateUpdateAutoFilter;
				immediateUpdateAutoFilter = value;
				OnChanged(new BaseOptionChangedEventArgs("ImmediateUpdateAutoFilter", oldValue, ImmediateUpdateAutoFilter));
			}
		}
		[DalratraSerializableProperty, DefaultValue(FilterPopupMode.Default), DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Columns.OptionsColumnFilter,FilterPopupMode")]
		public virtual FilterPopupMode FilterPopupMode {
			get { return filterPopupMode; }
			set {
				if(FilterPopupMode == value) return;
				FilterPopupMode oldValue = FilterPopupMode;
				filterPopupMode = value;
				OnChanged(new BaseOptionChangedEventArgs("FilterPopupMode", oldValue, FilterPopupMode));
			}
		}
		#endregion
	}
}
