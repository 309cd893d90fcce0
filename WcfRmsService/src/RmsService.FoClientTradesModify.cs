/*
 * Returns, for one exchange segment and one client, new copies of that client's trades from shared
 * in-memory trade lists, leaving out any trade whose status is the string "11". The exchange code
 * picks which list on Variables is read, and each of the ten recognised codes has its own branch.
 * Every branch repeats the same filter and the same field-by-field projection into new TradeFO
 * objects. An exception raised while filtering or copying is logged and makes the method return
 * null. An exchange code that matches no branch also returns null.
 */
using RMS.Global;
using RMS.Logs;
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
        /// Explicit interface implementation, so it can only be reached through an IRmsService
        /// reference, such as the WCF dispatcher. sExchange selects the source list and sClient is
        /// compared against each record's ClientCode.
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFoClientModify(string sExchange, string sClient)
        {
            // Starting at null gives callers two distinct outcomes. Null means the exchange code
            // was not recognised or an exception was caught. An empty list means the exchange was
            // recognised but no trade matched. Callers must handle both.
            List<TradeFO> cResult = null;
            // The try also covers enumeration. Where and Select are deferred and only run inside
            // ToList, so faults raised per element during filtering or copying land in this block
            // too.
            try
            {
                // Every exchange test is an exact, case-sensitive string comparison, so "nsefo" or
                // "NSEFO " falls through all branches and returns null. The branches are chained
                // with else-if, so at most one source list is read per call.
                if (sExchange == "NSEFO")
                {
                    // This is the only branch that trims both sides before comparing. A stored
                    // "ABC12 " therefore matches a request for "ABC12" here but in no other
                    // branch. Trim runs once per element, so a null sClient, or a null ClientCode
                    // on any stored record, throws NullReferenceException. That exception is
                    // caught below and the method returns null. With an empty source list nothing
                    // is evaluated, so even a null sClient yields an empty list. Each result is a
                    // new TradeFO, so setting a property on a returned object does not change the
                    // stored record.
                    cResult = Variables.cNSEFOTrade.Where(ml => ml.ClientCode.Trim() == sClient.Trim() && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // No trimming here: "ABC12 " and "ABC12" do not match. Because == on strings
                    // tolerates null, a null sClient does not throw; it matches only records whose
                    // ClientCode is null. The status test is also an exact string comparison, so a
                    // status of " 11" is kept, not excluded.
                    cResult = Variables.cBSEFOTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // "MCXFO" and "MCX" are separate codes with separate lists. Because matching
                    // is by exact equality, the order of these branches does not matter: "MCXFO"
                    // can never reach the MCX branch. Where and Select keep the source order, so
                    // results come back in the order they are stored in the list.
                    cResult = Variables.cMCXFOTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // Each branch copies the same 28 properties into TradeFO. If a property is
                    // added to TradeFO, it must be added to all ten initialisers. Otherwise it
                    // keeps its default value for any exchange whose branch was missed.
                    cResult = Variables.cMCXTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // If the source list itself is null, Where throws ArgumentNullException. The
                    // catch logs it and the caller gets null, the same as for an unknown exchange
                    // code.
                    cResult = Variables.cNCDEXTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // Uses the same untrimmed client comparison and the same "11" exclusion as the
                    // other non-NSEFO branches. Only the source list differs, so this branch
                    // returns every stored MCXCD record for the client whose status is anything
                    // other than exactly "11".
                    cResult = Variables.cMCXCDTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // ToList copies the matching records out at call time. The returned list does
                    // not follow later additions to or removals from the shared list.
                    cResult = Variables.cNSECDTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // Client matching is case-sensitive as well as untrimmed: "abc12" does not
                    // match "ABC12". An empty sClient matches only records whose ClientCode is
                    // also the empty string.
                    cResult = Variables.cDGCXTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // Identical filtering and projection to the branches above, reading the BSECOM
                    // list. If the list holds no trade for the client, or only status "11" trades,
                    // the result is an empty list, not null.
                    cResult = Variables.cBSECOMTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
                    // Last recognised code. Any sExchange value not handled by one of the ten
                    // branches skips them all and leaves cResult at null.
                    cResult = Variables.cNSECOMTrade.Where(ml => ml.ClientCode == sClient && ml.TradeStatus != "11").Select(ml => new TradeFO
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
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the method completes normally and
                // returns null. Any partial result is discarded, because the assignment to cResult
                // only happens after ToList finishes.
                LogWriter.WriteLog(this, e);
            }
            // This is the single exit point. It returns a filled or empty list on success, and
            // null when the exchange code is unknown or an exception was caught.
            return cResult;
        }
    }
}
