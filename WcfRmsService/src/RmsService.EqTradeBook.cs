/*
 * Returns a snapshot of the equity trade book for one exchange, as an explicit implementation of
 * the service contract's GetTradeEq. The exchange code picks one of three shared trade collections
 * held on Variables. Each stored trade is projected into a new TradeEQ, and the result is gathered
 * into a fresh list. An unknown exchange code, or any exception while building the list, gives the
 * caller null rather than a fault, and exceptions are written to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Trades;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Callers must handle a null return: it means either an unrecognised exchange code or a
        /// failure, and the two cannot be told apart from the result. An exchange with no trades
        /// gives an empty list instead.
        /// </summary>
        List<TradeEQ> IRmsService.GetTradeEq(string sExchange)
        {
            // Stays null unless one of the three branches completes its ToList, so both
            // fall-through and exception paths return null.
            List<TradeEQ> obj = null;
            try
            {
                // String equality here is ordinal and case-sensitive, so "nseeq" or " NSEEQ" match
                // no branch; a null sExchange also matches none and returns null without throwing.
                if (sExchange == "NSEEQ")
                {
                    // ToList enumerates the shared collection right away, so the caller gets a
                    // list that later changes to Variables.cNSEEQTrade do not add to or remove
                    // from. All three branches map the same thirty properties, so a field added to
                    // TradeEQ must be mapped in each of them.
                    obj = Variables.cNSEEQTrade.Select(ml => new TradeEQ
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
                    // Same projection as the NSEEQ branch, reading Variables.cBSEEQTrade instead.
                    obj = Variables.cBSEEQTrade.Select(ml => new TradeEQ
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
                    // Same projection again, over Variables.cMCXEQTrade; no default branch
                    // follows, so any other code leaves obj null.
                    obj = Variables.cMCXEQTrade.Select(ml => new TradeEQ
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
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the service call completes normally
                // and the client sees null instead of a fault.
                LogWriter.WriteLog(this, ex);
            }
            // Holds a list only when a matching branch finished without throwing.
            return obj;
        }
    }
}
