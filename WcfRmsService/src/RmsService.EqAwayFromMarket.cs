/*
 * Finds equity trades whose recorded trade price is further from the current last traded price
 * than a per-segment percentage allows, and returns copies of them. For an admin caller, the
 * exchange string picks one of three shared trade collections in RMS.Global.Variables and its
 * matching rate table. A first query joins trades to rates and keeps the trade numbers that fail
 * the tolerance test. A second query joins the same trade collection back to those numbers and
 * copies each match into a new TradeEQ. Shared state is only read, never written, and any
 * exception is logged and yields null.
 */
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
        /// Explicit interface implementation, so it is reachable only through an IRmsService
        /// reference. It returns null when userinfo is not exactly "ADMIN", when sExchange matches
        /// none of the three cases, or when an exception is caught; otherwise it returns a list
        /// that may be empty.
        /// </summary>
        List<TradeEQ> IRmsService.GetAwayfrommarketpriceEQ(string sExchange, string userinfo, string UserName)
        {          
                    // Stays null unless a case finishes both queries, which is what makes every
                    // failure path return null.
                    List<TradeEQ> nlTrade = null;
            // Holds only the trade numbers flagged by the first query of the chosen case, used as
            // the join key for the second.
            List<SameTrade> ceAwayfrommarket = null;
            try
            {
                // String equality here is ordinal and case-sensitive, so "admin" gets null.
                if (userinfo == "ADMIN")
                {
                    // The same string is also the key into cSegmentInfo inside each where clause,
                    // so the case labels and the segment keys must match.
                    switch (sExchange)
                    {
                        case "NSEEQ":
                            // Inner join on an anonymous (Symbol, Series) pair; anonymous types
                            // compare by member names and values, which is why the right side
                            // renames its members to Symbol and Series. A trade with no rate entry
                            // is dropped, and a trade matching several rate entries yields its
                            // number more than once.
                            ceAwayfrommarket = (from sn in RMS.Global.Variables.cNSEEQTrade
                                                join ltp in RMS.Global.Variables.cNSEEQRateSymbol on new
                                                {
                                                    sn.Symbol,
                                                    sn.Series
                                                } equals new
                                                {
                                                    Symbol = ltp.Value.Symbol,
                                                    Series = ltp.Value.Series
                                                }
                                                where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * RMS.Global.Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                                                select new SameTrade
                                                {
                                                    Trade = sn.TradeNo
                                                }).ToList();

                            // Joins the full trade collection back on TradeNo, so every stored
                            // trade sharing a flagged number is returned, and a number flagged
                            // twice returns its trades twice.
                            nlTrade = (from ml in RMS.Global.Variables.cNSEEQTrade
                                       join c in ceAwayfrommarket on ml.TradeNo equals c.Trade
                                       select new TradeEQ
                                       {
                                           // Builds new TradeEQ objects, so the caller gets
                                           // separate instances rather than the stored ones. Ltp
                                           // here is the trade's own field, not the rate-table
                                           // value used in the test above.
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
                                       }
                                           ).ToList();
                            break;
                        // BSE rates are matched by token rather than by symbol and series. Series
                        // plays no part in the match.
                        case "BSEEQ":
                            ceAwayfrommarket = (from sn in RMS.Global.Variables.cBSEEQTrade
                                                join ltp in RMS.Global.Variables.cBSEEQRateToken on new
                                                {
                                                    // Single-member anonymous type on both sides; the
                                                    // member must be named Symbol on each side for the
                                                    // types to be equal.
                                                    sn.Symbol
                                                }
                                                equals new
                                                {
                                                    // The trade's Symbol is compared as text with the
                                                    // rate's token number converted to a string, so only
                                                    // trades whose Symbol holds that token text are
                                                    // matched.
                                                    Symbol = Convert.ToString(ltp.Value.TokenNumber)
                                                }
                                                where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * RMS.Global.Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                                                select new SameTrade
                                                {
                                                    Trade = sn.TradeNo
                                                }).ToList();

                            // Same copy step as the NSE case, run over the BSE trade collection.
                            nlTrade = (from ml in RMS.Global.Variables.cBSEEQTrade
                                       join c in ceAwayfrommarket on ml.TradeNo equals c.Trade
                                       select new TradeEQ
                                       {
                                           // Fields are copied one by one, so a property added to
                                           // TradeEQ must also be added to each of the three
                                           // projections.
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
                                       }
                                           ).ToList();
                            break;
                        case "MCXEQ":
                            // Mirrors the NSE case with the MCX trade and rate collections,
                            // matching on symbol and series.
                            ceAwayfrommarket = (from sn in RMS.Global.Variables.cMCXEQTrade
                                                join ltp in RMS.Global.Variables.cMCXEQRateSymbol on new
                                                {
                                                    sn.Symbol,
                                                    sn.Series
                                                } equals new
                                                {
                                                    Symbol = ltp.Value.Symbol,
                                                    Series = ltp.Value.Series
                                                }
                                                where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * RMS.Global.Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                                                select new SameTrade
                                                {
                                                    Trade = sn.TradeNo
                                                }).ToList();

                            // Same copy step as the other cases, run over the MCX trade
                            // collection.
                            nlTrade = (from ml in RMS.Global.Variables.cMCXEQTrade
                                       join c in ceAwayfrommarket on ml.TradeNo equals c.Trade
                                       select new TradeEQ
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
                                       }
                                           ).ToList();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or queries lands here, for example a missing
                // cSegmentInfo entry. The assignment to nlTrade is the last step of each case, so
                // after a logged error it is still null.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
            // Callers must handle null as well as an empty list: null means not an admin, an
            // unknown exchange or an error, while an empty list means nothing was away from the
            // market.
            return nlTrade;
         
        }
    }
}
