// Stand-in for the scheduler vendor's SchedulerBrushHelper (DevExpress.DalratraScheduler.Internal):
// the color a status brush paints with, as 004's status serializer writes it.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DevExpress.DalratraScheduler.Internal {
	public static class SchedulerBrushHelper {
		public static Color GetColorFromAppointmentStatusType(AppointmentStatusType type, Brush brush) {
			if (brush is SolidBrush) return ((SolidBrush)brush).Color;
			if (brush is HatchBrush) return ((HatchBrush)brush).ForegroundColor;
			return Color.Empty;
		}
	}
}
