/*
 * Holds the working records used to compute client margins in F&O reports. CrossMarginTemp joins a
 * derivative position with its linked cash equity position (EqPosTemp) to expose balances and an
 * average rate. VarMarginCross and DeliveryMargin compute margin amounts from quantity, rate and
 * percentages. ExchangePeakmargin collects per-file margins for a segment and client and reports
 * the largest, storing each entry as a Marginfile. VarMarginCross reads its percentages from
 * Global.Variables.cNSEEQRateSymbol, and ExchangePeakmargin registers itself in
 * Global.Variables.cExchangePeak when constructed, so both depend on that shared global state. The
 * Crossymbol classes are plain holders of per-symbol margin totals.
 */
namespace RMS.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using RMS.Global;

    /// <summary>
    /// This Class is used to Calculate Cross Margin
    /// </summary>
    public class CrossMarginTemp
    {
        public int Preority { get; set; }
        public string ClientCode { get; set; }
        public string FSymbol { get; set; }
        public string Symbol { get; set; }
        public string OptionType { get; set; }
        public string InstrumentType { get; set; }
        public string Segment { get; set; }
        public DateTime ExpiryDate { get; set; }
        public double StrikePrice { get; set; }
        public double Qty { get; set; }
        /// <summary>
        /// Net quantity still unmatched after offsets, plus the cash balance from the linked equity
        /// position; e.g. Qty 10, OffsetQty 4 and CashBalance 2 give 8.
        /// </summary>
        public double BalanceQty { get { return Qty - OffsetQty + CashBalance; } }
        /// <summary>
        /// Like BalanceQty but for the futures leg only, with no cash balance added, so Qty 10 with
        /// FutOffsetQty 3 gives 7.
        /// </summary>
        public double FutBalanceQty { get { return Qty - FutOffsetQty; } }
        public double OffsetQty { get; set; }
        public double FutOffsetQty { get; set; }
        /// <summary>
        /// The cash-side values read through eqpos and fall back to 0 when no equity position is
        /// attached.
        /// </summary>
        public double CashQty { get { if (eqpos != null) { return eqpos.CashNetQty; } return 0; } }
        public double CashOffsetQty { get { if (eqpos != null) { return eqpos.CashUsedQty; } return 0; } }
        public double MinRatio { get; set; }
        public double MinRatio1 { get; set; }
        public double Rate
        {
            get
            {
                // Average price of the cash position, as the absolute value of NetValue per unit;
                // the zero check avoids division by zero. E.g. NetValue -5000 over CashNetQty 100
                // gives 50.
                if (eqpos != null && eqpos.CashNetQty != 0)
                {
                    return Math.Abs(eqpos.NetValue / eqpos.CashNetQty); 
                }
                return 0;
            }
        }
        public double Ratio { get; set; }
        public List<CrossMarginTemp> list { get; set; }
        public double CashBalance { get { if (eqpos != null) { return eqpos.CashBalQty; } return 0; } }
        public EqPosTemp eqpos { get; set; }
        /// <summary>
        /// Returns -1 when FSymbol and Symbol are equal strings (or both null) and 1 otherwise.
        /// </summary>
        public int inpos
        {

            get
            {
                if (FSymbol == Symbol)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }


        /// <summary>
        /// Starts with no grouped list and no linked equity position, so the cash-based properties
        /// return 0 until eqpos is set.
        /// </summary>
        public CrossMarginTemp()
        {
            list = null;

            eqpos = null;

        }

    }

    /// <summary>
    /// Per-client, per-symbol holder of span margin, exposure margin and the nov amount as
    /// decimals.
    /// </summary>
    public class Crossymbol
    {
        public string Client { get; set; }
        public string Symbol { get; set; }
        public Decimal ExposureMargin { get; set; }
        public Decimal SpanMargin { get; set; }
        public Decimal nov { get; set; }

    }

    /// <summary>
    /// Holder of per-symbol span, exposure and NOV amounts split into OFF, REM and total columns.
    /// </summary>
    public class Crossymbol_old
    {
        public string Client { get; set; }
        public string Symbol { get; set; }
        public Decimal SpanMarginOFF { get; set; }
        public Decimal SpanMarginREM { get; set; }
        public Decimal ExpMarginOFF { get; set; }
        public Decimal SpanMarginTot { get; set; }
        public Decimal ExpMarginTot { get; set; }
        public Decimal ExpMarginREM { get; set; }
        public Decimal NOVREM { get; set; }
        public Decimal NOVTOT { get; set; }

    }


    public class VarMarginCross
    {
        /// <summary>
        /// Computes VAR and adhoc margin only when Global.Variables.cNSEEQRateSymbol has an entry
        /// for the symbol followed by "EQ"; otherwise Rate, VarRate, Adhoc and both margins stay 0.
        /// </summary>
        public VarMarginCross(string client, string segment, string symbol, double qty, double rate)
        {
            Client = client;
            Symbol = symbol;
            Qty = qty;
            
            if (Global.Variables.cNSEEQRateSymbol.ContainsKey(symbol+"EQ"))
            {
                     Rate = rate;
            VarRate = Global.Variables.cNSEEQRateSymbol[symbol+"EQ"].cvar;
                // Adhoc is the part of the entry's VarRate above its cvar.
                Adhoc = Global.Variables.cNSEEQRateSymbol[symbol + "EQ"].VarRate - VarRate;
            // Three quarters of the VAR percentage plus the full adhoc percentage, both applied to
            // the absolute position value. E.g. Qty -100, rate 50, cvar 20 and VarRate 25 give
            // Adhoc 5, so VarMargin is 750 + 250 = 1000 and AdhocMargin is 250.
            VarMargin = (decimal)((Math.Abs(Qty) * Rate * (VarRate / 100) * 0.75) +  Math.Abs(Qty) * Rate * (Adhoc / 100));
            AdhocMargin = Math.Abs(Qty) * Rate * (Adhoc / 100);
            }
        }
        public string Client { get; set; }
        public string Segment { get; set; }
        public string Symbol { get; set; }
        public Double Qty { get; set; }
        public Double Rate { get; set; }
        public Double VarRate { get; set; }
        public decimal VarMargin { get; set; }
        public Double AdhocMargin { get; set; }
        public double Adhoc { get; set; }
        
    }

    public class DeliveryMargin
    {
        private string _Segment;
        private string _Client;
        private string _Symbol;
        private int _PoDeliveryQty;
        private int _LonginthemonyQty;
        private double _MarginRate;
        private double _Price;
        private double _StrikePrice;

        public double StrikePrice
        {
            get
            {
                return _StrikePrice;
            }
            set
            {
                _StrikePrice = value;
            }
        }
        public int PoDeliveryQty
        {
            get
            {
                return _PoDeliveryQty;
            }
            set
            {
                _PoDeliveryQty = value;
            }
        }
        public int LonginthemonyQty
        {
            get
            {
                return _LonginthemonyQty;
            }
            set
            {
                _LonginthemonyQty = value;
            }
        }
        public double MarginRate
        {
            get
            {
                return _MarginRate;
            }
            set
            {
                _MarginRate = value;
            }
        }
        public string Symbol
        {
            get
            {
                return _Symbol;
            }
            set
            {
                _Symbol = value;
            }
        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        public string Client
        {
            get
            {
                return _Client;
            }
            set
            {
                _Client = value;
            }
        }

        /// <summary>
        /// Charges margin on the smaller of the two quantities by absolute value, multiplied by
        /// MarginRate and Price, and returns 0 when LonginthemonyQty is 0. E.g. PoDeliveryQty -300,
        /// LonginthemonyQty 200, rate 0.2 and price 100 give 4000, while PoDeliveryQty 50 gives
        /// 1000.
        /// </summary>
        public double Margin
        {
            get
            {
                if (this._LonginthemonyQty == 0)
                {
                    return 0;
                }
                if (Math.Abs(this._PoDeliveryQty) > Math.Abs(this._LonginthemonyQty))
                {
                    // LonginthemonyQty keeps its sign here, unlike PoDeliveryQty in the line
                    // below.
                    return this._LonginthemonyQty * this._MarginRate * this._Price;
                }
                return Math.Abs(this._PoDeliveryQty) * this._MarginRate * _Price;

            }
        }
        public double Price
        {
            get
            {
                return _Price;
            }
            set
            {
                _Price = value;
            }
        }

    }

    public class ExchangePeakmargin
    {
        private string _Segment;
        private string _Client;
        /// <summary>
        /// Margins keyed by file name; public, so callers can read the entries directly.
        /// </summary>
        public Dictionary<string, Marginfile> _margin;

        /// <summary>
        /// Registers this instance in Global.Variables.cExchangePeak under the segment followed by
        /// the client; if that key is already present, the existing instance stays and this one is
        /// not stored.
        /// </summary>
        public ExchangePeakmargin(string seg, string client)
        {
            _Segment = seg;
            _Client = client;
            _margin = new Dictionary<string, Marginfile>();
            if (!Global.Variables.cExchangePeak.ContainsKey(this._Segment + this.Client))
            {
                Global.Variables.cExchangePeak.TryAdd(this._Segment + this.Client, this);
            }
        }

        /// <summary>
        /// Only the first margin seen for a file is kept; later calls with the same file name are
        /// ignored.
        /// </summary>
        public void Addmargin(string file, double margin)
        {
            if (!_margin.ContainsKey(file))
            {
                _margin.Add(file, new Marginfile(file, margin));
            }
        }

        public string Client
        {
            get
            {
                return _Client;
            }
            set
            {
                _Client = value;
            }

        }
        public string Segment
        {
            get
            {
                return _Segment;
            }
            set
            {
                _Segment = value;
            }
        }
        /// <summary>
        /// Largest margin across all added files, or 0 when none have been added; e.g. files with
        /// 100 and 250 give 250.
        /// </summary>
        public double PeakMargin
        {
            get
            {
                if (_margin != null && _margin.Count > 0)
                {
                    return _margin.Values.Max(x => x.Margin);
                }
                return 0;
            }
        }

    }

    /// <summary>
    /// One file name paired with the margin recorded from it, as stored by ExchangePeakmargin.
    /// </summary>
    public class Marginfile
    {

        private string _MarginFile;
        private double _Margin;
        public Marginfile(string file, double margin)
        {
            _MarginFile = file;
            _Margin = margin;

        }

        public string MarginFile
        {
            get
            {
                return _MarginFile;
            }
            set
            {
                _MarginFile = value;
            }

        }
        public double Margin
        {
            get
            {
                return _Margin;
            }
            set
            {
                _Margin = value;
            }

        }
    }
}
