using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using RMS.Communication;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        static Dictionary<string, decimal> _refrates = new Dictionary<string, decimal>();

        /// <summary>
        /// Takes the reference rates of the last SPAN currency file (cRbirefrate) into use for refrate.
        /// </summary>
        public static void updateRbirefrate()
        {
            _refrates = Variables.cRbirefrate.Values.Where(x => x.Symbol != null).ToDictionary(x => x.Symbol, x => x.Rate);
        }

        /// <summary>
        /// INR value of one unit of the currency a pair is quoted in: EURUSD gives the USD rate,
        /// USDINR (or any symbol that is not a foreign cross) gives 1.
        /// </summary>
        public static decimal refrate(string symbol)
        {
            decimal rate;
            if (symbol != null && symbol.Length == 6 && _refrates.TryGetValue(symbol.Substring(3).ToUpper(), out rate))
                return rate;
            return 1;
        }

        /// <summary>
        /// refrate for a position: only the currency segments are quoted in foreign units.
        /// </summary>
        public static double refrate(string segment, string symbol)
        {
            return segment != null && segment.EndsWith("CD") ? (double)refrate(symbol) : 1;
        }

        /// <summary>
        /// Delivery margin of physically settled NSE stock options: the percents of the
        /// DELIVERYMARGINRATE setting (default the exchange's 10,25,45,70) apply on the weekdays
        /// before the current expiry, the last one on the day before expiry. The current expiry is
        /// the nearest NIFTY future's, as Loadrate1 sets CurrentExpiry after the positions; with
        /// no such contract loaded no rate applies.
        /// </summary>
        public static void loadDeliverymarginrate()
        {
            Variables.dlmarginrate = new ConcurrentDictionary<string, DeliveryMarginRate>();
            NSEFORate near = Variables.cNSEFORateSymbol.Values.Where(x => x.Symbol == "NIFTY" && x.OptionType == "FX").OrderBy(x => x.ExpiryDate).FirstOrDefault();
            if (near == null)
                return;
            DateTime exp = near.ExpiryDate;
            DateTime day = exp;
            foreach (string rate in Enumerable.Reverse((ConfigurationManager.AppSettings["DELIVERYMARGINRATE"] ?? "10,25,45,70").Split(',')))
            {
                do day = day.AddDays(-1); while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday);
                Variables.dlmarginrate.TryAdd(day.ToString("dd-MMM-yyyy"), new DeliveryMarginRate { vdate = day.ToString("dd-MMM-yyyy"), EXPDATE = exp, dmrate = double.Parse(rate) });
            }
        }

        /// <summary>
        /// Moves the carried-forward F&amp;O positions of a symbol renamed today (RMSC_ADJ_SYMBOLCHANGE
        /// with a TOSYMBOL) to the new symbol.
        /// </summary>
        public static void SymbolChange()
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            try
            {
                OracleCommand cmd = new OracleCommand("update RMSC_RMSTRNFO a set symbol=(select b.TOSYMBOL from RMSC_ADJ_SYMBOLCHANGE b where b.segment=a.exchange and b.symbol=a.symbol and b.efdate=:pdate) where exists(select 1 from RMSC_ADJ_SYMBOLCHANGE b where b.segment=a.exchange and b.symbol=a.symbol and b.efdate=:pdate and b.TOSYMBOL is not null)", con);
                cmd.BindByName = true;
                cmd.Parameters.Add("pdate", OracleDbType.Date, ParameterDirection.Input).Value = Variables.BusinessDate.Date;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }

        /// <summary>
        /// One IndexData per index underlying of the NSE F&amp;O contracts, by symbol (csymbolIndexData)
        /// and by broadcast segment and index name (cIndexData), so both see the same value.
        /// </summary>
        public static void loadindexdata()
        {
            Variables.cIndexData = Variables.cIndexData ?? new ConcurrentDictionary<string, IndexData>();
            Variables.csymbolIndexData = Variables.csymbolIndexData ?? new ConcurrentDictionary<string, IndexData>();
            if (Variables.cNSEFORateSymbol == null)
                return;
            foreach (string symbol in Variables.cNSEFORateSymbol.Values.Where(x => x.InstrumentType != null && x.InstrumentType.EndsWith("IDX")).Select(x => x.Symbol.Trim()).Distinct())
            {
                IndexData idx = Variables.csymbolIndexData.GetOrAdd(symbol, s => new IndexData { Segment = "NSEEQ", IndexName = s, Symbol = s });
                Variables.cIndexData.TryAdd(idx.Segment + idx.IndexName.ToUpper(), idx);
            }
        }

        /// <summary>
        /// Loads the market-wide and trading-member limits of RMSC_POSITIONLIMIT into
        /// cPositionlimitalt, one PositionLimit per exchange and symbol; LIMITTYPE names the limit
        /// (MWPL, TMPL, TMOPL or TMOI).
        /// </summary>
        public static void loadPositionLimit()
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            try
            {
                if (Variables.cPositionlimitalt == null)
                    Variables.cPositionlimitalt = new ConcurrentDictionary<string, PositionLimit>();
                DataSet ds = new DataSet();
                new OracleDataAdapter(new OracleCommand("select EXCH, LIMITTYPE, SYMBOL, nvl(LIMIT,0) LIMIT from RMSC_POSITIONLIMIT", con)).Fill(ds, "pl");
                foreach (DataRow dr in ds.Tables["pl"].Rows)
                {
                    string exch = dr["EXCH"].ToString().Trim(), symbol = dr["SYMBOL"].ToString().Trim();
                    PositionLimit pl = Variables.cPositionlimitalt.GetOrAdd(exch + symbol, k => new PositionLimit(exch, symbol));
                    int limit = Convert.ToInt32(dr["LIMIT"]);
                    switch (dr["LIMITTYPE"].ToString().Trim().ToUpper())
                    {
                        case "MWPL": pl.Mwpl = limit; break;
                        case "TMPL": pl.Tmpl = limit; break;
                        case "TMOPL": pl.Tmopl = limit; break;
                        case "TMOI": pl.tmOi = limit; break;
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }

        /// <summary>
        /// Recomputes the segment's exchange alert (cExchangeAlert, one per segment and type) and
        /// the team alerts, and raises their rules.
        /// </summary>
        public static void calculateExchangealerts(string seg, string segtype)
        {
            try
            {
                if (Variables.cExchangeAlert == null)
                    Variables.cExchangeAlert = new ConcurrentDictionary<string, AlertGenerator>();
                AlertGenerator alert = Variables.cExchangeAlert.GetOrAdd(seg + segtype, k => new AlertGenerator(seg, segtype));
                if (segtype == "FO")
                    alert.calculatefo(new ExchangeAlertEventArg(seg, segtype, null, false));
                else
                    alert.calculateEQ(new ExchangeAlertEventArg(seg, segtype, null, false));
                calculateTeamalerts(seg, segtype);
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Recomputes the position limits of every symbol of the segment and raises their rules.
        /// </summary>
        public static void calculatepositionlimit(string seg)
        {
            if (Variables.cPositionlimitalt == null)
                return;
            foreach (PositionLimit pl in Variables.cPositionlimitalt.Values.Where(x => x.Exchange == seg).ToList())
                pl.Calculatelimits(new NetQtyChangedArgs(pl.Symbol, seg, "EXPOS"));
        }
    }
}
