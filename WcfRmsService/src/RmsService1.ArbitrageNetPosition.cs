/*
 * Builds a per-client arbitrage risk summary by merging derivative and equity net positions with
 * client master data and margin figures, filtered by the caller's role. Position rows come from
 * shared static dictionaries on Variables and are first collapsed to one row per instrument per
 * client. They are then rolled up to one dtarbitrage row per client, next to that client's
 * deposit, limits, SPAN and exposure margin. The role string picks which slice of cClientMaster
 * reaches the final rollup, and every role except ADMIN also narrows it to the client codes listed
 * for UserName in Variables.CUserinfo. Clients whose summed net value is zero are left out, and an
 * unmatched role or any exception inside the try yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.ServiceModel;
using System.Net.Mail;
using System.Collections.Concurrent;
using RMS;
using RMS.Masters;
using RMS.Logs;
using RMS.Global;
using RMS.Reports;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {

        /// <summary>
        /// Returns null when userinfo matches none of the case labels, or when any query inside the
        /// try throws; otherwise it returns a list that may be empty. The switch compares userinfo
        /// exactly and case-sensitively, so "admin" or a null userinfo falls through to default.
        /// UserName is used in two ways: as the key into Variables.CUserinfo for every role except
        /// ADMIN, and as the value compared, case-insensitively, with a branch, client, region,
        /// group or RM code in the filtered roles.
        /// </summary>
        List<dtarbitrage> IRmsService1.GetCombineNetPositionDeltaMaindt(dtrngparam dtrng, string userinfo, string UserName)
        {
            // Per-instrument derivative rows for every client found in the master; filled before
            // the role filter is applied, so it always covers the whole book.
            List<dtFoNetPosition> _FODerivativePosition = null;
            // Per-ISIN equity rows shaped as dtFoNetPosition, so they can be unioned with the
            // derivative rows and summed by the same final query.
            List<dtFoNetPosition> _EQDerivativePosition = null;
            // Stays null unless a case finishes its final ToList, which is why the caller receives
            // null both for an unknown role and after a logged exception.
            List<dtarbitrage> _dtdataqty = null;

            // The back dictionaries are created empty when missing, so the .Values calls below
            // never dereference null on them; an existing dictionary is left untouched.
            if (Variables.cFONETPositiondtrngback == null)
            {
                // A new empty dictionary here contributes no rows, so the union below then holds
                // only the live FO positions.
                Variables.cFONETPositiondtrngback = new ConcurrentDictionary<string, FONETPosition>();
            }
            if (Variables.cEQNETPositiondtrngback == null)
            {
                // Same guard for the equity back store; without it the next Values call would
                // throw before the try is reached and nothing would be logged.
                Variables.cEQNETPositiondtrngback = new ConcurrentDictionary<string, EQNETPosition>();
            }

            // ToList copies each dictionary's values at this moment, so later writes to either
            // store do not change this call's result. Union then drops items that compare equal
            // under FONETPosition's default equality, keeping the first occurrence, which comes
            // from the back store. This line runs before the try, so if cFONETPositiondtrng itself
            // is null the exception reaches the caller unlogged.
            IEnumerable<FONETPosition> xfodat = Variables.cFONETPositiondtrngback.Values.ToList().Union(Variables.cFONETPositiondtrng.Values.ToList());
            // Equity positions are drawn from the back store and cEQNETPosition, not from a
            // range-specific dictionary as on the FO side. The same snapshot and deduplication
            // rules apply, and this line also sits outside the try.
            IEnumerable<EQNETPosition> xeqdat = Variables.cEQNETPositiondtrngback.Values.ToList().Union(Variables.cEQNETPosition.Values.ToList());

            // Everything from here to the end of the switch is covered by one handler, so a
            // failure in any query leaves _dtdataqty at null.
            try
            {
                // Each case repeats the same two aggregation queries and differs only in how
                // cClientMaster is filtered in the final rollup.
                switch (userinfo)
                {
                    // ADMIN sees every client in the master; it is the only role that does not
                    // consult Variables.CUserinfo.
                    case "ADMIN":
                        // Inner join on ClientCode equal to Client, so position rows whose client
                        // is missing from cClientMaster are dropped. Rows are grouped on segment,
                        // client, symbol, instrument type, expiry, strike, option type and client
                        // name. Money and quantity fields are summed, while Ltp takes the group
                        // maximum. DeltaQty weights NetQty by Delta except for option type "FX".
                        // For example, rows with NetQty 100 and -40 at Delta 0.5 give 50 - 20 =
                        // 30, but the same rows under "FX" give 60.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.InstrumentType, Symbol = g.Key.Symbol, ExpiryDate = g.Key.ExpiryDate, OptionType = g.Key.OptionType, StrikePrice = g.Key.StrikePrice, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = g.Sum(ml => ml.BuyUnit), BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = g.Sum(ml => ml.SellUnit), SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = g.Sum(ml => ml.NetUnit), NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), DayMTM = g.Sum(ml => ml.DayMTM), DayBuyQty = g.Sum(ml => ml.DayBuyQty), DayBuyValue = g.Sum(ml => ml.DayBuyValue), DaySellQty = g.Sum(ml => ml.DaySellQty), DaySellValue = g.Sum(ml => ml.DaySellValue), DayNetQty = g.Sum(ml => ml.DayNetQty), DayNetValue = g.Sum(ml => ml.DayNetValue), DayBuyUnit = g.Sum(ml => ml.DayBuyUnit), DaySellUnit = g.Sum(ml => ml.DaySellUnit), DayNetUnit = g.Sum(ml => ml.DayNetUnit), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.Charges), STT = g.Sum(ml => ml.STT) }).ToList();
                        // Equity rows are grouped on segment, client, ISIN code, ISIN name and
                        // client name, and mapped into the FO shape. ISINCode goes into
                        // InstrumentType and ISINName into Symbol, with OptionType "EQ", strike 0
                        // and the unit fields 0. The fixed expiry string reads as 1 January 1980
                        // whether parsed day-first or month-first. DeltaQty is plain NetQty, so a
                        // holding of 200 shares counts as 200. Charges come from ChagesApplicable
                        // and STT from Stt, and the Day* fields are left unset.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.ISINCode, Symbol = g.Key.ISINName, ExpiryDate = Convert.ToDateTime("01/01/1980"), OptionType = "EQ", StrikePrice = 0, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = 0, BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = 0, SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = 0, NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.ChagesApplicable), STT = g.Sum(ml => ml.Stt) }).ToList();
                        // GroupJoin keeps every master client even with no positions or margin
                        // rows, and Sum over such an empty group gives 0. The Where then removes
                        // clients whose net values total exactly 0, which includes those with no
                        // positions. Net is Deposit minus Charges minus MTM. For example, deposit
                        // 100000, charges 500 and MTM -2000 give 100000 - 500 + 2000 = 101500.
                        // SpanMargin sums SpanMargin minus NOV across margin rows and floors the
                        // total at 0, so span 50000 against NOV 60000 yields 0.
                        _dtdataqty = Variables.cClientMaster.GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.Value.BranchCode, Client = c.c.clnt.Value.ClientCode, ClientName = c.c.clnt.Value.ClientName, Financial = c.c.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.Value.Collateral, AllowedLoss = c.c.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.Value.DEP1, DEP2 = c.c.clnt.Value.DEP2, DEP3 = c.c.clnt.Value.DEP3, DEP4 = c.c.clnt.Value.DEP4, DEP5 = c.c.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // CUSTOM limits the rollup to the client codes listed for UserName, without
                    // any branch, region, group or RM filter.
                    case "CUSTOM":
                        // Identical to the ADMIN FO aggregation; it runs over all clients because
                        // the role filter is only applied in the final query.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.InstrumentType, Symbol = g.Key.Symbol, ExpiryDate = g.Key.ExpiryDate, OptionType = g.Key.OptionType, StrikePrice = g.Key.StrikePrice, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = g.Sum(ml => ml.BuyUnit), BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = g.Sum(ml => ml.SellUnit), SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = g.Sum(ml => ml.NetUnit), NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), DayMTM = g.Sum(ml => ml.DayMTM), DayBuyQty = g.Sum(ml => ml.DayBuyQty), DayBuyValue = g.Sum(ml => ml.DayBuyValue), DaySellQty = g.Sum(ml => ml.DaySellQty), DaySellValue = g.Sum(ml => ml.DaySellValue), DayNetQty = g.Sum(ml => ml.DayNetQty), DayNetValue = g.Sum(ml => ml.DayNetValue), DayBuyUnit = g.Sum(ml => ml.DayBuyUnit), DaySellUnit = g.Sum(ml => ml.DaySellUnit), DayNetUnit = g.Sum(ml => ml.DayNetUnit), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.Charges), STT = g.Sum(ml => ml.STT) }).ToList();
                        // Identical to the ADMIN equity aggregation, with the same fixed expiry,
                        // "EQ" option type and NetQty used as DeltaQty.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.ISINCode, Symbol = g.Key.ISINName, ExpiryDate = Convert.ToDateTime("01/01/1980"), OptionType = "EQ", StrikePrice = 0, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = 0, BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = 0, SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = 0, NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.ChagesApplicable), STT = g.Sum(ml => ml.Stt) }).ToList();
                        // The inner join against Variables.CUserinfo[UserName].clintinfo trims
                        // each listed code but compares it with the master ClientCode as stored. A
                        // code appearing twice in that list therefore produces two identical
                        // output rows for the same client. A master code with stray spaces will
                        // not match a trimmed entry. Any exception from the UserName lookup is
                        // caught below, and the method then returns null.
                        _dtdataqty = Variables.cClientMaster.Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // BRANCH treats UserName as a branch code and keeps only clients of that
                    // branch that also appear in the user's client list.
                    case "BRANCH":
                        // Same all-client FO aggregation as in the ADMIN case, grouped per
                        // instrument with the FX rule for DeltaQty.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.InstrumentType, Symbol = g.Key.Symbol, ExpiryDate = g.Key.ExpiryDate, OptionType = g.Key.OptionType, StrikePrice = g.Key.StrikePrice, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = g.Sum(ml => ml.BuyUnit), BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = g.Sum(ml => ml.SellUnit), SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = g.Sum(ml => ml.NetUnit), NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), DayMTM = g.Sum(ml => ml.DayMTM), DayBuyQty = g.Sum(ml => ml.DayBuyQty), DayBuyValue = g.Sum(ml => ml.DayBuyValue), DaySellQty = g.Sum(ml => ml.DaySellQty), DaySellValue = g.Sum(ml => ml.DaySellValue), DayNetQty = g.Sum(ml => ml.DayNetQty), DayNetValue = g.Sum(ml => ml.DayNetValue), DayBuyUnit = g.Sum(ml => ml.DayBuyUnit), DaySellUnit = g.Sum(ml => ml.DaySellUnit), DayNetUnit = g.Sum(ml => ml.DayNetUnit), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.Charges), STT = g.Sum(ml => ml.STT) }).ToList();
                        // Same all-client equity aggregation as in the ADMIN case.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.ISINCode, Symbol = g.Key.ISINName, ExpiryDate = Convert.ToDateTime("01/01/1980"), OptionType = "EQ", StrikePrice = 0, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = 0, BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = 0, SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = 0, NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.ChagesApplicable), STT = g.Sum(ml => ml.Stt) }).ToList();
                        // BranchCode and UserName are both upper-cased before comparing, so "br01"
                        // matches "BR01". A client with a null BranchCode throws here, which logs
                        // the error and returns null. The branch filter and the clintinfo join
                        // both have to pass, so the result is their intersection. The rest of the
                        // projection, the nonzero net value filter and the margin floor work as in
                        // the ADMIN query.
                        _dtdataqty = Variables.cClientMaster.Where(c => c.Value.BranchCode.ToUpper() == UserName.ToUpper()).Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // CLIENT treats UserName as the caller's own client code, so at most one
                    // master client survives the filter before the clintinfo join.
                    case "CLIENT":
                        // Same all-client FO aggregation; its rows for other clients are dropped
                        // later by the GroupJoin on the single remaining client.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.InstrumentType, Symbol = g.Key.Symbol, ExpiryDate = g.Key.ExpiryDate, OptionType = g.Key.OptionType, StrikePrice = g.Key.StrikePrice, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = g.Sum(ml => ml.BuyUnit), BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = g.Sum(ml => ml.SellUnit), SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = g.Sum(ml => ml.NetUnit), NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), DayMTM = g.Sum(ml => ml.DayMTM), DayBuyQty = g.Sum(ml => ml.DayBuyQty), DayBuyValue = g.Sum(ml => ml.DayBuyValue), DaySellQty = g.Sum(ml => ml.DaySellQty), DaySellValue = g.Sum(ml => ml.DaySellValue), DayNetQty = g.Sum(ml => ml.DayNetQty), DayNetValue = g.Sum(ml => ml.DayNetValue), DayBuyUnit = g.Sum(ml => ml.DayBuyUnit), DaySellUnit = g.Sum(ml => ml.DaySellUnit), DayNetUnit = g.Sum(ml => ml.DayNetUnit), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.Charges), STT = g.Sum(ml => ml.STT) }).ToList();
                        // Same all-client equity aggregation as the other roles.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml).Select(g => new dtFoNetPosition { Client = g.Key.Client, Name = g.Key.ClientName, Segment = g.Key.Segment, InstrumentType = g.Key.ISINCode, Symbol = g.Key.ISINName, ExpiryDate = Convert.ToDateTime("01/01/1980"), OptionType = "EQ", StrikePrice = 0, BuyQty = g.Sum(ml => ml.BuyQty), BuyUnit = 0, BuyValue = g.Sum(ml => ml.BuyValue), SellQty = g.Sum(ml => ml.SellQty), SellUnit = 0, SellValue = g.Sum(ml => ml.SellValue), NetQty = g.Sum(ml => ml.NetQty), NetUnit = 0, NetValue = g.Sum(ml => ml.NetValue), MTM = g.Sum(ml => ml.MTM), Ltp = g.Max(ml => ml.Ltp), DeltaQty = g.Sum(ml => ml.NetQty), Charges = g.Sum(ml => ml.ChagesApplicable), STT = g.Sum(ml => ml.Stt) }).ToList();
                        // Keeps the master entry whose ClientCode equals UserName, ignoring case,
                        // and only if that code also appears in the trimmed clintinfo list. If the
                        // client has no positions, or the net values cancel to 0, the returned
                        // list is empty rather than null.
                        _dtdataqty = Variables.cClientMaster.Where(c => c.Value.ClientCode.ToUpper() == UserName.ToUpper()).Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // REGION treats UserName as a region name and matches it against the master
                    // Region field.
                    case "REGION":
                        // Same grouping, sums, maximum Ltp and FX-aware DeltaQty as in the ADMIN
                        // case, written across several lines; any change here has to be mirrored
                        // in the other six cases to keep the roles consistent.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.InstrumentType,
                                                    Symbol = g.Key.Symbol,
                                                    ExpiryDate = g.Key.ExpiryDate,
                                                    OptionType = g.Key.OptionType,
                                                    StrikePrice = g.Key.StrikePrice,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = g.Sum(ml => ml.BuyUnit),
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = g.Sum(ml => ml.SellUnit),
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = g.Sum(ml => ml.NetUnit),
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    DayMTM = g.Sum(ml => ml.DayMTM),
                                                    DayBuyQty = g.Sum(ml => ml.DayBuyQty),
                                                    DayBuyValue = g.Sum(ml => ml.DayBuyValue),
                                                    DaySellQty = g.Sum(ml => ml.DaySellQty),
                                                    DaySellValue = g.Sum(ml => ml.DaySellValue),
                                                    DayNetQty = g.Sum(ml => ml.DayNetQty),
                                                    DayNetValue = g.Sum(ml => ml.DayNetValue),
                                                    DayBuyUnit = g.Sum(ml => ml.DayBuyUnit),
                                                    DaySellUnit = g.Sum(ml => ml.DaySellUnit),
                                                    DayNetUnit = g.Sum(ml => ml.DayNetUnit),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.Charges),
                                                    STT = g.Sum(ml => ml.STT)
                                                }).ToList();
                        // Same equity-to-FO mapping as in the ADMIN case; the constant expiry,
                        // strike and zero unit fields keep these rows in the same shape as the
                        // derivative rows for the union below.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.ISINCode,
                                                    Symbol = g.Key.ISINName,
                                                    ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                                    OptionType = "EQ",
                                                    StrikePrice = 0,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = 0,
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = 0,
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = 0,
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.ChagesApplicable),
                                                    STT = g.Sum(ml => ml.Stt)
                                                }).ToList();
                        // Region and UserName are compared upper-cased, and a null Region throws,
                        // which is then logged and null returned. The rest of the pipeline is
                        // shared with the other filtered roles: clintinfo inner join, position
                        // GroupJoin, margin GroupJoin, nonzero net value filter and projection.
                        _dtdataqty = Variables.cClientMaster.Where(c => c.Value.Region.ToUpper() == UserName.ToUpper()).Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // GROUP treats UserName as a group client code compared with the master
                    // GroupClient field.
                    case "GROUP":
                        // Same multi-line FO aggregation as in the REGION case, over every client
                        // in the master.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.InstrumentType,
                                                    Symbol = g.Key.Symbol,
                                                    ExpiryDate = g.Key.ExpiryDate,
                                                    OptionType = g.Key.OptionType,
                                                    StrikePrice = g.Key.StrikePrice,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = g.Sum(ml => ml.BuyUnit),
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = g.Sum(ml => ml.SellUnit),
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = g.Sum(ml => ml.NetUnit),
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    DayMTM = g.Sum(ml => ml.DayMTM),
                                                    DayBuyQty = g.Sum(ml => ml.DayBuyQty),
                                                    DayBuyValue = g.Sum(ml => ml.DayBuyValue),
                                                    DaySellQty = g.Sum(ml => ml.DaySellQty),
                                                    DaySellValue = g.Sum(ml => ml.DaySellValue),
                                                    DayNetQty = g.Sum(ml => ml.DayNetQty),
                                                    DayNetValue = g.Sum(ml => ml.DayNetValue),
                                                    DayBuyUnit = g.Sum(ml => ml.DayBuyUnit),
                                                    DaySellUnit = g.Sum(ml => ml.DaySellUnit),
                                                    DayNetUnit = g.Sum(ml => ml.DayNetUnit),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.Charges),
                                                    STT = g.Sum(ml => ml.STT)
                                                }).ToList();
                        // Same multi-line equity aggregation as in the REGION case.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.ISINCode,
                                                    Symbol = g.Key.ISINName,
                                                    ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                                    OptionType = "EQ",
                                                    StrikePrice = 0,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = 0,
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = 0,
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = 0,
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.ChagesApplicable),
                                                    STT = g.Sum(ml => ml.Stt)
                                                }).ToList();
                        // Keeps clients whose GroupClient matches UserName, ignoring case, and
                        // that also appear in the user's client list. A null GroupClient on any
                        // master entry throws while filtering, so the whole call returns null.
                        _dtdataqty = Variables.cClientMaster.Where(c => c.Value.GroupClient.ToUpper() == UserName.ToUpper()).Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // RM treats UserName as a relationship manager code compared with the master
                    // RMCode field.
                    case "RM":
                        // Same FO aggregation as in the other cases; its output feeds only the
                        // RM-filtered rollup below.
                        _FODerivativePosition = Variables.cClientMaster.Join(xfodat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.Symbol, c.ml.InstrumentType, c.ml.ExpiryDate, c.ml.StrikePrice, c.ml.OptionType, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.InstrumentType,
                                                    Symbol = g.Key.Symbol,
                                                    ExpiryDate = g.Key.ExpiryDate,
                                                    OptionType = g.Key.OptionType,
                                                    StrikePrice = g.Key.StrikePrice,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = g.Sum(ml => ml.BuyUnit),
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = g.Sum(ml => ml.SellUnit),
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = g.Sum(ml => ml.NetUnit),
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    DayMTM = g.Sum(ml => ml.DayMTM),
                                                    DayBuyQty = g.Sum(ml => ml.DayBuyQty),
                                                    DayBuyValue = g.Sum(ml => ml.DayBuyValue),
                                                    DaySellQty = g.Sum(ml => ml.DaySellQty),
                                                    DaySellValue = g.Sum(ml => ml.DaySellValue),
                                                    DayNetQty = g.Sum(ml => ml.DayNetQty),
                                                    DayNetValue = g.Sum(ml => ml.DayNetValue),
                                                    DayBuyUnit = g.Sum(ml => ml.DayBuyUnit),
                                                    DaySellUnit = g.Sum(ml => ml.DaySellUnit),
                                                    DayNetUnit = g.Sum(ml => ml.DayNetUnit),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Key.OptionType != "FX" ? g.Sum(ml => ml.NetQty * ml.Delta) : g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.Charges),
                                                    STT = g.Sum(ml => ml.STT)
                                                }).ToList();
                        // Same equity aggregation as in the other cases.
                        _EQDerivativePosition = Variables.cClientMaster.Join(xeqdat, c => c.Value.ClientCode, ml => ml.Client, (c, ml) => new { c, ml }).GroupBy(c => new { c.ml.Segment, Client = c.ml.Client, c.ml.ISINCode, c.ml.ISINName, c.c.Value.ClientName }, c => c.ml)
                                                .Select(g => new dtFoNetPosition
                                                {
                                                    Client = g.Key.Client,
                                                    Name = g.Key.ClientName,
                                                    Segment = g.Key.Segment,
                                                    InstrumentType = g.Key.ISINCode,
                                                    Symbol = g.Key.ISINName,
                                                    ExpiryDate = Convert.ToDateTime("01/01/1980"),
                                                    OptionType = "EQ",
                                                    StrikePrice = 0,
                                                    BuyQty = g.Sum(ml => ml.BuyQty),
                                                    BuyUnit = 0,
                                                    BuyValue = g.Sum(ml => ml.BuyValue),
                                                    SellQty = g.Sum(ml => ml.SellQty),
                                                    SellUnit = 0,
                                                    SellValue = g.Sum(ml => ml.SellValue),
                                                    NetQty = g.Sum(ml => ml.NetQty),
                                                    NetUnit = 0,
                                                    NetValue = g.Sum(ml => ml.NetValue),
                                                    MTM = g.Sum(ml => ml.MTM),
                                                    Ltp = g.Max(ml => ml.Ltp),
                                                    DeltaQty = g.Sum(ml => ml.NetQty),
                                                    Charges = g.Sum(ml => ml.ChagesApplicable),
                                                    STT = g.Sum(ml => ml.Stt)
                                                }).ToList();
                        // Keeps clients whose RMCode matches UserName, ignoring case, then applies
                        // the clintinfo join and the shared rollup. A null RMCode on any master
                        // entry raises an exception that is logged, and null is returned.
                        _dtdataqty = Variables.cClientMaster.Where(c => c.Value.RMCode.ToUpper() == UserName.ToUpper()).Join(Variables.CUserinfo[UserName].clintinfo, clnt => clnt.Value.ClientCode, uc => uc.Trim(), (clnt, uc) => new { clnt, uc }).GroupJoin(_FODerivativePosition.Union(_EQDerivativePosition).ToList(), clnt => clnt.clnt.Value.ClientCode, ml => ml.Client, (clnt, g1) => new { clnt, g1 }).GroupJoin(Variables.cMarginTable, c => c.clnt.clnt.Value.ClientCode, mg => mg.Value.ClientCode, (c, g2) => new { c, g2 }).Where(c => c.c.g1.Sum(ml => ml.NetValue) != 0).Select(c => new dtarbitrage { Branch = c.c.clnt.clnt.Value.BranchCode, Client = c.c.clnt.clnt.Value.ClientCode, ClientName = c.c.clnt.clnt.Value.ClientName, Financial = c.c.clnt.clnt.Value.Deposit, Financial_NonCash = c.c.clnt.clnt.Value.Collateral, AllowedLoss = c.c.clnt.clnt.Value.LossAllowed, AllowedOpenQty = c.c.clnt.clnt.Value.OpenPositionAllowed, DEP1 = c.c.clnt.clnt.Value.DEP1, DEP2 = c.c.clnt.clnt.Value.DEP2, DEP3 = c.c.clnt.clnt.Value.DEP3, DEP4 = c.c.clnt.clnt.Value.DEP4, DEP5 = c.c.clnt.clnt.Value.DEP5, BuyQty = c.c.g1.Sum(ml => ml.BuyQty), BuyValue = c.c.g1.Sum(ml => ml.BuyValue), SellQty = c.c.g1.Sum(ml => ml.SellQty), SellValue = c.c.g1.Sum(ml => ml.SellValue), NetQty = c.c.g1.Sum(ml => ml.NetQty), NetQtyAfterDelta = c.c.g1.Sum(ml => ml.DeltaQty), NetValue = c.c.g1.Sum(ml => ml.NetValue), MTOM = c.c.g1.Sum(ml => ml.MTM), Expenses = c.c.g1.Sum(ml => ml.Charges), STT = c.c.g1.Sum(ml => ml.STT), MtomafterExpenses = c.c.g1.Sum(ml => ml.MTM) - c.c.g1.Sum(ml => ml.Charges), Net = (double)c.c.clnt.clnt.Value.Deposit - c.c.g1.Sum(ml => ml.Charges) - c.c.g1.Sum(ml => ml.MTM), SpanMargin = c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) > 0 ? c.g2.Sum(mg => mg.Value.SpanMargin - mg.Value.NOV) : 0, ExpMargin = c.g2.Sum(mg => mg.Value.ExposureMargin) }).ToList();
                        break;
                    // Any other role string, including null, skips all queries, so the method
                    // returns null without logging.
                    default:
                        break;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so the caller cannot tell a failure
                // from an unknown role; both return null.
                LogWriter.Log(e);
            }
            // Holds the rows from the completed case, or null if no case matched or a query threw
            // before its assignment finished.
            return _dtdataqty;
        }
    }
}
