/*
 * Finds trades whose booked rate has moved more than a per-segment percentage away from the latest
 * traded price, and returns copies of them as TradeFO records. The interface method uses the
 * exchange name to pick a trade collection and a rate collection held on Variables. It joins each
 * trade to its contract's rate entry and keeps the trade numbers that exceed the threshold in
 * Variables.cSegmentInfo. It then joins those numbers back to the same trade collection and maps
 * each hit through CreateAwayFromMarketTradeFO. Only an ADMIN caller with a recognised exchange
 * name gets a list; every other case, and any exception (which is logged), returns null.
 */
using RMS.Trades;
using RMS.Global;
using RMS.Logs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// This is an explicit interface implementation, so callers reach it only through
        /// IRmsService. A recognised exchange with no qualifying trades returns an empty list, not
        /// null. The caller can therefore tell "nothing away from market" apart from "not allowed,
        /// unknown exchange or failed".
        /// </summary>
        List<TradeFO> IRmsService.GetAwayfrommarketpriceFO(string sExchange, string userinfo, string UserName)
        {
            // e is assigned only after a branch's second query has fully materialised. An
            // exception in either query therefore leaves it null.
            List<TradeFO> e = null;
            List<SameTrade> f = null;
            try
            {
                // The check is an exact, case-sensitive string match. Any other userinfo value,
                // including null, skips every branch and returns null.
                if (userinfo == "ADMIN")
                {
                    // Every branch except DGCX follows the same pattern: match on the exchange
                    // name, select trades by price drift, then rebuild full records from the trade
                    // numbers found. An exchange name that matches no branch falls through and
                    // returns null.
                    if (sExchange == "NSEFO")
                    {
                        // Anonymous-type join keys compare member by member, so a trade matches a
                        // rate entry only when instrument type, symbol, expiry day, option type
                        // and strike all agree. Taking ExpiryDate.Date on both sides drops the
                        // time of day, so differing times on the same expiry still match. The
                        // threshold is MarketRate times AwayfromMarket over 100. For example, with
                        // MarketRate 200 and AwayfromMarket 5 the threshold is 10. An LTP of 211
                        // gives a gap of 11 and the trade is kept, while 209 gives 9 and it is
                        // not. ToList runs the check once, here, before the second join.
                        f = (from sn in Variables.cNSEFOTrade
                             join ltp in Variables.cNSEFORateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        // A hash join on TradeNo recovers the full trade objects for the selected
                        // numbers. A trade number that appears n times in f, for example because
                        // several rate entries matched it, yields n copies in the result. Two
                        // trades sharing a number multiply the same way.
                        e = (from ml in Variables.cNSEFOTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "BSEFO")
                    {
                        // The key shape and the percentage threshold are the same as in the NSEFO
                        // branch. Only the source collections and the segment key passed to
                        // cSegmentInfo differ.
                        f = (from sn in Variables.cBSEFOTrade
                             join ltp in Variables.cBSEFORateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cBSEFOTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "MCXFO")
                    {
                        // The segment settings are looked up with the incoming exchange string, so
                        // the cSegmentInfo key must match the branch name exactly.
                        f = (from sn in Variables.cMCXFOTrade
                             join ltp in Variables.cMCXFORateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cMCXFOTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "MCX")
                    {
                        f = (from sn in Variables.cMCXTrade
                             join ltp in Variables.cMCXRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cMCXTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "NCDEX")
                    {
                        f = (from sn in Variables.cNCDEXTrade
                             join ltp in Variables.cNCDEXRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cNCDEXTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "MCXCD")
                    {
                        f = (from sn in Variables.cMCXCDTrade
                             join ltp in Variables.cMCXCDRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        // The second query re-reads the live trade collection rather than reusing
                        // the rows from the first query. Only the trade number links the two
                        // steps.
                        e = (from ml in Variables.cMCXCDTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "NSECD")
                    {
                        f = (from sn in Variables.cNSECDTrade
                             join ltp in Variables.cNSECDRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cNSECDTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "BSECD")
                    {
                        f = (from sn in Variables.cBSECDTrade
                             join ltp in Variables.cBSECDRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cBSECDTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "DGCX")
                    {
                        // DGCX contracts are matched on the trade's ContractId against the rate
                        // entry's Token, not on the instrument attributes used by the other
                        // branches. The drift rule and threshold are otherwise identical.
                        f = (from sn in Variables.cDGCXTrade
                             join ltp in Variables.cDGCXRatetoken
                             on sn.ContractId equals ltp.Value.Token
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cDGCXTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "BSECOM")
                    {
                        f = (from sn in Variables.cBSECOMTrade
                             join ltp in Variables.cBSECOMRateSymbol
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cBSECOMTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                    else if (sExchange == "NSECOM")
                    {
                        // The rate source here is cNSECOMRate, but the composite key and the
                        // threshold logic match the other attribute-based branches.
                        f = (from sn in Variables.cNSECOMTrade
                             join ltp in Variables.cNSECOMRate
                             on new { sn.InstrumentType, sn.Symbol, ExpiryDate = sn.ExpiryDate.Date, sn.OptionType, sn.StrikePrice }
                             equals new { ltp.Value.InstrumentType, ltp.Value.Symbol, ExpiryDate = ltp.Value.ExpiryDate.Date, ltp.Value.OptionType, ltp.Value.StrikePrice }
                             where (decimal)Math.Abs(ltp.Value.Ltp - sn.MarketRate) > (decimal)sn.MarketRate * Variables.cSegmentInfo[sExchange].AwayfromMarket / 100
                             select new SameTrade { Trade = sn.TradeNo }).ToList();
                        e = (from ml in Variables.cNSECOMTrade
                             join c in f on ml.TradeNo equals c.Trade
                             select CreateAwayFromMarketTradeFO(ml)).ToList();
                    }
                }
            }
            catch (Exception g)
            {
                // Any exception from the queries, the segment lookup or the mapping is logged with
                // this service instance. It is not rethrown, so the caller sees only a null
                // result.
                LogWriter.WriteLog(this, g);
            }
            // The result is null for non-ADMIN callers, unknown exchanges and failures. Otherwise
            // it is the list built by the selected branch.
            return e;
        }

        /// <summary>
        /// This method takes the shared base type so that every segment's trade collection can use
        /// one mapper. Each field is copied one to one into a new TradeFO, so changes to the
        /// returned objects do not touch the stored trades.
        /// </summary>
        private static TradeFO CreateAwayFromMarketTradeFO(FOTradeBase ml)
        {
            // Ltp comes from the trade's own stored value, not from the rate entry that triggered
            // the match. The price shown can therefore differ from the one used in the threshold
            // test.
            return new TradeFO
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
            };
        }
    }
}
