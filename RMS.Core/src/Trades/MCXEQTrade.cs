/*
 * Parses one comma-separated MCX equity trade record into the TradeBase fields and, when its trade
 * date is the business date, adds it to the shared Variables.cMCXEQTrade list, may text it and
 * nets it into Variables.cEQNETPosition. Positions are keyed by client code, then ISIN, then
 * segment, joined with no separator, and each takes its rate from Variables.cMCXEQRateSymbol by
 * Symbol + Series. The peak methods net the same trade into a separate Variables.cPEQNETPosition
 * dictionary and then pass per-client margin totals to PeakMarginSegment and PeakMarginClient.
 * ModiFyTrade nets the trade twice, once under its current client and once under a new one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Reports;
using RMS.Rate;
using RMS.Masters;

namespace RMS.Trades
{
    public class MCXEQTrade: TradeBase
    {
        /// <summary>
        /// Set only by the string constructor; the parameterless constructor leaves it null.
        /// </summary>
        string _MCXEQDateFormat;

        /// <summary>
        /// Sets no fields and neither stores nor nets the trade.
        /// </summary>
        public MCXEQTrade() { }

        public MCXEQTrade(string sTrade)
        {
            try
            {
                _MCXEQDateFormat = "dd MMM yyyy HH:mm:ss";
                // The split honours no quoting, so a comma inside a field shifts every later
                // index. Fewer than 35 fields makes an index out of range, which is caught and
                // logged.
                char[] sep = { ',' };
                string[] Words = sTrade.Split(sep);
                Segment = "MCXEQ";
                TradeNo = Words[0].Trim();
                TradeStatus = Words[1].Trim();
                Symbol = Words[4].Trim();
                // OtherSymbol starts equal to Symbol, both coming from field 4.
                OtherSymbol = Words[4].Trim();
                Series = Words[6].Trim();
                InstrumentType = Words[2].Trim();
                BookType = Words[10].Trim();
                // double.Parse without a culture argument reads the price with the current
                // culture's decimal separator.
                MarketRate = double.Parse(Words[17].Trim());
                UserID = Words[13].Trim();
                Branch = Words[14].Trim();
                // Field 15 of "2" marks a sell and stores a negative quantity; any other value
                // keeps it positive. For example, fields "2" and "100" give -100.
                if (Words[15].Trim() == "2")
                    Quantity = (int.Parse(Words[16].Trim()) * -1);
                else
                    Quantity = int.Parse(Words[16].Trim());
                Pro = Words[18].Trim();
                OrgClientCode = Words[19].Trim();
                TraderID = Words[22].Trim();
                // Trade and modify times both come from field 25 and order time from field 29, all
                // in the form "dd MMM yyyy HH:mm:ss"; a record whose date fails to parse is
                // logged and dropped.
                TradeDate = DateTime.ParseExact(Words[25].Trim(), _MCXEQDateFormat, Provider);
                TradeTime = TradeDate.ToString("HH:mm:ss");
                // Field 25 is parsed a second time, so ModifyTime always equals TradeTime. A value
                // ending in 10:15:30 yields "10:15:30" for both.
                ModifyTime =  DateTime.ParseExact(Words[25].Trim(), _MCXEQDateFormat, Provider).ToString("HH:mm:ss");
                OrderNo = Words[26].Trim();
                OrderTime = DateTime.ParseExact(Words[29].Trim(), _MCXEQDateFormat, Provider).ToString("HH:mm:ss");
                CTCLID = Words[34].Trim();
                // AddToNetPosition and both peak methods net a trade only when TrnSource is
                // "NORMAL".
                TrnSource = "NORMAL";

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return;
            }

            // A record that failed to parse has returned above, so it is neither kept nor netted.
            UpdateClientCodeinTrade();

            // The list is created the first time any trade reaches this point and is shared by
            // every later trade.
            if (Variables.cMCXEQTrade == null)
                Variables.cMCXEQTrade = new List<MCXEQTrade>();
            try {
                // Only trades dated on the business date are kept, texted and netted; others are
                // dropped silently, and any exception in this block is logged.
                if (TradeDate.Date == Variables.BusinessDate.Date)
                {
                    UpdateTrade();
                    Variables.cMCXEQTrade.Add(this);
                    if (Variables.cSegmentInfo[Segment].SMSOFTRADEREQ == "Y" && Variables.SmsBatchmode == "N" && Variables.para["SMSBATCHTIME"] == "N")
                        SendSms(Symbol + " " + (Quantity > 0 ? "(+)" : "(-)") + " " + Math.Abs(Quantity).ToString() + "@" + MarketRate.ToString());
                    GetSegment();
                    AddToNetPosition();
                }
            } catch (Exception ex) { LogWriter.WriteLog(this, ex); }

        }

        /// <summary>
        /// Nets this trade into the intraday position for its client, ISIN and segment, creating
        /// that position on the first trade for the key. Any exception is logged and the position
        /// may be left partly updated.
        /// </summary>
        private void AddToNetPosition()
        {
            MCXEQRate _MCXEQRate = null;
            EQNETPosition _EQNETPosition = null;
            EQNETPosition _OEQNETPosition = null;
            try
            {
                // Stores the client master entry in the inherited clnt field; TryGetValue leaves
                // it null when the client is not found.
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                if (Variables.cEQHolding == null)
                    Variables.cEQHolding = new Dictionary<String, EQNETPosition>();
                if (Variables.cEQNETPosition == null)
                    Variables.cEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();
                if (TrnSource == "NORMAL")
                {
                    // If the rate table is null or has no entry for Symbol + Series, a rate built
                    // from the trade's own price stands in.
                    if (Variables.cMCXEQRateSymbol == null || (!(Variables.cMCXEQRateSymbol.TryGetValue(Symbol + Series, out _MCXEQRate))))
                        { _MCXEQRate = new MCXEQRate(Symbol, Series, MarketRate);
                        }
                    // The key joins the three values with no separator. For example, client "C1",
                    // ISIN "X" and segment "MCXEQ" give "C1XMCXEQ".
                    Variables.cEQNETPosition.TryGetValue(ClientCode + _MCXEQRate.ISINCode + Segment, out _EQNETPosition);
                    // Varmargin is refreshed from the rate on every call, whether the position is
                    // new or existing.
                    Varmargin = _MCXEQRate.VarRate;
                    // A new position is seeded from the rate's ISIN, price bands, LTP and VaR
                    // rate. PreLtp takes this first trade's own price.
                    if (_EQNETPosition == null)
                    {
                        _EQNETPosition = new EQNETPosition();
                        _EQNETPosition.ISINCode = _MCXEQRate.ISINCode;
                        _EQNETPosition.ISINName = _MCXEQRate.Symbol;
                        _EQNETPosition.UpperPriceBand = _MCXEQRate.UpperPriceBand;
                        _EQNETPosition.LowerPriceBand = _MCXEQRate.LowerPriceBand;
                        _EQNETPosition.Client = ClientCode;
                        _EQNETPosition.Segment = Segment;
                        _EQNETPosition.Ltp = _MCXEQRate.Ltp;
                        _EQNETPosition.PreLtp = MarketRate;
                        _EQNETPosition.VarRate = _MCXEQRate.VarRate;
                        _EQNETPosition.Group = Series;
                        _EQNETPosition.Gsm = _MCXEQRate.GsmCat;
                        ISIN = _EQNETPosition.ISINCode;
                        
                        // The first trade is added before the rate is tagged and before the
                        // brought-forward figures are copied.
                        _EQNETPosition.AddTrade(this, Exchange);
                       
                        if (_MCXEQRate != null)
                            _EQNETPosition.TagMCXEQRate(ref _MCXEQRate); 
                        else
                            LogWriter.WriteLog(Symbol + Series +"Scrip Code Not Found MCX EQ NORMAL\r\n");
                        // The holding under the same key is read only while a position is being
                        // created. Later trades for that key therefore never add the
                        // brought-forward quantity and value again.
                        if (Variables.cEQHolding.TryGetValue(ClientCode + _MCXEQRate.ISINCode + Segment, out _OEQNETPosition))
                        {
                            _EQNETPosition.BfQty = _OEQNETPosition.NetQty;
                            _EQNETPosition.BfValue = _OEQNETPosition.BfValue;
                            _OEQNETPosition.Group = "NO";
                        }

                        Variables.cEQNETPosition.TryAdd(ClientCode + _MCXEQRate.ISINCode + Segment, _EQNETPosition);
                    }
                    else
                    {
                        // An existing position keeps the first rate tagged to it; a rate is
                        // attached here only if none was attached earlier.
                        if (_MCXEQRate != null && _EQNETPosition._mcxeqrate == null)
                            _EQNETPosition.TagMCXEQRate(ref _MCXEQRate); 
                        _EQNETPosition.AddTrade(this, Exchange);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Nets the trade into the peak dictionary, then recomputes margin according to Type.
        /// "EXPEAK" totals every client in the segment, "PEAK" totals only this client, and any
        /// other value just nets.
        /// </summary>
        public void AddToNetPositionPeak(String Type)
        {
            MCXEQRate _MCXEQRate = null;
            EQNETPosition _EQNETPosition = null;
            try
            {
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                if (Variables.cPEQNETPosition == null)
                    Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();

                if (TrnSource == "NORMAL")
                {
                    // Unlike AddToNetPosition, a rate is built from the trade's price only when
                    // the table exists but lacks the Symbol + Series entry.
                    if (Variables.cMCXEQRateSymbol != null && (!(Variables.cMCXEQRateSymbol.TryGetValue(Symbol + Series, out _MCXEQRate))))
                    {
                        _MCXEQRate = new MCXEQRate(Symbol, Series, MarketRate);
                    }
                    Variables.cPEQNETPosition.TryGetValue(ClientCode + _MCXEQRate.ISINCode + Segment, out _EQNETPosition);
                    Varmargin = _MCXEQRate.VarRate;
                    if (_EQNETPosition == null)
                    {
                        // Peak positions get no Gsm category and no tagged rate, and they take no
                        // brought-forward figures from holdings.
                        _EQNETPosition = new EQNETPosition();
                        _EQNETPosition.ISINCode = _MCXEQRate.ISINCode;
                        _EQNETPosition.ISINName = _MCXEQRate.Symbol;
                        _EQNETPosition.UpperPriceBand = _MCXEQRate.UpperPriceBand;
                        _EQNETPosition.LowerPriceBand = _MCXEQRate.LowerPriceBand;
                        _EQNETPosition.Client = ClientCode;
                        _EQNETPosition.Segment = Segment;
                        _EQNETPosition.Ltp = _MCXEQRate.Ltp;
                        _EQNETPosition.PreLtp = MarketRate;
                        _EQNETPosition.VarRate = _MCXEQRate.VarRate;
                        _EQNETPosition.Group = Series;

                        _EQNETPosition.AddTrade(this, Exchange);

                        Variables.cPEQNETPosition.TryAdd(ClientCode + _MCXEQRate.ISINCode + Segment, _EQNETPosition);
                    }
                    else
                    {
                        _EQNETPosition.AddTrade(this, Exchange);
                    }
                }

                if (Type == "EXPEAK")
                {
                    // For each client in the segment the margin is the summed VarMargin, plus the
                    // loss when summed MTM is negative. For example, VarMargin 1000 with MTM -200
                    // gives 1200, while MTM 300 gives 1000. These per-client values are then
                    // summed across the segment.
                    var PeakEXPMargin = (from m1 in (from x in Variables.cPEQNETPosition
                                                  where x.Value.Segment == Segment
                                                  select x)
                                         group m1 by m1.Value.Client into c1
                                         select new
                                         {
                                             AccountNo = c1.Key,
                                             varm = c1.Sum(c => c.Value.MTM) < 0
                                                  ? (c1.Sum(c => c.Value.VarMargin) - c1.Sum(c => c.Value.MTM))
                                                  : c1.Sum(c => c.Value.VarMargin)
                                         });
                    // The object is not kept, so any effect of recording the segment peak lies in
                    // its constructor.
                    new PeakMarginSegment(Segment, TradeTime, PeakEXPMargin.Sum(x => x.varm));
                }
                else if (Type == "PEAK")
                {
                    // Filtering on this client leaves at most one group. If there is none, the sum
                    // passed on is 0.
                    var PeakMargin = (from m1 in (from x in Variables.cPEQNETPosition
                                                  where x.Value.Segment == Segment && x.Value.Client == ClientCode
                                                  select x)
                                      group m1 by m1.Value.Client into c1
                                      select new
                                      {
                                          AccountNo = c1.Key,
                                          varm = c1.Sum(c => c.Value.MTM) < 0
                                                   ? (c1.Sum(c => c.Value.VarMargin) - c1.Sum(c => c.Value.MTM))
                                                   : c1.Sum(c => c.Value.VarMargin)
                                      });

                    // The client total is stamped with this trade's time.
                    new PeakMarginClient(ClientCode, Segment, TradeTime, PeakMargin.Sum(x => x.varm));
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Nets the trade once, then records both the segment-wide and the client-only peak margin.
        /// This matches the results of the "EXPEAK" and "PEAK" cases without netting the trade
        /// twice.
        /// </summary>
        public void AddToNetPositionPeak()
        {
            MCXEQRate _MCXEQRate = null;
            EQNETPosition _EQNETPosition = null;
            try
            {
                Variables.cClientMaster.TryGetValue(ClientCode, out clnt);
                if (Variables.cPEQNETPosition == null)
                    Variables.cPEQNETPosition = new ConcurrentDictionary<string, EQNETPosition>();

                if (TrnSource == "NORMAL")
                {
                    // As in the typed overload, the fallback rate is built only when the table
                    // exists and lacks the entry.
                    if (Variables.cMCXEQRateSymbol != null && (!(Variables.cMCXEQRateSymbol.TryGetValue(Symbol + Series, out _MCXEQRate))))
                    {
                        _MCXEQRate = new MCXEQRate(Symbol, Series, MarketRate);
                    }
                    Variables.cPEQNETPosition.TryGetValue(ClientCode + _MCXEQRate.ISINCode + Segment, out _EQNETPosition);
                    Varmargin = _MCXEQRate.VarRate;
                    if (_EQNETPosition == null)
                    {
                        _EQNETPosition = new EQNETPosition();
                        _EQNETPosition.ISINCode = _MCXEQRate.ISINCode;
                        _EQNETPosition.ISINName = _MCXEQRate.Symbol;
                        _EQNETPosition.UpperPriceBand = _MCXEQRate.UpperPriceBand;
                        _EQNETPosition.LowerPriceBand = _MCXEQRate.LowerPriceBand;
                        _EQNETPosition.Client = ClientCode;
                        _EQNETPosition.Segment = Segment;
                        _EQNETPosition.Ltp = _MCXEQRate.Ltp;
                        _EQNETPosition.PreLtp = MarketRate;
                        _EQNETPosition.VarRate = _MCXEQRate.VarRate;
                        _EQNETPosition.Group = Series;

                        _EQNETPosition.AddTrade(this, Exchange);

                        Variables.cPEQNETPosition.TryAdd(ClientCode + _MCXEQRate.ISINCode + Segment, _EQNETPosition);
                    }
                    else
                    {
                        _EQNETPosition.AddTrade(this, Exchange);
                    }
                }

                // Uses the same per-client rule as the typed overload, where a negative summed MTM
                // adds its loss to summed VarMargin, and totals the results across the segment.
                var PeakEXPMargin = (from m1 in (from x in Variables.cPEQNETPosition
                                              where x.Value.Segment == Segment
                                              select x)
                                     group m1 by m1.Value.Client into c1
                                     select new
                                     {
                                         AccountNo = c1.Key,
                                         varm = c1.Sum(c => c.Value.MTM) < 0
                                              ? (c1.Sum(c => c.Value.VarMargin) - c1.Sum(c => c.Value.MTM))
                                              : c1.Sum(c => c.Value.VarMargin)
                                     });

                new PeakMarginSegment(Segment, TradeTime, PeakEXPMargin.Sum(x => x.varm));

                // Only this client's positions are grouped here, so the sum is that client's
                // margin, or 0 if it has no position.
                var PeakMargin = (from m1 in (from x in Variables.cPEQNETPosition
                                              where x.Value.Segment == Segment && x.Value.Client == ClientCode
                                              select x)
                                  group m1 by m1.Value.Client into c1
                                  select new
                                  {
                                      AccountNo = c1.Key,
                                      varm = c1.Sum(c => c.Value.MTM) < 0
                                                  ? (c1.Sum(c => c.Value.VarMargin) - c1.Sum(c => c.Value.MTM))
                                                  : c1.Sum(c => c.Value.VarMargin)
                                  });

                new PeakMarginClient(ClientCode, Segment, TradeTime, PeakMargin.Sum(x => x.varm));
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        /// <summary>
        /// Moves the trade's effect between clients by netting it twice. The first pass uses the
        /// current client key with Modify set to "MODI". The second pass runs under the new
        /// client's key, with Modify holding the old client code.
        /// </summary>
        public void ModiFyTrade(String NewClientCode)
        {
            try
            {
                Modify = "MODI";
                AddToNetPosition();
                // Modify must take the old code before ClientCode is overwritten, or the old code
                // would be lost.
                Modify = ClientCode;
                ClientCode = NewClientCode;
                AddToNetPosition();
            }
            catch (Exception ex)
            {
                // AddToNetPosition logs its own exceptions, so this catch only sees failures in
                // the assignments.
                LogWriter.Log(ex);
            }
        }
    }
}
