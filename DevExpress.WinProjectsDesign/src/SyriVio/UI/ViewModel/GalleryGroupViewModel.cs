/*
 * Represents a single, non-merged category in the gallery: the caption is the category name shown
 * in upper case, and items go through the tag filter.
 */
using System;
using DevExpress.Projects.SyriVio;

namespace DevExpress.Win.Projects.Design.SyriVio.UI.ViewModel {
	[CLSCompliant(false)]
	public class GalleryGroupViewModel : GalleryGroupViewModelBase {
		/// <summary>
		/// Set once in the constructor; the base class reads it through CategoryInfo to load
		/// templates and to build the caption.
		/// </summary>
		private CategoryInfo categoryInfo;
		public GalleryGroupViewModel(IExtensionEnvironment environment, CategoryInfo categoryInfo)
			: base(environment) {
			this.categoryInfo = categoryInfo;
		}
		public override string GetGroupCaptionCore() { return CategoryInfo.Name; }
		public override bool ShouldUseFilter { get { return true; } }
		public override bool GroupCaptionUpperCase { get { return true; } }
		public override bool IsMergedCategory { get { return false; } }
		public override CategoryInfo CategoryInfo { get { return categoryInfo; } }
	}
}
