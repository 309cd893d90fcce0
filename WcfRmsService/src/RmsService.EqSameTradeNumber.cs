/*
 * Runs two admin-only reports over in-memory equity trade lists held on the shared Variables
 * class. The exchange string "NSEEQ", "BSEEQ" or "MCXEQ" picks which list is read. Each report
 * first builds a list of keys: trade numbers that occur more than once, or order numbers whose
 * summed quantity times market rate is above the segment's LargeTrade threshold. It then joins the
 * same trade list back against those keys and returns every matching row, copied into a new
 * TradeEQ. Callers get null, not an empty list, when the user is not ADMIN, the exchange is not
 * recognised, or an exception is logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RMS;
using RMS.Global;
using RMS.Logs;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        #region Print
        /// <summary>
        /// Finds trades whose TradeNo appears on more than one row of the chosen exchange's list
        /// and returns every one of those rows. For example, rows with trade numbers 101, 101 and
        /// 102 group to 101 (count 2) and 102 (count 1), so the key list is just 101 and both 101
        /// rows come back while 102 is dropped. UserName is not read.
        /// </summary>
        List<TradeEQ> IRmsService.GetSameTradeNumberEQ(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless one of the three exchange branches finishes its join, so null is
            // also the answer for a non-admin caller or an unknown exchange.
            List<TradeEQ> objTradeEQ = null;
            List<SameTrade> objSameTrade = null;

            try
            {
                // Exact, case-sensitive string comparison, so any other spelling or casing of the
                // role skips every query.
                if (userinfo == "ADMIN")
                {
                    // The three exchange branches are identical except for the source list, so a
                    // change to one should be copied to the other two.
                    if (sExchange == "NSEEQ")
                    {
                        // GroupBy yields one group per distinct trade number, so the key list
                        // holds each repeated number exactly once. Because of that, the join below
                        // emits each source row once rather than once per duplicate key. ToList
                        // makes the key list concrete before the join reads it.
                        objSameTrade = Variables.cNSEEQTrade.GroupBy(sn => sn.TradeNo)
                            .Where(g => g.Count() > 1)
                            .Select(g => new SameTrade
                            {
                                Trade = g.Key
                            }).ToList();

                        // Join keeps only rows whose TradeNo matches a repeated key and builds a
                        // fresh TradeEQ for each one. Any field added to TradeEQ must also be
                        // added to this projection and the five others in this file; otherwise it
                        // reaches the caller at its default value.
                        objTradeEQ = Variables.cNSEEQTrade.Join(objSameTrade,
                                    ml => ml.TradeNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();

                    }
                    else if (sExchange == "BSEEQ")
                    {
                        // Same duplicate-trade-number grouping as the NSE branch, applied to the
                        // BSE list.
                        objSameTrade = Variables.cBSEEQTrade.GroupBy(sn => sn.TradeNo)
                            .Where(g => g.Count() > 1)
                            .Select(g => new SameTrade
                            {
                                Trade = g.Key
                            }).ToList();

                        // Same projection as the NSE branch, applied to BSE rows that carry a
                        // repeated trade number.
                        objTradeEQ = Variables.cBSEEQTrade.Join(objSameTrade,
                                    ml => ml.TradeNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();

                    }
                    else if (sExchange == "MCXEQ")
                    {
                        // Same duplicate-trade-number grouping, applied to the MCX list.
                        objSameTrade = Variables.cMCXEQTrade.GroupBy(sn => sn.TradeNo)
                            .Where(g => g.Count() > 1)
                            .Select(g => new SameTrade
                            {
                                Trade = g.Key
                            }).ToList();

                        // Same projection, applied to MCX rows that carry a repeated trade number.
                        objTradeEQ = Variables.cMCXEQTrade.Join(objSameTrade,
                                    ml => ml.TradeNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();

                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. Since objTradeEQ is assigned only when
                // a join's ToList completes, a failure inside either query leaves the result null.
                LogWriter.WriteLog(this, ex);
                
            }

            // Returns null in the non-admin, unknown-exchange and logged-exception cases, and
            // otherwise a list that may be empty when no trade number repeats.
            return objTradeEQ;
        }

        /// <summary>
        /// Finds orders whose total traded value is above the segment's LargeTrade limit and
        /// returns every trade row of those orders. For example, order 5 filled as 100 at 250 and
        /// 300 at 250 sums to 25000 + 75000 = 100000. With a limit of 50000 the order qualifies and
        /// both rows are returned. An order worth exactly the limit does not qualify, because the
        /// test is strictly greater than. A single-fill order qualifies if that one fill is large
        /// enough. UserName is not read.
        /// </summary>
        List<TradeEQ> IRmsService.GetLargeTradeEQ(string sExchange, string userinfo, string UserName)
        {
            List<TradeEQ> objTradeEQ = null;
            // Reuses the SameTrade type, but here its Trade field holds an order number, not a
            // trade number.
            List<SameTrade> objSameTrade = null;
            try
            {
                // Same exact-match ADMIN check as GetSameTradeNumberEQ; any other value returns
                // null.
                if (userinfo == "ADMIN")
                {
                    if (sExchange == "NSEEQ")
                    {
                        // Sums Quantity * MarketRate over all fills of one order, casts the total
                        // to decimal and compares it with the LargeTrade value looked up in
                        // cSegmentInfo by the same exchange string. The lookup sits inside the
                        // Where lambda, so it runs once per order group. If it throws, the catch
                        // logs the error and the method returns null.
                        objSameTrade = Variables.cNSEEQTrade.GroupBy(sn => sn.OrderNo)
                                .Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate) > Variables.cSegmentInfo[sExchange].LargeTrade)
                                .Select(g => new SameTrade
                                {
                                    Trade = g.Key
                                }).ToList();

                        // Joins on OrderNo rather than TradeNo, so every fill of a qualifying
                        // order is returned, including fills that are small on their own.
                        objTradeEQ = Variables.cNSEEQTrade.Join(objSameTrade,
                                    ml => ml.OrderNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();
                    }
                    else if (sExchange == "BSEEQ")
                    {
                        // BSE copy of the order-value grouping; the threshold comes from the
                        // "BSEEQ" entry of cSegmentInfo.
                        objSameTrade = Variables.cBSEEQTrade.GroupBy(sn => sn.OrderNo)
                                .Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate) > Variables.cSegmentInfo[sExchange].LargeTrade)
                                .Select(g => new SameTrade
                                {
                                    Trade = g.Key
                                }).ToList();

                        // BSE copy of the OrderNo join and projection.
                        objTradeEQ = Variables.cBSEEQTrade.Join(objSameTrade,
                                    ml => ml.OrderNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();
                    }
                    else if (sExchange == "MCXEQ")
                    {
                        // MCX copy of the order-value grouping; the threshold comes from the
                        // "MCXEQ" entry of cSegmentInfo.
                        objSameTrade = Variables.cMCXEQTrade.GroupBy(sn => sn.OrderNo)
                                .Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate) > Variables.cSegmentInfo[sExchange].LargeTrade)
                                .Select(g => new SameTrade
                                {
                                    Trade = g.Key
                                }).ToList();

                        // MCX copy of the OrderNo join and projection.
                        objTradeEQ = Variables.cMCXEQTrade.Join(objSameTrade,
                                    ml => ml.OrderNo,
                                    c => c.Trade,
                                    (ml, c) => new TradeEQ
                                    {
                                        Segment = ml.Segment,
                                        Symbol = ml.Symbol,
                                        Series = ml.Series,
                                        TradeDate = ml.TradeDate,
                                        ClientCode = ml.ClientCode,
                                        OrgClientCode = ml.OrgClientCode,
                                        InstrumentType = ml.InstrumentType,
                                        BookType = ml.BookType,
                                        MarketType = ml.MarketType,
                                        TrnType = ml.TrnType,
                                        Quantity = ml.Quantity,
                                        MarketRate = ml.MarketRate,
                                        NetRate = ml.NetRate,
                                        OrderNo = ml.OrderNo,
                                        TradeNo = ml.TradeNo,
                                        TradeStatus = ml.TradeStatus,
                                        TradeTime = ml.TradeTime,
                                        Branch = ml.Branch,
                                        UserID = ml.UserID,
                                        Pro = ml.Pro,
                                        SettlementNo = ml.SettlementNo,
                                        OrderTime = ml.OrderTime,
                                        CTCLID = ml.CTCLID,
                                        TraderID = ml.TraderID,
                                        ModifyTime = ml.ModifyTime,
                                        Bsetoken = ml.Bsetoken,
                                        FOSymbol = ml.FOSymbol,
                                        ISIN = ml.ISIN,
                                        Varmargin = ml.Varmargin,
                                        Ltp = ml.Ltp
                                    }).ToList();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and swallows the exception in the same way as GetSameTradeNumberEQ, so
                // callers must treat a null result as "no data or failed", not as an empty report.
                LogWriter.WriteLog(this, ex);
            }

            // Null unless an exchange branch completed; an empty list means no order's value
            // exceeded the threshold.
            return objTradeEQ;
        }

        #endregion
    }
}
