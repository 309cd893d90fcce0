/*
 * Refreshes cached margin and position-limit objects and reloads several master lists from Oracle.
 * RpfReload and RpfReloadComplete set and clear ReadLock on every imported trade entry, so they
 * are meant to bracket a reload. The recalculation methods take a snapshot of a margin table's
 * keys and call RefreshMargin on each entry with a mode string chosen by the table, optionally
 * filtered by segment. The loaders query Oracle, fill shared collections in Variables, and report
 * failures in a message box as well as the log.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using RMS.Reports;
using RMS.Import;
using System.Threading.Tasks;
using RMS.Logs;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using RMS.Masters;
using RMS.DataAccess;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Sets ReadLock on every entry of both trade import collections. Each null collection is
        /// skipped, so the start message is logged once per collection present. RpfReloadComplete
        /// must be called afterwards to clear the flags.
        /// </summary>
        public static void RpfReload()
        {
            try
            {
                if (Variables.objtrade != null)
                {
                    LogWriter.UpdateStatusMessage("Refresh reload rpf  Start");
                    foreach (clTradeImportMaster mgn in Variables.objtrade)
                    {
                        mgn.ReadLock = true;
                    }
                }
                if (Variables.objtrade1 != null)
                {
                    LogWriter.UpdateStatusMessage("Refresh reload rpf  Start");
                    foreach (clTradeImportMaster1 mgn in Variables.objtrade1)
                    {
                        mgn.ReadLock = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }
        /// <summary>
        /// Clears ReadLock on every entry of both trade import collections. This is the counterpart
        /// of RpfReload. The success message is logged whenever no exception occurs, even if both
        /// collections are null.
        /// </summary>
        public static void RpfReloadComplete()
        {
            try
            {
                if (Variables.objtrade != null)
                {
                    foreach (clTradeImportMaster mgn in Variables.objtrade)
                    {
                        mgn.ReadLock = false;
                    }
                }
                if (Variables.objtrade1 != null)
                {
                    foreach (clTradeImportMaster1 mgn in Variables.objtrade1)
                    {
                        mgn.ReadLock = false;
                    }
                }

                LogWriter.UpdateStatusMessage("Refresh reload rpf Sucessfully ");
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }

        /// <summary>
        /// Refreshes every entry of the two peak tables in parallel, with no segment filter.
        /// Entries in cPeakMarginTable get mode "PEAK" and entries in cPeakExchangeMarginTable get
        /// "EXPEAK". The first table finishes before the second starts.
        /// </summary>
        public static void RecalculateMarginPeak()
        {
            try
            {


                // Every TradeAddEventArgs built below receives this same null local by ref, shared
                // across all parallel iterations.
                object lockObject = null;
                if (Variables.cPeakMarginTable != null)
                {
                    // ToList takes the keys and segments before the loop runs, so the loop works
                    // over a fixed list. Entries added to the table during the loop are not
                    // refreshed in this pass. Each entry is then looked up again by key.
                    Parallel.ForEach((from KeyValuePair<string, FOMargin> mgn in Variables.cPeakMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                    {
                        Variables.cPeakMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "PEAK", ref lockObject));
                        return;
                    }
                    );
                }
                if (Variables.cPeakExchangeMarginTable != null)
                {
                    Parallel.ForEach((from KeyValuePair<string, FOMargin> mgn in Variables.cPeakExchangeMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                    {
                        Variables.cPeakExchangeMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "EXPEAK", ref lockObject));
                        return;
                    }
                    );
                }
            }
            catch (Exception ex)
            {
                // An exception thrown in any parallel iteration reaches here wrapped in an
                // AggregateException. The remaining tables are then skipped.
                LogWriter.Log(ex);
            }
        }
        /// <summary>
        /// Refreshes normal margins ("NORMAL"), exchange margins ("EXPOS") and position limits, in
        /// that order, each table in parallel. With sSegment "FO", only margin entries whose
        /// Segment equals "FO" exactly (ordinal, case-sensitive) are refreshed. With "BOD", every
        /// margin entry is refreshed whatever its segment.
        /// </summary>
        public static void RecalculateMargin(string sSegment)
        {
            try
            {
                object lockObject = null;
                LogWriter.UpdateStatusMessage("Refresh Recalculating Margin   Start");

                if (sSegment != "BOD")
                {
                    if (Variables.cMarginTable != null)
                    {
                        Parallel.ForEach((from mgn in Variables.cMarginTable where mgn.Value.Segment == sSegment select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                        {
                            Variables.cMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "NORMAL", ref lockObject));
                            return;
                        }
                        );
                    }
                    if (Variables.cMarginTableExchange != null)
                    {
                        Parallel.ForEach((from mgn in Variables.cMarginTableExchange where mgn.Value.Segment == sSegment select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                        {
                            Variables.cMarginTableExchange[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "EXPOS", ref lockObject));
                            return;
                        }
                        );
                    }

                    // Position limits are refreshed for every entry, with no segment filter, in
                    // both branches. Each entry's Exchange is passed as the segment and "EXPOS" as
                    // the mode.
                    if (Variables.cPositionlimitalt != null)
                    {
                        Parallel.ForEach((from pos in Variables.cPositionlimitalt select new { index = pos.Key, Symbol = pos.Value.Symbol, Segment = pos.Value.Exchange }).ToList(), (mg) =>
                        {
                            Variables.cPositionlimitalt[mg.index].refreslimit(new NetQtyChangedArgs(mg.Symbol, mg.Segment, "EXPOS"));
                            return;
                        }
                        );
                    }
                }
                else
                {
                    // Start-of-day branch: the same three refreshes as above, without the segment
                    // filter.
                    if (Variables.cMarginTable != null)
                    {
                        Parallel.ForEach((from mgn in Variables.cMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                        {
                            Variables.cMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "NORMAL", ref lockObject));
                            return;
                        }
                        );
                    }
                    if (Variables.cMarginTableExchange != null)
                    {
                        Parallel.ForEach((from mgn in Variables.cMarginTableExchange select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                        {
                            Variables.cMarginTableExchange[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "EXPOS", ref lockObject));
                            return;
                        }
                        );
                    }
                    if (Variables.cPositionlimitalt != null)
                    {
                        Parallel.ForEach((from pos in Variables.cPositionlimitalt select new { index = pos.Key, Symbol = pos.Value.Symbol, Segment = pos.Value.Exchange }).ToList(), (mg) =>
                        {
                            Variables.cPositionlimitalt[mg.index].refreslimit(new NetQtyChangedArgs(mg.Symbol, mg.Segment, "EXPOS"));
                            return;
                        }
                        );
                    }
                }
                LogWriter.UpdateStatusMessage("Refresh Recalculating Margin Sucessfully ");
            }
            catch (Exception Ex)
            {
                LogWriter.Log(Ex);
            }
        }
        /// <summary>
        /// Records a position, stamped with the given price and volume, in cFONETPositionnOV. The
        /// stored entry for that contract is replaced by ps. Setting NOVLIST to "N" in the app
        /// settings turns this off. Any other value, or a missing setting, leaves it on.
        /// </summary>
        public static void novlist(FONETPosition ps, decimal nov, decimal pric)
        {
            if (ConfigurationManager.AppSettings["NOVLIST"] == "N")
            {
                return;
            }

            // The dictionary is created on first use, so callers may reach here before any other
            // code has set it up.
            if (Variables.cFONETPositionnOV == null)
            {
                Variables.cFONETPositionnOV = new ConcurrentDictionary<string, FONETPosition>();
            }
            FONETPosition tOV = null;
            // These assignments change the caller's object itself. The same instance is then
            // stored in the dictionary.
            ps.Ltp = (double)pric;
            ps.TotalTradedVolume = nov;
            // The key joins client, instrument type, symbol, expiry as eight digits (ddMMyyyy),
            // option type, strike with four decimals, and segment. For example, a strike of 150.5
            // contributes "150.5000".
            Variables.cFONETPositionnOV.TryGetValue(ps.Client + ps.InstrumentType + ps.Symbol + ps.ExpiryDate.ToString("ddMMyyyy") + ps.OptionType + ps.StrikePrice.ToString("0.0000") + ps.Segment, out tOV);
            if (tOV == null)
            {
                // No entry yet for this contract, so ps is inserted directly.
                Variables.cFONETPositionnOV.TryAdd(ps.Client + ps.InstrumentType + ps.Symbol + ps.ExpiryDate.ToString("ddMMyyyy") + ps.OptionType + ps.StrikePrice.ToString("0.0000") + ps.Segment, ps);
            }
            else
            {
                // An entry already exists, so it is removed and ps is added in its place. After
                // this the dictionary holds the caller's newest object.
                Variables.cFONETPositionnOV.TryRemove(ps.Client + ps.InstrumentType + ps.Symbol + ps.ExpiryDate.ToString("ddMMyyyy") + ps.OptionType + ps.StrikePrice.ToString("0.0000") + ps.Segment, out tOV);
                Variables.cFONETPositionnOV.TryAdd(ps.Client + ps.InstrumentType + ps.Symbol + ps.ExpiryDate.ToString("ddMMyyyy") + ps.OptionType + ps.StrikePrice.ToString("0.0000") + ps.Segment, ps);
            }
        }

        /// <summary>
        /// Runs the non-BOD recalculation on a thread-pool thread. Only entries whose recalc flag
        /// is true are refreshed. For "BOD" the lock is taken but nothing is refreshed. Exceptions
        /// are logged inside the task, so awaiting it does not throw them.
        /// </summary>
        public async static Task RecalculateMarginruntime(string sSegment)
        {
            await Task.Run(() =>
            {
                try
                {
                    // Holding mloc means only one runtime recalculation runs at a time, along with
                    // any other code that locks the same object.
                    lock (mloc)
                    {
                        object lockObject = null;
                        if (sSegment != "BOD")
                        {
                            if (Variables.cMarginTable != null)
                            {
                                Parallel.ForEach((from mgn in Variables.cMarginTable where mgn.Value.Segment == sSegment && mgn.Value.recalc == true select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                                {
                                    Variables.cMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "NORMAL", ref lockObject));
                                    return;
                                }
                                );
                            }
                            if (Variables.cMarginTableExchange != null)
                            {
                                Parallel.ForEach((from mgn in Variables.cMarginTableExchange where mgn.Value.Segment == sSegment && mgn.Value.recalc == true select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList(), (mg) =>
                                {
                                    Variables.cMarginTableExchange[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "EXPOS", ref lockObject));
                                    return;
                                }
                                );
                            }
                            // Position limits are refreshed for every entry here too, whatever
                            // their recalc flag or segment.
                            if (Variables.cPositionlimitalt != null)
                            {
                                Parallel.ForEach((from pos in Variables.cPositionlimitalt select new { index = pos.Key, Symbol = pos.Value.Symbol, Segment = pos.Value.Exchange }).ToList(), (mg) =>
                                {
                                    Variables.cPositionlimitalt[mg.index].refreslimit(new NetQtyChangedArgs(mg.Symbol, mg.Segment, "EXPOS"));
                                    return;
                                }
                                );
                            }
                        }

                    }
                }
                catch (Exception Ex)
                {
                    LogWriter.Log(Ex);
                }
                return;
            });
        }

        /// <summary>
        /// Sequential version of the parameterless RecalculateMarginPeak. Every entry in both peak
        /// tables is refreshed one at a time on the calling thread, with the same "PEAK" and
        /// "EXPEAK" modes. sSegment is not used to filter entries.
        /// </summary>
        public static void RecalculateMarginPeak(string sSegment)
        {
            try
            {
                object lockObject = null;
                LogWriter.UpdateStatusMessage("Refresh Recalculating Margin   Start");


                if (Variables.cPeakMarginTable != null)
                {
                    // A plain foreach over the snapshot. An exception stops the loop at that
                    // entry, and the later entries and the exchange peak table are skipped.
                    foreach (var mg in (from KeyValuePair<string, FOMargin> mgn in Variables.cPeakMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList())
                    {
                        Variables.cPeakMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "PEAK", ref lockObject));
                    }
                }
                if (Variables.cPeakExchangeMarginTable != null)
                {
                    foreach (var mg in (from KeyValuePair<string, FOMargin> mgn in Variables.cPeakExchangeMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList())
                    {
                        Variables.cPeakExchangeMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "EXPEAK", ref lockObject));
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }


        /// <summary>
        /// Refreshes every entry of cBFMarginTable with mode "PS03", but only when sSegment is
        /// "BOD". Any other value only logs the start and success messages.
        /// </summary>
        public static void RecalculateMarginBF(string sSegment)
        {
            try
            {
                object lockObject = null;
                LogWriter.UpdateStatusMessage("Refresh Recalculating Margin   Start");


                if (sSegment == "BOD")
                {
                    if (Variables.cBFMarginTable != null)
                    {
                        foreach (var mg in (from KeyValuePair<string, FOMargin> mgn in Variables.cBFMarginTable select new { index = mgn.Key, Segment = mgn.Value.Segment }).ToList())
                        {
                            Variables.cBFMarginTable[mg.index].RefreshMargin(new TradeAddEventArgs(mg.Segment, "PS03", ref lockObject));
                        }
                    }

                }

                LogWriter.UpdateStatusMessage("Refresh Recalculating Margin Sucessfully ");
            }
            catch (Exception ex)
            {
                LogWriter.Log(ex);
            }
        }

        /// <summary>
        /// Rebuilds the ISIN-to-name share master. The dictionary is replaced with an empty one
        /// before the query runs, so a failed load leaves it empty rather than holding the previous
        /// contents.
        /// </summary>
        public static void loadSharemst()
        {
            OracleConnection cn = null;
            Variables.cShsreMst = new ConcurrentDictionary<string, ShareMst>();
            OracleDataAccess.GetConnection(ref cn);
            try
            {
                LogWriter.UpdateStatusMessage("Shaare Master Start Loading");
                // The query takes ISINs from the NSE rate table first. It then adds BSE ISINs that
                // are not in the NSE table, then MCX ISINs found in neither. It takes one name per
                // ISIN (the max scrip name) and keeps only codes starting with 'I'. The NSE branch
                // does not upper-case its ISINs, while the other two branches do.
                OracleCommand cmd = new OracleCommand("select  isincode,shname from (select isincode,max(scripname) shname " +
                     " from rmsc_spannserate where isincode is not null " +
                    "group by isincode union all " +
                    "select upper(isincode),max(scripname) from rmsc_spanbserate a " +
                    "where a.isincode is not null and exists (select 1 from " +
                    "(select upper(isincode) isincode " +
                    " from rmsc_spanbserate where isincode is not null " +
                    " group by isincode  minus  select upper(isincode) isincode " +
                    " from rmsc_spannserate where isincode is not null " +
                    " group by isincode) b where upper(a.isincode)=upper(b.isincode)) " +
                    "group by isincode " +
                    "union all " +
                    "select upper(isincode),max(scripname) from rmsc_spanmcxrate a " +
                    "where a.isincode is not null and exists (select 1 from " +
                    "(select upper(isincode) isincode " +
                    " from rmsc_spanmcxrate where isincode is not null " +
                    " group by isincode minus (select upper(isincode) isincode " +
                    " from rmsc_spanbserate where isincode is not null " +
                    " group by isincode union " +
                    "select upper(isincode) isincode  from rmsc_spannserate where isincode is not null  group by isincode " +
                    ")) b " +
                    "where upper(a.isincode)=upper(b.isincode)) group by isincode) where isincode like 'I%'"
                , cn);
                DataSet ds = new DataSet();
                (new OracleDataAdapter(cmd)).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Values are trimmed before use. If two rows trim to the same ISIN, TryAdd
                    // keeps the first and ignores the rest.
                    ShareMst tempMST = new ShareMst(row["ISINCODE"].ToString().Trim(), row["SHNAME"].ToString().Trim());
                    Variables.cShsreMst.TryAdd(row["ISINCODE"].ToString().Trim(), tempMST);
                }
                cn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load Shaare Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            LogWriter.UpdateStatusMessage("Shaare Master  Sucessfully Loaded");
        } public static void loadCttMaster(string db)
        {
            OracleConnection cn = null;
            Variables.cCttMaster = new ConcurrentDictionary<string, CttMaster>();
            OracleDataAccess.GetConnection(ref cn);
            try
            {
                LogWriter.UpdateStatusMessage("Ctt Master Start Loading");

                // db is placed directly into the SQL text as a link name. Only letters, digits and
                // _ $ # . @ are allowed, so anything else, or null, is rejected before the query
                // is built. The catch below shows the rejection in a message box.
                if (db == null || !Regex.IsMatch(db, @"^[A-Za-z0-9_$#.@]+$"))
                {
                    throw new ArgumentException("Invalid database link name");
                }
                OracleCommand cmd = new OracleCommand("select distinct Exchange,symbol from  sysadm.cosymbolmaster@" + db + " where CTTAPPLIED='Y'  and dateto>sysdate", cn);
                DataSet ds = new DataSet();
                (new OracleDataAdapter(cmd)).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    CttMaster tempMST = new CttMaster(row["Exchange"].ToString().Trim().ToUpper(), row["symbol"].ToString().Trim().ToUpper());
                    // Both parts are trimmed and upper-cased, so exchange " nse" and symbol "abc "
                    // give the key "NSEABC". Duplicate keys keep the first row.
                    Variables.cCttMaster.TryAdd(row["Exchange"].ToString().Trim().ToUpper() + row["symbol"].ToString().Trim().ToUpper(), tempMST);
                }
                cn.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load Ctt Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            LogWriter.UpdateStatusMessage("Ctt Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Reloads banned symbols into cBanScrips. The exchange label depends on the FO clearing
        /// setting in Variables.clg: NSCCL labels every symbol NSEFO, ICCL labels it BSEFO, and
        /// MSEI labels it MCXFO. Without a match, the exchange stored in the table is used.
        /// </summary>
        public static void loadBanScrip()
        {
            try
            {
                OracleConnection cn = null;
                DataSet SpaData = new DataSet();

                OracleDataAccess.GetConnection(ref cn);
                OracleCommand cmd = new OracleCommand();
                cmd.CommandType = CommandType.Text;
                string que = "select Exchange,Symbol from rmsc_bannedSymbol";
                if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "NSCCL")
                {
                    cmd.CommandText = "select DISTINCT 'NSEFO' EXCHANGE,Symbol from rmsc_bannedSymbol";
                }
                else if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "ICCL")
                {
                    cmd.CommandText = "select DISTINCT 'BSEFO' EXCHANGE,Symbol from rmsc_bannedSymbol";
                }
                else if (Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "MSEI")
                {
                    cmd.CommandText = "select DISTINCT 'MCXFO' EXCHANGE,Symbol from rmsc_bannedSymbol";
                }
                else
                {
                    cmd.CommandText = "select DISTINCT EXCHANGE,Symbol from rmsc_bannedSymbol";
                }
                // Query failures are shown and logged here, and the finally block closes the
                // connection either way. If the "Trade" table was never filled, the row loop below
                // throws and the outer handler reports it.
                try
                {
                    cmd.Connection = cn;

                    cmd.ExecuteNonQuery();
                    OracleDataAdapter dadr = new OracleDataAdapter(cmd);
                    dadr.Fill(SpaData, "Trade");

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    LogWriter.WriteLog(ex);
                }
                finally
                {
                    if (cn != null)
                        cn.Close();
                }
                // On the first load a new list is created. On later loads the existing list is
                // cleared and refilled in place, so anything already holding a reference to it
                // sees the new rows.
                if (Variables.cBanScrips == null)
                {
                    Variables.cBanScrips = new List<BanScrip>();
                    foreach (DataRow row in SpaData.Tables["Trade"].Rows)
                    {
                        BanScrip tmp = new BanScrip();
                        tmp.Exchange = row["EXCHANGE"].ToString();
                        tmp.Symbol = row["SYMBOL"].ToString();
                        Variables.cBanScrips.Add(tmp);

                    }
                }
                else
                {
                    Variables.cBanScrips.Clear();
                    foreach (DataRow row in SpaData.Tables["Trade"].Rows)
                    {
                        BanScrip tmp = new BanScrip();
                        tmp.Exchange = row["EXCHANGE"].ToString();
                        tmp.Symbol = row["SYMBOL"].ToString();
                        Variables.cBanScrips.Add(tmp);

                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to load Banscrip due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                LogWriter.Log(ex);
            }
        }

    }



}
