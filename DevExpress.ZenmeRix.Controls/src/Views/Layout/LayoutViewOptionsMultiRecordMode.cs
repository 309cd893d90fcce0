/*
 * Holds the display options for a LayoutView's multi-record and single-record modes. Each option
 * class keeps its values in private fields that the constructor fills with the defaults its
 * DefaultValue attributes declare. Every setter follows one pattern: it leaves an equal value
 * alone, otherwise stores the new value and raises OnChanged with the option name, old value and
 * new value. Assign copies another instance's fields wholesale, after the base class copies its
 * own state.
 */
namespace DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout {
	using System.ComponentModel;
	using DevExpress.ZenmeRix.Controls.Utils.Controls;
	using DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Base;
	using DevExpress.ZenmeRix.Controls.Utils.Serializing;
	using DevExpress.ZenmeRix.Controls.Utils;
	using DevExpress.ZenmeRix.Controls.DalratraGrid;
    /// <summary>
    /// Options for showing many cards at once: stretching along each axis, row and column limits,
    /// and the scroll bar orientation for each arrangement.
    /// </summary>
    public class LayoutViewOptionsMultiRecordMode : Base.ViewBaseOptions {
		private LayoutView viewCore;
		private bool stretchCardToViewWidthCore, stretchCardToViewHeightCore;
        private int maxCardRowsCore, maxCardColumnsCore;
		private ScrollBarOrientation multiRowScrollOrientationCore, multiColumnScrollOrientationCore;

