/*
 * Computes margin figures for clients of a WCF service in two ways. GetDataMargin turns rows
 * supplied by the caller into positions. It fills each one with prices, and for some segments with
 * lot size and multiplier, from that segment's rate dictionary in the shared Variables state. It
 * then passes the whole list to MarginCalculater for span, exposure and NOV figures.
 * GetSymbolMarginClient reads one client's stored positions and margin rows from Variables, merges
 * MTM and margin per segment and symbol, and appends the equity rows. Exceptions raised inside
 * either method's try block are written to LogWriter rather than rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Reports;
using RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {
        /// <summary>
        /// Returns null when anything inside the try throws. An empty input list still reaches
        /// Calculate as an empty position list.
        /// </summary>
        List<MarginCalc> IRmsService1.GetDataMargin(List<GetGridDataCombo> ml1)
        {
            // Holds one position per input row, in input order, whether or not that row's rate
            // lookup succeeded.
            List<FONETPosition> FicoList = new List<FONETPosition>();
            List<MarginCalc> result = null;
            try
            {
                foreach (GetGridDataCombo d in ml1)
                {
                    // Only these fields come from the input row. LotSize, Comultiplier, PreLtp,
                    // Ltp and NetValue are set below only when the segment matches a branch and
                    // its rate key exists.
                    FONETPosition o = new FONETPosition();
                    o.Client = d.Client;
                    o.Segment = d.Segment;
                    o.Symbol = d.Symbol;
                    o.InstrumentType = d.InstrumentType;
                    o.ExpiryDate = d.Expirydate;
                    o.StrikePrice = d.StrikePrice;
                    o.NetQty = d.Qty;
                    o.OptionType = d.OptionType;
                    if (o.Segment == "MCX")
                    {
                        // The key joins InstrumentType, Symbol, the expiry as ddMMyyyy, OptionType
                        // and the strike with two decimals, with no separator. A strike of 12.5
                        // adds "12.50", so the dictionary must be keyed in exactly this format, or
                        // the row keeps no price.
                        if (Variables.cMCXRateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")))
                        {
                            o.LotSize = Variables.cMCXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")].MktLot;
                            o.Comultiplier = Variables.cMCXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Comultipler;
                            o.PreLtp = Variables.cMCXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].PreclosePrice;
                            o.Ltp = Variables.cMCXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Ltp;
                            // Value uses the previous close, not Ltp, scaled by lot and
                            // multiplier. PreLtp 100, NetQty 2, LotSize 10 and Comultiplier 1 give
                            // 2000.
                            o.NetValue = o.PreLtp * o.NetQty * o.LotSize * o.Comultiplier;
                        }
                    }
                    else if (o.Segment == "NCDEX")
                    {
                        if (Variables.cNCDEXRateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")))
                        {
                            o.LotSize = Variables.cNCDEXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")].MktLot;
                            o.Comultiplier = Variables.cNCDEXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Comultipler;
                            o.PreLtp = Variables.cNCDEXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].PreclosePrice;
                            o.Ltp = Variables.cNCDEXRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty * o.LotSize * o.Comultiplier;
                        }
                    }
                    else if (o.Segment == "NSEFO")
                    {
                        // In this branch, and in the BSEFO and MCXFO branches, NetValue is just
                        // PreLtp times NetQty, so 100 and 2 give 200. LotSize and Comultiplier are
                        // not set here.
                        if (Variables.cNSEFORateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")))
                        {
                            o.PreLtp = Variables.cNSEFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].PreclosePrice;
                            o.Ltp = Variables.cNSEFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty;
                        }
                    }
                    else if (o.Segment == "BSEFO")
                    {
                        if (Variables.cBSEFORateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")))
                        {
                            o.PreLtp = Variables.cBSEFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].PreclosePrice;
                            o.Ltp = Variables.cBSEFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty;
                        }
                    }
                    else if (o.Segment == "MCXFO")
                    {
                        if (Variables.cMCXFORateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.00")))
                        {
                            o.PreLtp = Variables.cMCXFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].PreclosePrice;
                            o.Ltp = Variables.cMCXFORateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.00")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty;
                        }
                    }
                    else if (o.Segment == "NSECD")
                    {
                        // The currency segments format the strike with four decimals, so 12.5
                        // becomes "12.5000". A two-decimal key would not match these dictionaries.
                        if (Variables.cNSECDRateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")))
                        {
                            o.LotSize = Variables.cNSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")].MktLot;
                            o.Comultiplier = Variables.cNSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Comultipler;
                            o.PreLtp = Variables.cNSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].PreclosePrice;
                            o.Ltp = Variables.cNSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Ltp;
                            // This is the same product as the MCX and NCDEX branches, with the
                            // factors in a different order. PreLtp 80, NetQty 3, Comultiplier 1
                            // and LotSize 1000 give 240000.
                            o.NetValue = o.PreLtp * o.NetQty * o.Comultiplier * o.LotSize;
                        }
                    }
                    else if (o.Segment == "BSECD")
                    {
                        if (Variables.cBSECDRateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")))
                        {
                            o.LotSize = Variables.cBSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")].MktLot;
                            o.Comultiplier = Variables.cBSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Comultipler;
                            o.PreLtp = Variables.cBSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].PreclosePrice;
                            o.Ltp = Variables.cBSECDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty * o.Comultiplier * o.LotSize;
                        }
                    }
                    else if (o.Segment == "MCXCD")
                    {
                        if (Variables.cMCXCDRateSymbol.ContainsKey(o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")))
                        {
                            o.LotSize = Variables.cMCXCDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                            o.StrikePrice.ToString("0.0000")].MktLot;
                            o.Comultiplier = Variables.cMCXCDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Comultipler;
                            o.PreLtp = Variables.cMCXCDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].PreclosePrice;
                            o.Ltp = Variables.cMCXCDRateSymbol[o.InstrumentType + o.Symbol + o.ExpiryDate.ToString("ddMMyyyy") + o.OptionType +
                                                o.StrikePrice.ToString("0.0000")].Ltp;
                            o.NetValue = o.PreLtp * o.NetQty * o.Comultiplier * o.LotSize;
                        }
                    }
                    // The position is added even when its segment matched no branch or its key was
                    // missing, so Calculate also sees positions that carry only the copied fields.
                    FicoList.Add(o);
                }
                // Calculate gets the whole list at once. Each entry's Value becomes one
                // MarginCalc, with client mapped to Client and NOV to Nov.
                result = (from ml in new MarginCalculater().Calculate(FicoList) select new MarginCalc
                    {
                        Client = ml.Value.client,
                        Symbol = ml.Value.Symbol,
                        ExposureMargin = ml.Value.ExposureMargin,
                        SpanMargin = ml.Value.SpanMargin,
                        Nov = ml.Value.NOV
                    }).ToList();
            }
            catch (Exception exp)
            {
                // After logging, result is still null, so the caller gets null rather than a
                // partial list.
                RMS.Logs.LogWriter.WriteLog(this, exp);
            }
            return result;
        }

        /// <summary>
        /// Builds one client's report: F&amp;O MTM and margin rows merged per segment and symbol,
        /// followed by that client's equity rows.
        /// </summary>
        List<RmsMarginReport> IRmsService1.GetSymbolMarginClient(string sClient)
        {
            List<RmsMarginReport> FOMarginSymbol = null;
            List<RmsMarginReport> EQMarginSymbol = null;
            List<RmsMarginReport> joinedLists = null;
            try
            {
                // Both filters scan the full shared position dictionaries and keep entries whose
                // Client equals sClient under ordinal string comparison.
                var query = from ml in Variables.cFONETPosition where ml.Value.Client == sClient select ml;
                var queryeq = from eq in Variables.cEQNETPosition where eq.Value.Client == sClient select eq;
                // Groups positions by symbol and segment. MTM from rows whose OptionType is "FX"
                // goes into Fomtm and all other MTM into OptMtm. For example, rows with MTM 300
                // ("FX") and -50 (other) give Fomtm 300 and OptMtm -50.
                var selectQueryfo = (from ml in query
                                    group ml by new
                                    {
                                        ml.Value.Symbol,
                                        ml.Value.Segment
                                    } into g
                                    select new RmsMarginReport()
                                    {
                                        Symbol = g.Key.Symbol,
                                        Segment = g.Key.Segment,
                                        Fomtm = g.Sum(ml => ml.Value.OptionType == "FX" ? ml.Value.MTM : 0),
                                        OptMtm = g.Sum(ml => ml.Value.OptionType != "FX" ? ml.Value.MTM : 0)
                                    }).ToList();
                // Makes one row per margin-table entry for the client. TotalMargin is Span minus
                // NOV plus exposure and the four additional and special margins. Span 1000, NOV
                // 200, exposure 300 and zero extras give 1100.
                FOMarginSymbol = (from mg in Variables.cMarginTable
                                  where mg.Value.ClientCode == sClient
                                  select new RmsMarginReport()
                                  {
                                      ExpMargin = mg.Value.ExposureMargin,
                                      Span = mg.Value.SpanMargin,
                                      Symbol = mg.Value.Symbol,
                                      Segment = mg.Value.Segment,
                                      NOV = mg.Value.NOV,
                                      TotalMargin = mg.Value.SpanMargin - mg.Value.NOV + mg.Value.ExposureMargin + mg.Value.AddLongMargin + mg.Value.AddShortMargin +
                                                     mg.Value.SplLongMargin + mg.Value.SplShortMargin
                                  }).ToList();
                // Equity rows use ISINName as the symbol and carry only CashMtm, VarMargin and
                // segment.
                EQMarginSymbol = (from eq in queryeq
                                  select new RmsMarginReport()
                                  {
                                      CashMtm = eq.Value.MTM,
                                      VarMargin = eq.Value.VarMargin,
                                      Symbol = eq.Value.ISINName,
                                      Segment = eq.Value.Segment
                                  }).ToList();
                // Grouping the union by segment and symbol folds the MTM row and the margin row
                // for the same pair into one, summing each field. A field not set on one side adds
                // zero. An MTM row with Fomtm 300 and a margin row with TotalMargin 1100 become a
                // single row holding both.
                joinedLists = (
                              from mr in selectQueryfo.Union(FOMarginSymbol)
                              group mr by new
                              {
                                  mr.Segment,
                                  mr.Symbol
                              } into g1
                              select new RmsMarginReport()
                              {
                                  Segment = g1.Key.Segment,
                                  Symbol = g1.Key.Symbol,
                                  Fomtm = g1.Sum(mr => mr.Fomtm),
                                  OptMtm = g1.Sum(mr => mr.OptMtm),
                                  ExpMargin = g1.Sum(mr => mr.ExpMargin),
                                  Span = g1.Sum(mr => mr.Span),
                                  NOV = g1.Sum(mr => mr.NOV),
                                  TotalMargin = g1.Sum(mr => mr.TotalMargin)
                              }).ToList();
            }
            catch (Exception exp)
            {
                // The exception is logged. joinedLists keeps whatever value it had when the
                // exception occurred.
                RMS.Logs.LogWriter.WriteLog(this, exp);
            }
            // Equity rows are appended after the grouping, so they are never merged with an F&O
            // row of the same symbol. The grouped rows carry no CashMtm or VarMargin.
            return joinedLists.Union(EQMarginSymbol).ToList();
        }
    }
}
