/*
 * Rebuilds shared lookup collections in Variables that map trading-member codes to client codes,
 * alias codes and per-segment deposit and collateral. It reads the Oracle mapping table together
 * with the already loaded client master and segment list. It also computes per-symbol margin rows
 * for a segment and writes them to Rmsc_Tblmargin: insertmargin calls CalculateSymbolWise, which
 * fills Variables.cSymbolWiseMargin for the insert to read. Other methods copy application
 * settings into Rmsc_Rmsconfig, update scrip codes in sharemst and NODFILE through small command
 * helpers that share the caller's connection, count weekdays and load the self-SMS mobile list
 * from parameters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Masters;
using RMS.Rate;
using RMS.Reports;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Reloads cTmCode (mapping per client code), cTmCodes (alias to main TmCode), cTmCodeSegs
        /// (per client and FO segment) and cTmCodeSeg (totals per TmCode and segment). It reads
        /// Variables.cClientMaster and Variables.cSegmentInfo, so both should be filled first.
        /// Otherwise every mapping gets zero deposit and collateral, and no segment rows are built.
        /// </summary>
        public static void LoadTmCode()
        {
            OracleConnection cn =null;
            // Existing instances are reused and cleared rather than replaced, so any reference
            // held elsewhere keeps pointing at the reloaded data; during the reload the
            // collections are briefly empty.
            if (Variables.cTmCode == null)
            {
                Variables.cTmCode = new System.Collections.Concurrent.ConcurrentDictionary<string, Masters.TmCodeMapping>();
            }
            if (Variables.cTmCodeSegs == null)
            {
                Variables.cTmCodeSegs = new System.Collections.Concurrent.ConcurrentDictionary<string, Masters.TmCodeMappingSegment>();
            }
            if (Variables.cTmCodeSeg == null)
            {
                Variables.cTmCodeSeg = new List<TmCodeMappingSegment>();
            }
            if (Variables.cTmCodes == null) 
            {
                Variables.cTmCodes = new System.Collections.Concurrent.ConcurrentDictionary<string, string>();
            }
            Variables.cTmCode.Clear();
            Variables.cTmCodeSegs.Clear();
            Variables.cTmCodeSeg.Clear();
            Variables.cTmCodes.Clear();
            RMS.DataAccess.OracleDataAccess.GetConnection(ref cn);
            try
            {
                Logs.LogWriter.UpdateStatusMessage("Tm Master Start Loading");
                // nvl gives a row with no alias list its own tmcode as the only alias, so each
                // loaded mapping has at least one entry in tmcodes.
                OracleCommand cd = new OracleCommand("select tmcode,clientcode,nvl(tmcodes,tmcode) tmcodes from rmsc_tmcodemapping", cn);
                System.Data.DataSet ds = new System.Data.DataSet();
                new OracleDataAdapter(cd).Fill(ds);
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    TmCodeMapping t = new TmCodeMapping();
                    t.TmCode = dr["TMCODE"].ToString().Trim();
                    t.Clientcd = dr["CLIENTCODE"].ToString().Trim();
                    // The split is not trimmed: a stored value "A, B" yields the aliases "A" and "
                    // B", the second with a leading space, and cTmCodes is keyed by these exact
                    // strings.
                    t.tmcodes = dr["TMCODES"].ToString().Split(',').ToList();
                    // The client code stands in as the name here; the real name from the client
                    // master is only copied onto the segment rows below.
                    t.ClientName = t.Clientcd;
                    if (Variables.cClientMaster.ContainsKey(t.Clientcd))
                    {
                        t.Deposit = Variables.cClientMaster[t.Clientcd].Deposit;
                        t.Collateral = Variables.cClientMaster[t.Clientcd].Collateral;
                    }
                    else
                    {
                        t.Collateral = 0;
                        t.Deposit = 0;
                    }
                    // The dictionary is keyed by client code, not TmCode, so if two rows share a
                    // client code only the first one read is kept.
                    Variables.cTmCode.TryAdd(t.Clientcd, t);
                }
                // The connection is only needed for the fill; everything after this works on
                // in-memory data.
                cn.Close();
                // This runs before the client-master-only mappings are added further down, so
                // those clients get no entries in cTmCodes.
                foreach (TmCodeMapping t in Variables.cTmCode.Values)
                {
                    foreach (string tmcode in t.tmcodes)
                    {
                        // This builds a reverse lookup from each alias code to its main TmCode.
                        // The first mapping wins for a duplicate alias.
                        Variables.cTmCodes.TryAdd(tmcode, t.TmCode);
                    }
                }
                // One segment row is built per FO segment per mapping, so 3 FO segments and 100
                // mappings give 300 rows in cTmCodeSegs.
                foreach (SegmentInfo item in Variables.cSegmentInfo.Values.Where(x => x.Segment_Type == "FO"))
                {
                    foreach (TmCodeMapping t in Variables.cTmCode.Values)
                    {
                        TmCodeMappingSegment tms = new TmCodeMappingSegment();
                        tms.Segment = item.Segment;
                        tms.TmCode = t.TmCode;
                        tms.ClientCode = t.Clientcd;
                        if (Variables.cClientMaster.ContainsKey(t.Clientcd))
                        {
                            // NSEFO reads its deposit and collateral from the client's "EQFO"
                            // figures; every other FO segment reads them under its own segment
                            // name.
                            if (item.Segment == "NSEFO")
                            {
                                tms.Deposit = Variables.cClientMaster[t.Clientcd].SegmentDepositCol("EQFO", "D");
                                tms.Collateral = Variables.cClientMaster[t.Clientcd].SegmentDepositCol("EQFO", "C");
                            }
                            else
                            {
                                tms.Deposit = Variables.cClientMaster[t.Clientcd].SegmentDepositCol(item.Segment, "D");
                                tms.Collateral = Variables.cClientMaster[t.Clientcd].SegmentDepositCol(item.Segment, "C");
                            }
                            tms.ClientName = Variables.cClientMaster[t.Clientcd].ClientName;
                            tms.Branch = Variables.cClientMaster[t.Clientcd].BranchCode;
                            tms.Subbranch = Variables.cClientMaster[t.Clientcd].SubBranchCode;
                            tms.Remarks = Variables.cClientMaster[t.Clientcd].Remarks;
                        }
                        else
                        {
                            tms.Collateral = 0;
                            tms.Deposit = 0;
                        }
                        // The key is client code and segment joined with no separator, e.g. "C1"
                        // and "NSEFO" give "C1NSEFO"; later duplicates are dropped.
                        Variables.cTmCodeSegs.TryAdd(tms.ClientCode + tms.Segment, tms);
                    }
                }
                //Account code wehich no tm
                foreach (ClientDetail t in Variables.cClientMaster.Values)
                {
                    // Client codes containing a hyphen are skipped, so Split('-')[0] here is
                    // always the whole code. Each remaining client without a mapping becomes its
                    // own TmCode with its master-level deposit and collateral.
                    if (Variables.cTmCode.ContainsKey(t.ClientCode.Split('-')[0]) == false && t.ClientCode.Contains("-") == false)
                    {
                        TmCodeMapping t2 = new TmCodeMapping();
                        t2.Clientcd = t.ClientCode.Split('-')[0];
                        t2.TmCode = t.ClientCode.Split('-')[0];
                        t2.ClientName = t.ClientName;
                        t2.Collateral = t.Collateral;
                        t2.Deposit = t.Deposit;
                        Variables.cTmCode.TryAdd(t2.Clientcd, t2);
                    }
                }
                //Account code wehich no tm
                foreach (ClientDetail t in Variables.cClientMaster.Values)
                {
                    foreach (SegmentInfo item in Variables.cSegmentInfo.Values.Where(x => x.Segment_Type == "FO"))
                    {
                        // Mapped clients already have a key for every FO segment, so this only
                        // adds segment rows for unmapped, hyphen-free clients. As above, NSEFO
                        // takes the "EQFO" figures.
                        if (Variables.cTmCodeSegs.ContainsKey(t.ClientCode.Split('-')[0] + item.Segment) == false && t.ClientCode.Contains("-") == false)
                        {
                            TmCodeMappingSegment t2 = new TmCodeMappingSegment();
                            t2.Segment = item.Segment;
                            t2.ClientCode = t.ClientCode;
                            // The client code doubles as the TmCode, so in the grouping below such
                            // a client forms its own group.
                            t2.TmCode = t.ClientCode.Split('-')[0];
                            if (item.Segment == "NSEFO")
                            {
                                t2.Collateral = t.SegmentDepositCol("EQFO", "C");
                                t2.Deposit = t.SegmentDepositCol("EQFO", "D");
                            }
                            else
                            {
                                t2.Collateral = t.SegmentDepositCol(item.Segment, "C");
                                t2.Deposit = t.SegmentDepositCol(item.Segment, "D");
                            }                            
                            t2.ClientName = t.ClientName;
                            t2.Branch = t.BranchCode;
                            t2.Subbranch =t.SubBranchCode;
                            t2.Remarks = t.Remarks;
                            Variables.cTmCodeSegs.TryAdd(t2.ClientCode + t2.Segment, t2);
                        }
                    }
                }

                // Rows are grouped by TmCode and segment. Deposit and collateral are summed, and
                // for text fields the greatest value by default string comparison is kept.
                // Example: clients C1 (deposit 100) and C2 (deposit 50), both under T1 in NSEFO,
                // give one T1/NSEFO row with deposit 150.
                Variables.cTmCodeSeg.AddRange(from m in Variables.cTmCodeSegs.Values
                                     group m by new { m.TmCode, m.Segment } into g1 
                                     select new TmCodeMappingSegment()
                                     {
                                         TmCode = g1.Key.TmCode,
                                         Segment = g1.Key.Segment,
                                         Branch = g1.Max(m => m.Branch),
                                         ClientName = g1.Max(m => m.ClientName),
                                         Subbranch = g1.Max(m => m.Subbranch),
                                         Collateral = g1.Sum(m => m.Collateral),
                                         Deposit = g1.Sum(m => m.Deposit),
                                         Remarks = g1.Max(m => m.Remarks)
                                     });
            }
            catch (Exception ex)
            {
                // A failure at any step is logged and shown to the user; collections filled up to
                // that point keep their partial contents.
                RMS.Logs.LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Failed to load Team Alert Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This runs after the catch, so the success status is written even when loading
            // failed.
            LogWriter.UpdateStatusMessage("Team Alert Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Replaces Variables.cSymbolWiseMargin with one FONETPosition per rate symbol of the given
        /// segment. Each row is copied from the segment's symbol-rate collection and given the four
        /// values that GetMarginby returns.
        /// </summary>
        public static void CalculateSymbolWise(string sSegment)
        {
            if (Variables.cSymbolWiseMargin == null)
            {
                Variables.cSymbolWiseMargin = new List<FONETPosition>();
            }
            else
            {
                Variables.cSymbolWiseMargin.Clear();
            }
            if (sSegment == "NSEFO")
            {
                foreach (NSEFORate crate in Variables.cNSEFORateSymbol.Values)
                {
                    FONETPosition sw = new Reports.FONETPosition();
                    sw.Segment = "NSEFO";
                    sw.Symbol = crate.Symbol;
                    sw.InstrumentType = crate.InstrumentType;
                    sw.OptionType = crate.OptionType;
                    sw.ExpiryDate = crate.ExpiryDate;
                    sw.StrikePrice = crate.StrikePrice;
                    sw.Ltp = crate.Ltp;
                    sw.LotSize = crate.LotSize;
                    // GetMarginby must return at least four elements. They are stored in the
                    // day-price fields, and insertmargin later reads DayLow as initial margin and
                    // DayClose as exposure, so these fields carry margin values here, not prices.
                    decimal[] marginseg = GetMarginby(sw);
                    sw.DayHigh = marginseg[0];
                    sw.DayLow = marginseg[1];
                    sw.DayClose = marginseg[2];
                    sw.DayOpen = marginseg[3];
                    Variables.cSymbolWiseMargin.Add(sw);
                }
            }
            else if (sSegment == "NSECD")
            {
                foreach (NSECDRate crate in Variables.cNSECDRateSymbol.Values)
                {
                    FONETPosition sw = new Reports.FONETPosition();
                    sw.Segment = "NSECD";
                    sw.Symbol = crate.Symbol;
                    sw.InstrumentType = crate.InstrumentType;
                    sw.OptionType = crate.OptionType;
                    sw.ExpiryDate = crate.ExpiryDate;
                    sw.StrikePrice = crate.StrikePrice;
                    sw.Ltp = crate.Ltp;
                    // NSECD, MCX, MCXCD and BSECD take the lot size from MktLot; only NSEFO uses a
                    // LotSize field on the rate.
                    sw.LotSize = crate.MktLot;
                    decimal[] marginseg = GetMarginby(sw);
                    sw.DayHigh = marginseg[0];
                    sw.DayLow = marginseg[1];
                    sw.DayClose = marginseg[2];
                    sw.DayOpen = marginseg[3];
                    Variables.cSymbolWiseMargin.Add(sw);
                }
            }
            else if (sSegment == "MCX")
            {
                foreach (MCXRate crate in Variables.cMCXRateSymbol.Values)
                {
                    FONETPosition sw = new Reports.FONETPosition();
                    sw.Segment = "MCX";
                    sw.Symbol = crate.Symbol;
                    sw.InstrumentType = crate.InstrumentType;
                    sw.OptionType = crate.OptionType;
                    sw.ExpiryDate = crate.ExpiryDate;
                    sw.StrikePrice = crate.StrikePrice;
                    // MCX is the only segment that copies the contract multiplier onto the
                    // position before the margin call.
                    sw.Comultiplier = crate.Comultipler;
                    sw.Ltp = crate.Ltp;
                    sw.LotSize = crate.MktLot;
                    decimal[] marginseg = GetMarginby(sw);
                    sw.DayHigh = marginseg[0];
                    sw.DayLow = marginseg[1];
                    sw.DayClose = marginseg[2];
                    sw.DayOpen = marginseg[3];
                    Variables.cSymbolWiseMargin.Add(sw);
                }
            }
            else if (sSegment == "MCXCD")
            {
                foreach (MCXCDRate crate in Variables.cMCXCDRateSymbol.Values)
                {
                    FONETPosition sw = new Reports.FONETPosition();
                    sw.Segment = "MCXCD";
                    sw.Symbol = crate.Symbol;
                    sw.InstrumentType = crate.InstrumentType;
                    sw.OptionType = crate.OptionType;
                    sw.ExpiryDate = crate.ExpiryDate;
                    sw.StrikePrice = crate.StrikePrice;
                    sw.Ltp = crate.Ltp;
                    sw.LotSize = crate.MktLot;
                    decimal[] marginseg = GetMarginby(sw);
                    sw.DayHigh = marginseg[0];
                    sw.DayLow = marginseg[1];
                    sw.DayClose = marginseg[2];
                    sw.DayOpen = marginseg[3];
                    Variables.cSymbolWiseMargin.Add(sw);
                }
            }
            else if (sSegment == "BSECD")
            {
                foreach (BSECDRate crate in Variables.cBSECDRateSymbol.Values)
                {
                    FONETPosition sw = new Reports.FONETPosition();
                    sw.Segment = "BSECD";
                    sw.Symbol = crate.Symbol;
                    sw.InstrumentType = crate.InstrumentType;
                    sw.OptionType = crate.OptionType;
                    sw.ExpiryDate = crate.ExpiryDate;
                    sw.StrikePrice = crate.StrikePrice;
                    sw.Ltp = crate.Ltp;
                    sw.LotSize = crate.MktLot;
                    decimal[] marginseg = GetMarginby(sw);
                    sw.DayHigh = marginseg[0];
                    sw.DayLow = marginseg[1];
                    sw.DayClose = marginseg[2];
                    sw.DayOpen = marginseg[3];
                    Variables.cSymbolWiseMargin.Add(sw);
                }
            }
            else if (sSegment == "NSEEQ")
            {
            }
            else if (sSegment == "BSEEQ")
            {
            }
        }
        /// <summary>
        /// Counts Monday-to-Friday days from `from` inclusive to `to` exclusive, then subtracts
        /// holydays. Example: Friday to the next Tuesday visits Friday, Saturday, Sunday and
        /// Monday, counts 2, and with holydays 1 returns 1. If `from` is not before `to`, the count
        /// is 0, so the result can be negative. Full DateTime values are compared, so the time of
        /// day affects the last day counted.
        /// </summary>
        public static int GetWorkingDays(DateTime from, DateTime to, int holydays)
        {
            int workingdays = 0;
            for (var day = from; day < to; day = day.AddDays(1))
                if (day.DayOfWeek != DayOfWeek.Saturday && day.DayOfWeek != DayOfWeek.Sunday)
                    workingdays++;
            return workingdays - holydays;
        }


        /// <summary>
        /// Reads the comma-separated SELFSMS parameter into Variables.cSelfMobile and sets
        /// Variables.selfsms.
        /// </summary>
        public static void loadselfmobile()
        {
            try
            {
                if (Variables.para["SELFSMS"] != null)
                {
                    // A value of ten characters or more turns self-SMS on, even if no entry then
                    // passes the length check below.
                    if (Variables.para["SELFSMS"].Length > 9)
                    {
                        Variables.selfsms = true;
                        if (Variables.cSelfMobile == null)
                        {
                            // The list is created once and never cleared here, so calling this
                            // again appends the same numbers a second time.
                            Variables.cSelfMobile = new List<string>();
                        }
                        foreach (string m in Variables.para["SELFSMS"].Split(','))
                        {

                            // Entries are not trimmed, so a 10-character number written after a
                            // space is 11 characters long and is skipped. Only entries of exactly
                            // ten characters are added.
                            if (m != null && m.Length == 10)
                            {
                                Variables.cSelfMobile.Add(m);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception while reading the parameter turns self-SMS off; entries added
                // before the failure stay in the list.
                Variables.selfsms = false;
                Logs.LogWriter.WriteLog(ex);
            }

        }

        /// <summary>
        /// Copies every key in the application's appSettings to Rmsc_Rmsconfig. With "INS", only
        /// keys not yet in the table are inserted. With "UPD", each key's value is overwritten. Any
        /// other action string only runs the existence query.
        /// </summary>
        public static void saveconfig(string action)//INS=Insert // or UPD=update
        {
            foreach (string key in ConfigurationManager.AppSettings.AllKeys)
            {
                try
                {
                    //global stored into to server if not exist;

                    OracleConnection cn = null;
                    // Every key uses the shared connection, which stays open for its other users.
                    // An error on one key is logged and the loop moves on to the next key.
                    if (DataAccess.OracleDataAccess.GetConnection(ref cn))
                    {
                        // This single-parameter query binds by position, which matches because it
                        // has only one placeholder.
                        using (OracleCommand cmd2 = cn.CreateCommand())
                        {
                            //check global setup exist or not
                            cmd2.CommandType = System.Data.CommandType.Text;
                            cmd2.Parameters.Add("pSettkey", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = key;
                            cmd2.CommandText = "select Settkey from Rmsc_Rmsconfig where Settkey=:pSettkey";
                            // The else-if belongs to this if: with "INS" an existing key falls
                            // through and the "UPD" test fails, so nothing happens. With "UPD" the
                            // first test is always false, so the update runs.
                            using (OracleDataReader dbr = cmd2.ExecuteReader())
                            if (!dbr.Read() && action == "INS")
                            {
                                //not exist insert variable
                                using (OracleCommand cmd = cn.CreateCommand())
                                {
                                    cmd.CommandType = System.Data.CommandType.Text;
                                    cmd.BindByName = true;   //new for pSettkey SET VARVALUE

                                    cmd.Parameters.Add("pSettkey", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = key;
                                    cmd.Parameters.Add("pSetvalue", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = ConfigurationManager.AppSettings[key];
                                    cmd.CommandText = "insert into Rmsc_Rmsconfig(Settkey,Setvalue) values(:pSettkey,:pSetvalue)";
                                    cmd.ExecuteNonQuery();
                                }
                            }
                            else if (action == "UPD")// update it on ly
                            {
                                using (OracleCommand cmd = cn.CreateCommand())
                                {
                                    cmd.CommandType = System.Data.CommandType.Text;
                                    cmd.BindByName = true;   //new for pSettkey SET VARVALUE

                                    cmd.Parameters.Add("pSetvalue", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = ConfigurationManager.AppSettings[key];
                                    cmd.Parameters.Add("pSettkey", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = key;
                                    cmd.CommandText = "update Rmsc_Rmsconfig set Setvalue=:pSetvalue where  Settkey=:pSettkey";  //not update varname varvalue
                                    cmd.ExecuteNonQuery();
                                }
                            }
                        }
                    }
                }

                catch (Exception ex)
                {
                    Logs.LogWriter.Log(ex);
                }
            }
        }

        /// <summary>
        /// Once today is past the fixed cutoff in the condition, renames "_1.spn" span file names
        /// to ".spn" in the download-path file and in RMSC_FILE_DETAIL, and raises EXP_MGN on
        /// listed NSEFO index symbols. It runs on every call after the cutoff; later runs find
        /// nothing left to change.
        /// </summary>
        public static void changespansetting()
        {
            if (System.DateTime.Now.Date > System.DateTime.Parse("2019-01-19"))
            {
                // The whole file is read into memory and rewritten in place, so the path in
                // DownloadFilepath must point to a readable, writable text file.
                string spnaccess = System.IO.File.ReadAllText(RMS.Global.Variables.para["DownloadFilepath"]);
                System.IO.File.WriteAllText(RMS.Global.Variables.para["DownloadFilepath"], spnaccess.Replace("_1.spn", ".spn").Replace("_1.SPN", ".spn"));
                // Only rows for module 'RPF' and segment id '2' have their filename and filename1
                // columns rewritten.
                RMS.DataAccess.oraaccess.ExcuteCommand("update RMSC_FILE_DETAIL set filename=replace(replace(filename,'_1.spn','.spn'),'_1.SPN','.SPN'),filename1=replace(replace(filename1,'_1.spn','.spn'),'_1.SPN','.spn') where module = 'RPF' AND segmentid = '2'");
                // Only values below the floor, with null counted as 0, are raised to it, so rows
                // already at or above it are untouched.
                RMS.DataAccess.oraaccess.ExcuteCommand("update RMSC_MARGINDETAIL set EXP_MGN=4.24 WHERE exchange='NSEFO' and nvl(instrument_type,'X')='X' and SYMBOL IN('NIFTY','NIFTYIT','NIFTYINFRA','BANKNIFTY','S&P500','DJIA','NIFTYMID50','NIFTYPSE') and NVL(EXP_MGN,0)<4.24");

            }
        }


        /// <summary>
        /// Finds an existing scrip code by ISIN, by NSE symbol and series, then by BSE code, and
        /// refreshes its NSE symbol and its BSE row in NODFILE. If no code is found, it inserts a
        /// new scrip under sh_code. Exceptions reach the caller, but the connection is closed in
        /// finally.
        /// </summary>
        public static void GetScripupdateinsert(string sh_code, string bsecode, string nsesymbol, string nseseries, string isin)
        {
            OracleConnection cn = null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref cn);
            try
            {
                string s = string.Empty;
                // Each later lookup that finds a code overwrites s, so the BSE code match wins
                // over the NSE symbol match, which wins over the ISIN match. An empty string from
                // ScripGetCode means "not found".
                string t = ScripGetCode(cn, "select sh_code from sharemst where isincode=:p0", isin);
                if (t != string.Empty)
                {
                    s = t;
                }
                t = ScripGetCode(cn, "select sh_code from sharemst where sh_symbol=:p0 and sh_series=:p1", nsesymbol, nseseries);
                if (t != string.Empty)
                {
                    s = t;
                }

                t = ScripGetCode(cn, "select scripcd from nodfile where symbol=:p0 and stncode='B'", bsecode);
                if (t != string.Empty)
                {
                    s = t;
                }

                if (s != string.Empty)
                {
                    // An empty NSE symbol leaves the existing sharemst symbol and series
                    // unchanged.
                    if (nsesymbol != string.Empty)
                    {
                        ScripExecute(cn, "update sharemst set sh_symbol=:p0,sh_series=:p1 where sh_code=:p2", nsesymbol, nseseries, s);
                    }
                    // Upsert of the BSE row: if NODFILE already has a 'B' row for the found code,
                    // its symbol is set to bsecode; otherwise a new 'B' row with series 'BO' is
                    // inserted.
                    if (ScripExist(cn, "select scripcd from nodfile where  scripcd=:p0 and stncode='B'", s))
                    {
                        ScripExecute(cn, "update nodfile set symbol=:p0,series='BO' where scripcd=:p1 and stncode='B'", bsecode, s);
                    }
                    else
                    {
                        ScripExecute(cn, "insert into NODFILE(stncode,scripcd,symbol,series) values('B',:p0,:p1,'BO')", s, bsecode);
                    }
                }
                else
                {
                    // A new scrip is only inserted when sh_code is not already in sharemst, so
                    // repeated calls with the same code add no duplicate. The NSE symbol also
                    // becomes sh_name.
                    if (!ScripExist(cn, "select sh_code from sharemst where sh_code=:p0", sh_code))
                    {
                        ScripExecute(cn, "insert into sharemst(sh_code,sh_name, sh_symbol, sh_series, isincode) values(:p0,:p1,:p2,:p3,:p4)", sh_code, nsesymbol, nsesymbol, nseseries, isin);
                        // This NODFILE row uses bsecode as both scrip code and symbol.
                        ScripExecute(cn, "insert into NODFILE(stncode,scripcd,symbol,series) values('B',:p0,:p1,'BO')", bsecode, bsecode);
                    }
                }
            }
            finally
            {
                if (cn != null)
                {
                    cn.Close();
                }
            }
        }

        /// <summary>
        /// Builds a text command on the caller's connection with values bound by name as :p0, :p1
        /// and so on, in array order. The SQL must use exactly these placeholder names. The caller
        /// disposes the returned command.
        /// </summary>
        private static OracleCommand CreateScripCommand(OracleConnection cn, string sql, params string[] values)
        {
            OracleCommand cmd = cn.CreateCommand();
            cmd.CommandType = System.Data.CommandType.Text;
            cmd.BindByName = true;
            cmd.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                // A null value is sent as DBNull so Oracle receives a SQL NULL.
                cmd.Parameters.Add("p" + i, OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = (object)values[i] ?? DBNull.Value;
            }
            return cmd;
        }

        /// <summary>
        /// Returns the first column of the first row as text. No row and a NULL value both give an
        /// empty string, which callers treat as "not found".
        /// </summary>
        private static string ScripGetCode(OracleConnection cn, string sql, params string[] values)
        {
            using (OracleCommand cmd = CreateScripCommand(cn, sql, values))
            {
                object result = cmd.ExecuteScalar();
                return (result == null || result == DBNull.Value) ? string.Empty : result.ToString();
            }
        }

        /// <summary>
        /// True when the query returns at least one row; the reader is closed before returning.
        /// </summary>
        private static bool ScripExist(OracleConnection cn, string sql, params string[] values)
        {
            using (OracleCommand cmd = CreateScripCommand(cn, sql, values))
            using (OracleDataReader dr = cmd.ExecuteReader())
            {
                return dr.Read();
            }
        }

        /// <summary>
        /// Runs an insert or update on the caller's connection; the affected row count is
        /// discarded.
        /// </summary>
        private static void ScripExecute(OracleConnection cn, string sql, params string[] values)
        {
            using (OracleCommand cmd = CreateScripCommand(cn, sql, values))
            {
                cmd.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Recomputes the symbol-wise margins for the segment and replaces that segment's rows in
        /// Rmsc_Tblmargin with them.
        /// </summary>
        public static void insertmargin(string seg)
        {
            // Both tests compare against the empty string, so only "" is rejected. Null passes,
            // but CalculateSymbolWise then leaves the list empty and nothing is written.
            if (seg != string.Empty || seg != "")
            {
                Functions.CalculateSymbolWise(seg);
                if (Variables.cSymbolWiseMargin != null)
                {
                    // With no rows, as for NSEEQ or BSEEQ, the table is not touched and earlier
                    // rows for the segment stay.
                    if (Variables.cSymbolWiseMargin.Count > 0)
                    {
                        OracleCommand cr = null;
                        OracleConnection cm = null;

                        RMS.DataAccess.OracleDataAccess.GetConnection(ref cm);
                        OracleTransaction txn = cm.BeginTransaction();
                        cr = new OracleCommand();
                        cr.CommandType = System.Data.CommandType.Text;
                        cr.Connection = cm;
                        cr.Parameters.Add("pSegment", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = seg;
                        // All rows for the segment are deleted before the batch insert, in one
                        // transaction with it. If the insert below fails, the error is logged and
                        // the delete rolled back, so the segment keeps its earlier margin rows.
                        cr.CommandText = "delete from Rmsc_Tblmargin where Segment=:pSegment";
                        cr.ExecuteNonQuery();
                        cr.Dispose();

                        cr = new OracleCommand();
                        cr.BindByName = true;
                        cr.CommandType = System.Data.CommandType.Text;
                        cr.Connection = cm;
                        cr.CommandText = "insert into Rmsc_Tblmargin(Segment,Instrument_Type,Symbol,Expirydate,Strikeprice,Option_Type,Lotsize,Ltp,Initialmargin,Exposure)" +
                        "values(:pSegment,:pInstrument_Type,:pSymbol,:pExpirydate,:pStrikeprice,:pOption_Type,:pLotsize,:pLtp,:pInitialmargin,:pExposure)";
                        // Array binding: each parameter holds one array, and position i across all
                        // arrays forms row i. With ArrayBindCount set to the list size, a single
                        // ExecuteNonQuery inserts every row. All arrays must have the same length,
                        // which holds because each is projected from the same list.
                        cr.Parameters.Add("pSegment", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.Segment).ToArray();
                        cr.Parameters.Add("pInstrument_Type", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.InstrumentType).ToArray();
                        cr.Parameters.Add("pSymbol", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.Symbol).ToArray();
                        // Dates and numbers are sent as strings; the expiry uses the "dd-MMM-yyyy"
                        // pattern, and its month name follows the current culture.
                        cr.Parameters.Add("pExpirydate", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.ExpiryDate.ToString("dd-MMM-yyyy")).ToArray();
                        cr.Parameters.Add("pStrikeprice", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.StrikePrice.ToString()).ToArray();
                        cr.Parameters.Add("pOption_Type", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value =Variables.cSymbolWiseMargin.Select(x => x.OptionType).ToArray();
                        cr.Parameters.Add("pLotsize", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.LotSize.ToString()).ToArray();
                        cr.Parameters.Add("pLtp", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.Ltp.ToString()).ToArray();
                        // Initial margin and exposure come from DayLow and DayClose, which
                        // CalculateSymbolWise filled from the second and third GetMarginby values.
                        cr.Parameters.Add("pInitialmargin", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.DayLow.ToString()).ToArray();
                        cr.Parameters.Add("pExposure", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = Variables.cSymbolWiseMargin.Select(x => x.DayClose.ToString()).ToArray();
                        cr.ArrayBindCount = Variables.cSymbolWiseMargin.Count;
                        try
                        {
                            cr.ExecuteNonQuery();
                            txn.Commit();
                        }
                        catch (Exception exa)
                        {
                            txn.Rollback();
                            LogWriter.Log(exa);
                        }
                        cr.Dispose();
                    }
                }
            }
        }
    }
}
