/*
 * Returns the trades of one exchange segment whose CTCLID12 equals a given CTCL id, as new TradeFO
 * objects. The exchange code picks one of ten shared trade collections held in
 * RMS.Global.Variables. Each branch runs the same filter and the same field-by-field projection.
 * ToList runs the query at once, so the caller gets a list built at call time rather than a live
 * view of the shared collection. The caller must handle two outcomes: an empty list means the
 * exchange was recognised but no trade carried that CTCL id, and null means the exchange code
 * matched no branch or the query threw.
 */
using RMS.Trades;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Implements the service contract member explicitly, so it can be called only through an
        /// IRmsService reference and not as a public member of RmsService. The exchange code must
        /// match one of the ten literals below exactly. The CTCL id is compared with each stored
        /// trade's CTCLID12 using ==. The method does no other checks on either argument.
        /// </summary>
        List<TradeFO> IRmsService.GetTradeFoCtcl(string sExchange, string sCtcl)
        {

            // Stays null unless a branch finishes its ToList, so both an unknown exchange and a
            // failed query reach the return with null. For example, "nsefo" in lower case matches
            // no branch and returns null.
            List<TradeFO> result = null;

            // The try covers only the exchange dispatch and the query that follows. Any exception
            // is handled in the catch below and never reaches the service caller. A failure
            // part-way through a ToList leaves result unassigned, because the assignment happens
            // only after the list is complete.
            try
            {

                // The if/else chain is tested in order, and the first literal equal to sExchange
                // wins. Since the literals are all distinct, at most one branch runs per call.
                // Comparison is C# string equality: ordinal and case-sensitive. A null exchange
                // code fails every test and falls through to return null.
                if (sExchange == "NSEFO")
                {
                    // The query reads the shared NSE F&O trade collection and keeps each trade
                    // whose CTCLID12 equals sCtcl. It builds one TradeFO per match. For instance,
                    // if three of ten stored trades carry CTCLID12 "X" and sCtcl is "X", the
                    // returned list has three items, in the collection's enumeration order.
                    result = (
                        from ml in RMS.Global.Variables.cNSEFOTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // Copies twenty-eight properties from the stored trade onto a new
                            // TradeFO. The stored record itself is never handed back, so callers
                            // that change returned objects do not touch the entries in
                            // RMS.Global.Variables. The projection is identical in every branch,
                            // and a field added to TradeFO has to be added to all ten.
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
                            CTCLID = ml.CTCLID12,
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

                    // The BSE F&O branch reads the shared cBSEFOTrade collection. It uses the same
                    // CTCLID12 filter and the same TradeFO shape as the NSEFO branch, so callers
                    // cannot tell the two segments apart by the type of the result. They can only
                    // tell by the Segment value carried on each trade.
                    result = (
                       from ml in RMS.Global.Variables.cBSEFOTrade
                       where ml.CTCLID12 == sCtcl
                       select new TradeFO
                       {
                           // CTCLID on the result is filled from the stored CTCLID12 property, the
                           // same one the where clause tests. So every returned item's CTCLID
                           // equals sCtcl.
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
                           CTCLID = ml.CTCLID12,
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
                    // MCXFO reads cMCXFOTrade. This collection is separate from the cMCXTrade
                    // collection used by the "MCX" branch below. A trade stored in only one of
                    // them is returned only when the matching code is passed.
                    result = (
                        from ml in RMS.Global.Variables.cMCXFOTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // The mapping is the same as the other branches. Only the source
                            // collection differs, which is why each branch can return the same
                            // TradeFO list type.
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
                            CTCLID = ml.CTCLID12,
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

                    // The "MCX" code selects cMCXTrade. It is tested only after "MCXFO" fails, but
                    // because the comparison is on whole strings, the order of these two tests
                    // does not affect which branch runs.
                    result = (
                        from ml in RMS.Global.Variables.cMCXTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // ExpiryDate, StrikePrice and OptionType are copied as stored for this
                            // segment too. This keeps the result shape the same whether or not the
                            // source trades carry option details.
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
                            CTCLID = ml.CTCLID12,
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

                    // NCDEX trades come from cNCDEXTrade. An empty collection here gives an empty
                    // list, not null, because ToList still completes and assigns result.
                    result = (
                        from ml in RMS.Global.Variables.cNCDEXTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // The trailing comma after TrnSource in this initializer is allowed in
                            // C# and does not change the object that is built.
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
                            CTCLID = ml.CTCLID12,
                            TraderID = ml.TraderID,
                            ModifyTime = ml.ModifyTime,
                            Ltp = ml.Ltp,
                            ExpiryDate = ml.ExpiryDate,
                            StrikePrice = ml.StrikePrice,
                            OptionType = ml.OptionType,
                            TrnSource = ml.TrnSource,
                        }).ToList();

                }
                else if (sExchange == "MCXCD")
                {
                    // MCXCD reads cMCXCDTrade with the same CTCLID12 equality test. A CTCL id
                    // present only in another segment's collection gives an empty list here.
                    result = (
                        from ml in RMS.Global.Variables.cMCXCDTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // TradeNo and OrderNo are passed through unchanged. The method neither
                            // removes duplicates nor sorts, so repeated trade numbers in the
                            // collection show up repeated in the result.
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
                            CTCLID = ml.CTCLID12,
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
                    // BSECD reads cBSECDTrade. Like every branch, it runs the whole query once,
                    // during this call, through ToList.
                    result = (
                        from ml in RMS.Global.Variables.cBSECDTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // Quantity, MarketRate and NetRate are copied without any conversion
                            // or rounding. Any arithmetic on them happens elsewhere.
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
                            CTCLID = ml.CTCLID12,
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
                    // NSECD reads cNSECDTrade. It is the NSE counterpart of the BSECD branch
                    // above, and the only difference is which collection is read.
                    result = (
                        from ml in RMS.Global.Variables.cNSECDTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // The timestamps TradeTime, OrderTime and ModifyTime are copied as
                            // stored, with no time-zone or format change.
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
                            CTCLID = ml.CTCLID12,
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
                    // DGCX reads cDGCXTrade. The same CTCLID12 filter applies, so callers use the
                    // same CTCL id format for this exchange as for the others.
                    result = (
                        from ml in RMS.Global.Variables.cDGCXTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // The same twenty-eight-property projection applies to this
                            // collection's trades.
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
                            CTCLID = ml.CTCLID12,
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
                    // BSECOM reads cBSECOMTrade. If this collection were missing, the query would
                    // throw here, and the catch would turn that into a logged error and a null
                    // result.
                    result = (
                        from ml in RMS.Global.Variables.cBSECOMTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // Ltp is copied as stored on the trade at the moment of the query.
                            // Later changes to the stored trade do not appear in the returned
                            // object.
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
                            CTCLID = ml.CTCLID12,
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
                    // NSECOM is the last recognised code and reads cNSECOMTrade. Any other
                    // exchange string reaches the end of the chain with result still null.
                    result = (
                        from ml in RMS.Global.Variables.cNSECOMTrade
                        where ml.CTCLID12 == sCtcl
                        select new TradeFO
                        {
                            // This is the last copy of the shared projection; a field changed in
                            // one branch needs the same change here.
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
                            CTCLID = ml.CTCLID12,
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
                // The exception is written to the log with this service instance as its source and
                // then dropped. The caller gets null and no fault, so a failed query looks the
                // same as an unknown exchange code.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }

            // Returns a list built during this call, possibly empty, when a branch's query
            // finished. Returns null when no branch matched or the query threw.
            return result;
        }

    }
}
