/*
 * Implements four IRmsService1 operations over process-wide state held in Variables. These are a
 * per-user web menu built from cMenu, margin-file rows read from cPmaxMarginfile, funds rows read
 * after refreshing through Functions, and the routing of incoming trade lines into per-segment
 * queues. Each reader projects the shared records into new contract objects rather than returning
 * the stored ones. The menu and margin-file readers catch and log exceptions and can return null.
 * GetFunds returns an empty list when there is no data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Masters;
using RMS.Masters.menu;
using RMS.Global;
using System.ServiceModel;
using RMS.Reports;

namespace WcfRmsService
{
    public partial class RmsService1 : IRmsService1
    {

        List<mmenu> IRmsService1.Getmenuforweb(string user)
        {
            List<mmenu> l = null;
            try
            {
                List<IGrouping<string, usermenu>> li = null;
                // Sorting by Mainmenuid before GroupBy orders the groups by each main menu's
                // lowest Mainmenuid, because GroupBy keeps first-occurrence order.
                li = Variables.cMenu.Values.Where(s => s.userid == user).OrderBy(x => x.Mainmenuid).GroupBy(m => m.Mainmenu).ToList();
                l = li.Select(g1 => new mmenu() { mm_name = g1.Key, mlist = new List<menu>() }).ToList();

                foreach (mmenu m in l)
                {
                    // This rescans cMenu without sorting, so entries inside a main menu follow the
                    // dictionary's enumeration order. If an exception occurs here, the partly
                    // filled list is still returned.
                    foreach (usermenu u in Variables.cMenu.Values.Where(s => s.userid == user && s.Mainmenu == m.mm_name))
                    {
                        menu r = new menu();
                        r.m_name = u.Menu;
                        r.m_url = u.URL();
                        m.mlist.Add(r);
                    }
                }
            }
            catch (Exception e) { RMS.Logs.LogWriter.WriteLog(this, e); }
            // Null if the failure happened before the projection assigned l.
            return (l);
        }

        List<MaxMarginfile> IRmsService1.GetMaxMarginfile(string userinfo, string UserName, string sExchange)
        {
            List<MaxMarginfile> l = null;
            if (Variables.cPmaxMarginfile != null)
            {
                try
                {
                    // Rows are dropped when Span plus ExpMargin is zero. For example, Span 5 with
                    // ExpMargin -5 is excluded as well as 0 with 0.
                    l = Variables.cPmaxMarginfile.Values.Where(m1 => m1.Span + m1.ExpMargin != 0.0M).Select(m => new MaxMarginfile() { Segment = m.Segment, client = m.client, file = m.file, Span = m.Span, ExpMargin = m.ExpMargin }).ToList();
                }
                catch (Exception e) { RMS.Logs.LogWriter.WriteLog(e); }
            }
            // Null when cPmaxMarginfile is null or the query threw.
            return (l);
        }
        List<Funds> IRmsService1.GetFunds(string userinfo, string UserName)
        {
            var l = new List<Funds>();
            // Runs on every call, before fundsreport is read. If it throws, nothing is caught
            // here.
            Functions.GetAllocationData();
            if (Variables.fundsreport != null)
            {
                l = Variables.fundsreport.Select(m => new Funds() { FundDate = m.FundDate, Segment = m.Segment, Action = m.Action, clgid = m.clgid, Amount = m.Amount, ClientType = m.ClientType, Clintucc = m.Clintucc, cmcode = m.cmcode, cpcode = m.cpcode }).ToList();
            }
            return l;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unlisted segment such as "nsefo" falls through
        /// the switch, and the trade list is discarded without error.
        /// </summary>
        void IRmsService1.sendtrad(string Segment, List<string> trd)
        {
            switch (Segment)
            {
                case "NSEFO":
                    Variables.tradensefoq.Enqueue(trd);
                    break;
                case "NSEEQ":
                    Variables.tradensecmq.Enqueue(trd);
                    break;
                case "NSECD":
                    Variables.tradensecdq.Enqueue(trd);
                    break;
                case "BSEFO":
                    Variables.tradebsefoq.Enqueue(trd);
                    break;
                case "BSEEQ":
                    Variables.tradebseeqq.Enqueue(trd);
                    break;
                case "BSECD":
                    Variables.tradebsecdq.Enqueue(trd);
                    break;
                case "MCXFO":
                    Variables.trademcxfoq.Enqueue(trd);
                    break;
                case "MCXEQ":
                    Variables.trademcxeqq.Enqueue(trd);
                    break;
                case "MCXCD":
                    Variables.trademcxcdq.Enqueue(trd);
                    break;
                case "MCX":
                    Variables.trademcxq.Enqueue(trd);
                    break;
                case "NCDEX":
                    Variables.tradencdexq.Enqueue(trd);
                    break;
            }
        }
    }
}