        /// <summary>
        /// These starting values must match the DefaultValue attributes on the properties, because
        /// designers and serializers compare against those attributes to decide whether a value
        /// differs from its default.
        /// </summary>
        public LayoutViewOptionsMultiRecordMode(LayoutView view) {
            viewCore = view;
			stretchCardToViewWidthCore = false;
			stretchCardToViewHeightCore = false;
            maxCardRowsCore = maxCardColumnsCore = 0;
			multiRowScrollOrientationCore = multiColumnScrollOrientationCore = ScrollBarOrientation.Default;
        }
		/// <summary>
		/// Copies fields directly rather than through the setters, so the copy raises no
		/// per-property OnChanged notifications beyond whatever base.Assign does.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			// options must be a LayoutViewOptionsMultiRecordMode; for any other type the 'as' cast
			// yields null and the first field read throws NullReferenceException, after
			// base.Assign has already run.
			LayoutViewOptionsMultiRecordMode opt = options as LayoutViewOptionsMultiRecordMode;
			stretchCardToViewWidthCore = opt.stretchCardToViewWidthCore;
			stretchCardToViewHeightCore = opt.stretchCardToViewHeightCore;
			maxCardRowsCore = opt.maxCardRowsCore;
			maxCardColumnsCore = opt.maxCardColumnsCore;
			multiRowScrollOrientationCore = opt.multiRowScrollOrientationCore;
			multiColumnScrollOrientationCore = opt.multiColumnScrollOrientationCore;
		}
		/// <summary>
		/// Gets or sets the orientation of the multicolumn scrollbar.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,MultiColumnScrollBarOrientation"),
		System.ComponentModel.DefaultValue(ScrollBarOrientation.Default),
		DalratraSerializableProperty(),
		]
		public virtual ScrollBarOrientation MultiColumnScrollBarOrientation {
			get { return multiColumnScrollOrientationCore; }
			set {
				// Skipping equal values means that assigning the current value again raises no
				// change notification.
				if(MultiColumnScrollBarOrientation == value) return;
				ScrollBarOrientation old = MultiColumnScrollBarOrientation;
				multiColumnScrollOrientationCore = value;
				// The new value is read back through the virtual getter, so an override of the
				// getter decides what listeners see as the new value.
				OnChanged(new BaseOptionChangedEventArgs("MultiColumnScrollBarOrientation", old, MultiColumnScrollBarOrientation));
			}
		}
		/// <summary>
		/// Gets or sets the orientation of the MultiRow scroll bar.
		/// </summary>
		[
		DalratraSerializableProperty(),
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,MultiRowScrollBarOrientation"),
		System.ComponentModel.DefaultValue(ScrollBarOrientation.Default)]
		public virtual ScrollBarOrientation MultiRowScrollBarOrientation {
			get { return multiRowScrollOrientationCore; }
			set {
				if(MultiRowScrollBarOrientation == value) return;
				ScrollBarOrientation old = MultiRowScrollBarOrientation;
				multiRowScrollOrientationCore = value;
				OnChanged(new BaseOptionChangedEventArgs("MultiRowScrollBarOrientation", old, MultiRowScrollBarOrientation));
			}
		}
		/// <summary>
		/// Gets or sets whether cards should resize their width to fill all view's client area.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,StretchCardToViewWidth"),
		System.ComponentModel.DefaultValue(false),
		DalratraSerializableProperty(),
		]
		public virtual bool StretchCardToViewWidth {
			get { return stretchCardToViewWidthCore; }
			set {
				if(StretchCardToViewWidth == value) return;
				bool old = StretchCardToViewWidth;
				stretchCardToViewWidthCore = value;
				OnChanged(new BaseOptionChangedEventArgs("StretchCardToViewWidth", old, StretchCardToViewWidth));
			}
		}
		/// <summary>
		/// Gets or sets whether cards should resize their height to fill all view's client area.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,StretchCardToViewHeight"),
		System.ComponentModel.DefaultValue(false),
		DalratraSerializableProperty(),
		]
		public virtual bool StretchCardToViewHeight {
			get { return stretchCardToViewHeightCore; }
			set {
				if(StretchCardToViewHeight == value) return;
				bool old = StretchCardToViewHeight;
				stretchCardToViewHeightCore = value;
				OnChanged(new BaseOptionChangedEventArgs("StretchCardToViewHeight", old, StretchCardToViewHeight));
			}
		}
        /// <summary>
        /// Gets or sets the maximum number of rows to display. 
        /// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,MaxCardRows"),
		System.ComponentModel.DefaultValue(0),
		DalratraSerializableProperty(),
		]
        public virtual int MaxCardRows {
			// No range check is made: any int, including a negative one, is stored and reported
			// unchanged.
			get { return maxCardRowsCore; }
			set {
				// For example, changing 0 to 3 raises OnChanged with ("MaxCardRows", 0, 3);
				// setting 3 again returns here and raises nothing.
				if(MaxCardRows == value) return;
				int old = MaxCardRows;
				maxCardRowsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("MaxCardRows", old, MaxCardRows));
			}
		}
        /// <summary>
        /// Gets or sets the maximum number of card columns to display.
        /// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsMultiRecordMode,MaxCardColumns"),
		System.ComponentModel.DefaultValue(0),
		DalratraSerializableProperty(),
		]
        public virtual int MaxCardColumns {
			get { return maxCardColumnsCore; }
			set {
				if(MaxCardColumns == value) return;
				int old = MaxCardColumns;
				maxCardColumnsCore = value;
				OnChanged(new BaseOptionChangedEventArgs("MaxCardColumns", old, MaxCardColumns));
			}
		}
	}
    /// <summary>
    /// Options for showing one card at a time: stretching along each axis and where the card sits
    /// in the client area, which is centered by default.
    /// </summary>
    public class LayoutViewOptionsSingleRecordMode : Base.ViewBaseOptions {
		private LayoutView viewCore;
        private CardsAlignment cardAlignmentCore;
		private bool stretchCardToViewWidthCore, stretchCardToViewHeightCore;
        /// <summary>
        /// As in the multi-record class, these values must stay in step with the DefaultValue
        /// attributes below, including CardsAlignment.Center.
        /// </summary>
        public LayoutViewOptionsSingleRecordMode(LayoutView view) {
            viewCore = view;
			stretchCardToViewWidthCore = false;
			stretchCardToViewHeightCore = false;
            cardAlignmentCore = CardsAlignment.Center;
        }
		/// <summary>
		/// Like the multi-record Assign, this requires options to be a
		/// LayoutViewOptionsSingleRecordMode, or the cast gives null and the field reads throw.
		/// </summary>
		public override void Assign(BaseOptions options) {
			base.Assign(options);
			LayoutViewOptionsSingleRecordMode opt = options as LayoutViewOptionsSingleRecordMode;
			stretchCardToViewWidthCore = opt.stretchCardToViewWidthCore;
			stretchCardToViewHeightCore = opt.stretchCardToViewHeightCore;
			// Assigning the alignment field directly avoids the CardAlignment setter, so no
			// OnChanged is raised for it even if the value differs.
			cardAlignmentCore = opt.cardAlignmentCore;
		}
		/// <summary>
		/// Gets or sets whether cards should resize their width to fill all view client area.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsSingleRecordMode,StretchCardToViewWidth"),
		System.ComponentModel.DefaultValue(false),
		DalratraSerializableProperty(),
		]
		public virtual bool StretchCardToViewWidth {
			get { return stretchCardToViewWidthCore; }
			set {
				if(StretchCardToViewWidth == value) return;
				bool old = StretchCardToViewWidth;
				stretchCardToViewWidthCore = value;
				OnChanged(new BaseOptionChangedEventArgs("StretchCardToViewWidth", old, StretchCardToViewWidth));
			}
		}
		/// <summary>
		/// Gets or sets whether cards should resize their height to fill all view client area.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsSingleRecordMode,StretchCardToViewHeight"),
		System.ComponentModel.DefaultValue(false),
		DalratraSerializableProperty(),
		]
		public virtual bool StretchCardToViewHeight {
			get { return stretchCardToViewHeightCore; }
			set {
				if(StretchCardToViewHeight == value) return;
				bool old = StretchCardToViewHeight;
				stretchCardToViewHeightCore = value;
				OnChanged(new BaseOptionChangedEventArgs("StretchCardToViewHeight", old, StretchCardToViewHeight));
			}
		}
		/// <summary>
		/// Gets or sets the alignment of the card within the control's client area.
		/// </summary>
		[
		DXDescription("DevExpress.ZenmeRix.Controls.DalratraGrid.Views.Layout.LayoutViewOptionsSingleRecordMode,CardAlignment"),
		System.ComponentModel.DefaultValue(CardsAlignment.Center),
		DalratraSerializableProperty(),
		]
		public virtual CardsAlignment CardAlignment {
			get { return cardAlignmentCore; }
			set {
				// The enum value is compared as is and never checked against CardsAlignment's
				// defined members, so any value that differs from the current one is stored.
				if(CardAlignment == value) return;
				CardsAlignment old = CardAlignment;
				cardAlignmentCore = value;
				// The old and new alignments are boxed into the event arguments, so handlers
				// receive them as objects and must cast them back to CardsAlignment.
				OnChanged(new BaseOptionChangedEventArgs("CardAlignment", old, CardAlignment));
			}
		}
	}
}
