/*
 * Builds a per-client summary of equity trades on one exchange, limited to the clients that the
 * caller's role may see. The method picks the trade collection by exchange name and the client
 * filter by role string. It then group-joins the shared client master in Variables with that trade
 * collection, so each visible client with trades yields one TradeView. Each TradeView carries the
 * client's master details, the trade count, gross exposure and signed net value. Nothing is
 * written back to the shared collections. An unknown role or exchange, or any exception, leaves
 * the result null, while a known combination with no matching trades gives an empty list.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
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
        /// Explicit interface implementation, so callers reach it only through an IRmsService
        /// reference. sExchange chooses the trade collection and userinfo chooses the filter rule.
        /// UserName is the value that rule compares against: a branch code, client code, region,
        /// group or RM code, or for CUSTOM the key into Variables.CUserinfo. The role and exchange
        /// strings must match their labels exactly, including case. The UserName comparisons inside
        /// the filters ignore case.
        /// </summary>
        List<TradeView> IRmsService.GetTradeViewEq(string sExchange, string userinfo, string UserName)
        {
            // Starts as null and is replaced only when both the role and the exchange match a
            // branch. A caller gets null for an unrecognised pair or after a logged exception, and
            // an empty list only when a recognised query found no client with trades.
            List<TradeView> returnList = null;
            // One try covers every branch. A failure in any query, such as ToUpper on a null
            // field, is logged and becomes a null result instead of propagating out of the service
            // operation.
            try
            {
                // The switch has no default label, so any other role string, including null, falls
                // through and the method returns null.
                switch (userinfo)
                {
                    // Custom users see an explicit list of client codes stored under their name in
                    // Variables.CUserinfo. The first join is an inner join, so a master client
                    // survives only if its ClientCode equals some trimmed clintinfo entry. The
                    // entries are trimmed but the master codes are not, and the match is
                    // case-sensitive. If a code appears twice in clintinfo, that client passes the
                    // join twice and appears twice in the result.
                    case "CUSTOM":
                        // The exchange name only picks which trade collection feeds the group
                        // join; the three queries in each role differ in nothing else. A name
                        // other than NSEEQ, BSEEQ or MCXEQ assigns nothing and leaves returnList
                        // null.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join uc in Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // The join into g is a group join: for each
                                              // surviving client, g holds every NSE trade whose
                                              // ClientCode equals the client's code, and the where
                                              // drops clients whose group is empty. Exposure adds
                                              // the absolute quantity times the rate, while
                                              // NetValue keeps the sign, so positive and negative
                                              // quantities offset. For trades of +10 at 100 and -4
                                              // at 50, NoOfTrade is 2, Exposure is 1000 + 200 =
                                              // 1200, and NetValue is 1000 - 200 = 800.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join uc in Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // Same projection as the NSE case, fed by the BSE
                                              // trades. Deposit and Collateral are copied straight
                                              // from the master record and are not adjusted by any
                                              // trade. A client therefore shows the same Deposit
                                              // and Collateral whichever exchange is queried.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join uc in Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // Result order follows the client master's
                                              // enumeration order, because Join and GroupJoin keep
                                              // the outer order. A client matched by several
                                              // clintinfo entries repeats in place, once per
                                              // entry.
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

                        // Ends the CUSTOM case; whatever the exchange branch assigned, or null if
                        // none matched, is what the method returns.
                        break;
                    // Admin sees every master client with at least one trade on the chosen
                    // exchange. No role filter applies and UserName is never read, so any value,
                    // including null, is accepted here.
                    case "ADMIN":
                        // Without the clintinfo join, each master entry is considered once and
                        // yields at most one row. Unlike CUSTOM, no extra join can duplicate a
                        // client.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // The group key uses ordinary string equality. A
                                              // trade whose ClientCode differs from the master
                                              // code only in case or in surrounding spaces falls
                                              // into no group and is left out of every total.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // NoOfTrade counts trade records, not units. With
                                              // one common rate r, three trades of 5, 5 and -10
                                              // give NoOfTrade 3, Exposure 20 times r and NetValue
                                              // 0.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where g.Count() > 0
                                          select new TradeView
                                          {
                                              // A client whose trades net to zero still appears,
                                              // since the where tests how many trades exist, not
                                              // their value. Only a client with no MCX trade
                                              // records at all is omitted.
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

                        // Once an exchange branch has run, the ADMIN result may be empty but is
                        // never null, because ToList always returns a list.
                        break;
                    // Branch users are matched by comparing UserName with each client's
                    // BranchCode, both upper-cased so that case is ignored.
                    case "BRANCH":
                        // The branch test comes before g.Count() in the &&, so clients of other
                        // branches are rejected without counting their trades. A null BranchCode
                        // on any master entry, or a null UserName, makes ToUpper throw, and the
                        // catch then turns the whole call into null.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.BranchCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // Apart from the branch filter, the projection
                                              // matches the ADMIN case. One branch's rows are
                                              // therefore exactly the ADMIN rows whose BranchCode
                                              // equals UserName ignoring case.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.BranchCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // ToUpper without arguments uses the current
                                              // culture, so this case-insensitive branch match
                                              // follows the server's culture rules.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.BranchCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // For example, with UserName "mum01" and BranchCode
                                              // "MUM01", both sides upper-case to "MUM01". The
                                              // client is kept if it has at least one MCX trade.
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

                        // Ends the BRANCH case; a branch with no traded clients yields an empty
                        // list.
                        break;
                    // A client user sees only their own row. UserName is compared with the master
                    // ClientCode ignoring case, but the trade join still needs an exact ClientCode
                    // match.
                    case "CLIENT":
                        // If UserName is "ab12" and the master code is "AB12", the filter passes.
                        // Only trades stored with ClientCode "AB12" are counted, because the group
                        // join uses the master's code unchanged.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.ClientCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // More than one row comes back only if the master
                                              // holds several entries whose codes are equal to
                                              // UserName once upper-cased.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.ClientCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // A client with no BSE trades gets an empty list
                                              // here, not null, because the query still runs and
                                              // ToList returns an empty list.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.ClientCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // The MCX branch applies the same own-row filter.
                                              // Exposure and NetValue cover only that client's MCX
                                              // trades, not its NSE or BSE trades.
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

                        // Ends the CLIENT case.
                        break;
                    // Region users are matched on the master's Region field, so UserName here
                    // holds a region value.
                    case "REGION":
                        // Region is tested first on every master entry. A single entry with a null
                        // Region makes ToUpper throw, which ends the query and yields null through
                        // the catch.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.Region.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // Each client in the region with NSE trades gives
                                              // one row. Summing NetValue over the returned rows
                                              // gives the region's signed total, while summing
                                              // Exposure gives its gross total.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.Region.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // For BSE the region filter is identical. Rows from
                                              // different branches of the same region come back
                                              // together, in master order, with Branch filled from
                                              // BranchCode.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.Region.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // The MCX region query is evaluated in full here,
                                              // since ToList enumerates the master and the trade
                                              // collection at this point.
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

                        // Ends the REGION case.
                        break;
                    // Group users are matched on GroupClient, so UserName holds a group value and
                    // the result can list several client codes.
                    case "GROUP":
                        // GroupClient is upper-cased for every master entry before the trade count
                        // is checked. A null GroupClient anywhere in the master makes the whole
                        // call return null.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.GroupClient.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // Each member client of the group gets its own row
                                              // with its own counts and totals. Nothing here adds
                                              // the members together.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.GroupClient.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // For BSE, members of the group without BSE trades
                                              // are dropped by the g.Count() test, so the row
                                              // count can be smaller than the group's size.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.GroupClient.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // The MCX group query follows the same rule: only
                                              // members with at least one MCX trade are listed.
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

                        // Ends the GROUP case.
                        break;
                    // RM users see the clients whose RMCode equals UserName ignoring case.
                    case "RM":
                        // As with the other code filters, a null RMCode on any master entry makes
                        // ToUpper throw, and the call then returns null.
                        if (sExchange == "NSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cNSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.RMCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // Clients of one RM can sit in several branches and
                                              // regions. Each row keeps its own Branch and Region
                                              // taken from the master.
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

                        else if (sExchange == "BSEEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cBSEEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.RMCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // For BSE, the RM's clients without BSE trades are
                                              // left out rather than listed with zero totals.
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

                        else if (sExchange == "MCXEQ")
                            returnList = (from c in Variables.cClientMaster
                                          join ml in Variables.cMCXEQTrade on c.Value.ClientCode equals ml.ClientCode
                                          into g
                                          where (c.Value.RMCode.ToUpper() == UserName.ToUpper()) && g.Count() > 0
                                          select new TradeView
                                          {
                                              // For MCX, a client linked to the RM with trades of
                                              // +3 and -3 at one rate still appears, with
                                              // NoOfTrade 2, Exposure 6 times the rate and
                                              // NetValue 0.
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

                        // This is the last case label. Any role outside the seven labels leaves
                        // returnList null.
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged together with this service instance and then swallowed.
                // The failing assignment never completed, so the method returns null, which
                // callers cannot tell apart from an unrecognised role or exchange.
                LogWriter.WriteLog(this, ex);
            }
            // A non-null result is a new list built by ToList, holding newly created TradeView
            // objects. Later changes to the shared master and trade collections do not alter it.
            return returnList;
        }
    }
}
