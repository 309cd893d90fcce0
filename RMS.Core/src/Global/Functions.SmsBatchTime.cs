/*
 * Gathers trades still flagged "N" from seven segment collections and turns them into one text
 * message per client. Each collection is grouped per segment, symbol, client and side; the
 * derivative collections also group by expiry, option type and strike. Each group becomes one
 * formatted line in a batchsms entry keyed by client code. Two pieces of state outlive a call: the
 * cSmsBase key set, which suppresses repeat groups, and the smsemail flag on each trade. For each
 * collection, the grouping pass runs before its flagging pass, and sending starts only after all
 * collection ends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RMS.Trades;
using RMS.Communication;
using System.Linq;
using System.Collections.Concurrent;
using RMS.Rate;
using System.Security.Cryptography;
namespace RMS.Global
{
    public partial class Functions
    {


        /// <summary>
        /// Builds one summary text per client from trades still flagged "N" in every segment
        /// collection, then flags those trades "Y". It runs only when the SMSBATCHTIME setting is
        /// "Y". Any exception ends the collection at that point and is only logged; messages
        /// already built are still sent.
        /// </summary>
        public static void SendsmsBatchTime()
        {
            // Declared outside the try so the send loop after the catch can still reach entries
            // built before an exception. Keys are client codes, so each client gets one message
            // however many segments they traded in.
            Dictionary<string, batchsms> Batchsm = new Dictionary<string, batchsms>();
            try
            {
                // When the setting is anything other than "Y", nothing is collected or flagged.
                // Trades keep "N" and are picked up by a later call made while the setting is "Y".
                if (Variables.para["SMSBATCHTIME"] == "Y")
                {
                    // Created lazily on the first run and kept in shared static state, so keys
                    // recorded here persist across calls until something else replaces or clears
                    // the dictionary.
                    if (Variables.cSmsBase == null)
                    {
                        Variables.cSmsBase = new ConcurrentDictionary<string, string>();
                    }




                    // ToList materializes the groups before the loop. Example: two buy trades for
                    // one client and symbol, 100 @ 10.00 and 300 @ 12.00, become one group with
                    // Quantity 400 and MarketRate (1000 + 3600) / 400 = 11.5. OrderNo, TradeNo and
                    // TradeDate take the group's largest values, and clnt comes from the first
                    // trade. BSFLAG is in the key, so buys and sells of the same symbol form
                    // separate groups.
                    foreach (NSEEQTrade t in Variables.cNSEEQTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.BSFLAG }).Select(g1 => new NSEEQTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        // Conditions are evaluated left to right. A segment missing from
                        // cSegmentInfo throws, which ends the collection before this segment is
                        // marked; messages already built are still sent. TryAdd records the key before the mobile and SMSREQ checks, so a
                        // client without a mobile or with SMS off still has the key stored, and
                        // that group is never offered again while cSmsBase lives. A key already
                        // present means the group was handled in an earlier run and is skipped.
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            // Writes the same key string that was just added to cSmsBase, followed
                            // by CRLF. It is written only for groups that pass every check.
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");


                            // A client already present gets another line appended. Otherwise a new
                            // entry is created, which fixes that client's mobile and header date
                            // from this first qualifying group; dates from later groups are not
                            // used in the header.
                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString());
                            }
                            else
                            {
                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString()));

                            }
                        }

                    }

                    // Flags every trade still at "N" in this collection, including trades in
                    // groups rejected above for segment setting, missing mobile or SMS off. They
                    // are never reconsidered.
                    foreach (NSEEQTrade t in Variables.cNSEEQTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";

                    }


                    // Same grouping and weighted average rate as the NSE equity pass, applied to
                    // the BSE equity collection.
                    foreach (BSEEQTrade t in Variables.cBSEEQTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.BSFLAG }).Select(g1 => new BSEEQTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");

                            // sym starts as the raw symbol text and is replaced only when the rate
                            // lookup succeeds.
                            BSEEQRate b = null;
                            string sym = t.Symbol;
                            // The BSE symbol must parse as an integer token. Otherwise Int32.Parse
                            // throws and the collection stops. When the token has no rate entry,
                            // the raw symbol text is printed instead of ISINName.
                            if (Variables.cBSEEQRateToken.TryGetValue(Int32.Parse(sym.Trim()), out b))
                            {
                                // Indexes the same key TryGetValue just found, so it yields the
                                // entry already held in b and its ISINName becomes the printed
                                // name.
                                sym = Variables.cBSEEQRateToken[Int32.Parse(sym.Trim())].ISINName;
                            }

                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Uses sym rather than t.Symbol, so BSE lines show the ISIN name
                                // when a rate entry exists. The quantity and rounding format
                                // matches the NSE equity lines.
                                Batchsm[t.clnt.ClientCode].mess.Add(sym + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString());
                            }
                            else
                            {
                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, sym + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString()));
                            }
                        }

                    }

                    // Runs after the BSE grouping loop, so every trade counted in a group above is
                    // now flagged "Y".
                    foreach (BSEEQTrade t in Variables.cBSEEQTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";
                    }



                    // MCX equity pass, grouped the same way as the other equity collections, with
                    // no name lookup.
                    foreach (MCXEQTrade t in Variables.cMCXEQTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.BSFLAG }).Select(g1 => new MCXEQTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");

                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Prints the raw symbol with a sign, absolute quantity and a rate
                                // rounded to two places, as in the NSE equity pass.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString());
                            }
                            else
                            {
                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + Math.Round(t.MarketRate, 2).ToString()));
                            }
                        }

                    }

                    // Flags the remaining "N" MCX equity trades so the next call does not regroup
                    // them.
                    foreach (MCXEQTrade t in Variables.cMCXEQTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";

                    }




                    // The derivative key adds ExpiryDate, OptionType and StrikePrice, so each
                    // distinct contract for a client and side is its own group. The rate is still
                    // the quantity-weighted average, and these three fields are copied from the
                    // key.
                    foreach (NSEFOTrade t in Variables.cNSEFOTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.ExpiryDate, sm.OptionType, sm.StrikePrice, sm.BSFLAG }).Select(g1 => new NSEFOTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, ExpiryDate = g1.Key.ExpiryDate, StrikePrice = g1.Key.StrikePrice, OptionType = g1.Key.OptionType, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        // The dedup key is still only segment, order, trade number and symbol.
                        // Expiry and strike are not part of it, but the order and trade numbers
                        // taken as group maxima usually tell contracts apart.
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");

                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // The line reads symbol, a space, expiry as dd-MMM-yyyy, a space,
                                // then option type plus strike unless OptionType is "FX". For "FX"
                                // the option part is empty, leaving two spaces before the sign.
                                // Unlike the equity lines, the rate here is printed with full
                                // precision, not rounded.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString());
                            }
                            else
                            {

                                // A new client entry takes its header date from this group's
                                // latest TradeDate, as in the equity passes.
                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString()));
                            }
                        }

                    }

                    // Flags the NSE derivative trades only after grouping has taken them in.
                    foreach (NSEFOTrade t in Variables.cNSEFOTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";

                    }




                    // NSE currency derivatives use the same seven-field grouping and weighted
                    // average rate as the NSE derivative pass.
                    foreach (NSECDTrade t in Variables.cNSECDTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.ExpiryDate, sm.OptionType, sm.StrikePrice, sm.BSFLAG }).Select(g1 => new NSECDTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, ExpiryDate = g1.Key.ExpiryDate, StrikePrice = g1.Key.StrikePrice, OptionType = g1.Key.OptionType, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");


                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Same contract line format as the NSE derivative pass, including
                                // the "FX" rule and the unrounded rate.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString());
                            }
                            else
                            {

                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString()));
                            }
                        }

                    }

                    // Marks the NSE currency trades as handled.
                    foreach (NSECDTrade t in Variables.cNSECDTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";

                    }



                    // BSE currency derivatives are grouped with the full contract key. Unlike the
                    // BSE equity pass, no ISIN name lookup is done.
                    foreach (BSECDTrade t in Variables.cBSECDTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.ExpiryDate, sm.OptionType, sm.StrikePrice, sm.BSFLAG }).Select(g1 => new BSECDTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, ExpiryDate = g1.Key.ExpiryDate, StrikePrice = g1.Key.StrikePrice, OptionType = g1.Key.OptionType, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");


                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Prints the raw symbol, not an ISIN name, in the contract line
                                // format.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString());
                            }
                            else
                            {

                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString()));
                            }
                        }

                    }

                    // Flags the BSE currency trades after their grouping pass.
                    foreach (BSECDTrade t in Variables.cBSECDTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";
                    }


                    // MCX currency derivatives, grouped and averaged like the other derivative
                    // collections.
                    foreach (MCXCDTrade t in Variables.cMCXCDTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.ExpiryDate, sm.OptionType, sm.StrikePrice, sm.BSFLAG }).Select(g1 => new MCXCDTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, ExpiryDate = g1.Key.ExpiryDate, StrikePrice = g1.Key.StrikePrice, OptionType = g1.Key.OptionType, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");



                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Same contract line format, expiry as dd-MMM-yyyy and an
                                // unrounded rate.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString());
                            }
                            else
                            {

                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString()));
                            }
                        }

                    }


                    // Flags the MCX currency trades.
                    foreach (MCXCDTrade t in Variables.cMCXCDTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";

                    }



                    // MCX commodity trades, the last collection. A failure here still leaves all
                    // earlier segments built and flagged.
                    foreach (MCXTrade t in Variables.cMCXTrade.Where(x => x.smsemail == "N").GroupBy(sm => new { sm.Segment, sm.Symbol, sm.ClientCode, sm.ExpiryDate, sm.OptionType, sm.StrikePrice, sm.BSFLAG }).Select(g1 => new MCXTrade { Symbol = g1.Key.Symbol, OrderNo = g1.Max(sm => sm.OrderNo), Segment = g1.Key.Segment, ClientCode = g1.Key.ClientCode, ExpiryDate = g1.Key.ExpiryDate, StrikePrice = g1.Key.StrikePrice, OptionType = g1.Key.OptionType, TradeNo = g1.Max(sm => sm.TradeNo), Quantity = g1.Sum(sm => sm.Quantity), MarketRate = g1.Sum(sm => sm.Quantity * sm.MarketRate) / g1.Sum(sm => sm.Quantity), clnt = g1.First().clnt, TradeDate = g1.Max(sm => sm.TradeDate) }).ToList())
                    {
                        if (Variables.cSegmentInfo[t.Segment].SMSOFTRADEREQ == "Y" && Variables.cSmsBase.TryAdd(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim(), t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim()) && t.clnt.Mobile != null && t.clnt.SMSREQ == "Y")
                        {
                            SMSSender.WriteSmsSeq(t.Segment.Trim() + t.OrderNo.Trim() + t.TradeNo.Trim() + t.Symbol.Trim() + "\r\n");


                            if (Batchsm.ContainsKey(t.clnt.ClientCode))
                            {
                                // Same contract line format as the other derivative collections.
                                Batchsm[t.clnt.ClientCode].mess.Add(t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString());
                            }
                            else
                            {

                                Batchsm.Add(t.clnt.ClientCode, new batchsms(t.clnt.ClientCode, t.clnt.Mobile, t.TradeDate, t.Symbol + " " + t.ExpiryDate.ToString("dd-MMM-yyyy") + " " + (t.OptionType != "FX" ? t.OptionType + t.StrikePrice.ToString() : "") + (t.Quantity > 0 ? "(+)" : "(-)") + Math.Abs(t.Quantity).ToString() + "@" + t.MarketRate.ToString()));
                            }
                        }

                    }

                    // Final flag pass. Once it finishes, every collection's "N" trades have been
                    // turned into groups and flagged.
                    foreach (MCXTrade t in Variables.cMCXTrade.Where(x => x.smsemail == "N"))
                    {

                        t.smsemail = "Y";
                    }


                }


            }

            catch (Exception ex)
            {
                // Only logged. The segment being processed when the exception hit keeps its "N"
                // flags, but keys already added to cSmsBase for it will block those groups on the
                // next call.
                RMS.Logs.LogWriter.Log(ex);
            }

            // Sending starts only when at least one client entry was built; with no qualifying
            // groups, no SMS is sent.
            if (Batchsm != null && Batchsm.Count > 0)
            {
                foreach (batchsms bs in Batchsm.Values)
                {
                    // Each client has its own try, so one failed send is logged and the remaining
                    // clients are still sent. Nothing is retried, and the trades are already
                    // flagged, so a failed message is not rebuilt later.
                    try
                    {
                        // The text is prefix, client code, "Your Trade", the header date as
                        // dd-MMM, the lines collected for the client via GetSms, then the suffix,
                        // all joined with single spaces.
                        var data = Variables.smsprfix + " " + bs.client + " Your Trade " + bs.TradeDate.ToString("dd-MMM") + " " + bs.GetSms + " " + Variables.smssufix;
                        // The number used is the mobile stored when this client's entry was first
                        // created.
                        Variables.cSMSSender.SendSMS(new SMS(bs.mobile, data));
                    }
                    catch (Exception ex)
                    {
                        RMS.Logs.LogWriter.Log(ex);
                    }
                }
            }
        }

    }
}
