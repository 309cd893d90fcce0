// Stand-in for the scheduler vendor's appointment labels and statuses (DevExpress.DalratraScheduler),
// the types 004's designer serializers read; Add takes the arguments those serializers write.
using System.Collections.ObjectModel;
using System.Drawing;

namespace DevExpress.DalratraScheduler {
	public enum AppointmentStatusType { Free, Tentative, Busy, OutOfOffice }

	public class AppointmentLabel {
		public AppointmentLabel(Color color, string displayName, string menuCaption) {
			Color = color; DisplayName = displayName; MenuCaption = menuCaption;
		}
		public Color Color { get; set; }
		public string DisplayName { get; set; }
		public string MenuCaption { get; set; }
	}

	public class AppointmentStatus {
		public AppointmentStatus(AppointmentStatusType type, string displayName, string menuCaption, Brush brush) {
			Type = type; DisplayName = displayName; MenuCaption = menuCaption; Brush = brush;
		}
		public AppointmentStatusType Type { get; set; }
		public string DisplayName { get; set; }
		public string MenuCaption { get; set; }
		public Brush Brush { get; set; }
	}

	public class AppointmentLabelCollection : Collection<AppointmentLabel> {
		public void Add(Color color, string displayName, string menuCaption) {
			Add(new AppointmentLabel(color, displayName, menuCaption));
		}
	}

	public class AppointmentStatusCollection : Collection<AppointmentStatus> {
		public void Add(AppointmentStatusType type, string displayName, string menuCaption, Color color) {
			Add(new AppointmentStatus(type, displayName, menuCaption, new SolidBrush(color)));
		}
	}
}
