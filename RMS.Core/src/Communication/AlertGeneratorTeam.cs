/*
 * Sums a team's margin and position figures for one segment from the shared in-memory tables into
 * the inherited alert fields, then checks every enabled Exchange Alert rule against them.
 * calculatefo fills the F&O margins, futures MTM and option premiums, and calculateEQ fills the
 * cash VaR, net value and MTM. Either method then calls GenerateAlert. A rule fires once and stays
 * latched in alerts until its reset expression holds, so repeated recalculations do not repeat the
 * alert or the mail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using RMS.Logs;
using RMS.Global;
using RMS.Reports;

namespace RMS.Communication
{
    /// <summary>
    /// The exchange alert figures of one team (Client holds the team code) in one segment, from
    /// rmsc_teamdeposit. The enabled "Exchange Alert" rules are run against it, and a fired rule is
    /// mailed to Emailto when SendEmail is "Y".
    /// </summary>
    public class AlertGeneratorTeam : AlertGenerator
    {
        /// <summary>
        /// Latched alerts of this instance, keyed by alert id followed by Segment; a key that is
        /// present means the rule has fired and has not yet reset.
        /// </summary>
        private Dictionary<string, alertsgenerated> alerts = new Dictionary<string, alertsgenerated>();
        public string Client { get; set; }
        public string Emailto { get; set; }
        public string SendEmail { get; set; }

        public void calculatefo(ExchangeAlertEventArgTeam e)
        {
            try
            {
                var sPerMargin = Variables.cMarginTableExchange.Values.Where(x => x.Segment == e.sSegment && x.ClientCode == e.client).ToList();
                var sPerfo = Variables.cFONETPosition.Values.Where(x => x.Segment == e.sSegment && x.Client == e.client).ToList();
                InitialMarginUsed = sPerMargin.Sum(x => x.SpanMargin);
                ExposureMargin = sPerMargin.Sum(x => x.ExposureMargin);
                AdditionalMrgin = sPerMargin.Sum(x => x.AddLongMargin + x.AddShortMargin);
                SpecialMargin = sPerMargin.Sum(x => x.SplLongMargin + x.SplShortMargin);
                // Rows with option type FX count as futures, so their MTM forms foMtm; all other
                // rows are options, and their day buy and sell values form the premiums. A sum
                // over no rows gives 0.
                foMtm = (decimal)sPerfo.Sum(x => x.OptionType == "FX" ? x.MTM : 0);
                PreimiumBuy = (decimal)sPerfo.Sum(x => x.OptionType != "FX" ? x.DayBuyValue : 0);
                PremiumSale = (decimal)sPerfo.Sum(x => x.OptionType != "FX" ? x.DaySellValue : 0);
                GenerateAlert();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        public void calculateEQ(ExchangeAlertEventArgTeam e)
        {
            try
            {
                var sPereq = Variables.cEQNETPosition.Values.Where(x => x.Segment == e.sSegment && x.Client == e.client).ToList();
                VarMarginUsed = (decimal)sPereq.Sum(x => x.VarMargin);
                CashNetValue = (decimal)sPereq.Sum(x => x.NetValue);
                cashMtm = (decimal)sPereq.Sum(x => x.MTM);
                GenerateAlert();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }

        private void GenerateAlert()
        {
            if (Variables.CAlertList == null) Variables.CAlertList = new List<AlertGenerate>();
            // Wrapping this instance in a one-item queryable lets System.Linq.Dynamic.Core
            // evaluate the rule's expression strings against its properties; Any() is true when
            // the expression holds.
            var me = new[] { this }.AsQueryable();
            foreach (var al in Variables.CAlert.Values.Where(x => x.Alerttype.ToUpper() == "Exchange Alert".ToUpper() && x.Enabled))
            {
                string key = al.Alertid.ToString() + Segment;
                // Reset is checked before firing, so in a single call a rule whose reset and alert
                // expressions both hold is removed and then fires again.
                if (alerts.ContainsKey(key) && me.Where(al.ResetExpression).Any())
                    alerts.Remove(key);
                if (!alerts.ContainsKey(key) && me.Where(al.AlertExpression).Any())
                {
                    alerts.Add(key, new alertsgenerated { id = al.Alertid, Expression = al.AlertExpression, Message = al.Message, Sended = true });
                    // The list-wide id is the list count plus one, so a list with 3 entries gives
                    // id 4.
                    Variables.CAlertList.Add(new AlertGenerate { alertid = Variables.CAlertList.Count + 1, AlertTime = DateTime.Now, Clientcd = Client, Expression = al.AlertExpression, Alerttype = "Exchange Alert".ToUpper() });
                    if (SendEmail == "Y" && !string.IsNullOrEmpty(Emailto))
                    {
                        if (Variables.cEmailSender == null)
                            Variables.cEmailSender = new EmailSender();
                        MAPI mapi = new MAPI64();
                        foreach (var To in Emailto.Split(','))
                            mapi.AddRecipientTo(To);
                        mapi.strSubject = Client + " " + Segment + " " + al.Message.Split('#')[0] + " " + DateTime.Now.ToLongDateString();
                        mapi.strBody = "<html><body><table>" + Message + "</table></body></html>";
                        Variables.cEmailSender.SendEmail(mapi);
                    }
                }
            }
        }
    }
}
