/*
 * These methods refresh shared in-memory risk data held in Variables, mostly from Oracle tables
 * and one comma-separated file. The ban-scrip query matches open positions against the ban list
 * and client master. The VaR loader writes rates into the NSE and BSE rate dictionaries. The
 * delivery-margin builder rebuilds cDeliveryMargin from NSEFO positions. The cash-margin loaders
 * set PreCmMargin per trading client. The two pledge loaders zero and then refill ten collateral
 * fields per client in cClientMaster, so whichever of them runs last decides the values.
 */
using RMS.DataAccess;
using RMS.Logs;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using RMS.Utility;
using RMS.Communication;
using System.Threading.Tasks;
using RMS.Masters;
using RMS.Reports;
using System.Data;
using Oracle.ManagedDataAccess.Client;

namespace RMS.Global
{
    public partial class Functions
    {

        /// <summary>
        /// Runs on a thread-pool task so the caller can await it without blocking. Any exception
        /// inside is logged and not rethrown, so the returned task still completes normally.
        /// </summary>
        public static async Task GenrateBanscripAlert()
        {
        
            await Task.Run(() =>
            {
                // The BANALERT setting turns the check off only when it is exactly "N"; any other
                // value lets the query run.
                if (Variables.para["BANALERT"] == "N") { return; }
                // Positions are joined to ban scrips on trimmed symbol and segment (the ban
                // entry's Exchange), then to the client master for the name. A position whose
                // client is missing from cClientMaster drops out of the result.
                try
                {
                    (from ml in Variables.cFONETPosition
                     join bs in Variables.cBanScrips on new { ml1 = ml.Value.Symbol.Trim(), ml3 = ml.Value.Segment.Trim() } equals new { ml1 = bs.Symbol.Trim(), ml3 = bs.Exchange.Trim() }
                     join c in Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
                     group ml by new { ml.Value.Segment, ml.Value.Client, ml.Value.Symbol, c.Value.ClientName }
                         into g
                         select new Albanscrip
                         {
                             // Quantities are summed as absolute values, so long and short lots
                             // add up instead of cancelling. NetPosition is nonzero only when the
                             // brought-forward total is below the current total, and it is then
                             // negative. For example, BF 100 and net 250 give -150, while BF 300
                             // and net 250 give 0.
                             Clientcd = g.Key.Client,
                             Name = g.Key.ClientName,
                             Segment = g.Key.Segment,
                             Symbol = g.Key.Symbol,
                             BfOpenPosition = g.Sum(ml => Math.Abs(ml.Value.BfQty)),
                             OpenPosition = g.Sum(ml => Math.Abs(ml.Value.NetQty)),
                             NetPosition = (g.Sum(ml => Math.Abs(ml.Value.BfQty)) < g.Sum(ml => Math.Abs(ml.Value.NetQty))) ? (g.Sum(ml => Math.Abs(ml.Value.BfQty)) - g.Sum(ml => Math.Abs(ml.Value.NetQty))) : 0
                         }).ToList();
                }
                catch (Exception ex)
                { LogWriter.Log(ex); }
            });
        }
        /// <summary>
        /// Acts only when Segment is "NSEEQ" and the file is named, readable and present. For any
        /// other segment it returns without touching a rate.
        /// </summary>
        public static void UpdateVarRate(string Segment, string VARFile)
        {
            if (!string.IsNullOrEmpty(VARFile) && Helper.CanReadFile(VARFile) && File.Exists(VARFile) && Segment == "NSEEQ")
            {
                // The whole file is read before the try block, so a read failure here is not
                // caught by the handler below.
                string[] tsContents = File.ReadAllLines(VARFile);
                try
                {
                    foreach (string tsContent in tsContents)
                    {
                        // Only lines that split into exactly ten comma-separated fields are used.
                        // Field 6 feeds qty and field 9 feeds qtyBSE. A header or malformed number
                        // parses to 0 and so leaves rates unchanged.
                        string[] tasktype = tsContent.Split(',');
                        if (tasktype != null && tasktype.Length == 10 && tasktype[1] != null && tasktype[2] != null && tasktype[3] != null && tasktype[6] != null && tasktype[9] != null && Variables.cNSEEQRateSymbol != null)
                        {
                            double qty;
                            double qtyBSE;
                            double.TryParse((tasktype[6]), out qty);
                            double.TryParse((tasktype[9]), out qtyBSE);
                            // NSE rates are keyed by fields 1 and 2 joined with no separator.
                            if (Variables.cNSEEQRateSymbol.ContainsKey(tasktype[1] + tasktype[2]))
                            {
                                // With varonly "Y", a positive field 6 is written. Otherwise field
                                // 9 is written, but only when both fields are positive. For
                                // example, 12.5 and 15 give 12.5 under "Y" and 15 otherwise. Under
                                // "Y" with field 6 at 0, nothing is written.
                                if (Variables.varonly == "Y" && qty > 0)
                                {
                                    Variables.cNSEEQRateSymbol[tasktype[1] + tasktype[2]].VarRate = qty;
                                }
                                else if (qty > 0 && qtyBSE > 0)
                                {
                                    Variables.cNSEEQRateSymbol[tasktype[1] + tasktype[2]].VarRate = qtyBSE;
                                }
                            }

                            // The BSE dictionary is keyed by field 3 alone and follows the same
                            // choice between field 6 and field 9.
                            if (Variables.cBSEEQRateIsin.ContainsKey(tasktype[3]))
                            {
                                if (Variables.varonly == "Y" && qty > 0)
                                {
                                    Variables.cBSEEQRateIsin[tasktype[3]].VarRate = qty;
                                }
                                else if (qty > 0 && qtyBSE > 0)
                                {
                                    Variables.cBSEEQRateIsin[tasktype[3]].VarRate = qtyBSE;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex) { LogWriter.Log(ex); }
            }
        }

        /// <summary>
        /// Keeps only NSEFO positions whose PotentialDeliverable plus LongIntheMoney is nonzero,
        /// grouped per segment, client and symbol. Quantities are summed, and the margin rate and
        /// spot price take the group maximum.
        /// </summary>
        public static void calculateDeliveryMargin(String Segment)
        {
            if (Variables.cDeliveryMargin == null) { Variables.cDeliveryMargin = new Dictionary<string, DeliveryMargin>(); }
            // Clearing first empties the old dictionary for any code still holding that reference
            // before the variable is pointed at the new one.
            Variables.cDeliveryMargin.Clear();
            // Keys concatenate segment, client and symbol with no separator, for example "NSEFO" +
            // "C001" + "ABC" gives "NSEFOC001ABC". Lookups must build the key the same way.
            Variables.cDeliveryMargin = (from F in Variables.cFONETPosition.Values
                                         where F.PotentialDeliverable + F.LongIntheMoney != 0 && F.Segment == "NSEFO"
                                         select F into nf
                                         group nf by new { nf.Segment, nf.Client, nf.Symbol } into dl
                                         select new DeliveryMargin { Client = dl.Key.Client, Segment = dl.Key.Segment, Symbol = dl.Key.Symbol, PoDeliveryQty = dl.Sum(f => f.PotentialDeliverable), LonginthemonyQty = dl.Sum(f => f.LongIntheMoney), MarginRate = dl.Max(f => f.DeliveryMarginRate), Price = dl.Max(f => f.SpotLtp) }).ToDictionary(p => p.Segment + p.Client + p.Symbol);

        }
        /// <summary>
        /// Sett is pasted verbatim just before GROUP BY, so it must be empty or a SQL condition
        /// that starts with AND.
        /// </summary>
        public static void LoadCashMargin(string Sett)
        {

            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Cash Margin Start Loading");
                string Qry = string.Empty;
                // Clearing "NSCCL" reads NSEEQ rows and adds VaR margin from rmsc_varmarg_nse,
                // matched on symbol and series. For example, mmargin 1000 plus |50000 × 20| / 100
                // gives 11000. Any other value reads BSEEQ mmargin only.
                if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "NSCCL")
                {
                    Qry = "SELECT CLIENTCODE,ROUND(SUM(a.mmargin)+SUM(ABS(NETOPENVALUE*FILLER2)/100),2)ADMARGIN  FROM RMSC_CLMG02NSE A,rmsc_varmarg_nse B WHERE A.EXCHANGE='NSEEQ'  AND A.symbol = b.symbol AND a.series = b.series AND a.CLIENTCODE is not null and A.MMARGIN <> 0 " + Sett + " GROUP BY CLIENTCODE ";
                }
                else
                {
                    Qry = "SELECT CLIENTCODE,ROUND(SUM(mmargin),2) ADMARGIN  FROM RMSC_CLMG02NSE  WHERE EXCHANGE='BSEEQ'   AND CLIENTCODE is not null and MMARGIN <> 0 " + Sett + " GROUP BY CLIENTCODE ";
                }

                OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(Qry, con));
                da.Fill(ds, "table");

                // Every trading client is reset to 0 first, so clients with no returned row end at
                // zero rather than keeping a stale figure.
                if (Variables.cTradingClientMaster != null)
                {
                    foreach (ClientDetail c in Variables.cTradingClientMaster.Values)
                    {
                        c.PreCmMargin = 0;
                    }
                }

                foreach (DataRow dr in ds.Tables["table"].Rows)
                {
                    // Client codes are trimmed before lookup, and codes not in
                    // cTradingClientMaster are ignored.
                    if (Variables.cTradingClientMaster != null && Variables.cTradingClientMaster.ContainsKey(dr["CLIENTCODE"].ToString().Trim()))
                    {
                        Variables.cTradingClientMaster[dr["CLIENTCODE"].ToString().Trim()].PreCmMargin = Convert.ToDouble(dr["ADMARGIN"].ToString());
                    }
                }

                con.Close();
            }
            catch (Exception ex)
            {
                // On failure the error is logged and also shown in a modal box, so this must run
                // where a UI message box can appear. The status line below is still updated
                // afterwards.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to  load Cash Margin due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Cash Margin  Sucessfully Loaded");
        }
        /// <summary>
        /// Returns the distinct settlement numbers for the same exchange that LoadCashMargin picks,
        /// joined by commas, for example "101,102". It returns an empty string when there are no
        /// rows or the query fails.
        /// </summary>
        public static string LoadCashMarginSett()
        {
            string Setts = string.Empty;
            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Cash Margin Start Loading");
                string Qry = string.Empty;
                if (Variables.clg.ContainsKey("CAP") && Variables.clg["CAP"] == "NSCCL")
                {
                    Qry = "SELECT distinct settnumber  FROM RMSC_CLMG02NSE where  exchange='NSEEQ'";
                }
                else
                {
                    Qry = "SELECT distinct settnumber  FROM RMSC_CLMG02NSE where  exchange='BSEEQ'";
                }

                OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(Qry, con));
                da.Fill(ds, "table");

                foreach (DataRow dr in ds.Tables["table"].Rows)
                {
                    // The first value is taken alone so the result has no leading comma.
                    if (Setts == string.Empty)
                    {
                        Setts = dr["settnumber"].ToString();
                    }
                    else
                    {
                        Setts = Setts + "," + dr["settnumber"].ToString();
                    }

                }
                con.Close();

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("Cash Margin  Sucessfully Loaded");
            return Setts;
        }

        /// <summary>
        /// Loads pledged value for a single date. Each row splits into pld, summed over instrument
        /// type 'SEC', and CC, summed over every other type. For example, SEC 500 plus one other
        /// instrument at 200 gives pld 500 and CC 200.
        /// </summary>
        public static void Loadpledgevalue(string sDate,bool bdel)
        {

            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Cash Margin Start Loading");
                string Qry = "SELECT SEGMENT,CLIENTCD,  SUM(decode(instrument_type,'SEC',final_effective_value,0)) pld,SUM(decode(instrument_type,'SEC',0,final_effective_value)) CC FROM SEC_PLEDGE where clientcd is not null and final_effective_value!=0 and wdate=:wdate GROUP BY SEGMENT,CLIENTCD";
                // With PLEDGENET "Y", the value column becomes NET_VALUE_AFTER_QTY_LIMITS in place
                // of final_effective_value, both for the sums and for the nonzero filter.
                if (Variables.para["PLEDGENET"] == "Y")
                {
                    Qry = "SELECT SEGMENT,CLIENTCD,  SUM(decode(instrument_type,'SEC',NET_VALUE_AFTER_QTY_LIMITS,0)) pld,SUM(decode(instrument_type,'SEC',0,NET_VALUE_AFTER_QTY_LIMITS)) CC FROM SEC_PLEDGE where clientcd is not null and NET_VALUE_AFTER_QTY_LIMITS!=0 and wdate=:wdate GROUP BY SEGMENT,CLIENTCD";
                }

                OracleCommand cmd = new OracleCommand(Qry, con);
                // The date is bound as :wdate rather than concatenated. A null sDate becomes
                // DBNull, which matches no row, so every client ends at zero.
                cmd.Parameters.Add(new OracleParameter("wdate", (object)sDate ?? DBNull.Value));
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds, "table");

                // All ten pledge fields are zeroed before applying rows. The values therefore
                // replace, rather than add to, whatever either pledge loader set earlier.
                if (Variables.cClientMaster != null)
                {
                    foreach (ClientDetail c in Variables.cClientMaster.Values)
                    {
                        c.PledgeValueCM = 0;
                        c.PledgeValueFO = 0;
                        c.PledgeValueFX = 0;
                        c.PledgeValueMCX = 0;
                        c.PledgeValueNCDEX = 0;
                        c.PledgeValueCM_cc = 0;
                        c.PledgeValueFO_cc = 0;
                        c.PledgeValueFX_cc = 0;
                        c.PledgeValueMCX_cc = 0;
                        c.PledgeValueNCDEX_cc = 0;
                    }
                }

                // Rows are added onto the zeroed fields, so several rows for one client and
                // segment accumulate. Segments other than CM, FO, FX, MCX and NCDEX are ignored.
                // If a value fails to convert, the handler logs it, and clients not yet reached
                // stay at zero.
                foreach (DataRow dr in ds.Tables["table"].Rows)
                {
                    if (Variables.cClientMaster != null && Variables.cClientMaster.ContainsKey(dr["CLIENTCD"].ToString().Trim()))
                    {
                        string Segment = dr["SEGMENT"].ToString().Trim();
                        if (Segment == "CM")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "FO")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "FX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "MCX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "NCDEX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                    }
                }
                con.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("Cash Margin  Sucessfully Loaded");
        }

