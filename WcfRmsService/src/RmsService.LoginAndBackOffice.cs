using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;
using RMS.Reports;

namespace WcfRmsService
{
    /// <summary>
    /// Login, master lookups and the back-office writes (deposits, demat holdings, limits) into
    /// the engine's in-memory state.
    /// </summary>
    public partial class RmsService : IRmsService
    {
        /// <summary>
        /// The user type USERLogin gives for the user and password; empty when refused.
        /// </summary>
        string IRmsService.GetLogin(string Userid, string password, string yes)
        {
            return new USERLogin().ValidateClient(Userid, password);
        }

        /// <summary>
        /// Client is "CODE#SEGMENT" (BackOffice's Listener), amt the change. The client's deposit
        /// and, with segment-wise deposits, that segment's deposit grow by amt; the change is
        /// kept in cDepositChange and DepositChangeDetail writes it to rmsc_deposit.
        /// </summary>
        bool IRmsService.UpdateDeposit(string Client, double amt)
        {
            try
            {
                string[] cs = Client.Split('#');
                ClientDetail cd;
                if (!Variables.cClientMaster.TryGetValue(cs[0], out cd))
                    return false;
                cd.Deposit += amt;
                if (Variables.SegmentWiseDeposit == "Y" && cs.Length > 1 && cs[1].Length > 1)
                {
                    var p = typeof(ClientDetail).GetProperty("Deposit_" + cs[1].Substring(0, 1) + cs[1].Substring(1).ToLower());
                    if (p != null)
                        p.SetValue(cd, (double)p.GetValue(cd) + amt);
                }
                if (Variables.cDepositChange == null)
                    Variables.cDepositChange = new List<DepositChangeDetail>();
                lock (Variables.cDepositChange)
                    Variables.cDepositChange.Add(new DepositChangeDetail(cs[0], amt));
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return false;
            }
        }

        bool IRmsService.UpdateDepositExchange(string Segment, string amt, string noncash)
        {
            SegmentInfo si;
            decimal a, n;
            if (!Variables.cSegmentInfo.TryGetValue(Segment, out si) || !decimal.TryParse(amt, out a) || !decimal.TryParse(noncash, out n))
                return false;
            si.updateSegmentInfo(amt, noncash);
            return si.ExchangeDeposit == a && si.Deposit_NonCash == n;
        }

        /// <summary>
        /// demat is "DEM^" followed by a holding row in the columns of Functions.loadHolding:
        /// SEGMENT^CLIENTCD^SYMBOL^QTY^BEN_HOLDING^NONPOA_DPHOLDING^POA_DPHOLDING^SERIES^NSESYMBOL^
        /// NSESERIES^BSESYMBOL^MCXSYMBOL^MCXSERIES^POP^ISINCODE^UNPAID_HOLD. EQNETPosition adds it
        /// to the client's holding in cEQHolding, or makes a new one; true when the holding is there.
        /// </summary>
        bool IRmsService.UpdateDemat(string demat)
        {
            try
            {
                string[] f = demat.Split('^');
                DataTable t = new DataTable("hol");
                foreach (string c in "SEGMENT CLIENTCD SYMBOL QTY BEN_HOLDING NONPOA_DPHOLDING POA_DPHOLDING SERIES NSESYMBOL NSESERIES BSESYMBOL MCXSYMBOL MCXSERIES POP ISINCODE UNPAID_HOLD".Split(' '))
                    t.Columns.Add(c);
                DataRow r = t.NewRow();
                for (int i = 1; i < f.Length && i <= t.Columns.Count; i++)
                    r[i - 1] = f[i];
                EQNETPosition h = new EQNETPosition(r);
                return Variables.cEQHolding.ContainsKey(h.Client + h.ISINCode + h.Segment);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the user-id limits kept in cUserIdLimit (key segment + user id), through
        /// UseridWiseLimit.updateLimit, which takes the sell limits before the buy limits.
        /// </summary>
        void IRmsService.updateLimit(string Seg, string UsrId, double Bypprm, double Sellprm, double Buylmt, double Selllmt, double Bypprmo, double Sellprmo, double Buylmto, double Selllmto, string Descr, string Typ, string Oprateid)
        {
            try
            {
                Variables.cUserIdLimit.GetOrAdd(Seg + UsrId, k => new UseridWiseLimit())
                    .updateLimit(Seg, UsrId, Bypprm, Sellprm, Selllmt, Buylmt, Bypprmo, Sellprmo, Selllmto, Buylmto, Descr, Typ, Oprateid);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        List<Depositchg> IRmsService.GetDepositChange(string Client)
        {
            List<Depositchg> l = null;
            try
            {
                lock (Variables.cDepositChange)
                    l = Variables.cDepositChange.Where(d => d.Clientcode == Client).Select(d => new Depositchg { Clientcode = d.Clientcode, Change = d.Change, ChangeTime = d.ChangeTime }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// The distinct symbols (BSE cash: ISIN names) of the segment's scrip master.
        /// </summary>
        List<Symmbol> IRmsService.GetSymbol(string sExchange)
        {
            List<ScripDetail> s = ((IRmsService)this).GetScripMaster(sExchange);
            return s?.Select(d => d.Symbol ?? d.ISINName).Distinct().Select(d => new Symmbol { sym = d }).ToList();
        }

        List<Dblink> IRmsService.GetDblink()
        {
            List<Dblink> l = null;
            try
            {
                l = Variables.cDblink.Values.Select(d => new Dblink { Dbname = d.DatabaseName, passwd = d.Password }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        /// <summary>
        /// Client codes that contain data, ignoring case.
        /// </summary>
        List<string> IRmsService.GetClient(string data)
        {
            List<string> l = null;
            try
            {
                l = Variables.cClientMaster.Values.Where(c => c.ClientCode.ToUpper().Contains(data.ToUpper())).Select(c => c.ClientCode).OrderBy(c => c).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<IndexData> IRmsService.GetIndex()
        {
            List<IndexData> l = null;
            try
            {
                l = Variables.cIndexData.Values.Select(i => new IndexData { IndexName = i.IndexName, IndexValue = i.IndexValue, IndexPerChange = i.IndexPerChange }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }

        List<LastTrade> IRmsService.GetLastTradeTime()
        {
            List<LastTrade> l = null;
            try
            {
                l = Variables.cSegmentInfo.Values.Select(s => new LastTrade { Segment = s.Segment, LastTradeTime = s.LastTradeTime, ConnLast = s.connlost, LastRpffile = s.LastRpfFile }).ToList();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
            return l;
        }
    }
}
