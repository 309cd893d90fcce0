/*
 * Looks up one client's trades for a single exchange segment from the in-memory trade lists held
 * on Variables and returns them as a new list of TradeFO objects. The client string takes one of
 * two paths: if it contains a caret, only the text before the first caret is matched; otherwise
 * the whole string is matched. Within each path, the exchange code picks exactly one held list,
 * and each matching record is projected field by field into a fresh TradeFO. Every lookup runs
 * inside one try block, so a failure anywhere is logged and the caller receives null instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Logs;
using RMS.Global;
using RMS.Trades;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit implementation of the IRmsService contract member, so it can be reached only
        /// through the interface and not as a public member of RmsService. sExchange selects the
        /// held list and must be one of the eleven codes tested below, spelled exactly. sClient is
        /// a client code, optionally followed by a caret and further text that is ignored. The
        /// result is a newly built list that the caller may keep. It is null for an unknown
        /// exchange, a null client or any thrown exception, and empty when the list simply has no
        /// match.
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFoClient(string sExchange, string sClient)
        {
            // Starts as null and is assigned at most once, by whichever branch runs. When no
            // exchange code matches, or an exception is thrown before the assignment completes,
            // this null is what gets returned. Callers therefore have to tell null (no branch ran
            // or something failed) apart from an empty list (the lookup ran and found nothing).
            List<TradeFO> cTradeall = null;
            // The try block encloses the caret test, the split and every query. Because each query
            // ends in ToList, all enumeration of the held lists happens here and not after the
            // method returns. Without ToList, a deferred query would run later, during result
            // serialization, where this catch could no longer log it or turn it into a null
            // result.
            try
            {
                // Picks the matching rule from the client string. For example, "A001^X" takes the
                // caret path and is matched as "A001", while "A001" takes the whole-string path.
                // string.Contains with a string argument is an ordinal check, so only the literal
                // caret character counts. A null sClient throws a NullReferenceException at this
                // point, which the catch below logs, and the method then returns null.
                if (sClient.Contains("^") == true)
                {
                    // Split cuts at every caret, so "A001^B^C" gives three parts, and only the
                    // first, "A001", is used. The text after the first caret never takes part in
                    // any comparison. Since the caret test above passed, the array always has at
                    // least two elements, and qry[0] always exists. The part before the caret is
                    // used as it stands, so "A001 ^X" yields "A001 " with its trailing space kept.
                    string[] qry = sClient.Split('^');
                    // Each exchange code is compared with ==, which is an ordinal, case-sensitive
                    // string comparison. "nsefo" or "NSEFO " therefore matches no branch. The
                    // chain has no final else, so an unrecognised code leaves cTradeall null
                    // without logging anything. The caret path and the whole-string path test the
                    // same eleven codes in the same order, and only one branch can run per call.
                    if (sExchange == "NSEFO")
                    {
                        // This branch trims both sides of the part before the caret. For
                        // example, a client " A001 ^X" matches a held ClientCode "A001
                        // " because both sides become "A001". Trim is applied to each held record,
                        // so one record with a null ClientCode makes the whole call return null.
                        cTradeall = Variables.cNSEFOTrade.Where(ml => ml.ClientCode.Trim() == qry[0].Trim()).Select(ml => new TradeFO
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
                        // Here the part before the caret is compared with ClientCode exactly, with
                        // no trimming. The match is case-sensitive, so "a001" does not
                        // match "A001". A null ClientCode in this list simply fails to match and
                        // does not throw.
                        cTradeall = Variables.cBSEFOTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Same exact, untrimmed comparison against the part before the caret as in
                        // the BSEFO branch. The result is the matching records of cMCXFOTrade, in list
                        // order.
                        cTradeall = Variables.cMCXFOTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cMCXTrade with the exact match on the part before the caret. Records
                        // are returned in the order the held list has them, and nothing is sorted or
                        // grouped.
                        cTradeall = Variables.cMCXTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cNCDEXTrade. The rule is an exact match on the part before the
                        // caret, so padding on either side makes the record miss.
                        cTradeall = Variables.cNCDEXTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cMCXCDTrade with the exact, case-sensitive comparison on the part
                        // before the caret. A client with no trades here gets an empty list, not null.
                        cTradeall = Variables.cMCXCDTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cBSECDTrade and copies each match field by field into a new
                        // TradeFO. The match is on the untrimmed part before the caret.
                        cTradeall = Variables.cBSECDTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cDGCXTrade with the exact comparison on the part before the caret.
                        // No other list is consulted, so a client's trades in other segments are not
                        // included.
                        cTradeall = Variables.cDGCXTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cNSECDTrade. ClientCode must equal the part before the caret
                        // character for character for a record to be returned.
                        cTradeall = Variables.cNSECDTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cBSECOMTrade with the same exact match on the part before the caret as
                        // the other non-NSEFO branches.
                        cTradeall = Variables.cBSECOMTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                        // Reads cNSECOMTrade, keeping the records whose ClientCode equals the part
                        // before the caret under the ordinal == rule. With sClient "C77^Z", a
                        // record holding "C77" is returned, while one holding "c77" or "C77 " is
                        // not. The string == operator returns false for a null ClientCode instead
                        // of throwing, so such a record is skipped and the rest of the list is
                        // still searched.
                        cTradeall = Variables.cNSECOMTrade.Where(ml => ml.ClientCode == qry[0]).Select(ml => new TradeFO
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
                else
                {
                    // Reached only when sClient has no caret, so the whole client string is the
                    // key. The eleven exchange codes are tested in the same order as in the caret
                    // path, and an unmatched code leaves cTradeall null. Only the NSEFO branch
                    // trims anything here. Every other branch compares sClient exactly as
                    // received, including any spaces around it.
                    if (sExchange == "NSEFO")
                    {
                        // Like its caret counterpart, this NSEFO branch trims both sides, but here
                        // the whole of sClient is trimmed instead of a piece of it. For example,
                        // sClient " A001 " and a held ClientCode "A001" both become "A001" and
                        // match. sClient cannot be null at this point, because the caret test
                        // would already have thrown, so only the held ClientCode side can raise
                        // the exception described for the other NSEFO branch.
                        cTradeall = Variables.cNSEFOTrade.Where(ml => ml.ClientCode.Trim() == sClient.Trim()).Select(ml => new TradeFO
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
                        // Reads cBSEFOTrade and compares ClientCode with the whole sClient by
                        // ordinal equality, with no trimming. For example, "B100" matches a held
                        // "B100", but "B100 " and "b100" do not. A held null ClientCode compares
                        // false and is skipped. Records are returned in the order the held list
                        // enumerates them, and each one is projected into a new TradeFO object.
                        cTradeall = Variables.cBSEFOTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cMCXFOTrade using the whole client string as the key. The same
                        // client code can give different results here than in the caret path: "M5"
                        // matches a held "M5" directly, and "M5^anything" matches it too, because
                        // only "M5" is kept. Padding on either side still makes the record miss.
                        // When no record matches, the result is an empty list rather than null.
                        cTradeall = Variables.cMCXFOTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cMCXTrade with an exact comparison against the whole client
                        // string. Only this one list is searched, so a client's trades held in
                        // cMCXFOTrade or other segment lists are not returned by a call made with
                        // "MCX". The projection sets the same twenty-eight TradeFO properties as
                        // every other branch, so the output shape does not depend on the exchange.
                        cTradeall = Variables.cMCXTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cNCDEXTrade. The lambda captures sClient and compares it with each
                        // record's ClientCode using ordinal equality. Because the comparison is
                        // exact, a held "N9" is found for sClient "N9" but not for "N9 " or "n9".
                        // Records with a null ClientCode drop out without throwing. The resulting
                        // list holds new TradeFO objects, not the held entries themselves.
                        cTradeall = Variables.cNCDEXTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cMCXCDTrade with the exact, untrimmed comparison on the whole
                        // sClient. If cMCXCDTrade itself is null, Enumerable.Where throws an
                        // ArgumentNullException. The catch then logs it and the call returns null
                        // rather than an empty list. A populated list with no matching client
                        // gives an empty list.
                        cTradeall = Variables.cMCXCDTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cBSECDTrade, keeping the records whose ClientCode equals sClient
                        // character for character. Nothing is sorted, grouped or de-duplicated. If
                        // the held list contains two records for the same trade, both are copied
                        // into the result. The order of the output follows the enumeration order
                        // of cBSECDTrade.
                        cTradeall = Variables.cBSECDTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cDGCXTrade with the whole-string, case-sensitive match. ToList
                        // builds the entire result before the assignment happens. So if an
                        // exception is thrown partway through enumerating the held list, cTradeall
                        // keeps its earlier null value, and no partially filled list can be
                        // returned.
                        cTradeall = Variables.cDGCXTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cNSECDTrade, comparing the untrimmed sClient with each ClientCode
                        // by ordinal equality. Unlike the NSEFO branches, nothing is trimmed on
                        // either side. For example, a held "N200 " is missed when sClient is
                        // "N200", and a held "N200" is missed when sClient is " N200".
                        cTradeall = Variables.cNSECDTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // Reads cBSECOMTrade with the exact match on the whole client string. A
                        // call with "BSECOM" and "K1" returns only the cBSECOMTrade records whose
                        // ClientCode is exactly "K1". The same client's records under "NSECOM" or
                        // other codes need separate calls, each naming its own exchange code.
                        cTradeall = Variables.cBSECOMTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
                        // This is the last branch of the whole-string path. It reads cNSECOMTrade
                        // with the same exact, case-sensitive comparison as the other branches
                        // other than NSEFO. If sExchange matches none of the codes tested above,
                        // control falls through with cTradeall still null, and that null is
                        // returned without any log entry.
                        cTradeall = Variables.cNSECOMTrade.Where(ml => ml.ClientCode == sClient).Select(ml => new TradeFO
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
            }
            catch (Exception excep)
            {
                // Hands the current service instance and the caught exception to LogWriter. The
                // exception is not rethrown, so a WCF caller never sees it and receives a null
                // list instead. Any exception raised in the try block ends up here, whether it
                // comes from a null client string, a null held list or a null ClientCode in an
                // NSEFO record.
                LogWriter.WriteLog(this, excep);
            }
            // Returns either the list built by the single branch that ran or null. Null comes from
            // an unrecognised exchange code, a null sClient, or any exception caught above. An
            // empty list means the selected held list was searched and no record matched. Callers
            // that treat null and empty the same lose the difference between a failed lookup and a
            // client with no trades.
            return cTradeall;
        }
    }
}