        /// <summary>
        /// Fills the same ten client fields from ccmargin instead of SEC_PLEDGE. Repledge goes to
        /// the pledge fields and cashcomp to the _cc fields, with nulls counted as 0.
        /// </summary>
        public static void Loadpledgevalueccmargin(string sDate, bool bdel)
        {

            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            try
            {
                LogWriter.UpdateStatusMessage("Cash Margin Start Loading");
                // The date comes from Variables.BusinessDate, formatted as dd-MMM-yyyy, for
                // example 05-Mar-2024. Only rows whose margindate matches that text are read.
                OracleDataAdapter da = new OracleDataAdapter(new OracleCommand("select clientcd, segment,sum(nvl(repledge,0))pld, sum(nvl(cashcomp,0))CC from ccmargin where margindate='" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") + "' group by clientcd, segment", con));
                da.Fill(ds, "table");

                // Zeroing every client first means this load fully replaces pledge values set by
                // Loadpledgevalue, and the reverse holds as well.
                if (Variables.cClientMaster != null)
                {
                    foreach (ClientDetail c in Variables.cClientMaster.Values)
                    {
                        c.PledgeValueCM = 0;
                        c.PledgeValueFO = 0;
                        c.PledgeValueFX = 0;
                        c.PledgeValueMCX = 0;
                        c.PledgeValueNCDEX = 0;
                        c.PledgeValueCM_cc = 0;
                        c.PledgeValueFO_cc = 0;
                        c.PledgeValueFX_cc = 0;
                        c.PledgeValueMCX_cc = 0;
                        c.PledgeValueNCDEX_cc = 0;
                    }
                }

                // The same per-segment accumulation as in Loadpledgevalue applies. Unknown client
                // codes and unlisted segments are skipped.
                foreach (DataRow dr in ds.Tables["table"].Rows)
                {
                    if (Variables.cClientMaster != null && Variables.cClientMaster.ContainsKey(dr["CLIENTCD"].ToString().Trim()))
                    {
                        string Segment = dr["SEGMENT"].ToString().Trim();
                        if (Segment == "CM")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueCM_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "FO")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFO_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "FX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueFX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "MCX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueMCX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                        else if (Segment == "NCDEX")
                        {
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX + Convert.ToDouble(dr["PLD"].ToString());
                            Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX_cc = Variables.cClientMaster[dr["CLIENTCD"].ToString().Trim()].PledgeValueNCDEX_cc + Convert.ToDouble(dr["CC"].ToString());
                        }
                    }
                }
                con.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
            LogWriter.UpdateStatusMessage("Cash Margin  Sucessfully Loaded");
        }
    }
}
