/*
 * Builds a per-client report of equity holding values for one exchange segment, limited to the
 * clients the caller's role may see. The method first maps the exchange to a deposit type when
 * segment-wise deposits are on. It then picks a client filter from the role string, group-joins
 * those clients with their holdings in the segment, and sums quantities times prices into one
 * HoldingVlueClientWise per client. All input is read from the collections in Variables, and
 * nothing is written back. Any exception is logged and swallowed, and the method returns whatever
 * list had been assigned, which is null when the query itself failed.
 */
using RMS.Masters;
using RMS.Global;
using RMS.Reports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using RMS.Logs;
using static System.ServiceModel.OperationContext;

namespace WcfRmsService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
    public partial class RmsService : IRmsService
    {

        /// <summary>
        /// Explicit interface implementation, so it is callable only through IRmsService. sExchange
        /// selects both the holdings segment and, through Deposittype, the deposit bucket. userinfo
        /// picks the role branch, and UserName is compared against a different client field in each
        /// branch. A userinfo that matches no case returns null.
        /// </summary>
        List<HoldingVlueClientWise> IRmsService.GetHoldingValueEx(string sExchange, string userinfo, string UserName)
        {
            // Stays null unless a role branch finishes its query. Callers get null for an unknown
            // role or a failed query, and an empty list when the role matches but no client has a
            // nonzero previous-price holding value.
            List<HoldingVlueClientWise> hvcw = null;
            // Starts equal to the exchange so deposit lookups use the exchange name unchanged
            // unless the account mapping below replaces it.
            string Deposittype = sExchange;
            try
            {              
                // The mapping runs only when the flag is exactly "Y"; any other value, including
                // "y", keeps Deposittype equal to sExchange.
                if (Variables.SegmentWiseDeposit == "Y")
                {
                 
                    // There is no default branch, so an AccountId not listed here also leaves
                    // Deposittype equal to sExchange.
                    switch (Variables.AccountId)
                    {
                        // These two accounts keep deposits per exchange, which is the value
                        // Deposittype already holds.
                        case "9649": Deposittype = sExchange; break;
                        case "11670": Deposittype = sExchange; break;
                        // This account pools deposits by asset class: sExchange "BSEFO" becomes
                        // "EQFO", "NSECD" becomes "CURR", "NCDEX" becomes "COMM", and an unlisted
                        // exchange such as "NSE" stays "NSE".
                        case "11250":
                            if (sExchange == "NSEFO" || sExchange == "BSEFO" || sExchange == "MCXFO") { Deposittype = "EQFO"; }
                            else if (sExchange == "MCXCD" || sExchange == "BSECD" || sExchange == "NSECD") { Deposittype = "CURR"; }
                            else if (sExchange == "MCX" || sExchange == "NCDEX") { Deposittype = "COMM"; }
                            else Deposittype = sExchange;
                            break;
                        // Same pooling as the case above except that derivative segments are not
                        // merged, so "NSEFO" stays "NSEFO". This case applies only when AccountId
                        // equals the string "def".
                        case "def":
                            if (sExchange == "MCXCD" || sExchange == "BSECD" || sExchange == "NSECD") { Deposittype = "CURR"; }
                            else if (sExchange == "MCX" || sExchange == "NCDEX" ) { Deposittype = "COMM"; }
                            else Deposittype = sExchange; 
                            break;
                    }

                }
                // Each role branch below builds the same query and the same fields; only the set
                // of clients entering the join differs. The comparison is case-sensitive, so
                // "admin" matches nothing and the result stays null.
                switch (userinfo)
                {
                    // ADMIN takes every client in the master with no role filter.
                    case "ADMIN":
                        // The group join gives each client its holdings whose Segment equals
                        // sExchange, not Deposittype. A client with no holdings gets an empty
                        // group whose sum is 0, and the where clause drops it. The filter uses
                        // PreLtp, so a client whose previous-price value nets to zero is dropped
                        // even if its current value is not. Each after-haircut figure subtracts
                        // VarRate percent holding by holding: NetQty 100, Ltp 50, VarRate 20 gives
                        // CurValue 5000 and CurAfterHairCut 5000 - 1000 = 4000. PreAfterHairCut
                        // starts from NetValue, not NetQty*PreLtp.
                        hvcw = (from c in Variables.cClientMaster
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // ToList runs the whole query here inside the try, so an error from any
                        // sum or from SegmentDepositCol surfaces at this point and is caught below
                        // without assigning hvcw.
                        break;
                    // CUSTOM limits clients to the codes in this user's clintinfo list.
                    case "CUSTOM":
                        // Only the list entries are trimmed; master client codes are compared as
                        // stored. The inner join yields one pair per match, so a code listed twice
                        // produces that client's row twice. Because the pair is wrapped again by
                        // the group select, master fields are reached through c.c.c. The CUserinfo
                        // lookup by UserName happens inside the try, so a failure there is logged
                        // like any other.
                        hvcw = (from c in Variables.cClientMaster.Join(Variables.CUserinfo[UserName].clintinfo, c => c.Value.ClientCode, uc => uc.Trim(), (c, uc) => new { c, uc })
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.c.Value.ClientCode,
                                    Name = c.c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // Ben_Holding, NonPoa_dpholding, Poa_dpholding and PayoutPending in this
                        // branch are values at Ltp after haircut, not share counts, exactly as in
                        // the other branches.
                        break;
                    // BRANCH treats UserName as a branch code.
                    case "BRANCH":
                        // Only clients whose BranchCode equals UserName exactly take part in the
                        // join.
                        hvcw = (from c in Variables.cClientMaster.Where(c => c.Value.BranchCode == UserName)
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // Colatral and Deposit above are both read from the client master per
                        // Deposittype, with "C" and "D" choosing the column. They are not summed
                        // from holdings, so they do not depend on the segment filter.
                        break;
                    // REGION treats UserName as a region name.
                    case "REGION":
                        // Only clients whose Region equals UserName exactly take part in the join.
                        hvcw = (from c in Variables.cClientMaster.Where(c => c.Value.Region == UserName)
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // NoofScrip counts holding records in the group and NoofShares sums their
                        // NetQty. Two records for the same scrip therefore count twice in
                        // NoofScrip.
                        break;
                    // GROUP treats UserName as a group client code.
                    case "GROUP":
                        // Only clients whose GroupClient equals UserName exactly take part, so a
                        // group's members are reported individually rather than merged.
                        hvcw = (from c in Variables.cClientMaster.Where(c => c.Value.GroupClient == UserName)
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // As in every branch, clients whose previous-price value totals zero are
                        // left out even if their current value is not zero.
                        break;
                    // CLIENT treats UserName as the caller's own client code.
                    case "CLIENT":
                        // Returns rows only for master entries whose ClientCode equals UserName.
                        // This is usually one row, or none when that client has no previous-price
                        // holding value in the segment.
                        hvcw = (from c in Variables.cClientMaster.Where(c => c.Value.ClientCode == UserName)
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // The three subtractions in each haircut field share the same VarRate per
                        // holding, so a holding with VarRate 0 contributes its full value and one
                        // with VarRate 100 contributes zero.
                        break;
                    // RM treats UserName as a relationship manager code.
                    case "RM":
                        // Only clients whose RMCode equals UserName exactly take part in the join.
                        hvcw = (from c in Variables.cClientMaster.Where(c => c.Value.RMCode == UserName)
                                join hv in Variables.cEQHolding.Where(hl => hl.Value.Segment == sExchange)
                                on c.Value.ClientCode equals hv.Value.Client into grouphv
                                where grouphv.Sum(hl => (hl.Value.NetQty * hl.Value.PreLtp)) != 0
                                select new { c, hv = grouphv }).Select(c => new HoldingVlueClientWise
                                {
                                    Client = c.c.Value.ClientCode,
                                    Name = c.c.Value.ClientName,
                                    PreValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp),
                                    PreAfterHairCut = c.hv.Sum(hl => hl.Value.NetValue) - c.hv.Sum(hl => hl.Value.NetValue * hl.Value.VarRate / 100),
                                    CurValue = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),
                                    CurAfterHairCut = c.hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Ben_Holding = c.hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NonPoa_dpholding = c.hv.Sum(hl => hl.Value.NonPoa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    Poa_dpholding = c.hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp) * hl.Value.VarRate / 100),
                                    NoofScrip = c.hv.Count(),
                                    NoofShares = c.hv.Sum(hl => hl.Value.NetQty),
                                    Colatral = c.c.Value.SegmentDepositCol(Deposittype, "C"),
                                    Deposit = c.c.Value.SegmentDepositCol(Deposittype, "D"),
                                    PayoutPending = c.hv.Sum(hl => hl.Value.PayoutPending * hl.Value.Ltp) - c.hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp) * hl.Value.VarRate / 100)
                                }).ToList();
                        // After any branch completes, hvcw holds a fresh list that the caller may
                        // modify without touching the Variables collections.
                        break;
                }
            }
            catch (Exception x)
            {
                // The exception is logged with this service instance as its source and is not
                // rethrown, so the caller sees a normal return rather than a fault.
                LogWriter.WriteLog(this, x);
            }
            // Returns a populated list, an empty list, or null for an unknown role or a failed
            // query, so callers must check for null.
            return hvcw;
        }      
    }
    }
