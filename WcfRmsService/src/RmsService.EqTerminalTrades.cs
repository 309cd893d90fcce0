/*
 * Returns the equity trades booked under one terminal on one exchange, read from static in-memory
 * trade collections on Variables. The exchange string picks which collection is searched, and the
 * terminal string filters it by UserID. Each match is copied into a new TradeEQ. Any exception is
 * logged through LogWriter and the method then returns null.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Trades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Because this is an explicit interface implementation, callers reach it only through an
        /// IRmsService reference, not through RmsService directly. It returns an empty list when
        /// the exchange is known but no trade has a matching UserID. It returns null when the
        /// exchange is unknown or the lookup throws.
        /// </summary>
        List<TradeEQ> IRmsService.GetTradeEqTerminal(String sExchange, string sTerminal)
        {
            // This stays null until a query has fully materialised, so every path that skips the
            // three branches or throws returns null. Callers must check for null as well as for an
            // empty list.
            List<TradeEQ> trade = null;
            try
            {
                // Exchange codes use ordinal, case-sensitive string equality, so "nseeq" or "
                // NSEEQ" falls through every branch and yields null. A null sExchange also matches
                // nothing rather than throwing.
                if (sExchange == "NSEEQ")
                {
                    // ToList runs the filter at once, inside the try, so an exception raised while
                    // enumerating the stored collection is caught below. The terminal match on
                    // UserID is an exact comparison, so no trimming or case folding is applied.
                    trade = (from ml in Variables.cNSEEQTrade.Where(ml => ml.UserID == sTerminal)
                            select new TradeEQ
                        {
                            // A new TradeEQ is built for each match, so assigning a property on a
                            // returned trade does not change the stored element. This list of
                            // thirty properties must be kept in step with the BSE and MCX branches
                            // below, which copy the same set.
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
                        }).ToList();
                }
                else if (sExchange == "BSEEQ")
                {
                    // This applies the same filter and projection as the NSEEQ branch, but over
                    // the BSE equity collection.
                    trade = (from ml in Variables.cBSEEQTrade.Where(ml => ml.UserID == sTerminal)
                            select new TradeEQ
                        {
                            // A property added to TradeEQ must be added to this initializer too,
                            // or it keeps its default value in BSE results.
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
                        }).ToList();
                }
                else if (sExchange == "MCXEQ")
                {
                    // MCX equity trades are projected the same way. No other exchange string is
                    // handled, so supporting another one needs a new branch here.
                    trade = (from ml in Variables.cMCXEQTrade.Where(ml => ml.UserID == sTerminal)
                             select new TradeEQ
                             {
                                 // Any property missed here comes back at its default only for MCX
                                 // callers, so compare this block with the two above when editing.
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
                             }).ToList();
                }
            }
            catch (Exception ex)
            {
                // LOG IT.
                LogWriter.WriteLog(this, ex);
            }
            // Null here means either an unrecognised exchange or a logged failure, and the caller
            // cannot tell which.
            return trade;
        }
    }
}
