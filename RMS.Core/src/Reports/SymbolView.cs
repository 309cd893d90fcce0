/*
 * Span margin and exposure for one client and symbol within a segment, held as decimal.
 */
namespace RMS.Reports
{
    public class SymbolView
    {
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public string ClientCode { get; set; }

        public decimal SpanMargin { get; set; }
        public decimal Exposure { get; set; }
    }
}
