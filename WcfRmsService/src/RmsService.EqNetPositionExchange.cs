/*
 * Builds the equity net-position rows for one segment, limited to the clients the caller may see
 * according to a role string. Each role case joins the shared client master
 * (Variables.cClientMaster) with the shared net-position store (Variables.cEQNETPosition) on
 * client code, after filtering the positions by segment and, for most roles, filtering the client
 * master by a role-specific field compared against UserName. Every case projects the same
 * EqNetPosition shape: branch code and client name come from the client master, and every other
 * field comes from the position record. Any exception is logged and swallowed, and the method
 * returns whatever LST holds at that point.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an IRmsService
        /// reference. sExchange is compared to each position's Segment with plain ==, which is
        /// exact and case-sensitive. userinfo picks the role branch. UserName means something
        /// different in each branch: a key into CUserinfo, a branch code, a client code, a region,
        /// a group client or an RM code.
        /// </summary>
        List<EqNetPosition> IRmsService.GetEqNetPositionEx(string sExchange, string userinfo, string UserName)
        {
            // Null is the result for an unrecognised role or for a failure inside any query,
            // because LST is assigned only once ToList has finished. An empty list means the role
            // matched but the joins produced no rows.
            List<EqNetPosition> LST = null;
            try
            {
                // A string switch matches exactly and case-sensitively, so "admin" or "Admin"
                // falls through every case and the method returns null.
                switch (userinfo)
                {
                    case "CUSTOM":
                        // Two inner joins run in sequence. First, client-master entries are paired
                        // with the code list stored for UserName in Variables.CUserinfo; those
                        // codes are trimmed, but ClientCode is not, so "C01 " in the list matches
                        // a master entry "C01" but not the reverse. Next, each pair is joined to
                        // the segment's positions. A code listed twice in clintinfo doubles that
                        // client's rows: for example, ["A1","A1"] with one A1 position yields two
                        // identical rows. If the CUserinfo lookup throws, the catch below leaves
                        // LST null.
                        LST = Variables.cClientMaster.Join(Variables.CUserinfo[UserName].clintinfo, c => c.Value.ClientCode, uc => uc.Trim(), (c, uc) => new { c, uc })
                                 .Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                                 {
                                     Client = ml.Value.Client,
                                     Branch = c.c.Value.BranchCode,
                                     Name = c.c.Value.ClientName,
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
                    // ADMIN applies no client filter. Because the join is still an inner join,
                    // positions whose Client has no matching ClientCode in the client master are
                    // left out. Client-master entries with no position in this segment produce no
                    // rows.
                    case "ADMIN":
                        // The join key comparison uses default string equality, which is
                        // case-sensitive, unlike the role filters in later cases. A position for
                        // "c01" does not pair with master code "C01", even though
                        // BRANCH/CLIENT-style filtering against UserName ignores case.
                        LST = Variables.cClientMaster.Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                    // UserName is treated as a branch code here.
                    case "BRANCH":
                        // Both sides are upper-cased before comparing, so branch "mum01" matches
                        // UserName "MUM01". If any master entry has a null BranchCode, or UserName
                        // is null, ToUpper throws while the query runs. The catch then leaves the
                        // whole result null, not just that entry.
                        LST = Variables.cClientMaster.Where(ml => ml.Value.BranchCode.ToUpper() == UserName.ToUpper()).Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                    // UserName is treated as the caller's own client code, so only positions
                    // joined to master entries whose ClientCode matches ignoring case are
                    // returned.
                    case "CLIENT":
                        // The filter ignores case, but the join then uses the master's stored
                        // ClientCode against Client exactly. A client whose position rows store
                        // the code in a different case gets no rows.
                        LST = Variables.cClientMaster.Where(ml => ml.Value.ClientCode.ToUpper() == UserName.ToUpper()).Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                    // UserName is treated as a region, matched against Region ignoring case. A
                    // null Region on any master entry makes the query throw and the method return
                    // null.
                    case "REGION":
                        LST = Variables.cClientMaster.Where(ml => ml.Value.Region.ToUpper() == UserName.ToUpper()).Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                        }).ToList(); break;
                    // UserName is matched against GroupClient ignoring case, so all clients
                    // sharing that group value are included. A null GroupClient on any entry
                    // throws inside the query and ends with a null result.
                    case "GROUP":
                        LST = Variables.cClientMaster.Where(ml => ml.Value.GroupClient.ToUpper() == UserName.ToUpper()).Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                        }).ToList(); break;
                    // UserName is matched against RMCode ignoring case, returning positions for
                    // every client assigned that code. As in the other filtered cases, a null
                    // RMCode on any entry throws during the query.
                    case "RM":
                        LST = Variables.cClientMaster.Where(ml => ml.Value.RMCode.ToUpper() == UserName.ToUpper()).Join(Variables.cEQNETPosition.Where(ml => ml.Value.Segment == sExchange), c => c.Value.ClientCode, ml => ml.Value.Client, (c, ml) => new EqNetPosition
                        {
                            Client = ml.Value.Client,
                            Branch = c.Value.BranchCode,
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
                        // Each case leaves the switch after its single assignment. No role
                        // combines the filters of another.
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with this instance as the source and is not rethrown, so
                // callers receive null rather than a service fault and must treat null as failure
                // or an unknown role.
                LogWriter.WriteLog(this, ex);
            }
            // Callers should be ready for null as well as an empty list. Elements are new
            // EqNetPosition objects built by the projection, and their fields are set from the
            // shared position records at the moment ToList ran.
            return LST;
        }
    }
}
