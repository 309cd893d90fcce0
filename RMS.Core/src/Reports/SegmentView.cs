/*
 * Span margin and exposure for one client within one segment, both held as decimal.
 */
namespace RMS.Reports
{
    public class SegmentView
    {
        public string Segment { get; set; }
        public string ClientCode { get; set; }

        public decimal SpanMargin { get; set; }
        public decimal Exposure { get; set; }
    }
}
