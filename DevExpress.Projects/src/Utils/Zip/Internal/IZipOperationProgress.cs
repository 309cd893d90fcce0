/*
 * Progress of one operation: current value, weight, stop state, change event.
 */
using System;

namespace DevExpress.Utils.Zip.Internal {
	public interface IZipOperationProgress {
		double CurrentProgress { get; }
		double Weight { get; }
		bool IsStopped { get; }
		event EventHandler NotifyProgress;
		void Stop();
	}	
}
