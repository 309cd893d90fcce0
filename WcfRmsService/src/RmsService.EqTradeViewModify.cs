/*
 * Builds a per-client equity trade summary for one exchange, limited to the clients that a role
 * and user name select. One service method chooses a client filter from the role string and one of
 * three in-memory trade collections from the exchange string. It then group-joins client master
 * entries to that exchange's trades, skipping trades whose TradeStatus is "11". Each resulting row
 * holds client master fields plus a trade count, a gross exposure and a signed net value. All data
 * is read from the static collections in Global.Variables. An unrecognised role or exchange
 * string, or any exception during the query, yields null instead of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Trades;
using Global = RMS.Global;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {

        #region Modify TradeView (LocalCacheMemory)

        /// <summary>
        /// Explicit IRmsService implementation, so callers reach it only through the interface.
        /// userinfo decides which client master field must match UserName, or for CUSTOM which
        /// stored client list is used. sExchange decides which trade collection is read. Both are
        /// compared exactly and case-sensitively with the literals below, so "nseeq" or "Admin"
        /// falls through to a null result. Callers must treat null (no data or a failure)
        /// differently from an empty list, which means the filter matched no clients.
        /// </summary>
        List<TradeView> IRmsService.GetTradeViewEqModify(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless one branch below completes its ToList. It is the value returned on
            // every path, including the unmatched-role, unmatched-exchange and exception paths.
            List<TradeView> tV = null;
            // The try covers query evaluation only because each query ends in ToList, which forces
            // execution here. Without ToList, enumeration would run in the caller, outside this
            // catch.
            try
            {
                // The role cases are case-sensitive string literals, and there is no default
                // branch.
                switch (userinfo)
                {
                    // CUSTOM limits clients to an explicit list stored for the user, instead of
                    // matching a master field against UserName.
                    case "CUSTOM":
                        // Within every role, sExchange is checked against NSEEQ, BSEEQ and MCXEQ
                        // in turn. The three branches differ only in the trade collection they
                        // read.
                        if (sExchange == "NSEEQ")
                        {
                            // The first join is an inner join: a client appears only if its
                            // ClientCode equals a trimmed entry of CUserinfo[UserName].clintinfo.
                            // Only the list side is trimmed, so a master code with surrounding
                            // spaces never matches. A code listed twice in clintinfo yields two
                            // identical rows. The CUserinfo lookup and each Trim run during
                            // ToList, so a failing lookup or a null entry is caught below and the
                            // method returns null. The second join is a group join: each kept
                            // client gets a group g of its non-"11" trades, which may be empty.
                            tV = (from c in Global.Variables.cClientMaster
                                    join uc in Global.Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade
                                       where (ml.TradeStatus != "11")
                                       select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // Client fields are copied unchanged and the group is
                                      // aggregated. Example: trades of +100 at 50 and -40 at 60
                                      // give NoOfTrade 2, Exposure 100*50 + 40*60 = 7400, and
                                      // NetValue 5000 - 2400 = 2600. A client with no qualifying
                                      // trades still gets a row with 0, 0 and 0, because Count and
                                      // Sum over an empty group return zero.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // Same as the NSEEQ query but reads cBSEEQTrade. The CUSTOM inner join
                            // and trimmed matching behave the same way.
                            tV = (from c in Global.Variables.cClientMaster
                                    join uc in Global.Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                  join ml in
                                      (from ml in Global.Variables.cBSEEQTrade where (ml.TradeStatus != "11")
                                       select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // Deposit and Collateral come straight from the master
                                      // entry; the trades do not adjust them.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else
                            if (sExchange == "MCXEQ")
                            {
                                // MCXEQ branch over cMCXEQTrade. Any other exchange value leaves
                                // tV null for this role.
                                tV = (from c in Global.Variables.cClientMaster
                                        join uc in Global.Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                      join ml in
                                          (from ml in Global.Variables.cMCXEQTrade
                                           where (ml.TradeStatus != "11")
                                           select ml) on c.Value.ClientCode equals ml.ClientCode
                                      into g
                                      select new TradeView
                                      {
                                          // Exposure uses the absolute quantity, so buys and sells
                                          // both add to it. NetValue keeps the sign, so opposite
                                          // trades offset each other.
                                          Region = c.Value.Region,
                                          Branch = c.Value.BranchCode,
                                          ClientCode = c.Value.ClientCode,
                                          Name = c.Value.ClientName,
                                          Deposit = c.Value.Deposit,
                                          Collateral = c.Value.Collateral,
                                          NoOfTrade = g.Count(),
                                          Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                          NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                      }).ToList();
                            }
                        // Reached with tV still null when sExchange matched none of the three
                        // values.
                        break;
                    // ADMIN applies no client filter: every client master entry is returned,
                    // whether or not it has trades on the chosen exchange.
                    case "ADMIN":
                        if (sExchange == "NSEEQ")
                        {
                            // With no preceding filter, the row count equals the number of entries
                            // in cClientMaster, in its enumeration order. Trade rows whose
                            // ClientCode matches no master entry are dropped.
                            tV = (from c in Global.Variables.cClientMaster
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade
                                       where (ml.TradeStatus != "11")
                                       select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // A trade is counted only if its ClientCode matches the
                                      // master code exactly, including case and spaces.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ variant of the unfiltered ADMIN query.
                            tV = (from c in Global.Variables.cClientMaster
                                  join ml in (from ml in Global.Variables.cBSEEQTrade
                                              where (ml.TradeStatus != "11")
                                              select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // Aggregates are per client, so summing NetValue across all
                                      // rows gives the signed value of every counted trade on this
                                      // exchange.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else
                            if (sExchange == "MCXEQ")
                            {
                                // MCXEQ variant of the unfiltered ADMIN query.
                                tV = (from c in Global.Variables.cClientMaster
                                      join ml in
                                          (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml) on c.Value.ClientCode equals ml.ClientCode
                                      into g
                                      select new TradeView
                                      {
                                          Region = c.Value.Region,
                                          Branch = c.Value.BranchCode,
                                          ClientCode = c.Value.ClientCode,
                                          Name = c.Value.ClientName,
                                          Deposit = c.Value.Deposit,
                                          Collateral = c.Value.Collateral,
                                          NoOfTrade = g.Count(),
                                          Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                          NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                      }).ToList();
                            }
                        // An ADMIN request for an unknown exchange returns null, not the full
                        // client list.
                        break;
                    // BRANCH treats UserName as a branch code and keeps clients whose BranchCode
                    // matches it, ignoring case.
                    case "BRANCH":
                        if (sExchange == "NSEEQ")
                        {
                            // The where clause runs before the group join, so only clients of the
                            // branch are joined to trades. ToUpper is called on every master
                            // entry's BranchCode, so one entry with a null BranchCode, or a null
                            // UserName, throws during ToList and the whole call returns null.
                            // String.ToUpper uses the current culture's casing rules.
                            tV = (from c in Global.Variables.cClientMaster where (c.Value.BranchCode.ToUpper() == UserName.ToUpper())
                                  join ml in (from ml in Global.Variables.cNSEEQTrade 
                                              where (ml.TradeStatus != "11")
                                              select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // Trades are matched on exact ClientCode even though the
                                      // branch filter ignores case.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ branch of the branch-code filter; the same null and case rules
                            // apply.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.BranchCode.ToUpper() == UserName.ToUpper())
                                  join ml in (from ml in Global.Variables.cBSEEQTrade
                                              where (ml.TradeStatus != "11")
                                              select ml) on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else
                            if (sExchange == "MCXEQ")
                            {
                                // MCXEQ branch of the branch-code filter.
                                tV = (from c in Global.Variables.cClientMaster 
                                      where (c.Value.BranchCode.ToUpper() == UserName.ToUpper())
                                      join ml in (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml) on c.Value.ClientCode
                                          equals ml.ClientCode into g
                                      select new TradeView
                                      {
                                          Region = c.Value.Region,
                                          Branch = c.Value.BranchCode,
                                          ClientCode = c.Value.ClientCode,
                                          Name = c.Value.ClientName,
                                          Deposit = c.Value.Deposit,
                                          Collateral = c.Value.Collateral,
                                          NoOfTrade = g.Count(),
                                          Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                          NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                      }).ToList();
                            }
                        // Leaves the switch with tV null if the exchange was unmatched.
                        break;
                    // CLIENT returns the caller's own row: UserName is compared with ClientCode,
                    // ignoring case.
                    case "CLIENT":
                        if (sExchange == "NSEEQ")
                        {
                            // Every master entry whose ClientCode equals UserName ignoring case
                            // survives, and each yields its own row. The filter ignores case but
                            // the trade join compares ClientCode exactly, so trades stored with
                            // casing different from the master code are not counted.
                            tV = (from c in Global.Variables.cClientMaster where (c.Value.ClientCode.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade
                                       where (ml.TradeStatus != "11")
                                       select ml)
                                      on c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      // Exposure measures traded value regardless of direction,
                                      // while NetValue goes negative when sells outweigh buys. For
                                      // example, a single trade of -50 at 20 gives Exposure 1000
                                      // and NetValue -1000.
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ branch of the single-client filter. An unmatched UserName
                            // gives an empty list, not null.
                            tV = (from c in Global.Variables.cClientMaster where (c.Value.ClientCode.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cBSEEQTrade where (ml.TradeStatus != "11") select ml) on c.Value.ClientCode
                                      equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else
                            if (sExchange == "MCXEQ")
                            {
                                // MCXEQ branch of the single-client filter.
                                tV = (from c in Global.Variables.cClientMaster where (c.Value.ClientCode.ToUpper() == UserName.ToUpper())
                                      join ml in (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml)
                                          on c.Value.ClientCode equals ml.ClientCode into g
                                      select new TradeView
                                      {
                                          Region = c.Value.Region,
                                          Branch = c.Value.BranchCode,
                                          ClientCode = c.Value.ClientCode,
                                          Name = c.Value.ClientName,
                                          Deposit = c.Value.Deposit,
                                          Collateral = c.Value.Collateral,
                                          NoOfTrade = g.Count(),
                                          Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                          NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                      }).ToList();
                            }
                        // Ends CLIENT; an unknown exchange leaves tV null.
                        break;
                    // REGION keeps clients whose Region equals UserName, ignoring case.
                    case "REGION":
                        if (sExchange == "NSEEQ")
                        {
                            // Same structure as the branch query, with Region as the filter field.
                            // A null Region on any master entry aborts the query, and the catch
                            // returns null.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.Region.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade where (ml.TradeStatus != "11") select ml)
                                      on c.Value.ClientCode equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ branch of the region filter.
                            tV = (from c in Global.Variables.cClientMaster where (c.Value.Region.ToUpper() == UserName.ToUpper())
                                  join ml in (from ml in Global.Variables.cBSEEQTrade where (ml.TradeStatus != "11") select ml) on c.Value.ClientCode equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else
                            if (sExchange == "MCXEQ")
                            {
                                // MCXEQ branch of the region filter.
                                tV = (from c in Global.Variables.cClientMaster where (c.Value.Region.ToUpper() == UserName.ToUpper())
                                      join ml in
                                          (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml)
                                          on c.Value.ClientCode equals ml.ClientCode into g
                                      select new TradeView
                                      {
                                          Region = c.Value.Region,
                                          Branch = c.Value.BranchCode,
                                          ClientCode = c.Value.ClientCode,
                                          Name = c.Value.ClientName,
                                          Deposit = c.Value.Deposit,
                                          Collateral = c.Value.Collateral,
                                          NoOfTrade = g.Count(),
                                          Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                          NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                      }).ToList();
                            }
                        break;
                    // GROUP keeps clients whose GroupClient equals UserName, ignoring case.
                    // UserName must therefore be the group value stored on client master entries.
                    case "GROUP":
                        if (sExchange == "NSEEQ")
                        {
                            // The GroupClient filter selects clients, while the join's into g
                            // collects each client's trades. A client in the group with no NSEEQ
                            // trades still appears with zero aggregates.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.GroupClient.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade where (ml.TradeStatus != "11") select ml)
                                      on c.Value.ClientCode equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ branch of the GroupClient filter.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.GroupClient.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cBSEEQTrade where (ml.TradeStatus != "11") select ml) on
                                      c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "MCXEQ")
                        {
                            // MCXEQ branch of the GroupClient filter.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.GroupClient.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml)
                                      on c.Value.ClientCode equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        break;
                    // RM keeps clients whose RMCode equals UserName, ignoring case.
                    case "RM":
                        if (sExchange == "NSEEQ")
                        {
                            // The RMCode filter runs first, then the group join with the non-"11"
                            // NSEEQ trades. Output order follows the enumeration order of
                            // cClientMaster.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.RMCode.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cNSEEQTrade where (ml.TradeStatus != "11") select ml)
                                      on c.Value.ClientCode equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "BSEEQ")
                        {
                            // BSEEQ branch of the RMCode filter. A null RMCode on any entry makes
                            // the call return null.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.RMCode.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cBSEEQTrade where (ml.TradeStatus != "11") select ml) on
                                      c.Value.ClientCode equals ml.ClientCode
                                  into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        else if (sExchange == "MCXEQ")
                        {
                            // MCXEQ branch of the RMCode filter.
                            tV = (from c in Global.Variables.cClientMaster
                                  where (c.Value.RMCode.ToUpper() == UserName.ToUpper())
                                  join ml in
                                      (from ml in Global.Variables.cMCXEQTrade where (ml.TradeStatus != "11") select ml) on c.Value.ClientCode
                                      equals ml.ClientCode into g
                                  select new TradeView
                                  {
                                      Region = c.Value.Region,
                                      Branch = c.Value.BranchCode,
                                      ClientCode = c.Value.ClientCode,
                                      Name = c.Value.ClientName,
                                      Deposit = c.Value.Deposit,
                                      Collateral = c.Value.Collateral,
                                      NoOfTrade = g.Count(),
                                      Exposure = g.Sum(ml => Math.Abs(ml.Quantity) * ml.MarketRate),
                                      NetValue = g.Sum(ml => ml.Quantity * ml.MarketRate)
                                  }).ToList();
                        }
                        // Last case. Any role string outside the seven listed leaves tV null.
                        break;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception with this service instance as the first argument, then
                // swallows it. tV is still null here because it is assigned only after ToList
                // finishes, so a partial list is never returned.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
            // Returns the list, an empty list when the filter matched no clients, or null for an
            // unknown role or exchange or a caught exception.
            return tV;
        }
        #endregion

    }
}
