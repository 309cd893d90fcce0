/*
 * Loads MCX contract rates from Oracle into two in-memory lookups, one keyed by token and one by a
 * composite contract key, and fills a margin table from a local MCX.TXT file. The margin file is
 * read before the query so that each contract row can find its margin entry by symbol and expiry
 * and set that entry's percent from the contract's lot value. Both lookups and the margin table
 * live in shared Variables fields, and mcxcrossLoad is called once the load ends.
 */
using Newtonsoft.Json;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Masters.RPF;
using RMS.Rate;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using System.Net.Http;
using System.ServiceModel;
using System.Data.Common;
using System.Data.Odbc;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlTypes;
using System.Data.OleDb;
namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Rebuilds both contract lookups and the margin table from scratch, so anything holding
        /// the old dictionaries keeps stale data. The start-loading status is written only after
        /// the margin file is read, the loaded status only when loading succeeded, and mcxcrossLoad
        /// runs even when loading failed.
        /// </summary>
        public static void LoadMCXRate()
        {
            OracleConnection con = null;
            MCXRate mcx = null;
            Variables.cMCXRate = new ConcurrentDictionary<int, MCXRate>();
            Variables.cMCXRateSymbol = new ConcurrentDictionary<string, MCXRate>();
            // This call sits outside the try, so if it throws, the method exits with the new
            // dictionaries still empty and mcxcrossLoad is not called.
            OracleDataAccess.GetConnection(ref con);
            Variables.spmargin = new ConcurrentDictionary<string, mcxmargin>();
            try
            {
              
                if (File.Exists(@"MCX.TXT"))
                {
                    // Each line becomes one margin entry keyed by symbol plus expiry; when lines
                    // repeat a key, the first line wins.
                    foreach (string lines in File.ReadAllLines(@"MCX.TXT"))
                    {
                        var parts = new mcxmargin(lines);
                        if (!Variables.spmargin.ContainsKey(parts.Symbol + parts.ExpiryDate))
                        {
                            Variables.spmargin.TryAdd(parts.Symbol + parts.ExpiryDate, parts);
                        }
                    }

                }
                LogWriter.UpdateStatusMessage("Mcx Contract Master Start Loading");
                // The outer joins keep contracts with no matching MCX row in the comparison table.
                // Their previous close is then 0, and LTP falls back from the contract's own value
                // to the comparison value and then to 0. Only contracts expiring on or after the
                // business date are read, in token order.
                OracleCommand cmd = new OracleCommand("select t.token token,NVL(t.asset_token,0) asset_token,t.instrument_type instrument_type,t.symbol,to_char(TRUNC(t.expirydate),'dd-MON-yyyy') expirydate,nvl(t.strikeprice,0) strikeprice,nvl(t.OPTIONTYPE,'FX') option_type,nvl(nvl(t.ltp,v.ltp),0) ltp,mktlot,NVL(t.comultiplier,1)comultiplier,t.importtime,nvl(t.voltraded,0)  voltraded,nvl(v.ltp,0.00)PreclosePrice from rmsc_spanratemcx t, rmsc_spanrateCOMp v  where t.EXPIRYDATE>=:businessdate and v.INSTRUMENT_TYPE(+)=trim(t.INSTRUMENT_TYPE) and v.symbol(+)=t.symbol and v.expirydate(+)=trunc(t.expirydate) and  v.STRIKEPRICE(+)=t.STRIKEPRICE and  v.OPTIONTYPE(+)=t.optiontype and v.exchange(+)='MCX' order by  t.token", con);
                cmd.Parameters.Add(new OracleParameter("businessdate", OracleDbType.Date) { Value = Variables.BusinessDate.Date });

                DataSet ds = new DataSet();
                new OracleDataAdapter(cmd).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    mcx = new MCXRate();
                    mcx.TokenNumber = Convert.ToInt32(row["token"]);
                    mcx.AssetTokenNumber = Convert.ToInt32(row["asset_token"]);
                    mcx.MktLot = Convert.ToInt32(row["mktlot"]);
                    mcx.Comultipler = Convert.ToDouble(row["comultiplier"]);
                    mcx.InstrumentType = row["instrument_type"].ToString();
                    mcx.Symbol = row["symbol"].ToString();
                    // A conversion or parse failure in this block is outside the inner try. It
                    // ends the whole loop in the outer catch, and the close and success message
                    // are skipped.
                    mcx.ExpiryDate = DateTime.ParseExact(row["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    mcx.StrikePrice = Convert.ToDouble(row["strikeprice"]);
                    mcx.OptionType = row["option_type"].ToString();
                    mcx.VolumeTraded = Convert.ToDouble(row["voltraded"]);
                    mcx.Ltp = Convert.ToDouble(row["ltp"]);
                    mcx.LastUpdated = row["importtime"].ToString();
                    mcx.PreclosePrice = Convert.ToDouble(row["PreclosePrice"]);
                    try
                    {
                        // TryAdd keeps the first row for a key, so a later duplicate token or
                        // composite key is silently dropped.
                        Variables.cMCXRate.TryAdd(mcx.TokenNumber, mcx);
                        // The key joins instrument type, symbol, expiry as ddMMyyyy, option type
                        // and strike to two decimals, so a strike of 0 becomes "0.00".
                        Variables.cMCXRateSymbol.TryAdd(mcx.InstrumentType + mcx.Symbol + mcx.ExpiryDate.ToString("ddMMyyyy") + mcx.OptionType + mcx.StrikePrice.ToString("0.00"), mcx);
                        // A contract with no previous close (0) has no lot value to take a
                        // percent of, so it sets no percent.
                        if (Variables.spmargin.ContainsKey(mcx.Symbol + mcx.ExpiryDate.ToString("ddMMyyyy")) && mcx.PreclosePrice != 0)
                        {
                            // Margin % is rate per lot over lot value. For example, 50000 / (100 ×
                            // 1 × 5000) × 100 = 10. A zero lot or multiplier makes this Infinity or
                            // NaN rather than throwing.
                            Variables.spmargin[mcx.Symbol + mcx.ExpiryDate.ToString("ddMMyyyy")].Marginper = Math.Round((Variables.spmargin[mcx.Symbol + mcx.ExpiryDate.ToString("ddMMyyyy")].Rateperlot / (mcx.MktLot * mcx.Comultipler * mcx.PreclosePrice)) * 100, 2);


                        }
                    }
                    catch (Exception ex)
                    {
                        // An error here is only printed, and the loop goes on to the next row.
                        Console.WriteLine(ex.Message);
                    }
                }





                // The connection is closed only on this success path.
                con.Close();
                LogWriter.UpdateStatusMessage("Mcx Contract Master  Sucessfully Loaded");

            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);

            }
            mcxcrossLoad();
        }
    }
}
