/*
 * Builds a per-client summary of equity holdings by joining the in-memory client and holding
 * collections, and values each client's positions with and without a percentage haircut. Only the
 * "ADMIN" userinfo produces a list. Any failure is logged, and the caller then receives null.
 */
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel;
using RMS.Reports;
using System.Diagnostics.Eventing.Reader;
namespace WcfRmsService
{
    public partial class RmsService : IRmsService
    {
        List<HoldingVlueClientWise> IRmsService.GetHoldingValue(string userinfo, string UserName)
        {
            List<HoldingVlueClientWise> Holdings = null;
            try
            {
                // Any other userinfo value skips the query and returns null.
                if (userinfo == "ADMIN")
                {
                    // The group join gathers each client's holdings into hv, and the where clause
                    // drops clients whose previous value sums to zero, including clients with no
                    // holdings. Each after-haircut figure subtracts value times VarRate / 100, so
                    // a value of 1000 at VarRate 20 becomes 800.
                    Holdings =(from c in Variables.cClientMaster join hl in Variables.cEQHolding on c.Value.ClientCode equals hl.Value.Client into  hv  where  hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp) != 0  select new HoldingVlueClientWise { Client= c.Value.ClientCode, Name= c.Value.ClientName,PreValue= hv.Sum(hl => hl.Value.NetQty * hl.Value.PreLtp) , PreAfterHairCut= hv.Sum(hl => hl.Value.NetValue) - hv.Sum(hl => (hl.Value.NetValue * hl.Value.VarRate) / 100), CurValue= hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp),CurAfterHairCut= hv.Sum(hl => hl.Value.NetQty * hl.Value.Ltp) - hv.Sum(hl => (hl.Value.NetQty * hl.Value.Ltp * hl.Value.VarRate) / 100), Ben_Holding = hv.Sum(hl => hl.Value.Ben_Holding * hl.Value.Ltp) - hv.Sum(hl => (hl.Value.Ben_Holding * hl.Value.Ltp * hl.Value.VarRate) / 100), NonPoa_dpholding = hv.Sum(hl => hl.Value.NonPoa_dpholding  * hl.Value.Ltp) - hv.Sum(hl => (hl.Value.NonPoa_dpholding * hl.Value.Ltp * hl.Value.VarRate) / 100), Poa_dpholding = hv.Sum(hl => hl.Value.Poa_dpholding * hl.Value.Ltp) - hv.Sum(hl => (hl.Value.Poa_dpholding * hl.Value.Ltp * hl.Value.VarRate) / 100), NoofScrip= hv.Count(), NoofShares= hv.Sum(hl => hl.Value.NetQty ),Colatral=c.Value.Collateral,Deposit=c.Value.Deposit ,PayoutPending= hv.Sum(hl => hl.Value.PayoutPending  * hl.Value.Ltp) - hv.Sum(hl => (hl.Value.PayoutPending * hl.Value.Ltp * hl.Value.VarRate) / 100) }).ToList();
                }
            }
            catch (Exception ex)
            {
                // Holdings is assigned only after ToList completes, so an exception leaves it
                // null.
                LogWriter.WriteLog(this, ex);
            }
            return Holdings;
        }
        
    }
}
