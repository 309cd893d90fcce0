/*
 * Finds the large orders in one exchange segment's in-memory trade book and returns every trade
 * that belongs to them. An admin caller names a segment, and the matching branch groups that
 * segment's trade collection in Variables by OrderNo and sums a value per order. The formula
 * depends on the segment: Quantity × MarketRate, then × LotSize for MCXFO, then also ×
 * CoMultiplier for the commodity and currency segments. Orders whose total is strictly above the
 * segment's LargeTrade setting in Variables.cSegmentInfo are kept. A second pass joins the same
 * collection back on those order numbers and copies each matching trade into a new TradeFO.
 * Non-admin callers, unmatched segment codes and any exception all lead to a null return, and
 * exceptions are also logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Trades;

namespace WcfRmsService
{
    public partial class RmsService
    {
        /// <summary>
        /// Explicit implementation of the IRmsService contract, so it can only be reached through
        /// that interface and not through an RmsService reference. The result has three possible
        /// shapes: null (not admin, unknown segment, or an exception), an empty list (a known
        /// segment with no order above its threshold), or the trades of every qualifying order.
        /// Each segment branch runs two passes over the same shared collection, one to pick the
        /// order numbers and one to collect their trades, so the collection's contents at both
        /// moments decide the result.
        /// </summary>
        List<TradeFO> IRmsService.GetLargeTradeFO(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless a segment branch reaches its final ToList, which is why a caller
            // outside the admin path, or one hit by an exception, gets null rather than an empty
            // list.
            List<TradeFO> objListTrade = default(List<TradeFO>);
            // Holds the qualifying order numbers for the chosen segment. GroupBy keys are
            // distinct, so each order number appears once and the later join cannot return a trade
            // twice.
            List<SameTrade> command = default(List<SameTrade>);
            // Everything that touches the shared collections and the segment settings sits inside
            // this try, so any exception from grouping, summing or the settings lookup ends in the
            // catch below.
            try
            {
                // Exact, case-sensitive string match, so a value such as "admin" in another case
                // fails and falls through to return null with no logging.
                if (userinfo == "ADMIN")
                {
                    #region NSEFO

                    // Segment codes are matched exactly and in this order. A code matching none of
                    // the branches leaves both locals at their default and the method returns
                    // null.
                    if (sExchange == "NSEFO")
                    {
                        // Order value for NSEFO is the sum of Quantity × MarketRate over all fills
                        // of the order, and this formula uses neither LotSize nor CoMultiplier.
                        // Example: fills of 100 @ 250 and 50 @ 250 give 25000 + 12500 = 37500.
                        // With LargeTrade = 30000 the order qualifies, and with LargeTrade = 37500
                        // it does not, because the test is strict.
                        command = Variables.cNSEFOTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();
                        // When no order passes the threshold, command is an empty list. The join
                        // below then yields an empty list, so the caller sees an empty result
                        // instead of null.
                        if (command != null)
                        {
                            // Inner join from the full NSEFO collection onto the qualifying order
                            // numbers. Every fill of a large order is returned, including fills
                            // that are small on their own. Enumerable.Join keeps the order of the
                            // outer sequence, so rows come out in the collection's own order.
                            objListTrade = (from ml in Variables.cNSEFOTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Each row is a new TradeFO filled field by field
                                                // from the stored trade. Callers therefore receive
                                                // separate objects, not the entries of the shared
                                                // collection, although reference-typed field values
                                                // still point to the same instances.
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
                                                TrnSource = ml.TrnSource,
                                            }).ToList();
                        }
                    }
                    #endregion

                    #region BSEFO

                    else if (sExchange == "BSEFO")
                    {
                        // BSEFO uses the same per-order formula as NSEFO, Quantity × MarketRate
                        // summed across fills, and looks up its own threshold under the "BSEFO"
                        // key. The two segments can therefore flag different orders even for
                        // identical trades.
                        command = Variables.cBSEFOTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // An empty set of qualifying orders leads to an empty list from the join
                        // rather than to null, just as in the NSEFO branch.
                        if (command != null)
                        {
                            // Joins the BSEFO collection with itself by way of the qualifying
                            // order numbers. It reads Variables.cBSEFOTrade a second time, so a
                            // trade added between the two passes is returned only if its order
                            // already qualified in the first pass.
                            objListTrade = (from ml in Variables.cBSEFOTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Copies the same set of fields as every other
                                                // branch, so callers get a uniform TradeFO shape
                                                // whatever the segment.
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
                    #endregion

                    #region MCXFO

                    else if (sExchange == "MCXFO")
                    {
                        // MCXFO multiplies each fill by LotSize as well: Quantity × MarketRate ×
                        // LotSize. Example: 2 @ 5000 with LotSize 100 gives 1,000,000. The sum is
                        // cast to decimal before the strict comparison with the MCXFO threshold.
                        command = Variables.cMCXFOTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // No MCXFO order above the threshold gives an empty command list, and so
                        // an empty, non-null result.
                        if (command != null)
                        {
                            // Collects every MCXFO fill whose OrderNo is among the qualifying
                            // keys, in the collection's order.
                            objListTrade = (from ml in Variables.cMCXFOTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // LotSize is used in the threshold test but is not
                                                // among the copied fields. A caller cannot rebuild
                                                // the order value from the returned rows alone.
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
                    #endregion

                    #region MCX

                    else if (sExchange == "MCX")
                    {
                        // MCX applies the fullest formula: Quantity × MarketRate × CoMultiplier ×
                        // LotSize for each fill, summed per order. Example: 3 @ 60 with
                        // CoMultiplier 10 and LotSize 1 gives 1800 for that fill. A CoMultiplier
                        // or LotSize of zero makes the fill count as nothing toward the order's
                        // total.
                        command = Variables.cMCXTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // An empty result from the grouping step carries through as an empty list,
                        // not null.
                        if (command != null)
                        {
                            // Second pass over Variables.cMCXTrade that returns all fills of the
                            // flagged orders. Grouping and joining both key on OrderNo, so the two
                            // passes must use the same key to stay consistent.
                            objListTrade = (from ml in Variables.cMCXTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Neither CoMultiplier nor LotSize is copied, so the
                                                // returned rows show Quantity and MarketRate but not
                                                // the factors that made the order qualify.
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
                    #endregion

                    #region NCDEX

                    else if (sExchange == "NCDEX")
                    {
                        // NCDEX uses the four-factor formula of the MCX branch against its own
                        // "NCDEX" threshold. Orders are summed across all their fills before the
                        // comparison, so many small fills of one order can together cross the
                        // limit.
                        command = Variables.cNCDEXTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // With no qualifying NCDEX order the join yields an empty list.
                        if (command != null)
                        {
                            // Returns every NCDEX trade whose order number is in command. Because
                            // those keys are distinct, each stored trade appears at most once in
                            // the output.
                            objListTrade = (from ml in Variables.cNCDEXTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Builds new TradeFO objects with the same field
                                                // list as the other segments.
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
                    #endregion

                    #region MCXCD

                    else if (sExchange == "MCXCD")
                    {
                        // MCXCD also sums Quantity × MarketRate × CoMultiplier × LotSize per order
                        // and keeps orders strictly above the "MCXCD" threshold. An order exactly
                        // at the limit is left out.
                        command = Variables.cMCXCDTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // An empty command list gives an empty result list here as well.
                        if (command != null)
                        {
                            // Joins Variables.cMCXCDTrade back onto the qualifying order numbers,
                            // keeping the collection's order of trades.
                            objListTrade = (from ml in Variables.cMCXCDTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Field-by-field copy into a new TradeFO, matching
                                                // every other segment branch.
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
                    #endregion

                    #region BSECD

                    else if (sExchange == "BSECD")
                    {
                        // BSECD shares the four-factor per-order sum and compares it with the
                        // threshold stored under "BSECD". The settings lookup happens inside the
                        // Where predicate, so it runs once per order group, and a failure there is
                        // caught and logged with a null return.
                        command = Variables.cBSECDTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // If no BSECD order qualifies, the result is an empty list, not null.
                        if (command != null)
                        {
                            // Second pass over Variables.cBSECDTrade that picks up all fills of
                            // the qualifying orders.
                            objListTrade = (from ml in Variables.cBSECDTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Each matching BSECD trade becomes a new TradeFO
                                                // with the common field set.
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
                    #endregion

                    #region NSECD

                    else if (sExchange == "NSECD")
                    {
                        // NSECD uses the same four-factor formula against the "NSECD" threshold.
                        // Example: fills of 1000 and 500 units at 83 with CoMultiplier 1 and
                        // LotSize 1 give 83000 + 41500 = 124500 for the order.
                        command = Variables.cNSECDTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // When nothing crosses the NSECD threshold, the join produces an empty
                        // list.
                        if (command != null)
                        {
                            // Returns every NSECD fill of each flagged order, in the order the
                            // collection holds them.
                            objListTrade = (from ml in Variables.cNSECDTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Copies the common TradeFO fields from each matched
                                                // NSECD trade.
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
                    #endregion

                    #region DGCX

                    else if (sExchange == "DGCX")
                    {
                        // DGCX follows the four-factor per-order sum and the strict comparison
                        // against the "DGCX" entry in the segment settings.
                        command = Variables.cDGCXTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // An empty set of DGCX orders yields an empty, non-null result.
                        if (command != null)
                        {
                            // Joins Variables.cDGCXTrade onto the qualifying order numbers, so all
                            // fills of a large order are returned, not only its biggest one.
                            objListTrade = (from ml in Variables.cDGCXTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Same field-by-field construction of new TradeFO
                                                // rows as the other branches.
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
                    #endregion

                    #region BSECOM

                    else if (sExchange == "BSECOM")
                    {
                        // BSECOM sums Quantity × MarketRate × CoMultiplier × LotSize per order and
                        // keeps orders whose total exceeds the "BSECOM" threshold.
                        command = Variables.cBSECOMTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // No qualifying BSECOM order means an empty list is returned.
                        if (command != null)
                        {
                            // Reads Variables.cBSECOMTrade again to collect the trades of the
                            // flagged orders, in collection order.
                            objListTrade = (from ml in Variables.cBSECOMTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Each matched BSECOM trade is copied into a new
                                                // TradeFO with the shared field list.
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
                    #endregion

                    #region NSECOM

                    else if (sExchange == "NSECOM")
                    {
                        // NSECOM, the last segment checked, uses the same four-factor sum and
                        // strict comparison against the "NSECOM" threshold. Any code not matched
                        // by now leaves the result null.
                        command = Variables.cNSECOMTrade.GroupBy(sn => sn.OrderNo).Where(g => (decimal)g.Sum(sn => sn.Quantity * sn.MarketRate * sn.CoMultiplier * sn.LotSize) > Variables.cSegmentInfo[sExchange].LargeTrade).Select(g => new SameTrade
                        {
                            Trade = g.Key
                        }).ToList();

                        // An empty set of qualifying NSECOM orders gives an empty result list.
                        if (command != null)
                        {
                            // Joins Variables.cNSECOMTrade onto the flagged order numbers and
                            // returns each of their fills once.
                            objListTrade = (from ml in Variables.cNSECOMTrade
                                            join c in command on ml.OrderNo equals c.Trade
                                            select new TradeFO
                                            {
                                                // Builds the NSECOM output rows with the same
                                                // TradeFO fields as every other segment.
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
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged against this service instance and not rethrown, so the
                // caller sees only a null return and has to check the log for the cause.
                LogWriter.WriteLog(this, ex);
            }
            // objListTrade is assigned only as the last step of a branch. An exception raised
            // anywhere before that assignment leaves it null, so a partly built list is never
            // returned.
            return objListTrade;
        }
    }
}
