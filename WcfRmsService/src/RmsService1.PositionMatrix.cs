/*
 * Serves report and dropdown data from the shared in-memory collections on Variables, and writes
 * back margin figures, DGCX trades and equity limits. GetPositionMatrix groups net positions by
 * client, symbol and expiry, and splits option quantities or margins into buckets by how far the
 * strike lies from spot. GetDatacombo answers NSEFO dropdown lookups whose Query packs fields with
 * '~'. GetMarginAnalysis refreshes or creates the "CURRENT" margin record before returning every
 * stored record. DgcxTrade loads drop-copy lines and then runs the DGCX alert checks, while
 * updateLimit adds or overwrites an entry in cEquityLimit.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;
using RMS.Trades;

namespace WcfRmsService
{
    /// <summary>
    /// The RmsService1 class.
    /// </summary>
    public partial class RmsService1 : IRmsService1
    {

        /// <summary>
        /// Each option falls into a bucket by pct = (StrikePrice - SpotLtp) / SpotLtp * 100. For CE
        /// the buckets are pct &lt;= -5 DITM, -5 &lt; pct &lt; 5 ATM, 5 to 7 inclusive DOTM, and
        /// above 7 VDOTM. PE mirrors this around zero. A strike of 105 against a spot of 100 gives
        /// pct 5, so a CE counts as DOTM and a PE as DITM. Exactly ±5 is never ATM because the ATM
        /// tests are strict.
        /// </summary>
        List<PositionMatrix> IRmsService1.GetPositionMatrix(string Para)
        {
            // Stays null when Para matches neither case, so callers must handle a null list.
            List<PositionMatrix> PositionMatrices = null;
            switch (Para)
            {
                // Rows with OptionType "FX" are left out. The join with the client master keeps
                // only positions whose client code is present there, and it emits one row per
                // position.
                case "CPRSUMS":
                    // Rows are grouped by client, symbol and expiry, and Matrix is always the
                    // literal "Matrix". CEPETOTAL sums every row in the group whatever its
                    // OptionType, so it exceeds CETOTAL + PETOTAL when non-CE/PE rows are present.
                    PositionMatrices = (Variables.cFONETPositiondtrng.Values.Where(x => x.OptionType != "FX")
                        .Join(Variables.cClientMaster.Select(c => c.Value.ClientCode).Distinct(),
                        ml => ml.Client,
                        c => c,
                        (ml, c) => new { ml, c })
                    .GroupBy(c => new { c.ml.Client, c.ml.Symbol, c.ml.MonthExpiry }, c => c.ml)
                    .Select(g => new PositionMatrix
                    {
                        Client = g.Key.Client,
                        ExpiryMonth = g.Key.MonthExpiry,
                        Symbol = g.Key.Symbol,
                        Matrix = "Matrix",
                        CEDITM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= -5 ? m.NetQty : 0),
                        PEDITM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= 5 ? m.NetQty : 0),
                        CEATM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < 5 ? m.NetQty : 0),
                        PEATM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < 5 ? m.NetQty : 0),
                        CEDOTM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= 5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= 7 ? m.NetQty : 0),
                        PEDOTM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= -7 ? m.NetQty : 0),
                        CEVDOTM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > 7 ? m.NetQty : 0),
                        PEVDOTM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < -7 ? m.NetQty : 0),
                        CETOTAL = g.Sum(m => m.OptionType == "CE" ? m.NetQty : 0),
                        PETOTAL = g.Sum(m => m.OptionType == "PE" ? m.NetQty : 0),
                        CEPETOTAL = g.Sum(m => m.NetQty)
                    })).ToList();
                    break;
                // Uses the same filter, join, grouping and strike buckets as CPRSUMS, but sums
                // margin rather than quantity.
                case "CPRSUMSMAR":
                    // Margin per row is MarginPerLot / LotSize * NetQty, and each bucket total is
                    // then divided by 10,000,000. With MarginPerLot 150000, LotSize 50 and NetQty
                    // 100, the row gives 3000 * 100 = 300000, which reports as 0.03.
                    PositionMatrices = (Variables.cFONETPositiondtrng.Values.Where(x => x.OptionType != "FX")
                        .Join(Variables.cClientMaster.Select(c => c.Value.ClientCode).Distinct(),
                        ml => ml.Client,
                        c => c,
                        (ml, c) => new { ml, c })
                    .GroupBy(c => new { c.ml.Client, c.ml.Symbol, c.ml.MonthExpiry }, c => c.ml)
                    .Select(g => new PositionMatrix
                    {
                        Client = g.Key.Client,
                        ExpiryMonth = g.Key.MonthExpiry,
                        Symbol = g.Key.Symbol,
                        Matrix = "Matrix",
                        CEDITM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= -5 ? (((m.MarginPerLot / m.LotSize) * m.NetQty)) : 0) / 10000000.0,
                        PEDITM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= 5 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        CEATM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < 5 ? (((m.MarginPerLot / m.LotSize) * m.NetQty)) : 0) / 10000000.0,
                        PEATM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < 5 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        CEDOTM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= 5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= 7 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        PEDOTM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 <= -5 && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 >= -7 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        CEVDOTM = g.Sum(m => m.OptionType == "CE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 > 7 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        PEVDOTM = g.Sum(m => m.OptionType == "PE" && (m.StrikePrice - m.SpotLtp) / m.SpotLtp * 100 < -7 ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        CETOTAL = g.Sum(m => m.OptionType == "CE" ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        PETOTAL = g.Sum(m => m.OptionType == "PE" ? ((m.MarginPerLot / m.LotSize) * m.NetQty) : 0) / 10000000.0,
                        CEPETOTAL = g.Sum(m => ((m.MarginPerLot / m.LotSize) * m.NetQty)) / 10000000.0
                    })).ToList();
                    break;
            }

            return PositionMatrices;
        }

        /// <summary>
        /// Only Exchange "NSEFO" is handled, and any other exchange or QueryType returns null. A
        /// malformed Query throws inside the try, is logged, and also returns null.
        /// </summary>
        List<GetGridDataCombo> IRmsService1.GetDatacombo(string Exchange, string QueryType, string Query)
        {
            List<GetGridDataCombo> _GetGridDataCombo = null;

            try
            {
                if (Exchange == "NSEFO")
                {
                    if (QueryType == "SYMBOL")
                    {
                        // Query is the instrument type on its own. Grouping by Symbol yields one
                        // entry per symbol found in cNSEFORateSymbol.
                        _GetGridDataCombo = (Variables.cNSEFORateSymbol.Where(x => x.Value.InstrumentType == Query)
                            .GroupBy(ml => ml.Value.Symbol)
                            .Select(g => new GetGridDataCombo
                            {
                                Symbol = g.Key
                            })).Distinct().ToList();
                    }
                    else if (QueryType == "EXPIRY")
                    {
                        // Query must be "instrumentType~symbol". If the '~' part is missing,
                        // sec[1] throws, and the catch makes the result null.
                        string[] sec = Query.Split('~');
                        _GetGridDataCombo = (Variables.cNSEFORateSymbol.Where(x => x.Value.InstrumentType == sec[0] 
                            && x.Value.Symbol == sec[1])
                              .GroupBy(ml => ml.Value.ExpiryDate)
                              .Select(g => new GetGridDataCombo
                              {
                                  Expirydate = g.Key
                              })).Distinct().ToList();
                    }
                    else if (QueryType == "STRIKE")
                    {
                        // Query must be "instrumentType~symbol~optionType~date". The date is in
                        // dd-MMM-yyyy form and is parsed with the invariant culture.
                        string[] sec = Query.Split('~');
                        // Only the date part of ExpiryDate is compared, so any time of day on the
                        // stored expiry is ignored. A date string in the wrong format throws
                        // FormatException, which is logged.
                        _GetGridDataCombo = (Variables.cNSEFORateSymbol.Where(x => x.Value.InstrumentType == sec[0]
                            && x.Value.Symbol == sec[1] && x.Value.OptionType == sec[2]
                              && x.Value.ExpiryDate.Date ==
                              DateTime.ParseExact(sec[3], "dd-MMM-yyyy",
                                  System.Globalization.CultureInfo.InvariantCulture).Date)
                                  .GroupBy(ml => ml.Value.StrikePrice)
                                  .Select(g => new GetGridDataCombo
                                  {
                                      StrikePrice = g.Key
                                  })).Distinct().ToList();
                    }
                    else if (QueryType == "FILE")
                    {
                        // Query is handed to Functions.Addposition. On success the caller gets a
                        // single row whose Symbol is "ADD", and on failure the result is null.
                        if (Functions.Addposition(Query))
                        {
                            GetGridDataCombo gg = new GetGridDataCombo { Symbol = "ADD" };
                            _GetGridDataCombo = new List<GetGridDataCombo>();
                            _GetGridDataCombo.Add(gg);
                        }
                    }
                    else if (QueryType == "CLIENT")
                    {
                        // Keeps only client-master rows whose BranchCode equals "CLIENT" and
                        // builds one entry per client code. The label is the code, a dash, and the
                        // largest Remarks value among that code's rows.
                        _GetGridDataCombo = Variables.cClientMaster.Where(x => x.Value.BranchCode == "CLIENT")
                                                                   .GroupBy(ml => ml.Value.ClientCode).Select(g => new GetGridDataCombo
                                                                   {
                                                                       Client = g.Key + "-" + g.Max(x => x.Value.Remarks)
                                                                   }).Distinct().ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging swallows the exception, so the caller sees null and the error only
                // appears in the log.
                LogWriter.WriteLog(this, ex);
            }

            return _GetGridDataCombo;
        }

        /// <summary>
        /// Gets the margin analysis.
        /// </summary>
        /// <param name="para">The para.</param>
        /// <returns>List&lt;MarginAnalysis&gt;.</returns>
        List<MarginAnalysis> IRmsService1.GetMarginAnalysis(string para)
        {
            // The dictionary is created on first use so the ContainsKey checks below never hit
            // null.
            if (Variables.CMarginAnalysis == null)
            {
                Variables.CMarginAnalysis = new ConcurrentDictionary<string, RMS.Reports.MarginAnalysis>();
            }

            // para must hold a '~' followed by a number. The number is the new total margin
            // available.
            if (para != null && para.Length > 7)
            {
                double value = 0.0;
                if (double.TryParse(para.Split('~')[1], out value))
                {
                    if (Variables.CMarginAnalysis.ContainsKey("CURRENT"))
                    {
                        // Only a positive value overwrites TtlMrgnAvl. Zero or a negative value
                        // still leads to SaveUpdate on the current record.
                        if (value > 0)
                        {
                            Variables.CMarginAnalysis["CURRENT"].TtlMrgnAvl = value;
                        }
                        Variables.CMarginAnalysis["CURRENT"].SaveUpdate();
                    }
                }
            }

            // An existing "CURRENT" record is refreshed in place. Otherwise a record is built for
            // Variables.BusinessDate and discarded here, because the list below is read straight
            // from CMarginAnalysis.
            if (Variables.CMarginAnalysis.ContainsKey("CURRENT"))
            {
                Variables.CMarginAnalysis["CURRENT"].updaterecord();
            }
            else
            {
                new RMS.Reports.MarginAnalysis(Variables.BusinessDate);
            }

            // Every stored record is mapped, not just "CURRENT", and ReportDate is copied into the
            // ReporDate field.
            return Variables.CMarginAnalysis.Values.Select(ml => new MarginAnalysis
            {
                ReporDate = ml.ReportDate,
                TtlMrgnAvl = ml.TtlMrgnAvl,
                NiftyFut = ml.NiftyFut,
                MrgnNiftyFut = ml.MrgnNiftyFut,
                MarginInStockFutures = ml.MarginInStockFutures,
                MarginInStockOptions = ml.MarginInStockOptions,
                NiftyCallMargin = ml.NiftyCallMargin,
                NiftyPutMargin = ml.NiftyPutMargin,
                SPILRate = ml.SPILRate,
                Remarks = ml.Remarks
            }).ToList();
        }

        /// <summary>
        /// Dgcxes the trade.
        /// </summary>
        /// <param name="trade">The trade.</param>
        /// <returns>System.Boolean.</returns>
        bool IRmsService1.DgcxTrade(string[] trade)
        {
            // The result is true when at least one line was loaded as a DGCX trade.
            bool bhaitrade = false;
            if (trade != null)
            {
                foreach (var line in trade)
                {
                    // A line whose first comma-separated field is "0" is skipped. Each other line
                    // becomes a DGCXTrade tagged "DROPCOPY".
                    if (line.Split(',')[0] != "0")
                    {
                        new DGCXTrade(line, "DROPCOPY");
                        bhaitrade = true;
                    }
                }
            }

            // The alert checks run even when no trade was loaded or trade was null. They are
            // skipped while a beginning-of-day run is in progress.
            if (Variables.cSegmentInfo["DGCX"].ExchangeAlert == "Y" && !Variables.BODInprogress)
            {
                Functions.calculateExchangealerts("DGCX", "FO");
            }

            // The position-limit check follows the exchange alerts and uses the same guard, driven
            // by the segment's own PositionAlert flag.
            if (Variables.cSegmentInfo["DGCX"].PositionAlert == "Y" && !Variables.BODInprogress)
            {
                Functions.calculatepositionlimit("DGCX");
            }

            return bhaitrade;
        }


        /// <summary>
        /// The key is Seg and Symbol joined with no separator, so Series is not part of it. For
        /// example "NS" + "EABC" and "NSE" + "ABC" map to the same entry.
        /// </summary>
        void IRmsService1.updateLimit(string Seg, string Symbol, string Series, double Limit)
        {
            try
            {
                EquityLimit Equity;
                // A new entry stores all four arguments.
                if (!Variables.cEquityLimit.TryGetValue((Seg + Symbol), out Equity))
                {
                    Equity = new EquityLimit(Seg, Symbol, Series, Limit);
                    Variables.cEquityLimit.TryAdd(Seg + Symbol, Equity);
                }
                else
                {
                    // For an existing entry only Limit changes, and the Series it was created with
                    // is kept.
                    Equity.Limit = Limit;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the caller gets no signal that the
                // limit was not stored.
                LogWriter.WriteLog(this, ex);
            }
        }
    }
}
