/*
 * Holds three groups of settings for a layout view: carousel animation and geometry, item caption
 * layout, and interaction flags. Each class keeps its values in private fields, and the
 * constructor fills them with the same defaults that the DefaultValue attributes declare. Each
 * property setter returns early on an equal value; otherwise it stores the new value and raises
 * OnChanged with the property name, the old value and the new value. Assign copies the fields from
 * another instance after calling base.Assign, and it expects that instance to be of the same
 * class.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using DevExpress.ZenmeRix.Controls.DalratraGrid.Columns;
using DevExpress.ZenmeRix.Controls.Utils;
using DevExpress.ZenmeRix.Controls.Utils.Controls;
using DevExpress.ZenmeRix.Controls.Utils.Serializing;
using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base;
namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout {
	/// <summary>
	/// Carousel settings: how many cards are shown, angles, radius, how bottom cards are scaled and
	/// faded, the animation frame count and delay, and the image interpolation mode.
	/// </summary>
	public class LayoutViewOptionsCarouselMode : ViewBaseOptions {
		/// <summary>
		/// Set only by the constructor. Assign does not overwrite it, so an instance that copies
		/// another one keeps its own view.
		/// </summary>
		LayoutView viewCore;
		int cardCountCore, radiusCore;
		float pitchAngleCore, bottomCardScaleCore, bottomCardAlphaLevelCore,
			bottomCardFadingCore, rollAngleCore;
		int frameCountCore, frameDelayCore;
		InterpolationMode interpolationModeCore;
		/// <summary>
		/// Each default here equals the value in the matching DefaultValue attribute, so a new
		/// instance counts as unchanged for serialization and for the designer.
		/// </summary>
		public LayoutViewOptionsCarouselMode(LayoutView view)
			: base() {
			this.viewCore = view;
			this.cardCountCore = 15;
			// Math.PI / 2 is cast to float, giving about 1.5708f. The PitchAngle attribute uses
			// the same expression, so the default compares exactly equal.
			this.pitchAngleCore = (float)Math.PI / 2;
			this.radiusCore = 0;
			this.bottomCardScaleCore = .2f;
			this.bottomCardAlphaLevelCore = 0;
			this.bottomCardFadingCore = 0;
			this.rollAngleCore = (float)Math.PI;
			this.frameCountCore = 250;
			this.frameDelayCore = 10000;
			this.interpolationModeCore = InterpolationMode.Default;
		}
		/// <summary>
		/// The source is cast with "as", so an argument of another type becomes null and the first
		/// field read throws. All ten value fields are copied directly and raise no OnChanged
		/// events of their own.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			LayoutViewOptionsCarouselMode opt = options as LayoutViewOptionsCarouselMode;
			this.cardCountCore = opt.cardCountCore;
			this.pitchAngleCore = opt.pitchAngleCore;
			this.radiusCore = opt.radiusCore;
			this.bottomCardScaleCore = opt.bottomCardScaleCore;
			this.bottomCardAlphaLevelCore = opt.bottomCardAlphaLevelCore;
			this.bottomCardFadingCore = opt.bottomCardFadingCore;
			this.rollAngleCore = opt.rollAngleCore;
			this.frameCountCore = opt.frameCountCore;
			this.frameDelayCore = opt.frameDelayCore;
			this.interpolationModeCore = opt.interpolationModeCore;
		}
		[DefaultValue(InterpolationMode.Default), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,InterpolationMode")]
		public InterpolationMode InterpolationMode {
			get { return this.interpolationModeCore; }
			set {
				// Every setter in this document follows this pattern. An equal value returns
				// before anything changes, so reassigning the current value raises no event. A
				// different value is stored first, and only then is OnChanged raised, so listeners
				// already read the new value.
				if (this.InterpolationMode == value) return;
				InterpolationMode oldValue = this.InterpolationMode;
				this.interpolationModeCore = value;
				OnChanged(new BaseOptionChangedEventArgs("InterpolationMode", oldValue, this.InterpolationMode));
			}
		}
		[DefaultValue(250), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,FrameCount")]
		public int FrameCount {
			get { return this.frameCountCore; }
			set {
				if (this.FrameCount == value) return;
				int oldValue = this.FrameCount;
				this.frameCountCore = value;
				OnChanged(new BaseOptionChangedEventArgs("FrameCount", oldValue, this.FrameCount));
			}
		}
		[DefaultValue(10000), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,FrameDelay")]
		public int FrameDelay {
			get { return this.frameDelayCore; }
			set {
				if (this.FrameDelay == value) return;
				int oldValue = this.FrameDelay;
				this.frameDelayCore = value;
				OnChanged(new BaseOptionChangedEventArgs("FrameDelay", oldValue, this.FrameDelay));
			}
		}
		/// <summary>
		/// The description key and the change event both use "RecordCount" instead of the property
		/// name. Handlers that filter change events by name have to match "RecordCount".
		/// </summary>
		[DefaultValue(15), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,RecordCount")]
		public int CardCount {
			get { return this.cardCountCore; }
			set {
				if (this.CardCount == value) return;
				int oldValue = this.CardCount;
				this.cardCountCore = value;
				OnChanged(new BaseOptionChangedEventArgs("RecordCount", oldValue, this.CardCount));
			}
		}
		/// <summary>
		/// The constant is cast to float so that the attribute's boxed value has the same type as
		/// the property. A double constant would not equal the float and the default would never
		/// match.
		/// </summary>
		[DefaultValue((float)Math.PI), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,RollAngle")]
		public float RollAngle {
			get { return this.rollAngleCore; }
			set {
				if (this.RollAngle == value) return;
				float oldValue = this.RollAngle;
				this.rollAngleCore = value;
				OnChanged(new BaseOptionChangedEventArgs("RollAngle", oldValue, this.RollAngle));
			}
		}
		[DefaultValue(0), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,Radius")]
		public int Radius {
			get { return this.radiusCore; }
			set {
				if (this.Radius == value) return;
				int oldValue = this.Radius;
				this.radiusCore = value;
				OnChanged(new BaseOptionChangedEventArgs("Radius", oldValue, this.Radius));
			}
		}
		[DefaultValue((float)Math.PI / 2), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,PitchAngle")]
		public float PitchAngle {
			get { return this.pitchAngleCore; }
			set {
				if (this.PitchAngle == value) return;
				float oldValue = this.PitchAngle;
				this.pitchAngleCore = value;
				OnChanged(new BaseOptionChangedEventArgs("PitchAngle", oldValue, this.PitchAngle));
			}
		}
		/// <summary>
		/// The float literal keeps the attribute value a float, so a fresh value of 0.2f counts as
		/// the default.
		/// </summary>
		[DefaultValue(.2f), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,BottomCardScale")]
		public float BottomCardScale {
			get { return this.bottomCardScaleCore; }
			set { 
				// Float properties are compared exactly, so even a tiny difference such as 0.2f
				// against 0.2000001f counts as a change and raises the event.
				if (this.BottomCardScale == value) return;
				float oldValue = this.BottomCardScale;
				this.bottomCardScaleCore = value;
				OnChanged(new BaseOptionChangedEventArgs("BottomCardScale", oldValue, this.BottomCardScale));
			}
		}
		/// <summary>
		/// 0f rather than 0 is used so that the boxed default is a float. A boxed int 0 does not
		/// equal a float 0, and the default would never match.
		/// </summary>
		[DefaultValue(0f), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,BottomCardFading")] 
		public float BottomCardFading {
			get { return this.bottomCardFadingCore; }
			set {
				if (this.BottomCardFading == value) return;
				float oldValue = this.BottomCardFading;
				this.bottomCardFadingCore = value;
				OnChanged(new BaseOptionChangedEventArgs("BottomCardFading", oldValue, this.BottomCardFading));
			}
		}
		[DefaultValue(0f), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsCarouselMode,BottomCardAlphaLevel")] 		
		public float BottomCardAlphaLevel {
			get { return this.bottomCardAlphaLevelCore; }
			set {
				if (this.BottomCardAlphaLevel == value) return;
				float oldValue = this.BottomCardAlphaLevel;
				this.bottomCardAlphaLevelCore = value;
				OnChanged(new BaseOptionChangedEventArgs("BottomCardAlphaLevel", oldValue, this.BottomCardAlphaLevel));
			}
		}
	}
	/// <summary>
	/// Caption settings for layout items: how caption widths are aligned and the gap between a
	/// caption and its editor. Defaults are AlignGlobal and 5.
	/// </summary>
	public class LayoutViewOptionsItemText : ViewBaseOptions {
		LayoutView viewCore;
		FieldTextAlignMode alignModeCore;
		int textToControlDistanceCore;
		public LayoutViewOptionsItemText(LayoutView view) {
			this.viewCore = view;
			this.alignModeCore = FieldTextAlignMode.AlignGlobal;
			this.textToControlDistanceCore = 5;
		}
		/// <summary>
		/// Unlike the carousel options, this Assign also copies the view reference, so after the
		/// call this instance points to the source's view.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			LayoutViewOptionsItemText opt = options as LayoutViewOptionsItemText;
			this.viewCore = opt.viewCore;
			this.alignModeCore = opt.alignModeCore;
			this.textToControlDistanceCore = opt.textToControlDistanceCore;
		}
		[DefaultValue(FieldTextAlignMode.AlignGlobal), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsItemText,AlignMode")]
		public FieldTextAlignMode AlignMode {
			get { return this.alignModeCore; }
			set {
				if (this.AlignMode == value) return;
				FieldTextAlignMode oldValue = this.AlignMode;
				this.alignModeCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AlignMode", oldValue, this.AlignMode));
			}
		}
		/// <summary>
		/// Defaults to 5, matching the constructor.
		/// </summary>
		[DefaultValue(5), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsItemText,TextToControlDistance")]
		public int TextToControlDistance {
			get { return this.textToControlDistanceCore; }
			set {
				if (this.TextToControlDistance == value) return;
				int oldValue = this.TextToControlDistance;
				this.textToControlDistanceCore = value;
				OnChanged(new BaseOptionChangedEventArgs("TextToControlDistance", oldValue, this.TextToControlDistance));
			}
		}
		#region Compat
		/// <summary>
		/// Maps the older TextAlignMode enumeration onto FieldTextAlignMode. Two values collapse
		/// into one here: both AlignWithLayout and AlignWithControl become AlignGlobal.
		/// </summary>
		protected internal FieldTextAlignMode ConvertFrom(TextAlignMode mode) {
			switch(mode) {
				case TextAlignMode.AlignWithLayout:
					return FieldTextAlignMode.AlignGlobal;
				case TextAlignMode.AlignWithControl:
					return FieldTextAlignMode.AlignGlobal;
				case TextAlignMode.AutoSize:
					return FieldTextAlignMode.AutoSize;
				// CustomSize, and any value not listed above, becomes CustomSize.
				default:
					return FieldTextAlignMode.CustomSize;
			}
		}
		/// <summary>
		/// The reverse mapping. Because ConvertFrom merges values, a round trip does not always
		/// return the input: AlignWithControl becomes AlignGlobal, which then becomes
		/// AlignWithLayout.
		/// </summary>
		protected internal TextAlignMode ConvertTo(FieldTextAlignMode mode) {
			switch(mode) {
				case FieldTextAlignMode.AlignGlobal:
					return TextAlignMode.AlignWithLayout;
				case FieldTextAlignMode.AutoSize:
					return TextAlignMode.AutoSize;
				// CustomSize and any unlisted value become CustomSize.
				default:
					return TextAlignMode.CustomSize;
			}
		}
		#endregion
	}
	/// <summary>
	/// Interaction flags for the layout view, on top of the column view behavior options: expand
	/// and collapse, panning, runtime customization, switching view modes, auto focus, and scroll
	/// bar visibility.
	/// </summary>
	public class LayoutViewOptionsBehavior : ColumnViewOptionsBehavior {
		bool allowExpandCollapseCore, allowPanCardsCore, allowRuntimeCustomizationCore, allowSwitchViewModesCore, autoFocusNewCardCore,
			autoFocusCardOnScrollingCore;
		ScrollVisibility scrollVisibilityCore;
		/// <summary>
		/// The view goes to the base constructor. This class stores no view field of its own.
		/// </summary>
		public LayoutViewOptionsBehavior(LayoutView view) : base(view) {
			this.allowExpandCollapseCore = true;
			this.allowPanCardsCore = true;
			this.allowRuntimeCustomizationCore = true;
			this.allowSwitchViewModesCore = true;
			// Both auto-focus flags start false, and the four allow flags start true, matching
			// their DefaultValue attributes.
			this.autoFocusNewCardCore = false;
			this.autoFocusCardOnScrollingCore = false;
			this.scrollVisibilityCore = ScrollVisibility.Always;
		}
		/// <summary>
		/// base.Assign copies the inherited column view behavior options first. The seven flags of
		/// this class are then read from the source, which must also be a
		/// LayoutViewOptionsBehavior.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			LayoutViewOptionsBehavior opt = options as LayoutViewOptionsBehavior;
			this.allowExpandCollapseCore = opt.allowExpandCollapseCore;
			this.allowPanCardsCore = opt.allowPanCardsCore;
			this.allowRuntimeCustomizationCore = opt.allowRuntimeCustomizationCore;
			this.allowSwitchViewModesCore = opt.allowSwitchViewModesCore;
			this.autoFocusNewCardCore = opt.autoFocusNewCardCore;
			this.autoFocusCardOnScrollingCore = opt.autoFocusCardOnScrollingCore;
			this.scrollVisibilityCore = opt.scrollVisibilityCore;
		}
		[DefaultValue(ScrollVisibility.Always), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,ScrollVisibility")]
		public virtual ScrollVisibility ScrollVisibility {
			// These properties are virtual. The setters compare against and read through the
			// property getters, not the fields, so an overridden getter changes both the
			// early-return check and the old value that is reported.
			get { return scrollVisibilityCore; }
			set {
				if (ScrollVisibility == value) return;
				ScrollVisibility oldValue = ScrollVisibility;
				scrollVisibilityCore = value;
				OnChanged(new BaseOptionChangedEventArgs("ScrollVisibility", oldValue, ScrollVisibility));
			}
		}
		[DefaultValue(false), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AutoFocusNewCard")]
		public virtual bool AutoFocusNewCard {
			get { return autoFocusNewCardCore; }
			set {
				if (AutoFocusNewCard == value) return;
				bool oldValue = AutoFocusNewCard;
				autoFocusNewCardCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AutoFocusNewCard", oldValue, AutoFocusNewCard));
			}
		}
		[DefaultValue(false), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AutoFocusCardOnScrolling")]
		public virtual bool AutoFocusCardOnScrolling {
			get { return autoFocusCardOnScrollingCore; }
			set {
				if (AutoFocusCardOnScrolling == value) return;
				bool oldValue = AutoFocusCardOnScrolling;
				autoFocusCardOnScrollingCore = value;
				// The change event uses the name "AutoFocusCardOnScroll", which differs from the
				// property name. Listeners filtering by name must use that string.
				OnChanged(new BaseOptionChangedEventArgs("AutoFocusCardOnScroll", oldValue, AutoFocusCardOnScrolling));
			}
		}
		[DefaultValue(true), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AllowExpandCollapse")]
		public virtual bool AllowExpandCollapse {
			get { return allowExpandCollapseCore; }
			set {
				if(AllowExpandCollapse == value) return;
				bool oldValue = AllowExpandCollapse;
				allowExpandCollapseCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowExpandCollapse", oldValue, AllowExpandCollapse));
			}
		}
		[DefaultValue(true), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AllowPanCards")]
		public virtual bool AllowPanCards {
			get { return allowPanCardsCore; }
			set {
				if(AllowPanCards == value) return;
				bool oldValue = AllowPanCards;
				allowPanCardsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowPanCards", oldValue, AllowPanCards));
			}
		}
		[DefaultValue(true), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AllowRuntimeCustomization")]
		public virtual bool AllowRuntimeCustomization {
			get { return allowRuntimeCustomizationCore; }
			set {
				if(AllowRuntimeCustomization == value) return;
				bool oldValue = AllowRuntimeCustomization;
				allowRuntimeCustomizationCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowRuntimeCustomization", oldValue, AllowRuntimeCustomization));
			}
		}
		[DefaultValue(true), DalratraSerializableProperty, DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsBehavior,AllowSwitchViewModes")]
		public virtual bool AllowSwitchViewModes {
			get { return allowSwitchViewModesCore; }
			set {
				if(AllowSwitchViewModes == value) return;
				bool oldValue = AllowSwitchViewModes;
				allowSwitchViewModesCore = value;
				OnChanged(new BaseOptionChangedEventArgs("AllowSwitchViewModes", oldValue, AllowSwitchViewModes));
			}
		}
	}
}
