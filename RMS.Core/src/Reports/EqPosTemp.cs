/*
 * Scratch cash-position record; CashBalQty is computed on each read as net minus used, so 100 net
 * and 30 used give 70.
 */
namespace RMS.Reports
{
    public class EqPosTemp
    {
        public string Segment { get; set; }

        public string ClientCode { get; set; }

        public string Symbol { get; set; }

        public double CashNetQty { get; set; }

        public double CashBalQty => CashNetQty - CashUsedQty;

        public double CashUsedQty { get; set; }

        public double NetValue { get; set; }
    }
}
