/*
 * Builds, for an admin caller, per-user limit-usage rows for each exchange segment named in a
 * comma-separated list. Each of fourteen fixed branches reads the shared limit table in Variables
 * and keeps the entries for its segment. It group-joins them by user id to that segment's trade
 * collection and projects one TerminaWise row per limit entry, with the configured limits beside
 * values computed from the trades. Derivative-style segments split trades into OptionType "FX"
 * records and the rest, feeding value and premium figures separately, while the three cash
 * segments use one trade group. Rows are appended segment by segment into one list; any exception
 * is logged and the list built so far is returned.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using RMS.Logs;
using RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        #region Trade
        /// <summary>
        /// Rows come back only when userinfo is exactly "ADMIN"; any other value returns an empty
        /// list. Output order follows the fixed branch order below, not the order of names in
        /// sExchange. Within a segment, rows follow the enumeration order of
        /// Variables.cUserIdLimit, because a group join keeps the order of its outer sequence.
        /// Naming a segment twice in sExchange does not duplicate its rows, since each branch is
        /// tested only once.
        /// </summary>
        List<TerminaWise> IRmsService.GetTerminalWiseLimitFo(string sExchange, string userinfo, string UserName)
        {
            // Declared and created before the try block so the catch path can still return
            // whatever rows were added before a failure.
            List<TerminaWise> l = null;
            // Callers get an empty list, not null, for a non-admin caller or when no requested
            // segment name matches.
            l = new List<TerminaWise>();
            // Split runs outside the try block, so a null sExchange throws to the caller without
            // being logged. Entries are neither trimmed nor case-folded, and the later Contains
            // checks compare whole array entries. For example, "NSEFO, BSEFO" yields "NSEFO" and "
            // BSEFO", so only NSEFO matches. Likewise "MCX" matches only an entry equal to "MCX",
            // never "MCXFO" or "MCXCD".
            var exchange = sExchange.Split(',');
            // One try block covers every segment, so an exception in one branch skips all later
            // branches. Each branch calls ToList before AddRange, so a failing branch adds none of
            // its rows, while rows from earlier segments stay in the list.
            try
            {
                // Case-sensitive exact comparison: "admin" or any other spelling skips every
                // branch and the empty list is returned.
                if (userinfo == "ADMIN")
                {
                    // NSEFO, BSEFO and MCXFO value each record as Quantity times MarketRate with
                    // no contract multiplier, unlike the MCX, NCDEX, currency, DGCX and COM
                    // branches further down.
                    if (exchange.Contains("NSEFO"))
                    {
                        // The two group joins give every NSEFO limit entry exactly one row, even
                        // when its user has no trades: g holds that UserID's OptionType "FX"
                        // records and g1 all its other records, and empty groups sum to 0 and
                        // count 0. Trace g with +10 at 100 and -4 at 50: NetFoValue 1000 - 200 =
                        // 800, FoTurnover 1000 + 200 = 1200, BuyValueUtilise 1000,
                        // SellValueUtilise 200. With BuyLimit 500, BuyValueUtilisePer is 1000 /
                        // 500 * 100 = 200, so percentages are not capped at 100.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "NSEFO")
                                    join o in Variables.cNSEFOTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cNSEFOTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // ul is the whole limit entry, so the projection reads its
                                        // fields through c.ul.Value. Trace g1 with +3 at
                                        // MarketRate 8 and -2 at MarketRate 5, StrikePrice 100:
                                        // NetPremium 24 - 10 = 14, BuyPremiumUtilise 24,
                                        // SellPremiumUtilise (5 + 100) * 2 = 210. Sold records
                                        // thus count strike plus rate while bought records count
                                        // rate only. With the two g records from above, NoOfTrade
                                        // is 4.
                                        ul,
                                        g,
                                        g1
                                    }).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0) ? ml.Quantity * ml.MarketRate : ((ml.Quantity * ml.MarketRate) * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice)) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)) / c.ul.Value.BuyLimit)*100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) : 0) * -1))/c.ul.Value.SellLimit)*100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * -1 : 0)/c.ul.Value.SellPremium)*100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)/c.ul.Value.BuyPremium)*100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same shape and formulas as the NSEFO branch, against cBSEFOTrade and BSEFO
                    // limit entries. Every percentage divides by a field of the limit entry
                    // (BuyLimit, SellLimit, SellPremium, BuyPremium). For a zero limit the result
                    // follows the division rules of that field's numeric type, and any exception
                    // raised there is caught below, dropping this and every later segment.
                    if (exchange.Contains("BSEFO"))
                    {
                        // Rows originate only from limit entries, so trades whose UserID has no
                        // BSEFO limit entry never appear in the output. Two BSEFO limit entries
                        // with the same UserId each receive a full copy of that user's trade
                        // groups, so the trades are counted in both rows.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "BSEFO")
                                    join o in Variables.cBSEFOTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cBSEFOTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // The fields ending in o (BuyValueo, SellValueo,
                                        // SellPremiumo, BuyPremiumo) are copied straight from the
                                        // matching limit fields and are never derived from trades.
                                        // FoTurnover and NetFoValue read only g, so premium
                                        // records in g1 affect only the premium figures and
                                        // NoOfTrade.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                new TerminaWise
                                {
                                    TerminalId = c.ul.Value.UserId,
                                    Description = c.ul.Value.Description,
                                    Exchange = c.ul.Value.Segment,
                                    NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                    NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                    FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : ((ml.Quantity * ml.MarketRate) * -1))),
                                    NoOfTrade = c.g.Count() + c.g1.Count(),
                                    BuyValue = c.ul.Value.BuyLimit,
                                    SellValue = c.ul.Value.SellLimit,
                                    SellPremium = c.ul.Value.SellPremium,
                                    BuyPremium = c.ul.Value.BuyPremium,
                                    BuyValueo = c.ul.Value.BuyLimito,
                                    SellValueo = c.ul.Value.SellLimito,
                                    SellPremiumo = c.ul.Value.SellPremiumo,
                                    BuyPremiumo = c.ul.Value.BuyPremiumo,
                                    BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)),
                                    SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                    SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice)) * -1 : 0),
                                    BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0),
                                    BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)) / c.ul.Value.BuyLimit) * 100,
                                    SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                    SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                    BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0) / c.ul.Value.BuyPremium) * 100,
                                    User = c.ul.Value.User
                                }).ToList());
                    }
                    // Last branch without a multiplier; it differs from the BSEFO branch only in
                    // reading cMCXFOTrade and MCXFO limit entries.
                    if (exchange.Contains("MCXFO"))
                    {
                        // Each join filters the whole trade collection on its own, so every record
                        // lands in exactly one of g or g1 for its user. A record with a null
                        // OptionType goes to g1, because null != "FX" is true.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "MCXFO")
                                    join o in Variables.cMCXFOTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cMCXFOTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // SellValueUtilisePer applies -1 outside the conditional,
                                        // which matches the SellValueUtilise form. A record of -4
                                        // at 50 gives (-200) * -1 = 200, and a bought record gives
                                        // 0 * -1 = 0. With SellLimit 1000 the percentage is 200 /
                                        // 1000 * 100 = 20.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : (ml.Quantity * ml.MarketRate) * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice)) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // From here through NSECOM, every value also multiplies by the record's
                    // CoMultiplier and LotSize. Trace Quantity 2, MarketRate 50, CoMultiplier 10,
                    // LotSize 1: the record adds 1000 to NetFoValue, FoTurnover and
                    // BuyValueUtilise. With Quantity -2 instead, it adds -1000 to NetFoValue and
                    // +1000 to both FoTurnover and SellValueUtilise.
                    if (exchange.Contains("MCX"))
                    {
                        // Segment is compared exactly with "MCX", so limit entries for MCXFO or
                        // MCXCD never enter this branch even when those names were also requested.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "MCX")
                                    join o in Variables.cMCXTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cMCXTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // Sold premium records scale strike plus rate by both
                                        // multipliers. Quantity -1, StrikePrice 100, MarketRate 4,
                                        // CoMultiplier 5, LotSize 2 gives (100 + 4) * 1 * 5 * 2 =
                                        // 1040 in SellPremiumUtilise. NetPremium takes only -1 * 4
                                        // * 5 * 2 = -40 from the same record.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas as the MCX branch, reading cNCDEXTrade and NCDEX
                    // limit entries.
                    if (exchange.Contains("NCDEX"))
                    {
                        // CoMultiplier and LotSize are read per trade record, so records for one
                        // user can scale differently. A record with either factor at 0 adds
                        // nothing to any value sum, yet still counts toward NoOfTrade.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "NCDEX")
                                    join o in Variables.cNCDEXTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cNCDEXTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // TerminalId, Description, Exchange and User all come from
                                        // the limit entry rather than from trade records, so a
                                        // user with no trades still gets a fully labelled row
                                        // whose computed figures are zero.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas, reading cMCXCDTrade and MCXCD limit entries; the
                    // branch runs only when "MCXCD" is an exact entry of the split list.
                    if (exchange.Contains("MCXCD"))
                    {
                        // In every branch, FoTurnover equals BuyValueUtilise plus
                        // SellValueUtilise, and NetFoValue equals BuyValueUtilise minus
                        // SellValueUtilise. Records with Quantity 0 add 0 to all of them. Any
                        // change to one of these formulas must be mirrored in the others to keep
                        // those identities.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "MCXCD")
                                    join o in Variables.cMCXCDTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cMCXCDTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // NetPremium leaves out StrikePrice, so it is not
                                        // BuyPremiumUtilise minus SellPremiumUtilise. With the
                                        // earlier trace (24 bought, 210 sold including strike),
                                        // the difference would be -186, while NetPremium is 14.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas, reading cBSECDTrade and BSECD limit entries.
                    if (exchange.Contains("BSECD"))
                    {
                        // ToList inside AddRange enumerates the limit table and trade collection
                        // at once, so the rows reflect the contents of Variables at the moment
                        // this branch runs, not at the moment the list is read.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "BSECD")
                                    join o in Variables.cBSECDTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cBSECDTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // NoOfTrade adds the record counts of both groups, so for
                                        // these segments it counts records of every OptionType for
                                        // the user, not only the "FX" records behind the value
                                        // figures.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas, reading cNSECDTrade and NSECD limit entries.
                    if (exchange.Contains("NSECD"))
                    {
                        // The group join keys on ul.Value.UserId against each record's UserID with
                        // default equality, so for string ids a difference in case or surrounding
                        // spaces leaves the record out of the user's groups.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "NSECD")
                                    join o in Variables.cNSECDTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cNSECDTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // BuyPremiumUtilisePer divides the bought premium by the
                                        // entry's BuyPremium limit. Bought premium 24 against
                                        // BuyPremium 48 gives 24 / 48 * 100 = 50.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas, reading cDGCXTrade and DGCX limit entries.
                    if (exchange.Contains("DGCX"))
                    {
                        // Both OptionType filters scan the whole DGCX trade collection, so the
                        // cost of this branch grows with all DGCX records, not only those of users
                        // who hold a limit entry.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "DGCX")
                                    join o in Variables.cDGCXTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cDGCXTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // SellPremiumUtilisePer repeats the SellPremiumUtilise sum
                                        // with its factors reordered, so the 1040 traced above
                                        // against a SellPremium limit of 2080 gives 50.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Same multiplied formulas, reading cBSECOMTrade and BSECOM limit entries.
                    if (exchange.Contains("BSECOM"))
                    {
                        // A user can appear once per segment, so the same TerminalId may occur in
                        // several rows of the result, told apart by Exchange.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "BSECOM")
                                    join o in Variables.cBSECOMTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cBSECOMTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // The limit fields are read from the limit entry each time
                                        // they are used, so BuyValue and the BuyValueUtilisePer
                                        // denominator always come from the same entry.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Last derivative-style branch: multiplied formulas over cNSECOMTrade and
                    // NSECOM limit entries.
                    if (exchange.Contains("NSECOM"))
                    {
                        // Only entries whose Segment is exactly "NSECOM" qualify; an "NSECOM"
                        // entry in sExchange pulls no NSECM rows, because array Contains compares
                        // whole strings.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "NSECOM")
                                    join o in Variables.cNSECOMTrade.Where(ml => ml.OptionType == "FX") on ul.Value.UserId equals o.UserID into g
                                    join oo in Variables.cNSECOMTrade.Where(ml => ml.OptionType != "FX") on ul.Value.UserId equals oo.UserID into g1
                                    select new
                                    {
                                        // After this branch, the remaining three segments build a
                                        // different row shape, so consumers of the list must look
                                        // at Exchange to know which fields were filled.
                                        ul,
                                        g,
                                        g1
                                    }
                                    ).Select(c =>
                                    new TerminaWise
                                    {
                                        TerminalId = c.ul.Value.UserId,
                                        Description = c.ul.Value.Description,
                                        Exchange = c.ul.Value.Segment,
                                        NetFoValue = c.g.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        NetPremium = c.g1.Sum(ml => ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize),
                                        FoTurnover = c.g.Sum(ml => (ml.Quantity > 0 ? ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize : ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize * -1)),
                                        NoOfTrade = c.g.Count() + c.g1.Count(),
                                        BuyValue = c.ul.Value.BuyLimit,
                                        SellValue = c.ul.Value.SellLimit,
                                        SellPremium = c.ul.Value.SellPremium,
                                        BuyPremium = c.ul.Value.BuyPremium,
                                        BuyValueo = c.ul.Value.BuyLimito,
                                        SellValueo = c.ul.Value.SellLimito,
                                        SellPremiumo = c.ul.Value.SellPremiumo,
                                        BuyPremiumo = c.ul.Value.BuyPremiumo,
                                        BuyValueUtilise = (c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)),
                                        SellValueUtilise = c.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        SellPremiumUtilise = c.g1.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * (ml.MarketRate + ml.StrikePrice) * ml.CoMultiplier * ml.LotSize) * -1 : 0),
                                        BuyPremiumUtilise = c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0),
                                        BuyValueUtilisePer = ((c.g.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0)) / c.ul.Value.BuyLimit) * 100,
                                        SellValueUtilisePer = ((c.g.Sum(ml => (ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) * -1)) / c.ul.Value.SellLimit) * 100,
                                        SellPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity < 0 ? (ml.StrikePrice + ml.MarketRate) * (ml.Quantity) * ml.CoMultiplier * ml.LotSize * -1 : 0) / c.ul.Value.SellPremium) * 100,
                                        BuyPremiumUtilisePer = (c.g1.Sum(ml => ml.Quantity > 0 ? (ml.Quantity * ml.MarketRate * ml.CoMultiplier * ml.LotSize) : 0) / c.ul.Value.BuyPremium) * 100,
                                        User = c.ul.Value.User
                                    }).ToList());
                    }
                    // Cash branch: one group join against cNSEEQTrade with no OptionType split and
                    // no multipliers. It sets NetValue and CashTurnover instead of NetFoValue and
                    // FoTurnover, and leaves the premium fields and their o counterparts
                    // unassigned.
                    if (exchange.Contains("NSECM"))
                    {
                        // Trace +5 at 200 and -5 at 210: NetValue 1000 - 1050 = -50, CashTurnover
                        // 2050, BuyValueUtilise 1000, SellValueUtilise 1050, NoOfTrade 2. Every
                        // limit entry still yields a row, with zeros when the user has no records.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "NSECM")
                                    join o in Variables.cNSEEQTrade on ul.Value.UserId equals o.UserID into g
                                    select new
                                    {
                                        // The Select lambda reuses the name ul for the anonymous
                                        // object, so ul.ul.Value is the limit entry and ul.g the
                                        // user's trade group.
                                        ul,
                                        g
                                    }
                                    ).Select(ul =>
                                    new TerminaWise
                                    {
                                        TerminalId = ul.ul.Value.UserId,
                                        Description = ul.ul.Value.Description,
                                        Exchange = ul.ul.Value.Segment,
                                        NetValue = ul.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                        CashTurnover = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : ml.Quantity * ml.MarketRate * -1),
                                        NoOfTrade = ul.g.Count(),
                                        BuyValue = ul.ul.Value.BuyLimit,
                                        SellValue = ul.ul.Value.SellLimit,
                                        BuyValueo = ul.ul.Value.BuyLimito,
                                        SellValueo = ul.ul.Value.SellLimito,
                                        BuyValueUtilise = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                        SellValueUtilise = ul.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                        BuyValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0))/ ul.ul.Value.BuyLimit)*100,
                                        SellValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * -1 : 0))/ ul.ul.Value.SellLimit)*100,
                                        User = ul.ul.Value.User
                                    }).ToList());
                    }
                    // Same cash formulas as NSECM, reading cBSEEQTrade and BSECM limit entries.
                    if (exchange.Contains("BSECM"))
                    {
                        // Each record is valued as Quantity times MarketRate only, so a record in
                        // this collection that carries a lot size or multiplier would not be
                        // scaled here.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "BSECM")
                                    join o in Variables.cBSEEQTrade on ul.Value.UserId equals o.UserID into g
                                    select new
                                    {
                                        // SellValueUtilisePer puts the -1 inside the conditional
                                        // here, which gives the same result as SellValueUtilise:
                                        // -5 at 210 yields 1050, and with SellLimit 2100 the
                                        // percentage is 50.
                                        ul,
                                        g
                                    }
                                    ).Select(ul =>
                                new TerminaWise
                                {
                                    TerminalId = ul.ul.Value.UserId,
                                    Description = ul.ul.Value.Description,
                                    Exchange = ul.ul.Value.Segment,
                                    NetValue = ul.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                    CashTurnover = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : ml.Quantity * ml.MarketRate * -1),
                                    NoOfTrade = ul.g.Count(),
                                    BuyValue = ul.ul.Value.BuyLimit,
                                    SellValue = ul.ul.Value.SellLimit,
                                    BuyValueo = ul.ul.Value.BuyLimito,
                                    SellValueo = ul.ul.Value.SellLimito,
                                    BuyValueUtilise = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                    SellValueUtilise = ul.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                    BuyValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0))/ ul.ul.Value.BuyLimit)*100,
                                    SellValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * -1 : 0))/ ul.ul.Value.SellLimit)*100,
                                    User = ul.ul.Value.User
                                    }).ToList());
                    }
                    // Last branch: the same cash formulas over cMCXEQTrade and MCXCM limit
                    // entries. Unlike the MCX branch, it applies no CoMultiplier or LotSize.
                    if (exchange.Contains("MCXCM"))
                    {
                        // Selected only by an exact "MCXCM" entry, independent of whether "MCX"
                        // was requested.
                        l.AddRange((from ul in Variables.cUserIdLimit.Where(ul => ul.Value.Segment == "MCXCM")
                                    join o in Variables.cMCXEQTrade on ul.Value.UserId equals o.UserID into g
                                    select new
                                    {
                                        // As in the other cash branches, CashTurnover equals
                                        // BuyValueUtilise plus SellValueUtilise, and NetValue
                                        // equals their difference.
                                        ul,
                                        g
                                    }
                                    ).Select(ul =>
                                    new TerminaWise
                                    {
                                        TerminalId = ul.ul.Value.UserId,
                                        Description = ul.ul.Value.Description,
                                        Exchange = ul.ul.Value.Segment,
                                        NetValue = ul.g.Sum(ml => ml.Quantity * ml.MarketRate),
                                        CashTurnover = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : ml.Quantity * ml.MarketRate * -1),
                                        NoOfTrade = ul.g.Count(),
                                        BuyValue = ul.ul.Value.BuyLimit,
                                        SellValue = ul.ul.Value.SellLimit,
                                        BuyValueo = ul.ul.Value.BuyLimito,
                                        SellValueo = ul.ul.Value.SellLimito,
                                        BuyValueUtilise = ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0),
                                        SellValueUtilise = ul.g.Sum(ml => ml.Quantity < 0 ? (ml.Quantity * ml.MarketRate) * -1 : 0),
                                        BuyValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity > 0 ? ml.Quantity * ml.MarketRate : 0))/ ul.ul.Value.BuyLimit)*100,
                                        SellValueUtilisePer = ((ul.g.Sum(ml => ml.Quantity < 0 ? ml.Quantity * ml.MarketRate * -1 : 0))/ ul.ul.Value.SellLimit)*100,
                                        User = ul.ul.Value.User
                                    }).ToList());
                    }

                }
            }
            catch (Exception ex)
            {
                // The exception is logged with this service instance as the source and is not
                // rethrown, so the caller receives a normal return either way; only the log
                // records the failure.
                LogWriter.WriteLog(this, ex);
            }
            // Holds the rows of every segment whose branch finished before any failure, or is
            // empty when nothing matched.
            return l;
        }

        #endregion Trade.
    }
}
