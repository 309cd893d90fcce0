/*
 * Finds trades that share a trade number within one exchange's trade collection in Variables, and
 * returns every row of each such group to callers whose role string is ADMIN. The exchange code
 * picks one of eleven collections. A first query groups that collection by TradeNo and keeps the
 * numbers seen more than once. A second query joins the same collection back on those numbers and
 * copies each match into a new TradeFO. Non-admin callers, unknown exchange codes and exceptions
 * all give null, while a recognised exchange without repeats gives an empty list.
 */
using RMS.Global;
using RMS.Trades;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.ServiceModel;
using RMS.Logs;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit implementation of the IRmsService operation, so it is reachable only through
        /// the interface and not as a public member of RmsService. Both string filters are matched
        /// exactly against fixed literals, so casing and surrounding spaces matter. The result
        /// lists each trade whose TradeNo occurs at least twice in the chosen collection, one entry
        /// per stored row. A number stored three times therefore contributes three entries.
        /// </summary>
        List<TradeFO> IRmsService.GetSameTradeNumberFO(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless one exchange branch finishes its projection, so null covers three
            // cases: a role other than ADMIN, an unmatched exchange code, and an exception.
            // Callers must test for null before using the list. An empty list only means the
            // exchange had no repeated numbers.
            List<TradeFO> tradefoObj = null;
            // Holds the distinct trade numbers that occur more than once in the chosen collection;
            // it is local to the call and only feeds the join that builds tradefoObj.
            List<SameTrade> master = null;
            // Wraps every branch so that a failure inside either query is logged below instead of
            // reaching the caller. Such failures include a null collection in Variables or a null
            // element inside one.
            try
            {


                // Plain string equality, so the test is ordinal and case-sensitive: "admin" or
                // "ADMIN " falls through, and the method returns null without reading any
                // collection. A null userinfo compares false here rather than throwing.
                if (userinfo == "ADMIN")
                {
                    // Dispatches on the exchange code by exact string equality; the codes are
                    // tested in order and at most one branch runs. A code not among the eleven
                    // literals, or a null code, skips every branch and leaves the result null.
                    if (sExchange == "NSEFO")
                    {
                        // Groups the NSEFO trades by TradeNo and keeps only groups holding two or
                        // more rows. With trade numbers 101, 102, 101, 103, 101, the groups are
                        // 101 with three rows and 102 and 103 with one row each, so master holds a
                        // single entry with Trade set to 101. ToList fixes this set of numbers
                        // before the second query reads the collection again.
                        master = (from NSEFOTrade in Variables.cNSEFOTrade
                                  group NSEFOTrade by NSEFOTrade.TradeNo
                                 into g
                                  where g.Count() > 1
                                  select new SameTrade
                                  {
                                      // Only the group key is carried over; the group's rows are
                                      // discarded here and fetched again by the join that follows.
                                      Trade = g.Key
                                  }).ToList();

                        // Joins every NSEFO trade to master on TradeNo, so a trade survives only
                        // if its number is one of the repeated ones. Because master has one entry
                        // per number, each matching trade appears once in the output. Continuing
                        // the example, the three rows numbered 101 are returned and the rows
                        // numbered 102 and 103 are dropped.
                        tradefoObj = (from NSEFOTrade in Variables.cNSEFOTrade
                                      join trade in master on NSEFOTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Copies 28 properties one by one into a fresh TradeFO.
                                          // Any TradeFO property not listed here keeps its default
                                          // value, so a property added to TradeFO must be added to
                                          // all eleven projections before callers see it.
                                          Segment = NSEFOTrade.Segment,
                                          Symbol = NSEFOTrade.Symbol,
                                          TradeDate = NSEFOTrade.TradeDate,
                                          ClientCode = NSEFOTrade.ClientCode,
                                          OrgClientCode = NSEFOTrade.OrgClientCode,
                                          InstrumentType = NSEFOTrade.InstrumentType,
                                          BookType = NSEFOTrade.BookType,
                                          MarketType = NSEFOTrade.MarketType,
                                          TrnType = NSEFOTrade.TrnType,
                                          Quantity = NSEFOTrade.Quantity,
                                          MarketRate = NSEFOTrade.MarketRate,
                                          NetRate = NSEFOTrade.NetRate,
                                          OrderNo = NSEFOTrade.OrderNo,
                                          TradeNo = NSEFOTrade.TradeNo,
                                          TradeStatus = NSEFOTrade.TradeStatus,
                                          TradeTime = NSEFOTrade.TradeTime,
                                          Branch = NSEFOTrade.Branch,
                                          UserID = NSEFOTrade.UserID,
                                          Pro = NSEFOTrade.Pro,
                                          OrderTime = NSEFOTrade.OrderTime,
                                          CTCLID = NSEFOTrade.CTCLID,
                                          TraderID = NSEFOTrade.TraderID,
                                          ModifyTime = NSEFOTrade.ModifyTime,
                                          Ltp = NSEFOTrade.Ltp,
                                          ExpiryDate = NSEFOTrade.ExpiryDate,
                                          StrikePrice = NSEFOTrade.StrikePrice,
                                          OptionType = NSEFOTrade.OptionType,
                                          TrnSource = NSEFOTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "BSEFO")
                    {
                        // Same duplicate search for the BSEFO collection: group by TradeNo and
                        // keep groups with a count above one. If every trade number is unique,
                        // master is empty and the join then matches nothing. The method then
                        // returns an empty list rather than null.
                        master = (from BSEFOTrade in Variables.cBSEFOTrade
                                  group BSEFOTrade by BSEFOTrade.TradeNo
                                 into g
                                  where g.Count() > 1
                                  select new SameTrade
                                  {
                                      // Key of a repeated group, later used as the join key;
                                      // groups of size one never reach this point because the
                                      // where clause drops them first.
                                      Trade = g.Key
                                  }).ToList();

                        // Second pass over Variables.cBSEFOTrade. Each row keeps its own values,
                        // including the shared TradeNo, so callers can regroup the result by
                        // TradeNo to see which rows collide.
                        tradefoObj = (from BSEFOTrade in Variables.cBSEFOTrade
                                      join trade in master on BSEFOTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // The field list matches the NSEFO projection exactly,
                                          // so every exchange returns TradeFO objects filled the
                                          // same way whichever collection they came from.
                                          Segment = BSEFOTrade.Segment,
                                          Symbol = BSEFOTrade.Symbol,
                                          TradeDate = BSEFOTrade.TradeDate,
                                          ClientCode = BSEFOTrade.ClientCode,
                                          OrgClientCode = BSEFOTrade.OrgClientCode,
                                          InstrumentType = BSEFOTrade.InstrumentType,
                                          BookType = BSEFOTrade.BookType,
                                          MarketType = BSEFOTrade.MarketType,
                                          TrnType = BSEFOTrade.TrnType,
                                          Quantity = BSEFOTrade.Quantity,
                                          MarketRate = BSEFOTrade.MarketRate,
                                          NetRate = BSEFOTrade.NetRate,
                                          OrderNo = BSEFOTrade.OrderNo,
                                          TradeNo = BSEFOTrade.TradeNo,
                                          TradeStatus = BSEFOTrade.TradeStatus,
                                          TradeTime = BSEFOTrade.TradeTime,
                                          Branch = BSEFOTrade.Branch,
                                          UserID = BSEFOTrade.UserID,
                                          Pro = BSEFOTrade.Pro,
                                          OrderTime = BSEFOTrade.OrderTime,
                                          CTCLID = BSEFOTrade.CTCLID,
                                          TraderID = BSEFOTrade.TraderID,
                                          ModifyTime = BSEFOTrade.ModifyTime,
                                          Ltp = BSEFOTrade.Ltp,
                                          ExpiryDate = BSEFOTrade.ExpiryDate,
                                          StrikePrice = BSEFOTrade.StrikePrice,
                                          OptionType = BSEFOTrade.OptionType,
                                          TrnSource = BSEFOTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "MCXFO")
                    {
                        // Duplicate search over the MCXFO collection. Count() is evaluated against
                        // each group's own rows, so a number stored exactly twice passes the test
                        // 2 > 1, while a number stored once fails 1 > 1.
                        master = (from MCXFOTrade in Variables.cMCXFOTrade
                                  group MCXFOTrade by MCXFOTrade.TradeNo
                                  into g
                                  where g.Count() > 1
                                  select new SameTrade
                                  {
                                      // The trailing comma after this sole initializer is allowed
                                      // by C# object-initializer syntax and has no effect.
                                      Trade = g.Key,
                                  }).ToList();

                        // Rows are matched by TradeNo alone, and fields such as Symbol or
                        // ClientCode play no part. Two otherwise unrelated MCXFO trades that
                        // happen to share a number are therefore both returned.
                        tradefoObj = (from MCXFOTrade in Variables.cMCXFOTrade
                                      join trade in master on MCXFOTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Builds one new TradeFO per matched row; the stored
                                          // MCXFO trade object itself is not placed in the result
                                          // list.
                                          Segment = MCXFOTrade.Segment,
                                          Symbol = MCXFOTrade.Symbol,
                                          TradeDate = MCXFOTrade.TradeDate,
                                          ClientCode = MCXFOTrade.ClientCode,
                                          OrgClientCode = MCXFOTrade.OrgClientCode,
                                          InstrumentType = MCXFOTrade.InstrumentType,
                                          BookType = MCXFOTrade.BookType,
                                          MarketType = MCXFOTrade.MarketType,
                                          TrnType = MCXFOTrade.TrnType,
                                          Quantity = MCXFOTrade.Quantity,
                                          MarketRate = MCXFOTrade.MarketRate,
                                          NetRate = MCXFOTrade.NetRate,
                                          OrderNo = MCXFOTrade.OrderNo,
                                          TradeNo = MCXFOTrade.TradeNo,
                                          TradeStatus = MCXFOTrade.TradeStatus,
                                          TradeTime = MCXFOTrade.TradeTime,
                                          Branch = MCXFOTrade.Branch,
                                          UserID = MCXFOTrade.UserID,
                                          Pro = MCXFOTrade.Pro,
                                          OrderTime = MCXFOTrade.OrderTime,
                                          CTCLID = MCXFOTrade.CTCLID,
                                          TraderID = MCXFOTrade.TraderID,
                                          ModifyTime = MCXFOTrade.ModifyTime,
                                          Ltp = MCXFOTrade.Ltp,
                                          ExpiryDate = MCXFOTrade.ExpiryDate,
                                          StrikePrice = MCXFOTrade.StrikePrice,
                                          OptionType = MCXFOTrade.OptionType,
                                          TrnSource = MCXFOTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "MCX")
                    {
                        // MCX branch, reading Variables.cMCXTrade instead of the MCXFO collection.
                        // Each collection is searched on its own, so a number that appears once in
                        // MCX and once in MCXFO is not reported by either branch.
                        master = (from MCXTrade in Variables.cMCXTrade
                                  group MCXTrade by MCXTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Sets the only initialised member of SameTrade, which the
                                    // join below compares against each trade's TradeNo.
                                    Trade = g.Key
                                }).ToList();

                        // Join back against master for MCX. Because master's keys are distinct, no
                        // trade is emitted twice, even when its number occurs many times.
                        tradefoObj = (from MCXTrade in Variables.cMCXTrade
                                      join trade in master on MCXTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Same 28-field copy as the other branches; values pass
                                          // through as stored, with no conversion or filtering of
                                          // any field.
                                          Segment = MCXTrade.Segment,
                                          Symbol = MCXTrade.Symbol,
                                          TradeDate = MCXTrade.TradeDate,
                                          ClientCode = MCXTrade.ClientCode,
                                          OrgClientCode = MCXTrade.OrgClientCode,
                                          InstrumentType = MCXTrade.InstrumentType,
                                          BookType = MCXTrade.BookType,
                                          MarketType = MCXTrade.MarketType,
                                          TrnType = MCXTrade.TrnType,
                                          Quantity = MCXTrade.Quantity,
                                          MarketRate = MCXTrade.MarketRate,
                                          NetRate = MCXTrade.NetRate,
                                          OrderNo = MCXTrade.OrderNo,
                                          TradeNo = MCXTrade.TradeNo,
                                          TradeStatus = MCXTrade.TradeStatus,
                                          TradeTime = MCXTrade.TradeTime,
                                          Branch = MCXTrade.Branch,
                                          UserID = MCXTrade.UserID,
                                          Pro = MCXTrade.Pro,
                                          OrderTime = MCXTrade.OrderTime,
                                          CTCLID = MCXTrade.CTCLID,
                                          TraderID = MCXTrade.TraderID,
                                          ModifyTime = MCXTrade.ModifyTime,
                                          Ltp = MCXTrade.Ltp,
                                          ExpiryDate = MCXTrade.ExpiryDate,
                                          StrikePrice = MCXTrade.StrikePrice,
                                          OptionType = MCXTrade.OptionType,
                                          TrnSource = MCXTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "NCDEX")
                    {
                        // Duplicate search over the NCDEX collection. The whole collection is
                        // enumerated here and again in the join on every call, because nothing is
                        // kept between calls.
                        master = (from NCDEXTrade in Variables.cNCDEXTrade
                                  group NCDEXTrade by NCDEXTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Repeated trade number for NCDEX; an empty collection
                                    // produces no groups at all, leaving master empty.
                                    Trade = g.Key
                                }).ToList();

                        // Keeps only the NCDEX trades whose number is in master. Trades whose
                        // number occurs once are left out entirely rather than flagged.
                        tradefoObj = (from NCDEXTrade in Variables.cNCDEXTrade
                                      join trade in master on NCDEXTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Field copy into TradeFO. Quantity, MarketRate and
                                          // NetRate pass through unchanged, and nothing is summed
                                          // across rows that share a number.
                                          Segment = NCDEXTrade.Segment,
                                          Symbol = NCDEXTrade.Symbol,
                                          TradeDate = NCDEXTrade.TradeDate,
                                          ClientCode = NCDEXTrade.ClientCode,
                                          OrgClientCode = NCDEXTrade.OrgClientCode,
                                          InstrumentType = NCDEXTrade.InstrumentType,
                                          BookType = NCDEXTrade.BookType,
                                          MarketType = NCDEXTrade.MarketType,
                                          TrnType = NCDEXTrade.TrnType,
                                          Quantity = NCDEXTrade.Quantity,
                                          MarketRate = NCDEXTrade.MarketRate,
                                          NetRate = NCDEXTrade.NetRate,
                                          OrderNo = NCDEXTrade.OrderNo,
                                          TradeNo = NCDEXTrade.TradeNo,
                                          TradeStatus = NCDEXTrade.TradeStatus,
                                          TradeTime = NCDEXTrade.TradeTime,
                                          Branch = NCDEXTrade.Branch,
                                          UserID = NCDEXTrade.UserID,
                                          Pro = NCDEXTrade.Pro,
                                          OrderTime = NCDEXTrade.OrderTime,
                                          CTCLID = NCDEXTrade.CTCLID,
                                          TraderID = NCDEXTrade.TraderID,
                                          ModifyTime = NCDEXTrade.ModifyTime,
                                          Ltp = NCDEXTrade.Ltp,
                                          ExpiryDate = NCDEXTrade.ExpiryDate,
                                          StrikePrice = NCDEXTrade.StrikePrice,
                                          OptionType = NCDEXTrade.OptionType,
                                          TrnSource = NCDEXTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "MCXCD")
                    {
                        // Duplicate search for MCXCD. The where clause runs after grouping, so it
                        // filters whole groups rather than individual trades.
                        master = (from MCXCDTrade in Variables.cMCXCDTrade
                                  group MCXCDTrade by MCXCDTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // The group key becomes SameTrade.Trade, the key the following
                                    // join compares against.
                                    Trade = g.Key
                                }).ToList();

                        // Join for MCXCD. Two queries are used because the first reduces the
                        // collection to the repeated numbers, and the second recovers the full
                        // trade rows behind those numbers.
                        tradefoObj = (from MCXCDTrade in Variables.cMCXCDTrade
                                      join trade in master on MCXCDTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Each field is read from the matched trade, not from
                                          // its group, so rows sharing a TradeNo keep their own
                                          // OrderNo, TradeTime and other values.
                                          Segment = MCXCDTrade.Segment,
                                          Symbol = MCXCDTrade.Symbol,
                                          TradeDate = MCXCDTrade.TradeDate,
                                          ClientCode = MCXCDTrade.ClientCode,
                                          OrgClientCode = MCXCDTrade.OrgClientCode,
                                          InstrumentType = MCXCDTrade.InstrumentType,
                                          BookType = MCXCDTrade.BookType,
                                          MarketType = MCXCDTrade.MarketType,
                                          TrnType = MCXCDTrade.TrnType,
                                          Quantity = MCXCDTrade.Quantity,
                                          MarketRate = MCXCDTrade.MarketRate,
                                          NetRate = MCXCDTrade.NetRate,
                                          OrderNo = MCXCDTrade.OrderNo,
                                          TradeNo = MCXCDTrade.TradeNo,
                                          TradeStatus = MCXCDTrade.TradeStatus,
                                          TradeTime = MCXCDTrade.TradeTime,
                                          Branch = MCXCDTrade.Branch,
                                          UserID = MCXCDTrade.UserID,
                                          Pro = MCXCDTrade.Pro,
                                          OrderTime = MCXCDTrade.OrderTime,
                                          CTCLID = MCXCDTrade.CTCLID,
                                          TraderID = MCXCDTrade.TraderID,
                                          ModifyTime = MCXCDTrade.ModifyTime,
                                          Ltp = MCXCDTrade.Ltp,
                                          ExpiryDate = MCXCDTrade.ExpiryDate,
                                          StrikePrice = MCXCDTrade.StrikePrice,
                                          OptionType = MCXCDTrade.OptionType,
                                          TrnSource = MCXCDTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "BSECD")
                    {
                        // Duplicate search over the BSECD collection, using the same grouping and
                        // the same threshold of more than one row as every other branch.
                        master = (from BSECDTrade in Variables.cBSECDTrade
                                  group BSECDTrade by BSECDTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Carries the repeated BSECD number into master for the join
                                    // below.
                                    Trade = g.Key
                                }).ToList();

                        // Join for BSECD. If master is empty, this join yields no rows and
                        // tradefoObj becomes an empty list, not null.
                        tradefoObj = (from BSECDTrade in Variables.cBSECDTrade
                                      join trade in master on BSECDTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // The same 28 properties are copied as in the other
                                          // branches, in the same order.
                                          Segment = BSECDTrade.Segment,
                                          Symbol = BSECDTrade.Symbol,
                                          TradeDate = BSECDTrade.TradeDate,
                                          ClientCode = BSECDTrade.ClientCode,
                                          OrgClientCode = BSECDTrade.OrgClientCode,
                                          InstrumentType = BSECDTrade.InstrumentType,
                                          BookType = BSECDTrade.BookType,
                                          MarketType = BSECDTrade.MarketType,
                                          TrnType = BSECDTrade.TrnType,
                                          Quantity = BSECDTrade.Quantity,
                                          MarketRate = BSECDTrade.MarketRate,
                                          NetRate = BSECDTrade.NetRate,
                                          OrderNo = BSECDTrade.OrderNo,
                                          TradeNo = BSECDTrade.TradeNo,
                                          TradeStatus = BSECDTrade.TradeStatus,
                                          TradeTime = BSECDTrade.TradeTime,
                                          Branch = BSECDTrade.Branch,
                                          UserID = BSECDTrade.UserID,
                                          Pro = BSECDTrade.Pro,
                                          OrderTime = BSECDTrade.OrderTime,
                                          CTCLID = BSECDTrade.CTCLID,
                                          TraderID = BSECDTrade.TraderID,
                                          ModifyTime = BSECDTrade.ModifyTime,
                                          Ltp = BSECDTrade.Ltp,
                                          ExpiryDate = BSECDTrade.ExpiryDate,
                                          StrikePrice = BSECDTrade.StrikePrice,
                                          OptionType = BSECDTrade.OptionType,
                                          TrnSource = BSECDTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "NSECD")
                    {
                        // Duplicate search over the NSECD collection. A number repeated n times
                        // yields one group of n rows and exactly one master entry.
                        master = (from NSECDTrade in Variables.cNSECDTrade
                                  group NSECDTrade by NSECDTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // One SameTrade per repeated NSECD number; its Trade value
                                    // equals the TradeNo of every row in that group.
                                    Trade = g.Key
                                }).ToList();

                        // Join for NSECD. The output holds all n rows for each repeated number and
                        // nothing else from the collection.
                        tradefoObj = (from NSECDTrade in Variables.cNSECDTrade
                                      join trade in master on NSECDTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Copies each matched NSECD trade into a new TradeFO
                                          // with the shared field layout.
                                          Segment = NSECDTrade.Segment,
                                          Symbol = NSECDTrade.Symbol,
                                          TradeDate = NSECDTrade.TradeDate,
                                          ClientCode = NSECDTrade.ClientCode,
                                          OrgClientCode = NSECDTrade.OrgClientCode,
                                          InstrumentType = NSECDTrade.InstrumentType,
                                          BookType = NSECDTrade.BookType,
                                          MarketType = NSECDTrade.MarketType,
                                          TrnType = NSECDTrade.TrnType,
                                          Quantity = NSECDTrade.Quantity,
                                          MarketRate = NSECDTrade.MarketRate,
                                          NetRate = NSECDTrade.NetRate,
                                          OrderNo = NSECDTrade.OrderNo,
                                          TradeNo = NSECDTrade.TradeNo,
                                          TradeStatus = NSECDTrade.TradeStatus,
                                          TradeTime = NSECDTrade.TradeTime,
                                          Branch = NSECDTrade.Branch,
                                          UserID = NSECDTrade.UserID,
                                          Pro = NSECDTrade.Pro,
                                          OrderTime = NSECDTrade.OrderTime,
                                          CTCLID = NSECDTrade.CTCLID,
                                          TraderID = NSECDTrade.TraderID,
                                          ModifyTime = NSECDTrade.ModifyTime,
                                          Ltp = NSECDTrade.Ltp,
                                          ExpiryDate = NSECDTrade.ExpiryDate,
                                          StrikePrice = NSECDTrade.StrikePrice,
                                          OptionType = NSECDTrade.OptionType,
                                          TrnSource = NSECDTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "DGCX")
                    {
                        // Duplicate search over the DGCX collection, reading Variables.cDGCXTrade
                        // twice, first here and again in the join.
                        master = (from DGCXTrade in Variables.cDGCXTrade
                                  group DGCXTrade by DGCXTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Repeated DGCX trade number kept for the join.
                                    Trade = g.Key
                                }).ToList();

                        // Join for DGCX. Trades whose number occurs only once in this collection
                        // are left out of the result.
                        tradefoObj = (from DGCXTrade in Variables.cDGCXTrade
                                      join trade in master on DGCXTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Same projection as the other branches, so DGCX rows
                                          // reach the caller in the common TradeFO shape.
                                          Segment = DGCXTrade.Segment,
                                          Symbol = DGCXTrade.Symbol,
                                          TradeDate = DGCXTrade.TradeDate,
                                          ClientCode = DGCXTrade.ClientCode,
                                          OrgClientCode = DGCXTrade.OrgClientCode,
                                          InstrumentType = DGCXTrade.InstrumentType,
                                          BookType = DGCXTrade.BookType,
                                          MarketType = DGCXTrade.MarketType,
                                          TrnType = DGCXTrade.TrnType,
                                          Quantity = DGCXTrade.Quantity,
                                          MarketRate = DGCXTrade.MarketRate,
                                          NetRate = DGCXTrade.NetRate,
                                          OrderNo = DGCXTrade.OrderNo,
                                          TradeNo = DGCXTrade.TradeNo,
                                          TradeStatus = DGCXTrade.TradeStatus,
                                          TradeTime = DGCXTrade.TradeTime,
                                          Branch = DGCXTrade.Branch,
                                          UserID = DGCXTrade.UserID,
                                          Pro = DGCXTrade.Pro,
                                          OrderTime = DGCXTrade.OrderTime,
                                          CTCLID = DGCXTrade.CTCLID,
                                          TraderID = DGCXTrade.TraderID,
                                          ModifyTime = DGCXTrade.ModifyTime,
                                          Ltp = DGCXTrade.Ltp,
                                          ExpiryDate = DGCXTrade.ExpiryDate,
                                          StrikePrice = DGCXTrade.StrikePrice,
                                          OptionType = DGCXTrade.OptionType,
                                          TrnSource = DGCXTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "BSECOM")
                    {
                        // Duplicate search over the BSECOM collection with the same
                        // group-and-count rule.
                        master = (from BSECOMTrade in Variables.cBSECOMTrade
                                  group BSECOMTrade by BSECOMTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Repeated BSECOM trade number stored as the join key.
                                    Trade = g.Key
                                }).ToList();

                        // Join for BSECOM; each trade whose number is in master yields one
                        // TradeFO.
                        tradefoObj = (from BSECOMTrade in Variables.cBSECOMTrade
                                      join trade in master on BSECOMTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Copies the 28 shared fields from the BSECOM trade.
                                          Segment = BSECOMTrade.Segment,
                                          Symbol = BSECOMTrade.Symbol,
                                          TradeDate = BSECOMTrade.TradeDate,
                                          ClientCode = BSECOMTrade.ClientCode,
                                          OrgClientCode = BSECOMTrade.OrgClientCode,
                                          InstrumentType = BSECOMTrade.InstrumentType,
                                          BookType = BSECOMTrade.BookType,
                                          MarketType = BSECOMTrade.MarketType,
                                          TrnType = BSECOMTrade.TrnType,
                                          Quantity = BSECOMTrade.Quantity,
                                          MarketRate = BSECOMTrade.MarketRate,
                                          NetRate = BSECOMTrade.NetRate,
                                          OrderNo = BSECOMTrade.OrderNo,
                                          TradeNo = BSECOMTrade.TradeNo,
                                          TradeStatus = BSECOMTrade.TradeStatus,
                                          TradeTime = BSECOMTrade.TradeTime,
                                          Branch = BSECOMTrade.Branch,
                                          UserID = BSECOMTrade.UserID,
                                          Pro = BSECOMTrade.Pro,
                                          OrderTime = BSECOMTrade.OrderTime,
                                          CTCLID = BSECOMTrade.CTCLID,
                                          TraderID = BSECOMTrade.TraderID,
                                          ModifyTime = BSECOMTrade.ModifyTime,
                                          Ltp = BSECOMTrade.Ltp,
                                          ExpiryDate = BSECOMTrade.ExpiryDate,
                                          StrikePrice = BSECOMTrade.StrikePrice,
                                          OptionType = BSECOMTrade.OptionType,
                                          TrnSource = BSECOMTrade.TrnSource
                                      }).ToList();
                    }
                    else if (sExchange == "NSECOM")
                    {
                        // Last branch, searching the NSECOM collection for repeated trade numbers.
                        // If sExchange matched none of the codes above or this one, no query runs.
                        master = (from NSECOMTrade in Variables.cNSECOMTrade
                                  group NSECOMTrade by NSECOMTrade.TradeNo
                                  into g
                                where g.Count() > 1
                                select new SameTrade
                                {
                                    // Repeated NSECOM trade number stored as the join key.
                                    Trade = g.Key
                                }).ToList();

                        // Join for NSECOM, returning every stored row whose TradeNo appears more
                        // than once in that collection.
                        tradefoObj = (from NSECOMTrade in Variables.cNSECOMTrade
                                      join trade in master on NSECOMTrade.TradeNo equals trade.Trade
                                      select new TradeFO
                                      {
                                          // Copies the 28 shared fields from the NSECOM trade into
                                          // a new TradeFO.
                                          Segment = NSECOMTrade.Segment,
                                          Symbol = NSECOMTrade.Symbol,
                                          TradeDate = NSECOMTrade.TradeDate,
                                          ClientCode = NSECOMTrade.ClientCode,
                                          OrgClientCode = NSECOMTrade.OrgClientCode,
                                          InstrumentType = NSECOMTrade.InstrumentType,
                                          BookType = NSECOMTrade.BookType,
                                          MarketType = NSECOMTrade.MarketType,
                                          TrnType = NSECOMTrade.TrnType,
                                          Quantity = NSECOMTrade.Quantity,
                                          MarketRate = NSECOMTrade.MarketRate,
                                          NetRate = NSECOMTrade.NetRate,
                                          OrderNo = NSECOMTrade.OrderNo,
                                          TradeNo = NSECOMTrade.TradeNo,
                                          TradeStatus = NSECOMTrade.TradeStatus,
                                          TradeTime = NSECOMTrade.TradeTime,
                                          Branch = NSECOMTrade.Branch,
                                          UserID = NSECOMTrade.UserID,
                                          Pro = NSECOMTrade.Pro,
                                          OrderTime = NSECOMTrade.OrderTime,
                                          CTCLID = NSECOMTrade.CTCLID,
                                          TraderID = NSECOMTrade.TraderID,
                                          ModifyTime = NSECOMTrade.ModifyTime,
                                          Ltp = NSECOMTrade.Ltp,
                                          ExpiryDate = NSECOMTrade.ExpiryDate,
                                          StrikePrice = NSECOMTrade.StrikePrice,
                                          OptionType = NSECOMTrade.OptionType,
                                          TrnSource = NSECOMTrade.TrnSource
                                      }).ToList();
                    }



                }
            }
            catch (Exception e)
            {
                // Logs the exception with this service instance as the source. It is not rethrown,
                // so the caller receives a normal reply carrying null instead of a fault. The
                // caller cannot tell such a failure from a non-admin or unknown-exchange request.
                LogWriter.WriteLog(this, e);
            }
            // Returns the list from the branch that ran, or null when no branch ran or a query
            // threw before its ToList completed.
            return tradefoObj;
        }

    }
}
