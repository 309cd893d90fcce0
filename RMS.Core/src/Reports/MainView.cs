/*
 * One client's row in the main risk view. It groups deposit, margin, cash, F&O, option and premium
 * figures under a region and a branch.
 */
namespace RMS.Reports
{
    public class MainView
    {
        public string Region { get; set; }
        public string Branch { get; set; }
        public string ClientCode { get; set; }

        public double Deposit { get; set; }

        /// <summary>
        /// SpanMargin and Exposure are decimal, while the other amounts are double, so any sum
        /// across the two groups needs an explicit conversion.
        /// </summary>
        public decimal SpanMargin { get; set; }
        public decimal Exposure { get; set; }
        public double VAR { get; set; }

        public double CashMtm { get; set; }
        public double CashExposure { get; set; }
        public double CashNetValue { get; set; }

        public double FoMtm { get; set; }
        public double FoExposure { get; set; }
        public double FoNetValue { get; set; }

        public double OpMtm { get; set; }

        public double BuyPremium { get; set; }
        public double SellPremium { get; set; }
        public double PremiumNetValue { get; set; }

        public double FoDeliveryMargin { get; set; }
    }
}
