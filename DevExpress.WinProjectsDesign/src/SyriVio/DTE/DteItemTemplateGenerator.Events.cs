using EnvDTE;

namespace DevExpress.Win.Projects.Design.SyriVio.DTE {
	public partial class DteItemTemplateGenerator {
		ProjectItemsEvents subscribedEvents;
		/// <summary>
		/// The events object is kept, so its sink lives as long as the subscription.
		/// </summary>
		void SubscribeProjectItemEvents() {
			addedItems.Clear();
			subscribedEvents = ProjectItemEvents;
			if(subscribedEvents != null)
				subscribedEvents.ItemAdded += OnProjectItemsEventsItemAdded;
		}
		void UnsubscribeProjectItemEvents() {
			if(subscribedEvents != null)
				subscribedEvents.ItemAdded -= OnProjectItemsEventsItemAdded;
			subscribedEvents = null;
		}
	}
}
