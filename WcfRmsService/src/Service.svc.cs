/*
 * Builds a list of equity net positions for one user from in-memory collections in
 * RMS.Global.Variables, joining each position to its client master row and to an equity limit row.
 * The userinfo value picks the scope. CUSTOM keeps only clients in the user's own client list.
 * ADMIN keeps every client. BRANCH, CLIENT, REGION, GROUP and RM keep client master rows where one
 * field equals UserName, ignoring case. Every scope runs the same two inner joins and copies the
 * same fields into EqNetPosition1. Any exception is logged, and the caller then gets null instead
 * of a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {

        /// <summary>
        /// The result is the product of inner joins, so a client with no position is dropped, and
        /// so is a position with no matching limit row. A position is repeated once for each limit
        /// row with the same key, and once for each duplicate entry in the user's client list. The
        /// shared collections are enumerated as key/value pairs and only their Value is read.
        /// Because ToList runs inside the try, the list is fully built before it is assigned.
        /// </summary>
        List<EqNetPosition1> IRmsService1.GetEqNetPositionlimit(string userinfo, string UserName)
        {
            // This stays null in two cases: userinfo matches no case label, or the query throws
            // before ToList returns. Callers therefore get null rather than an empty list in those
            // cases. A matching scope with no joined rows gives an empty list, not null.
            List<EqNetPosition1> dynamicEq = null;
            // The try covers every step that can throw while the joins run. That includes the
            // CUserinfo indexer lookup, Trim or ToUpper on a null string, and reading the shared
            // collections. Any of these turns the whole call into a logged null result.
            try
            {
                // A switch on a string compares exactly and is case-sensitive. A value such as
                // "admin" or " ADMIN" matches no label and leaves the result null.
                switch (userinfo)
                {
                    case "CUSTOM":
                        // CUSTOM reads the clintinfo list stored under UserName in CUserinfo and
                        // trims each entry before comparing it with ClientCode. For example, an
                        // entry "C01 " matches client code "C01", but an entry "c01" does not,
                        // because this join does not ignore case. The limit join matches when the
                        // position's Segment followed by ISINCode is the same string as the
                        // limit's Segment followed by Symbol. For example, Segment "EQ" with
                        // ISINCode "X1" matches a limit row with Segment "EQ" and Symbol "X1".
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             join uc in RMS.Global.Variables.CUserinfo[UserName].clintinfo on c.Value.ClientCode equals uc.Trim()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
                             {
                                 // Branch, Region and Name come from the client master row and
                                 // limit comes from the equity limit row. Every other field is
                                 // copied from the position row. A few are renamed on the way:
                                 // Flags becomes FlagChange, Stt becomes STT and ChagesApplicable
                                 // becomes Charges. Any field added to EqNetPosition1 must be
                                 // added to all seven projections to stay consistent across
                                 // scopes.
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    // ADMIN applies no filter, so it returns every position whose client is in the
                    // client master and whose key has a limit row. It is therefore the largest
                    // result. It does not read CUserinfo, so UserName is ignored for this scope.
                    case "ADMIN":
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    case "BRANCH":
                        // The where clause filters client master rows before the joins, so only
                        // that branch's clients are matched to positions. Both sides are
                        // upper-cased, so a UserName of "br01" matches BranchCode "BR01". If any
                        // client row has a null BranchCode, ToUpper throws for the whole query and
                        // the call returns null.
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             where c.Value.BranchCode.ToUpper() == UserName.ToUpper()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    case "CLIENT":
                        // CLIENT compares ClientCode with UserName, ignoring case, so the result
                        // holds only that one client's positions. If two master entries share the
                        // same code, the positions repeat once for each entry.
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             where c.Value.ClientCode.ToUpper() == UserName.ToUpper()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    case "REGION":
                        // REGION filters on the client's Region field, ignoring case. The output
                        // Region is always the master's own spelling, not the UserName spelling.
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             where c.Value.Region.ToUpper() == UserName.ToUpper()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    case "GROUP":
                        // GROUP filters on the client's GroupClient field, ignoring case. A
                        // UserName that names a group returns positions for every client whose
                        // GroupClient holds that value.
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             where c.Value.GroupClient.ToUpper() == UserName.ToUpper()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                    case "RM":
                        // RM filters on the client's RMCode field, ignoring case. As in the other
                        // filtered scopes, a null RMCode on any client row throws, and the result
                        // becomes null.
                        dynamicEq =
                            (from c in RMS.Global.Variables.cClientMaster
                             where c.Value.RMCode.ToUpper() == UserName.ToUpper()
                             join ml in RMS.Global.Variables.cEQNETPosition on c.Value.ClientCode equals ml.Value.Client
                             join eq in RMS.Global.Variables.cEquityLimit on ml.Value.Segment + ml.Value.ISINCode equals eq.Value.Segment + eq.Value.Symbol
                             select new EqNetPosition1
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
                                 limit = eq.Value.Limit
                             }).ToList();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The error is written with this service instance as the source and is not
                // rethrown. The caller cannot tell a failed query from an unknown userinfo,
                // because both return null.
                RMS.Logs.LogWriter.WriteLog(this, ex);
            }
            // This returns the freshly built list, or null if no case ran or the query failed.
            // Each call makes a new List, so callers can change it without touching the shared
            // collections. The EqNetPosition1 items are new objects as well.
            return dynamicEq;
        }
    }
}
