/*
 * Answers a per-terminal trade query for derivative, commodity and currency segments by picking
 * one exchange's in-memory trade collection from RMS.Global.Variables by the exchange code,
 * keeping the records whose UserID equals the terminal, and copying each into a new TradeFO. Each
 * of the eleven branches runs the same filter and the same 28-field projection; only the source
 * collection differs. Nothing here writes to the global collections. Any exception is handed to
 * LogWriter, and the caller then gets null. Callers need to tell null (unknown code or failure)
 * apart from an empty list (known code, no trades for that terminal).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Logs;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit implementation of IRmsService, so it is reachable only through an IRmsService
        /// reference, not through an RmsService-typed variable. The sExchange comparisons are
        /// ordinal and case-sensitive: "NSEFO" selects the NSE F&amp;O store, but "nsefo", " NSEFO"
        /// or null fall through every branch and return null. The sTerminal comparison is exact
        /// string equality as well, so a null sTerminal matches only records whose UserID is null,
        /// and an empty string matches only empty UserIDs.
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFoTerminal(string sExchange, string sTerminal)
        {
            // Stays null unless a branch finishes its ToList. Null is returned when no branch
            // matches or when the query throws before the assignment completes. A branch that
            // matches but finds no trades assigns an empty list, not null.
            List<TradeFO> cTradeFO = null;
            // The try covers all eleven queries. A null global collection (ArgumentNullException
            // from Where), a null record (NullReferenceException inside the predicate) or an
            // exception from a property getter all end in the catch below, with cTradeFO still
            // null.
            try
            {
                // The branches are mutually exclusive, and at most one collection is read per
                // call. The first matching code wins, so adding a code in more than one branch
                // would make the later branch unreachable.
                if (sExchange == "NSEFO")
                {
                    // Where keeps the source order, so trades come back in the order the global
                    // collection holds them. ToList runs the query at once and builds a new list,
                    // so records added to or removed from cNSEFOTrade later do not change the
                    // returned list's entries. Each match is turned into a new TradeFO, with the
                    // 28 properties assigned by name one to one and no value changed. A field
                    // added to TradeFO must be mapped in all eleven branches, or it stays at its
                    // default in the results.
                    cTradeFO = RMS.Global.Variables.cNSEFOTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "BSEFO")
                {
                    // Same filter and projection as the NSEFO branch, reading cBSEFOTrade. For
                    // example, a terminal with three BSEFO trades and none elsewhere gets three
                    // TradeFO objects here and an empty list under every other known code.
                    cTradeFO = RMS.Global.Variables.cBSEFOTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "MCXFO")
                {
                    // Reads cMCXFOTrade. It is selected only by the exact string "MCXFO", which is
                    // separate from the "MCX" branch that follows. The equality test does not
                    // match prefixes, so the order of these two branches does not matter.
                    cTradeFO = RMS.Global.Variables.cMCXFOTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "MCX")
                {
                    // Reads cMCXTrade for the plain "MCX" code and copies its records into the
                    // same TradeFO shape as the F&O segments. ExpiryDate, StrikePrice and
                    // OptionType are copied exactly as the source record holds them.
                    cTradeFO = RMS.Global.Variables.cMCXTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "NCDEX")
                {
                    // Reads cNCDEXTrade with the same UserID filter. An empty collection yields an
                    // empty list, and a collection that is null at call time throws inside Where
                    // and is logged by the catch, which returns null.
                    cTradeFO = RMS.Global.Variables.cNCDEXTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "MCXCD")
                {
                    // Reads cMCXCDTrade. The mapping is identical to the other branches, so any
                    // per-segment difference in meaning comes only from the stored values, not
                    // from this method.
                    cTradeFO = RMS.Global.Variables.cMCXCDTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "BSECD")
                {
                    // Reads cBSECDTrade. Each call makes a full pass over the collection, so the
                    // cost grows with that segment's total trade count, not with the number of
                    // trades that match the terminal.
                    cTradeFO = RMS.Global.Variables.cBSECDTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "NSECD")
                {
                    // Reads cNSECDTrade and keeps the records with UserID equal to sTerminal.
                    // UserID is copied into the result too, so every returned TradeFO carries the
                    // requested terminal value.
                    cTradeFO = RMS.Global.Variables.cNSECDTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "DGCX")
                {
                    // Reads cDGCXTrade with the same filter and 28-field projection. Quantity,
                    // MarketRate, NetRate and Ltp are assigned directly, with no conversion or
                    // rounding in this method.
                    cTradeFO = RMS.Global.Variables.cDGCXTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "BSECOM")
                {
                    // Reads cBSECOMTrade. Like every branch, it assigns cTradeFO only after ToList
                    // has fully enumerated the source, so an exception partway through leaves
                    // nothing partial behind.
                    cTradeFO = RMS.Global.Variables.cBSECOMTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
                else if (sExchange == "NSECOM")
                {
                    // Reads cNSECOMTrade, the last known code. Any sExchange value not listed
                    // among the eleven codes skips all branches and returns the initial null
                    // without logging anything.
                    cTradeFO = RMS.Global.Variables.cNSECOMTrade.Where(ml => ml.UserID == sTerminal).Select(ml => new TradeFO
                    {
                        Segment = ml.Segment,
                        Symbol = ml.Symbol,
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
                        OrderTime = ml.OrderTime,
                        CTCLID = ml.CTCLID,
                        TraderID = ml.TraderID,
                        ModifyTime = ml.ModifyTime,
                        Ltp = ml.Ltp,
                        ExpiryDate = ml.ExpiryDate,
                        StrikePrice = ml.StrikePrice,
                        OptionType = ml.OptionType,
                        TrnSource = ml.TrnSource
                    }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Logs the exception through LogWriter with this service instance as the first
                // argument. The exception is not rethrown, so a failed query reaches the caller as
                // a null result rather than as a fault.
                LogWriter.WriteLog(this, ex);
            }
            // Returns one of three outcomes: a new list of matching trades (possibly empty) for a
            // recognised code, or null for an unrecognised code or after a logged exception.
            return cTradeFO;
        }
    }
}
