/*
 * Answers two per-client queries of the RMS service from in-memory collections held on Variables.
 * GetCombineNetPositionClient copies the client's derivative net positions, then merges equity
 * holdings with that day's cash trades per instrument into the same FoNetPosition shape,
 * recomputing quantity, value and MTM, and returns both sets as one list. GetGraphDataFo picks one
 * exchange's trade collection by code and projects each of the client's trades into margin figures
 * for a graph. Both methods log any exception through LogWriter and return a result instead of
 * throwing.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;
using RMS.Trades;

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;


namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {

        /// <summary>
        /// Builds the client's combined position list in three steps: derivative rows copied as
        /// they are, equity holdings and cash day positions mapped into a common FoNetPosition
        /// layout, and those equity rows collapsed per instrument. The client code must match
        /// exactly, because every filter uses ==, so an unknown client yields no rows from any
        /// source.
        /// </summary>
        List<FoNetPosition> IRmsService.GetCombineNetPositionClient(string sClient)
        {
            // All three lists start null so that the return statement can tell which steps
            // finished; if an exception stops the work after the derivative list is built, that
            // list is still returned with an empty cash part.
            List<FoNetPosition> lNetPosition = null;
            List<FoNetPosition> lEqHolding = null;
            List<FoNetPosition> lcashNetPositions = null;
            try
            {

                // Reads the Value of each entry in cFONETPosition and copies its fields one to
                // one. ToList materialises the rows at this point, so later changes to the shared
                // collection do not alter the returned objects' field values.
                lNetPosition = (from ml in Variables.cFONETPosition
                                where ml.Value.Client == sClient
                                select new FoNetPosition
                                {
                                    // DeltaQty below is NetQty times the row's Delta, except when
                                    // OptionType is "FX", where the multiplier is 1. For example
                                    // NetQty 10 with Delta 0.4 gives 4, but an "FX" row with
                                    // NetQty 10 gives 10. cDelta stores whatever compute_greeks
                                    // returns for each row.
                                    Client = ml.Value.Client,
                                    Segment = ml.Value.Segment,
                                    InstrumentType = ml.Value.InstrumentType,
                                    Symbol = ml.Value.Symbol,
                                    ExpiryDate = ml.Value.ExpiryDate,
                                    OptionType = ml.Value.OptionType,
                                    StrikePrice = ml.Value.StrikePrice,
                                    BfQty = ml.Value.BfQty,
                                    BfRate = ml.Value.BfRate,
                                    BuyQty = ml.Value.BuyQty,
                                    BuyUnit = ml.Value.BuyUnit,
                                    BuyValue = ml.Value.BuyValue,
                                    SellQty = ml.Value.SellQty,
                                    SellUnit = ml.Value.SellUnit,
                                    SellValue = ml.Value.SellValue,
                                    NetQty = ml.Value.NetQty,
                                    NetUnit = ml.Value.NetUnit,
                                    NetValue = ml.Value.NetValue,
                                    DayBuyQty = ml.Value.DayBuyQty,
                                    DayBuyValue = ml.Value.DayBuyValue,
                                    DaySellQty = ml.Value.DaySellQty,
                                    DaySellValue = ml.Value.DaySellValue,
                                    DayNetQty = ml.Value.DayNetQty,
                                    DayNetValue = ml.Value.DayNetValue,
                                    DayBuyUnit = ml.Value.DayBuyUnit,
                                    DaySellUnit = ml.Value.DaySellUnit,
                                    DayNetUnit = ml.Value.DayNetUnit,
                                    MTM = ml.Value.MTM,
                                    DayMTM = ml.Value.DayMTM,
                                    FlagChange = ml.Value.Flags,
                                    Ltp = ml.Value.Ltp,
                                    PreLtp = ml.Value.PreLtp,
                                    NetChange = ml.Value.NetChange,
                                    DeltaQty = ml.Value.OptionType != "FX" ? (ml.Value.NetQty) * ml.Value.Delta : (ml.Value.NetQty) * 1.00m,
                                    cDelta = ml.Value.compute_greeks()
                                }).ToList();

                // Holdings are treated as carried-forward stock. The whole quantity goes into
                // BfQty, every buy, sell and day field is zero, and BfRate is the average cost
                // NetValue / NetQty. For example, NetQty 100 with NetValue 50000 gives BfRate 500.
                // A zero quantity gives BfRate 0 instead of dividing by zero.
                lEqHolding = (from ml in Variables.cEQHolding
                              where ml.Value.Client == sClient
                              select new FoNetPosition
                              {
                                  // ISINCode and ISINName fill InstrumentType and Symbol so that
                                  // holdings and cash rows share a grouping key. OptionType "EQ"
                                  // does the same for the series part of the key. The fixed 1
                                  // January 1980 expiry parses to the same date whether the
                                  // current culture reads day or month first.
                                  Client = ml.Value.Client,
                                  Segment = ml.Value.Segment,
                                  InstrumentType = ml.Value.ISINCode,
                                  Symbol = ml.Value.ISINName,
                                  ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                  OptionType = "EQ",
                                  StrikePrice = 0,
                                  BfQty = ml.Value.NetQty,
                                  BfRate = ml.Value.NetQty != 0 ? ml.Value.NetValue / ml.Value.NetQty : 0,
                                  BuyQty = 0,
                                  BuyUnit = 0,
                                  BuyValue = 0,
                                  SellQty = 0,
                                  SellUnit = 0,
                                  SellValue = 0,
                                  NetQty = 0,
                                  NetUnit = 0,
                                  NetValue = 0,
                                  DayBuyQty = 0,
                                  DayBuyValue = 0,
                                  DaySellQty = 0,
                                  DaySellValue = 0,
                                  DayNetQty = 0,
                                  DayNetValue = 0,
                                  DayBuyUnit = 0,
                                  DaySellUnit = 0,
                                  DayNetUnit = 0,
                                  MTM = ml.Value.MTM,
                                  DayMTM = 0,
                                  FlagChange = "",
                                  Ltp = ml.Value.Ltp,
                                  PreLtp = ml.Value.PreLtp,
                                  NetChange = 0,
                                  DeltaQty = ml.Value.NetQty,
                              }).ToList();

                //++ Cash Holding position
                var cashNetPositions = (from ml in Variables.cEQNETPosition
                                        where ml.Value.Client == sClient
                                        select new FoNetPosition
                                        {
                                            // Cash day positions fill only the Day* fields, with
                                            // BfQty and BfRate zero. Their MTM goes into DayMTM
                                            // while MTM stays 0, because the grouped MTM is
                                            // recomputed below. After ToList, the holding rows are
                                            // appended so that both kinds pass through the same
                                            // grouping.
                                            Client = ml.Value.Client,
                                            Segment = ml.Value.Segment,
                                            InstrumentType = ml.Value.ISINCode,
                                            Symbol = ml.Value.ISINName,
                                            ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                            OptionType = "EQ",
                                            StrikePrice = 0,
                                            BfQty = 0,
                                            BfRate = 0,
                                            BuyQty = 0,
                                            BuyUnit = 0,
                                            BuyValue = 0,
                                            SellQty = 0,
                                            SellUnit = 0,
                                            SellValue = 0,
                                            NetQty = 0,
                                            NetUnit = 0,
                                            NetValue = 0,
                                            DayBuyQty = ml.Value.BuyQty,
                                            DayBuyValue = ml.Value.BuyValue,
                                            DaySellQty = ml.Value.SellQty,
                                            DaySellValue = ml.Value.SellValue,
                                            DayNetQty = ml.Value.NetQty,
                                            DayNetValue = ml.Value.NetValue,
                                            DayBuyUnit = 0,
                                            DaySellUnit = 0,
                                            DayNetUnit = 0,
                                            MTM = 0,
                                            DayMTM = ml.Value.MTM,
                                            FlagChange = ml.Value.Flags,
                                            Ltp = ml.Value.Ltp,
                                            PreLtp = ml.Value.PreLtp,
                                            NetChange = ml.Value.NetChange,
                                            DeltaQty = ml.Value.NetQty,
                                        }).ToList().Concat(lEqHolding).ToList();

                // Rows sharing client, segment, ISIN code, ISIN name and series merge into one. A
                // stock the client both holds and traded today therefore becomes a single row, and
                // either kind alone still forms its own group.
                lcashNetPositions = (from ml in cashNetPositions
                                     group ml by new { Clientcode = ml.Client, ml.Segment, ml.InstrumentType, ml.Symbol, Series = ml.OptionType } into g
                                     select new FoNetPosition
                                     {
                                         // NetQty is the day net plus carried quantity. NetValue
                                         // is the day net value minus the cost of carried stock,
                                         // each row using its own BfRate. MTM is NetQty times the
                                         // highest Ltp plus NetValue. For example, a holding of
                                         // 100 at BfRate 500 with no trades and Ltp 520 gives
                                         // NetQty 100, NetValue -50000 and MTM 2000. BfRate takes
                                         // the group maximum, so the holding's rate wins over the
                                         // zero on day rows when it is positive. InstrumentType is
                                         // filled from the Symbol key, DeltaQty equals NetQty, and
                                         // cDelta is fixed at 1.
                                         Client = g.Key.Clientcode,
                                         Segment = g.Key.Segment,
                                         InstrumentType = g.Key.Symbol,
                                         Symbol = g.Key.Symbol,
                                         ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                         OptionType = g.Key.Series,
                                         StrikePrice = 0,
                                         BfQty = g.Sum(ml => ml.BfQty),
                                         BfRate = g.Max(ml => ml.BfRate),
                                         BuyQty = g.Sum(ml => ml.DayBuyQty),
                                         BuyUnit = 0,
                                         BuyValue = g.Sum(ml => ml.DayBuyValue),
                                         SellQty = g.Sum(ml => ml.DaySellQty),
                                         SellUnit = 0,
                                         SellValue = g.Sum(ml => ml.DaySellValue),
                                         NetQty = g.Sum(ml => ml.DayNetQty + ml.BfQty),
                                         NetUnit = 0,
                                         NetValue = g.Sum(ml => ml.DayNetValue + (ml.BfQty * ml.BfRate * -1)),
                                         DayBuyQty = g.Sum(ml => ml.DayBuyQty),
                                         DayBuyValue = g.Sum(ml => ml.DayBuyValue),
                                         DaySellQty = g.Sum(ml => ml.DaySellQty),
                                         DaySellValue = g.Sum(ml => ml.DaySellValue),
                                         DayNetQty = g.Sum(ml => ml.DayNetQty),
                                         DayNetValue = g.Sum(ml => ml.DayNetValue),
                                         DayBuyUnit = 0,
                                         DaySellUnit = 0,
                                         DayNetUnit = 0,
                                         MTM = (g.Sum(ml => ml.DayNetQty + ml.BfQty) * g.Max(ml => ml.Ltp)) + g.Sum(ml => ml.DayNetValue + (ml.BfQty * ml.BfRate * -1)),
                                         DayMTM = g.Sum(ml => ml.DayMTM),
                                         FlagChange = g.Max(ml => ml.FlagChange),
                                         Ltp = g.Max(ml => ml.Ltp),
                                         PreLtp = g.Max(ml => ml.PreLtp),
                                         NetChange = g.Max(ml => ml.NetChange),
                                         DeltaQty = g.Sum(ml => ml.DayNetQty + ml.BfQty),
                                         cDelta = 1d,
                                     }).ToList();




            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers cannot tell a failure from a
                // client with few positions. Whatever lists were completed before the failure are
                // still returned.
                LogWriter.WriteLog(this, ex);
            }
            // Null lists are replaced by empty ones before Union, which also drops duplicates
            // under FoNetPosition's equality. Because of DefaultIfEmpty, a client with no rows at
            // all gets a one-element list holding null, not an empty list.
            return (lNetPosition ?? new List<FoNetPosition>()).Union(lcashNetPositions ?? new List<FoNetPosition>()).DefaultIfEmpty().ToList();
        }


        /// <summary>
        /// Returns one margin record per trade of the client on the chosen exchange, with trade
        /// time and the long, short, span, exposure and special margins. The exchange code picks
        /// which trade collection is read, and the records come out in that collection's order.
        /// </summary>
        List<MarginGraphFo> IRmsService.GetGraphDataFo(string sExchange, string sClient)
        {
            // Stays null when the exchange code matches no case or when an exception occurs, so
            // callers receive null instead of an empty list in both situations.
            List<MarginGraphFo> ltr = null;
            try
            {


                // The exchange code must match exactly and is case-sensitive. Every branch applies
                // the same filter and projection to a different collection, so a new exchange
                // needs its own case with the same field list.
                switch (sExchange)
                {
                    case "NSEFO":
                        ltr = (from ml in Variables.cNSEFOTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                    case "BSEFO":
                        ltr = (from ml in Variables.cBSEFOTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                    case "MCXFO":
                        ltr = (from ml in Variables.cMCXFOTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                    // "MCX" is a separate case from "MCXFO" and "MCXCD" and reads its own
                    // collection, cMCXTrade.
                    case "MCX":
                        ltr = (from ml in Variables.cMCXTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                    case "NCDEX":
                        ltr = (from ml in Variables.cNCDEXTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;

                    case "NSECD":
                        ltr = (from ml in Variables.cNSECDTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                    case "MCXCD":
                        ltr = (from ml in Variables.cMCXCDTrade
                               where ml.ClientCode == sClient
                               select new MarginGraphFo
                               {
                                   TradeTime = ml.TradeTime,
                                   AddLongMargin = ml.AddLongMargin,
                                   SpanMargin = ml.SpanMargin,
                                   AddShortMargin = ml.AddShortMargin,
                                   ExposureMargin = ml.ExposureMargin,
                                   SplLongMargin = ml.SplLongMargin,
                                   SplShortMargin = ml.SplShortMargin
                               }).ToList();
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);

            }

            // Returns null, not an empty list, for unknown exchange codes and after a logged
            // exception; an empty list means the exchange was recognised but the client had no
            // trades in it.
            return ltr;


        }


    }
}
