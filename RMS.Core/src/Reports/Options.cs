/*
 * Prices European call and put options with the Black-Scholes formula and stores the results in
 * CallPrice and PutPrice. NormsDist turns the d1 and d2 terms into probabilities using the Norm
 * density and a fixed polynomial. Price reads only its arguments, so the same-named public fields
 * are not read or set by it.
 */
using System;

namespace RMS.Reports
{
    public class Options
    {
        public double AssetPrice;
        public double Strike;
        public double Expiry;
        public double InterestRate;
        public double Volatility;
        public double Income;
        public double CallPrice;
        public double PutPrice;

        /// <summary>
        /// Black-Scholes price with a continuous income yield. Expiry is in the same time units as
        /// the rates. Zero Expiry or Volatility divides by zero. Income discounts the asset leg.
        /// </summary>
        public void Price(double AssetPrice, double Strike, double InterestRate, double Income, double Expiry, double Volatility)
        {
            double LnSK = Math.Log(AssetPrice / Strike);
            double ExpTerm1 = (InterestRate - Income + 0.5 * Math.Pow(Volatility, 2)) * Expiry;
            double ExpTerm2 = (InterestRate - Income - 0.5 * Math.Pow(Volatility, 2)) * Expiry;
            double SigmaSqrt = Volatility * Math.Sqrt(Expiry);
            double D1 = (LnSK + ExpTerm1) / SigmaSqrt;
            // D2 always equals D1 minus SigmaSqrt, because ExpTerm2 is ExpTerm1 less Volatility
            // squared times Expiry.
            double D2 = (LnSK + ExpTerm2) / SigmaSqrt;
            CallPrice = AssetPrice * Math.Exp(-Income * Expiry) * NormsDist(D1) - Strike * Math.Exp(-InterestRate * Expiry) * NormsDist(D2);
            // The put reuses D1 and D2 through NormsDist(-d), so no separate terms are needed.
            PutPrice = Strike * Math.Exp(-InterestRate * Expiry) * NormsDist(-D2) - AssetPrice * Math.Exp(-Income * Expiry) * NormsDist(-D1);
        }

        public double Norm(double z)
        {
            return 1.0 / Math.Sqrt(2.0 * Math.PI) * Math.Exp(-Math.Pow(z, 2) / 2.0);
        }

        public double NormsDist(double x)
        {
            // Negative inputs use the symmetry N(-x) = 1 - N(x), so the polynomial only ever sees
            // x >= 0, where K stays in (0, 1].
            if (x < 0)
            {
                return 1.0 - NormsDist(-x);
            }
            // At x = 0, K = 1 and the polynomial sums to about 1.2533; times Norm(0) of about
            // 0.3989, that gives 0.5.
            double K = 1.0 / (1.0 + 0.2316419 * x);
            return 1.0 - Norm(x) * (0.31938153 * K - 0.356563782 * Math.Pow(K, 2) + 1.781477937 * Math.Pow(K, 3) - 1.821255978 * Math.Pow(K, 4) + 1.330274429 * Math.Pow(K, 5));
        }
    }
}
