/*
 * Sends one SMS per order for trades of a single market segment that have not yet been notified,
 * then flags those trades as notified. Unnotified rows of the segment's shared trade list in
 * Variables are merged per segment, order, symbol and client into summary trade objects, and each
 * summary sends its own message through SendSms. The work runs only while batch mode is on and the
 * SMSBATCHTIME parameter is "N", and every branch ends by setting smsemail to "Y" on the source
 * rows so a later call does not report them again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Net.Sockets;
using RMS.Trades;
using RMS.Logs;

namespace RMS.Global
{
    public partial class Functions
    {
        public static void SendsmsBatch(string Segment)
        {
            
            // Both flags must hold or the call does nothing; the same pair is checked again before
            // each send, so a flag change part way through stops the sends that remain.
            if (Variables.SmsBatchmode == "Y" && Variables.para["SMSBATCHTIME"] == "N")
            {
                try
                {
                    // Any segment string other than the three handled here matches no branch, and
                    // nothing is sent or marked.
                    if (Segment == "NSEEQ")
                    {
                        // Each group becomes one summary trade with the highest trade number, the
                        // summed quantity and a quantity-weighted average rate; for example, fills
                        // of 100 at 10 and 50 at 13 give quantity 150 and rate (1000 + 650) / 150
                        // = 11.
                        List<NSEEQTrade> finalTrade = Variables.cNSEEQTrade.Where(x => x.smsemail == "N")
                        .GroupBy(sm => new { sm.Segment, sm.OrderNo, sm.Symbol, sm.ClientCode })
                        .Select(g1 => new NSEEQTrade
                        {
                            Symbol = g1.Key.Symbol, OrderNo = g1.Key.OrderNo, Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode,
                            TradeNo = g1.Max(sm => sm.TradeNo),
                            Quantity = g1.Sum(sm => sm.Quantity),
                            MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity),
                            clnt=g1.First().clnt
                        })
                      .ToList();
                        foreach (NSEEQTrade tn in finalTrade)
                        {
                            // The segment's SMSOFTRADEREQ setting decides, per summary, whether a
                            // message goes out at all.
                            if (Variables.cSegmentInfo[tn.Segment].SMSOFTRADEREQ == "Y" && Variables.SmsBatchmode == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                            {
                                // The sign shows direction and the size is printed unsigned, so
                                // the summary above reads like "SYM (+) 150@11", and a quantity of
                                // -150 prints "(-) 150".
                                tn.SendSms(tn.Symbol + " " + ((tn.Quantity > 0) ? "(+)" : "(-)") + " " + Math.Abs(tn.Quantity) + "@" + Math.Round(tn.MarketRate, 2));
                            }
                        }
                        // All unnotified rows are marked here, including those whose segment needs
                        // no SMS, so they are never regrouped on a later call.
                        foreach (NSEEQTrade tn in Variables.cNSEEQTrade.Where(x => x.smsemail == "N"))
                        {
                            tn.smsemail = "Y";
                        }
                    }
                    else if (Segment == "BSEEQ")
                    {
                        // Same grouping, averaging and marking as the NSEEQ branch, applied to the
                        // BSEEQ trade list.
                        List<BSEEQTrade> finalTrade = Variables.cBSEEQTrade.Where(x => x.smsemail == "N")
                        .GroupBy(sm => new { sm.Segment, sm.OrderNo, sm.Symbol, sm.ClientCode })
                        .Select(g1 => new BSEEQTrade
                        {
                            Symbol = g1.Key.Symbol,
                            OrderNo = g1.Key.OrderNo,
                            Segment = g1.Key.Segment,
                            ClientCode = g1.Key.ClientCode,
                            TradeNo = g1.Max(sm => sm.TradeNo),
                            Quantity = g1.Sum(sm => sm.Quantity),
                            MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity)
                            ,clnt = g1.First().clnt
                        })
                      .ToList();
                        foreach (BSEEQTrade tn in finalTrade)
                        {
                            if (Variables.cSegmentInfo[tn.Segment].SMSOFTRADEREQ == "Y" && Variables.SmsBatchmode == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                            {
                                tn.SendSms(tn.Symbol + " " + ((tn.Quantity > 0) ? "(+)" : "(-)") + " " + Math.Abs(tn.Quantity) + "@" + Math.Round(tn.MarketRate, 2));
                            }
                        }
                        foreach (BSEEQTrade tn in Variables.cBSEEQTrade.Where(x => x.smsemail == "N"))
                        {
                            tn.smsemail = "Y";
                        }
                    }
                    else if (Segment == "MCXEQ")
                    {
                        // Same grouping, averaging and marking as the NSEEQ branch, applied to the
                        // MCXEQ trade list.
                        List<MCXEQTrade> finalTrade = Variables.cMCXEQTrade.Where(x => x.smsemail == "N")
                        .GroupBy(sm => new { sm.Segment, sm.OrderNo, sm.Symbol, sm.ClientCode })
                        .Select(g1 => new MCXEQTrade
                        {
                            Symbol = g1.Key.Symbol,
                            OrderNo = g1.Key.OrderNo,
                            Segment = g1.Key.Segment,
                            ClientCode = g1.Key.ClientCode,
                            TradeNo = g1.Max(sm => sm.TradeNo),
                            Quantity = g1.Sum(sm => sm.Quantity),
                            MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity),
                            clnt=g1.First().clnt
                        })
                      .ToList();
                        foreach (MCXEQTrade tn in finalTrade)
                        {
                            if (Variables.cSegmentInfo[tn.Segment].SMSOFTRADEREQ == "Y" && Variables.SmsBatchmode == "Y" && Variables.para["SMSBATCHTIME"] == "N")
                            {
                                tn.SendSms(tn.Symbol + " " + ((tn.Quantity > 0) ? "(+)" : "(-)") + " " + Math.Abs(tn.Quantity) + "@" + Math.Round(tn.MarketRate, 2));
                            }
                        }
                        foreach (MCXEQTrade tn in Variables.cMCXEQTrade.Where(x => x.smsemail == "N"))
                        {
                            tn.smsemail = "Y";
                        }
                    }
                }
                catch(Exception ex)
                {
                    // An exception ends the branch before the marking loop, so those rows keep
                    // smsemail "N" and are grouped again on the next call.
                    LogWriter.Log(ex);
                }
            }
        }
    }
}
