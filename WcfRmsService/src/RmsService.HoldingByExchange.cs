/*
 * Filters the shared Variables.cEQHolding entries down to one client and one segment, and copies
 * each match into a BenHolding whose values come straight from that entry, plus one derived value,
 * ValueWithVar. Failures are logged rather than thrown.
 */
using RMS.Global;
using RMS.Logs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ServiceModel;
namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<BenHolding> IRmsService.GetHoldingEx(string sExchange, string sClient)
        {
            List<BenHolding> holdings = null;
            try {
                // Client and segment are matched with exact, case-sensitive string equality.
                // ValueWithVar subtracts VarRate percent of NetValue, rounded to 2 decimals:
                // NetValue 1000, VarRate 12.5 gives 1000 - 125.00 = 875.
                holdings = Variables.cEQHolding.Where(ml => ml.Value.Client == sClient && ml.Value.Segment == sExchange).Select(hl => new BenHolding()
                {
                    ClientCode = hl.Value.Client,
                    Segment = hl.Value.Segment,

                    IsinCode = hl.Value.ISINCode,
                    IsinName = hl.Value.ISINName,

                    Ben_Holding = hl.Value.Ben_Holding,
                    NonPoa_dpholding = hl.Value.NonPoa_dpholding,
                    Poa_dpholding = hl.Value.Poa_dpholding,
                    PayoutPending = hl.Value.PayoutPending,

                    UNPAID = hl.Value.Unpaid_hold,
                    Qty = hl.Value.NetQty,
                    Ltp = hl.Value.Ltp,
                    Value = hl.Value.NetValue,
                    ValueWithVar = hl.Value.NetValue - Math.Round((hl.Value.NetValue * hl.Value.VarRate) / 100d, 2),
                    Var = hl.Value.VarRate
                }).ToList();
            }
            catch (Exception ex) { LogWriter.WriteLog(this, ex); }
            // Returns null if the query threw and an empty list if nothing matched, so callers
            // must handle both.
            return holdings;

        }
    }
}
