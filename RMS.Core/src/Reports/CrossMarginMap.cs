/*
 * Plain settable record pairing an Fsymbol with a Dsymbol, a ratio and a priority.
 */
namespace RMS.Reports
{
    public class CrossMarginMap
    {
        public int Priority { get; set; }

        public string Fsymbol { get; set; }

        public string Dsymbol { get; set; }

        public double Ratio { get; set; }
    }
}
