/*
 * Searches the equity trade collections held in RMS.Global.Variables and returns matches as
 * TradeEQ rows for a service caller. sExchange chooses both the source collection and the series
 * rule for "TradeToTrade", and SearchCondition chooses the filter. Every filter except "Duplicate"
 * copies each match through the local ToTradeEQ helper. The result is null for an unknown
 * exchange, an unknown condition, or any exception, and exceptions are logged instead of being
 * passed back.
 */
using RMS.Trades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<TradeEQ> IRmsService.GetTradeEQSearch(string userinfo, string UserName, string sExchange, string SearchCondition, string sSearch)
        {
            // Stays null unless a case finishes its ToList, so a failure partway through returns
            // null rather than partial results.
            List<TradeEQ> e = null;
            try
            {
                IEnumerable<TradeBase> trades = null;
                Func<TradeBase, bool> tradeToTrade = null;

                // Exchange codes are matched exactly and case-sensitively. Any other value leaves
                // trades null, which skips the switch.
                if (sExchange == "NSEEQ")
                {
                    trades = RMS.Global.Variables.cNSEEQTrade;
                    tradeToTrade = ml => ml.Series == "BE";
                }
                else if (sExchange == "BSEEQ")
                {
                    trades = RMS.Global.Variables.cBSEEQTrade;
                    tradeToTrade = ml => ml.Series == "T" || ml.Series == "Z";
                }
                else if (sExchange == "MCXEQ")
                {
                    trades = RMS.Global.Variables.cMCXEQTrade;
                    tradeToTrade = ml => ml.Series == "BE";
                }

                // Field-by-field copy of a trade into a new TradeEQ; Settlerid is copied into
                // SettlerId and Modify is not copied.
                TradeEQ ToTradeEQ(TradeBase ml)
                {
                    return new TradeEQ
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
                        Ltp = ml.Ltp,
                        SettlerId = ml.Settlerid
                    };
                }

                // Shared by the single-predicate cases. ToList forces the query to run here,
                // inside the try, so errors from a predicate reach the catch.
                List<TradeEQ> Find(Func<TradeBase, bool> filter)
                {
                    return trades.Where(filter).Select(ml => ToTradeEQ(ml)).ToList();
                }

                if (trades != null)
                {
                    switch (SearchCondition)
                    {
                        case "Duplicate":
                            // Finds trades sharing Segment, OrderNo, TradeNo and Symbol. For
                            // example, three trades with one such key give one row whose Quantity
                            // is 3, a count of trades and not a traded quantity, and whose other
                            // fields are left unset.
                            e = trades
                                .GroupBy(ml => new { ml.Segment, ml.OrderNo, ml.TradeNo, ml.Symbol })
                                .Where(g1 => g1.Count() > 1)
                                .Select(g1 => new TradeEQ
                                {
                                    Segment = g1.Key.Segment,
                                    OrderNo = g1.Key.OrderNo,
                                    TradeNo = g1.Key.TradeNo,
                                    Symbol = g1.Key.Symbol,
                                    Quantity = g1.Count()
                                })
                                .ToList();
                            break;
                        case "Institution":
                            // Matches when Pro converts to a number above 2, or when Settlerid
                            // equals the trimmed search text. A Pro value that Convert.ToInt32
                            // rejects throws, and the whole call returns null.
                            e = Find(ml => Convert.ToInt32(ml.Pro) > 2 || ml.Settlerid == sSearch.Trim());
                            break;
                        case "OrgClient":
                            // The text cases from here to "Symbol" trim both sides and compare
                            // exactly and case-sensitively. A null field or a null sSearch throws
                            // and gives a null result.
                            e = Find(ml => ml.OrgClientCode.Trim() == sSearch.Trim());
                            break;
                        case "TradeNo":
                            e = Find(ml => ml.TradeNo.Trim() == sSearch.Trim());
                            break;
                        case "OrderNo":
                            e = Find(ml => ml.OrderNo.Trim() == sSearch.Trim());
                            break;
                        case "CtclId":
                            e = Find(ml => ml.CTCLID.Trim() == sSearch.Trim());
                            break;
                        case "Userid":
                            e = Find(ml => ml.UserID.Trim() == sSearch.Trim());
                            break;
                        case "Clientcd":
                            e = Find(ml => ml.ClientCode.Trim() == sSearch.Trim());
                            break;
                        case "Symbol":
                            e = Find(ml => ml.Symbol.Trim() == sSearch.Trim());
                            break;
                        case "MarketPrice":
                            // Compares the default ToString form of MarketRate, so the search text
                            // must be formatted exactly as that conversion formats it.
                            e = Find(ml => ml.MarketRate.ToString().Trim() == sSearch.Trim());
                            break;
                        case "TradeToTrade":
                            // tradeToTrade is assigned whenever trades is non-null. For example,
                            // BSEEQ returns series "T" and "Z" trades, and NSEEQ and MCXEQ return
                            // "BE" trades.
                            e = Find(tradeToTrade);
                            break;
                        case "ILLIQUID":
                            // Inner join on trimmed symbol against illiquid entries whose Segment
                            // equals sExchange. A trade is returned once for each matching entry.
                            e = trades
                                .Join(RMS.Global.Variables.cIlliquiedSymbol.Where(il => il.Value.Segment == sExchange),
                                    ml => ml.Symbol.Trim(),
                                    il => il.Value.Symbol.Trim(),
                                    (ml, il) => ToTradeEQ(ml))
                                .ToList();
                            break;
                        case "Modify":
                            // Returns only trades that carry a Modify value and copies it onto the
                            // result, because ToTradeEQ does not copy it.
                            e = trades
                                .Where(ml => ml.Modify != null)
                                .Select(ml =>
                                {
                                    TradeEQ trade = ToTradeEQ(ml);
                                    trade.Modify = ml.Modify;
                                    return trade;
                                })
                                .ToList();
                            break;
                    }
                }
            }
            catch (Exception g)
            {
                // The exception is not rethrown, so callers see only the null returned below.
                RMS.Logs.LogWriter.WriteLog(this, g);
            }
            return e;
        }
    }
}
