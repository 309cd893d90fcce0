/*
 * Builds the equity net position report for a caller by joining the shared client master with the
 * shared equity net position collection, both read from RMS.Global.Variables. Only the clients the
 * caller's role may see are kept. The role string picks one filter: a custom list of client codes,
 * no filter at all, or a match of UserName against branch, client code, region, group client or RM
 * code. Each matched position becomes one EqNetPosition row, with branch, region and name taken
 * from the client master and all trading figures taken from the position. Failures are logged and
 * reach the caller as null.
 */
using RMS.Logs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using RMS.Masters;
using RMS.Reports;
using System.Security.Cryptography;
using RMS.Global;
using System.ServiceModel.Description;


namespace WcfRmsService
{
    public partial class RmsService : IRmsService        
    {
        /// <summary>
        /// Explicit implementation of the service contract method, so it is reached through
        /// IRmsService rather than as a public member of RmsService. userinfo selects the role
        /// filter and is matched case-sensitively, so "admin" or "Branch" hits no case. UserName is
        /// the value each filter compares against, and for CUSTOM it is the key into CUserinfo.
        /// Each call returns a new list; null means either the role was not recognised or building
        /// the list threw.
        /// </summary>
        List<EqNetPosition> IRmsService.GetEqNetPosition(string userinfo, string UserName)
        {
            // Stays null unless a case assigns it. That is how an unknown role and a failed query
            // both reach the caller as null, while an empty list means the role matched but no
            // visible client had positions.
            List<EqNetPosition> mlEquityPosition = null;
            // Every read of the shared collections sits inside the try, so an exception from a
            // lookup, a null field or enumeration is logged here instead of escaping the method.
            try
            {
                // Each case runs the same inner join and the same projection; only the set of
                // client master entries fed into the join differs. When changing the row shape,
                // all seven projections must be edited alike, or different roles will receive
                // different columns.
                switch (userinfo)
                {
                    // CUSTOM limits the report to the client codes listed for this user in
                    // CUserinfo.
                    case "CUSTOM":
                        // Three-way inner join: client master entries are matched to the user's
                        // client list, then to positions. Codes from clintinfo are trimmed but
                        // compared exactly, so their case must match, and client master codes are
                        // not trimmed. A code listed twice in clintinfo yields each of that
                        // client's positions twice. Any exception from reading CUserinfo[UserName]
                        // ends in the catch, and the method returns null.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster
                                            join uc in RMS.Global.Variables.CUserinfo[UserName].clintinfo.Select(uc => uc.Trim())
                                            on c.Value.ClientCode equals uc
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                // Client comes from the position and equals the
                                                // client master code because of the join. Branch,
                                                // Region and Name come from the client master, and
                                                // every other field comes from the position. Several
                                                // source names differ from their targets: Flags
                                                // becomes FlagChange, ChagesApplicable becomes
                                                // Charges, Stt becomes STT, Gsm becomes GSM and
                                                // BfQty becomes BFQty.
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        // ToList runs the query at once, so the caller gets a snapshot instead of
                        // a query that would read the shared collections again later.
                        break;
                    // ADMIN applies no filter: every client master entry with at least one
                    // position is included.
                    case "ADMIN":
                        // The join builds a lookup of positions by Client and streams the client
                        // master, so output follows client master order and a client with N
                        // positions gives N rows. Positions whose Client has no client master
                        // entry are left out, and so are clients with no positions.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                // Same projection as in the CUSTOM case; keep these
                                                // field lists identical.
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                    // BRANCH shows clients whose BranchCode equals UserName, ignoring case.
                    case "BRANCH":
                        // Both sides are upper-cased, so UserName "mum" matches BranchCode "MUM".
                        // A client A001 in that branch with positions in two ISINs yields two
                        // rows. The lambda's ml is a client master entry, not a position. A null
                        // BranchCode on any entry, or a null UserName, makes ToUpper throw during
                        // ToList, and the method returns null. With an empty client master the
                        // predicate never runs, and an empty list comes back.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper())
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                    // CLIENT limits the report to the client code equal to UserName, ignoring
                    // case. If several client master entries share that code, each one repeats the
                    // client's positions.
                    case "CLIENT":
                        // The client master is filtered before the join, so only this client's
                        // positions reach the projection. The filter upper-cases ClientCode, but
                        // the join compares ClientCode with the position's Client exactly. A
                        // position stored under a different case of the code is therefore not
                        // returned.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper())
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                    // REGION selects clients whose Region equals UserName, ignoring case. A null
                    // Region on any client master entry makes the whole call return null.
                    case "REGION":
                        // Rows carry each client's Region exactly as stored, not the upper-cased
                        // UserName used to filter.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster.Where(ml => ml.Value.Region.ToUpper() == UserName.ToUpper())
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                    // GROUP selects clients whose GroupClient equals UserName, ignoring case.
                    // GroupClient serves only as the filter and is not copied into the rows.
                    case "GROUP":
                        // As in the other filtered cases, ToUpper is applied to each entry while
                        // ToList enumerates. One entry with a null GroupClient therefore fails the
                        // whole request instead of being skipped.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper())
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                    // RM selects clients whose RMCode equals UserName, ignoring case.
                    case "RM":
                        // RMCode is only a filter here; each row records Branch and Region but not
                        // the RM code.
                        mlEquityPosition = (from c in RMS.Global.Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper())
                                            join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                                            select new EqNetPosition
                                            {
                                                Client = ml.Value.Client,
                                                Branch = c.Value.BranchCode,
                                                Region = c.Value.Region,
                                                Name = c.Value.ClientName,
                                                Segment = ml.Value.Segment,
                                                ISINCode = ml.Value.ISINCode,
                                                ISINName = ml.Value.ISINName,
                                                BuyQty = ml.Value.BuyQty,
                                                BuyValue = ml.Value.BuyValue,
                                                SellQty = ml.Value.SellQty,
                                                SellValue = ml.Value.SellValue,
                                                NetQty = ml.Value.NetQty,
                                                NetValue = ml.Value.NetValue,
                                                VarMargin = ml.Value.VarMargin,
                                                MTM = ml.Value.MTM,
                                                Ltp = ml.Value.Ltp,
                                                FlagChange = ml.Value.Flags,
                                                NetChange = ml.Value.NetChange,
                                                PreLtp = ml.Value.PreLtp,
                                                STT = ml.Value.Stt,
                                                Charges = ml.Value.ChagesApplicable,
                                                LowerPriceBand = ml.Value.LowerPriceBand,
                                                UpperPriceBand = ml.Value.UpperPriceBand,
                                                Status = ml.Value.Status,
                                                GSM = ml.Value.Gsm,
                                                BFQty = ml.Value.BfQty,
                                                Poa_dpholding = ml.Value.Poa_dpholding,
                                                PoaValue = ml.Value.PoaValue,
                                                MarginCredit = ml.Value.MarginCredit,
                                                SetType = ml.Value.SetType
                                            }).ToList();
                        break;
                }
                // Reached after the switch whether or not a case matched; an unmatched role
                // returns the initial null.
                return mlEquityPosition;
            }
            catch (Exception ex)
            {
                // Logs the exception with this service instance as the source and swallows it, so
                // no exception leaves this method.
                LogWriter.WriteLog(this, ex);
            }
            // Reached only after an exception. The assignment happens after ToList finishes, so a
            // failure during the query leaves the variable null, and no partial list is returned.
            return mlEquityPosition;
        }

    }
}
