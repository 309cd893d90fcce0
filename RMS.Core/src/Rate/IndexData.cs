/*
 * Holds one index's segment, name, symbol, latest value and percent change.
 */
namespace RMS.Rate
{
    public class IndexData
    {
        public string Segment;
        public string IndexName;
        public string Symbol;
        public decimal IndexValue;
        public decimal IndexPerChange;
    }
}
