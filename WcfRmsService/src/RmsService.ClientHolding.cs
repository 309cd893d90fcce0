/*
 * Builds a client's holding report by filtering the shared equity holding dictionary
 * Variables.cEQHolding on client code and mapping each match to a BenHolding. A failure is logged
 * and returns null instead of throwing.
 */
using RMS.Global;
using RMS.Logs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<BenHolding> IRmsService.GetHolding(string sClient)
        {
            // Stays null if the query throws, so callers must tell null (failure) apart from an
            // empty list (no holdings).
            List<BenHolding> oRet = null;
            try
            {
                // Client match uses exact, case-sensitive string equality. ValueWithVar subtracts
                // the rounded haircut: NetValue 1000 at VarRate 12.5 gives 1000 − 125.00 = 875.00.
                // ValueWithMemberVar does the same with MemVarRate.
                oRet = Variables.cEQHolding.Where(ml => ml.Value.Client == sClient)
                    .Select(hl => new BenHolding
                    {
                        Segment = hl.Value.Segment,
                        ClientCode = hl.Value.Client,
                        IsinCode = hl.Value.ISINCode,
                        IsinName = hl.Value.ISINName,
                        Ben_Holding = hl.Value.Ben_Holding,
                        NonPoa_dpholding = hl.Value.NonPoa_dpholding,
                        Poa_dpholding = hl.Value.Poa_dpholding,
                        PayoutPending = hl.Value.PayoutPending,
                        UNPAID=hl.Value.Unpaid_hold,
                        Qty = hl.Value.NetQty,
                        Ltp = hl.Value.Ltp,
                        Value = hl.Value.NetValue,
                        ValueWithVar = hl.Value.NetValue - (Math.Round(hl.Value.NetValue * hl.Value.VarRate / 100, 2)),
                        Var = hl.Value.VarRate,
                        MemberVar=hl.Value.MemVarRate ,
                        ValueWithMemberVar=hl.Value.NetValue - (Math.Round(hl.Value.NetValue * hl.Value.MemVarRate / 100, 2))
                    }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return oRet;
        }


    }
}
