/*
 * Loads reference data from Oracle tables into the shared static collections on Variables: client
 * mapping overrides, user logins, client remarks, relationship-manager records, branch trading
 * parameters, NSE and BSE equity rates, and NSE derivative contract rates. Each loader gets a
 * connection from OracleDataAccess and often runs UPDATE or DELETE statements that rewrite the
 * source tables first. It then fills a DataSet from one SELECT and copies each row into a model
 * object, which goes into a ConcurrentDictionary or a List. Most loaders replace their target
 * collection before querying, so a reload discards earlier entries. LoadNSEEQRate has to run
 * before LoadBSEEQRate, which takes member VaR rates from the cMemeberVar map that the NSE loader
 * builds, and both read Variables.cT1t2scrip and Variables.para. Errors are logged and shown in a
 * message box rather than rethrown.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using RMS;
using RMS.Masters;
using RMS.Rate;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Import;
using System.Collections.Concurrent;
using System.Net.Security;

using System.Net.Http.Headers;
using System.Net.Http;
using System.Linq;
using Newtonsoft.Json;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Overlays per-client settings from RMSC_RMSPARTYMST_MAPPING onto entries already in
        /// Variables.cClientMaster. It creates no new clients, so it must run after the client
        /// master is loaded, and it returns without reading the table when that map is null.
        /// </summary>
        public static void CustomClientMaping()
        {
            OracleConnection connection = null;

            OracleDataAccess.GetConnection(ref connection);

            if (Variables.cClientMaster == null)
            {
                return;
            }
            
            try
            {

                // Refreshes the mapping table's CLIENTNAME from the party master first, matching
                // on the upper-cased code, so the names read below are current. Codes with no
                // party row get NULL, because MAX over no rows is NULL.
                OracleCommand cmde = new OracleCommand(@"update RMSC_RMSPARTYMST_MAPPING a set a.CLIENTNAME=(select max(b.par_name) from rmsc_rmspartymst b where b.par_code=upper(a.PAR_CODE))", connection);
                cmde.ExecuteNonQuery();

                // NVL supplies the defaults 'HO', 'NOSUB', 'NOREGION', 'NORMCODE' and 'N' for null
                // columns, so a mapped client with blank settings receives these placeholder
                // values.
                OracleCommand cmdm = new OracleCommand(@"SELECT PAR_CODE,nvl(CLIENTNAME,'') CLIENTNAME,NVL(branchind,'HO') branchind, NVL(subbranchind,'NOSUB') subbranchind, NVL(regionid,'NOREGION') regionid,NVL(rmtlcode,'NORMCODE') rmtlcode,NVL(SMS,'N') SMS, NVL(mail,'N') MAIL FROM RMSC_RMSPARTYMST_MAPPING", connection);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmdm);
                da.Fill(ds);
                foreach (DataRow rtr in ds.Tables[0].Rows)
                {
                    // Mapping rows whose PAR_CODE text is not already a key of cClientMaster are
                    // skipped.
                    if (Variables.cClientMaster.ContainsKey(rtr["PAR_CODE"].ToString()))
                    {
                        if (rtr["BRANCHIND"].ToString()!=null || rtr["BRANCHIND"].ToString()!=string.Empty)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].BranchCode=rtr["BRANCHIND"].ToString();
                        }
                        if (rtr["SUBBRANCHIND"].ToString() != null || rtr["SUBBRANCHIND"].ToString() != string.Empty)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].SubBranchCode = rtr["SUBBRANCHIND"].ToString();
                        }
                        if (rtr["REGIONID"].ToString() != null || rtr["REGIONID"].ToString() != string.Empty)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].Region = rtr["REGIONID"].ToString();
                        }
                        if (rtr["SMS"].ToString() != null || rtr["SMS"].ToString() != string.Empty)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].SMSREQ = rtr["SMS"].ToString();
                        }
                        if (rtr["MAIL"].ToString() != null || rtr["MAIL"].ToString() != string.Empty)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].EMAILREQ = rtr["MAIL"].ToString();
                        }
                        if (rtr["CLIENTNAME"].ToString() != null || rtr["CLIENTNAME"].ToString() != string.Empty || rtr["CLIENTNAME"].ToString().Trim() != "" || rtr["CLIENTNAME"].ToString().Trim().Length>1)
                        {
                            Variables.cClientMaster[rtr["PAR_CODE"].ToString()].ClientName = rtr["CLIENTNAME"].ToString();
                        }

                    }
                }

            }
            catch (Exception epr)
            {
                LogWriter.Log(epr);
                MessageBox.Show("Failed to load Client Master custom to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Rebuilds Variables.cUserProfile from RMSC_userfile, with one profile per non-null user
        /// id.
        /// </summary>
        public static void loadUserMaster()
        {

            OracleConnection connection = null;

            UserProfile cClientUserMaster;
            // The map is replaced before the query runs, so if the query fails, callers see an
            // empty map instead of the previous users.
            Variables.cUserProfile = new ConcurrentDictionary<string,UserProfile>();

            OracleDataAccess.GetConnection(ref connection);


            try
            {
                LogWriter.UpdateStatusMessage("Client User Master Start Loading");

                // The segment column is a constant empty string in the query, so every loaded
                // profile has an empty Segment.
                OracleCommand cmd = new OracleCommand(@"select userid,passwrd,RECORDID,'' segment from RMSC_userfile where userid is not null", connection);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    cClientUserMaster = new UserProfile();
                    // Ids are trimmed before they are used as the key, so ' ABC ' and 'ABC'
                    // collapse to one entry.
                    cClientUserMaster.Userid = r["userid"].ToString().Trim();
                    cClientUserMaster.Pasword = r["passwrd"].ToString().Trim();
                    cClientUserMaster.UserType = r["RECORDID"].ToString().Trim();
                    cClientUserMaster.Segment=r["segment"].ToString().Trim();

                    // When ids collide after trimming, the first row read keeps the slot.
                    if(!Variables.cUserProfile.ContainsKey(cClientUserMaster.Userid))
                    {
                        Variables.cUserProfile.TryAdd(cClientUserMaster.Userid, cClientUserMaster);
                    }

                }
             
                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load User Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // This status is posted after the catch, so it appears whether or not loading
            // succeeded.
            LogWriter.UpdateStatusMessage("Client User  Master Sucessfully Loaded");
        }

        /// <summary>
        /// Rebuilds Variables.cRemarkmst as a list of every remark row, ordered by REMARKDATE.
        /// Duplicates are kept, because a List does no key checks.
        /// </summary>
        public static void loadRemarkMaster()
        {

            OracleConnection connection = null;

            ClientRemarks cRemarkmst;

            Variables.cRemarkmst=new System.Collections.Generic.List<ClientRemarks>();

            OracleDataAccess.GetConnection(ref connection);


            try
            {
                LogWriter.UpdateStatusMessage("Client RemarkMater Start Loading");

                OracleCommand cmd = new OracleCommand(@"select REMARKDATE, CLIENTCD,remarks from  rmsc_ClientRemarks order by REMARKDATE", connection);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    // The arguments go in the order client code, remark date, remarks. The date is
                    // passed as the ToString form of the column value, not parsed.
                    cRemarkmst = new ClientRemarks(r["CLIENTCD"].ToString(), r["REMARKDATE"].ToString(), r["Remarks"].ToString());
                    Variables.cRemarkmst.Add(cRemarkmst);

                }

                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load User Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Client RemarksMater Sucessfully Loaded");
        }

        /// <summary>
        /// Rebuilds Variables.cRmMaster keyed by RM_CODE. When two rows share a code, TryAdd keeps
        /// the first one returned.
        /// </summary>
        public static void loadRmMaster()
        {

            OracleConnection connection = null;

            Variables.cRmMaster = new ConcurrentDictionary<string, Masters.RMMaster>();

            OracleDataAccess.GetConnection(ref connection);
            try
            {
                LogWriter.UpdateStatusMessage("RmMater Start Loading");

                OracleCommand cmd = new OracleCommand(@"select rm_code,rm_name,mobileno,emailno from rmsc_rmmaster", connection);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    Masters.RMMaster rm = new RMMaster();
                    rm.RmCode = r["RM_CODE"].ToString();
                    rm.RmName = r["RM_NAME"].ToString();
                    rm.Emailno = r["EMAILNO"].ToString();
                    rm.Mobileno = r["MOBILENO"].ToString();

                    if (rm.Emailno==null)
                    {
                        rm.Emailno = string.Empty;
                    }
                    if (rm.Mobileno == null)
                    {
                        rm.Mobileno = string.Empty;
                    }

                    Variables.cRmMaster.TryAdd(rm.RmCode, rm);

                }

                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load RmMater  due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("RmMater Sucessfully Loaded");
        }

        /// <summary>
        /// Builds Variables.cTradeParam from RMSC_branchfile, normalising the user id, prefix and
        /// pro-client according to each row's record type.
        /// </summary>
        public static void LoadTradeParameters()
        {
            OracleConnection connection = null;

            TradeParameters cTrader = null;

            // The list is replaced first. Every row read is appended, with no duplicate check.
            Variables.cTradeParam = new System.Collections.Generic.List<Masters.TradeParameters>();
          
            OracleDataAccess.GetConnection(ref connection);

            try
            {

                // When VALIDCODEEX is 'Y', rows of record types A, V and C whose station plus user
                // id is not listed in RMSC_VALID_CODE are deleted from the table itself before
                // loading, so they are gone for later runs too. For example, station 'X' with user
                // '12' survives only if some SEGMENTID||CODE equals 'X12'.
                if (ConfigurationManager.AppSettings["VALIDCODEEX"] == "Y")
                {
                    OracleCommand cmdcvalid = new OracleCommand(@"DELETE from rmsc_branchfile where recordtype in('A','V','C') AND station|| userid NOT IN(SELECT SEGMENTID||CODE FROM RMSC_VALID_CODE)", connection);
                    cmdcvalid.ExecuteNonQuery();
                }
                // NVL turns a null record type into 'X', which matches none of the T, F, A, V or C
                // cases below. A null pro-client falls back to the client id.
                OracleCommand cmd = new OracleCommand(@"select userid,CLIENTID,nvl(recordtype,'X')recordtype,station,nvl(proclient,clientid) proclient,fixedprefix,ctclid from RMSC_branchfile", connection);
                int a = 0;
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    cTrader = new TradeParameters();
                    cTrader.Segment = r["station"].ToString();
                    cTrader.UserID = r["userid"].ToString();
                    cTrader.Clientid = r["CLIENTID"].ToString();
                    cTrader.RecordType = r["recordtype"].ToString();
                    cTrader.ProClient = r["proclient"].ToString();
                    cTrader.Prifix = r["fixedprefix"].ToString();
                    cTrader.CTCLID = r["ctclid"].ToString();

                    // Type T rows drop their user id and prefix.
                    if (cTrader.RecordType == "T")
                    {
                        cTrader.UserID = string.Empty;
                        cTrader.Prifix = string.Empty;
                    }
                    // Type F rows always use their own client id as pro-client, overriding the
                    // proclient column.
                    if (cTrader.RecordType == "F")
                    {
                        cTrader.ProClient = cTrader.Clientid;
                    }
                    // For every type other than A, V and C, a numeric user id is rewritten through
                    // int parsing, which strips leading zeros: '00123' becomes '123'. Non-numeric
                    // ids, and the empty id of T rows, stay as they are.
                    if (cTrader.RecordType != "A" && cTrader.RecordType != "V" && cTrader.RecordType != "C")
                    {
                        if (int.TryParse(cTrader.UserID, out a))
                        {
                            cTrader.UserID = a.ToString();

                        }
                    }

                  
                    try
                    {
                        Variables.cTradeParam.Add(cTrader);
                    }
                    catch (Exception crr)
                    {
                        Console.WriteLine(crr.Message);
                    }
                }
                connection.Close();

            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load Client Master ctcl usrid Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("ctcl usrid Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Rebuilds the NSE equity scrip maps by token, by symbol plus series and by ISIN. It also
        /// rebuilds the per-ISIN member VaR map cMemeberVar, which LoadBSEEQRate reads afterwards.
        /// </summary>
        public static void LoadNSEEQRate()
        {
            OracleConnection connection = null;

            NSEEQRate cNseEquityMaster;


            Variables.cNSEEQRateToken = new ConcurrentDictionary<int, NSEEQRate>();
            Variables.cNSEEQRateSymbol = new ConcurrentDictionary<string, NSEEQRate>();
            Variables.cMemeberVar = new ConcurrentDictionary<string, MemberVar>();
            Variables.cNSEEQRateIsin = new ConcurrentDictionary<string, NSEEQRate>();
            OracleDataAccess.GetConnection(ref connection);
            try
            {
                LogWriter.UpdateStatusMessage("Nse Scrip Master Start Loading");

                // These three updates re-activate inactive scrips that have a positive LTP or are
                // in series EQ or GE. They must come before the SELECT, which skips rows whose
                // ACTIVE is '0'.
                OracleCommand cmda = new OracleCommand(@"UPDATE  RMSC_SPANNSERATE SET ACTIVE='1'  WHERE LTP > 0 AND ACTIVE='0'", connection);
                cmda.ExecuteNonQuery();

                OracleCommand cmdae = new OracleCommand(@"UPDATE  RMSC_SPANNSERATE SET ACTIVE='1'  WHERE series='EQ' AND ACTIVE='0'", connection);
                cmdae.ExecuteNonQuery();

                OracleCommand cmdafe = new OracleCommand(@"UPDATE  RMSC_SPANNSERATE SET ACTIVE='1'  WHERE series='GE' AND ACTIVE='0'", connection);
                cmdafe.ExecuteNonQuery();


                // Seeds FILLER1, read below as memvar, with APPLMARGIN wherever it is null or
                // zero, so member VaR defaults to the applied margin.
                OracleCommand cmdk = new OracleCommand(@"UPDATE  RMSC_VARMARG_NSE SET FILLER1=APPLMARGIN  WHERE NVL(FILLER1,0.00)=0.00", connection);
                cmdk.ExecuteNonQuery();

                // Outer joins bring in the previous-close table c and the NSE VaR margin table v,
                // matched on trimmed symbol and series. LTP falls back from today's value to the
                // previous close, then to 0. VAR is FILLER2 plus VARMARGIN, VARO is VARMARGIN
                // alone, ELM is ADHOCMARGIN, and a missing GSM category becomes '99'.
                OracleCommand cmd = new OracleCommand(@"select r.token token,r.symbol symbol,r.series series,r.isincode isincode,nvl(r.voltraded,0)voltraded,nvl(nvl(r.ltp,c.ltp),0) ltp,importtime,nvl(v.FILLER2,0.00)+nvl(v.VARMARGIN,0.00)var,nvl(v.ADHOCMARGIN,0.00) ElM,nvl(c.ltp,0)PreclosePrice,nvl(r.LOWERPRICEBAND,0)LOWERPRICEBAND, nvl(r.UPPERPRICEBAND,0)UPPERPRICEBAND,r.active ACTIVE,nvl(v.filler1,0) memvar,nvl(gsmcat,'99') GSM,nvl(v.VARMARGIN,0.00)varo from rmsc_spannserate r,rmsc_spannseratep c, RMSC_VARMARG_nSE v   where  trim(c.symbol(+))=trim(r.symbol) and trim(c.series(+))=trim(r.series) and trim(v.symbol(+))=trim(r.symbol) and trim(v.series(+))=trim(r.series) and token is not null  AND r.ACTIVE!='0' order by token", connection);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    cNseEquityMaster = new NSEEQRate();
                    cNseEquityMaster.TokenNumber = Convert.ToInt32(r["token"]);
                    cNseEquityMaster.Symbol = r["symbol"].ToString();
                    cNseEquityMaster.Series = r["series"].ToString();
                    cNseEquityMaster.ISINCode = r["isincode"].ToString();
                    // With varonly 'Y' the rate is VARO alone; otherwise it is VAR plus ELM.
                    // Example: VARMARGIN 12, FILLER2 3 and ADHOCMARGIN 5 give 12 with varonly 'Y',
                    // and 15 + 5 = 20 otherwise.
                    if (Variables.varonly == "Y")
                    {
                        cNseEquityMaster.VarRate = Convert.ToDouble(r["VARO"]);
                        
                    }
                    else
                    {
                        cNseEquityMaster.VarRate = Convert.ToDouble(r["VAR"]) + Convert.ToDouble(r["ELM"]);
                    }
                    // cvar is VARMARGIN plus ELM regardless of varonly. With the numbers above it
                    // is 17.
                    cNseEquityMaster.cvar = Convert.ToDouble(r["VARO"]) + Convert.ToDouble(r["ELM"]);
                    cNseEquityMaster.VolumeTraded = Convert.ToDouble(r["voltraded"]);
                    cNseEquityMaster.Ltp = Convert.ToDouble(r["ltp"]);
                    cNseEquityMaster.LastUpdated = r["importtime"].ToString();

                    cNseEquityMaster.PreclosePrice = Convert.ToDouble(r["PreclosePrice"]);
                    cNseEquityMaster.LowerPriceBand = Convert.ToDouble(r["LOWERPRICEBAND"]);
                    cNseEquityMaster.UpperPriceBand = Convert.ToDouble(r["UPPERPRICEBAND"]);
                    cNseEquityMaster.Active = BoolParser.GetValue(r["ACTIVE"].ToString());
                    cNseEquityMaster.MemVar = Convert.ToDouble(r["MEMVAR"]);

                    // The two parameter modes run in this order, so when both are 'Y' the
                    // NEWAPPLIEDMARGINEQ result replaces the member VaR set here.
                    if (Variables.para["APPLIEDMARGINEQ"] == "Y")
                    {
                        cNseEquityMaster.VarRate = cNseEquityMaster.MemVar;
                    }

                    // Under NEWAPPLIEDMARGINEQ the rate becomes the excess of member VaR over
                    // cvar, plus 20, with a floor of 20. MemVar 25 and cvar 17 give 25 - 17 + 20 =
                    // 28, while MemVar 15 gives 20.
                    if (Variables.para["NEWAPPLIEDMARGINEQ"] == "Y")
                    {
                        if (cNseEquityMaster.MemVar >= cNseEquityMaster.cvar)
                        {
                            cNseEquityMaster.VarRate = cNseEquityMaster.MemVar - cNseEquityMaster.cvar + 20;
                        }
                        else
                        {
                            cNseEquityMaster.VarRate = 20;
                         }
                    }

                    cNseEquityMaster.GsmCat = r["GSM"].ToString();


                    // Scrips with no ISIN share the key ISINCODETEMP, so the ISIN-keyed maps below
                    // keep only the first such scrip, the one with the lowest token.
                    if (cNseEquityMaster.ISINCode == string.Empty)
                    {
                        cNseEquityMaster.ISINCode = "ISINCODETEMP";
                    }

                    // A rate that is still zero after the steps above becomes 100 for both VarRate
                    // and cvar. The next check then sets MemVar to 100 as well.
                    if (cNseEquityMaster.VarRate == 0)
                    {
                        cNseEquityMaster.VarRate = 100;
                        cNseEquityMaster.cvar = 100;
                    }

                    // MemVar is replaced by VarRate when MemVar is zero or VarRate is 100. For
                    // example, VarRate 100 with MemVar 30 leaves MemVar at 100.
                    if (cNseEquityMaster.MemVar == 0 || cNseEquityMaster.VarRate==100)
                    {
                        cNseEquityMaster.MemVar = cNseEquityMaster.VarRate;
                    }

                    try
                    {
                        // Variables.cT1t2scrip must already be filled: ISINs found there get type
                        // T1 and all others T2. If this lookup throws, the catch skips the
                        // dictionary inserts for this scrip, but its member VaR entry below is
                        // still added.
                        if (Variables.cT1t2scrip.ContainsKey(cNseEquityMaster.ISINCode))
                        {
                            cNseEquityMaster.SetType = "T1";
                        }
                        else
                        {
                            cNseEquityMaster.SetType = "T2";
                        }

                        // Rows arrive ordered by token and TryAdd keeps the first entry, so when a
                        // token, symbol plus series, or ISIN repeats, the lowest-token row wins.
                        Variables.cNSEEQRateToken.TryAdd(cNseEquityMaster.TokenNumber, cNseEquityMaster);
                        Variables.cNSEEQRateSymbol.TryAdd(cNseEquityMaster.Symbol + cNseEquityMaster.Series, cNseEquityMaster);
                        if (!Variables.cNSEEQRateIsin.ContainsKey(cNseEquityMaster.ISINCode))
                        {
                            Variables.cNSEEQRateIsin.TryAdd(cNseEquityMaster.ISINCode, cNseEquityMaster);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                    // Records member VaR per ISIN for LoadBSEEQRate. As in the ISIN map above, the
                    // first scrip for each ISIN wins.
                    MemberVar mm=new MemberVar();
                    mm.ISIN = cNseEquityMaster.ISINCode;
                    mm.rate=cNseEquityMaster.MemVar;
                    if (!Variables.cMemeberVar.ContainsKey(mm.ISIN))
                    {
                        Variables.cMemeberVar.TryAdd(mm.ISIN, mm);
                    }
                }
             
                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load NSEEQ Rate Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Nse Scrip Master  Sucessfully Loaded");

        }

        /// <summary>
        /// Rebuilds the BSE equity maps by token and by ISIN, taking member VaR from the NSE map
        /// built by LoadNSEEQRate.
        /// </summary>
        public static void LoadBSEEQRate()
        {
            OracleConnection connection = null;

            BSEEQRate cBseEquityMaster;


            Variables.cBSEEQRateToken = new ConcurrentDictionary<int, BSEEQRate>();
            Variables.cBSEEQRateIsin = new ConcurrentDictionary<string, BSEEQRate>();



            OracleDataAccess.GetConnection(ref connection);
            try
            {


                LogWriter.UpdateStatusMessage("Bse Scrip Master Start Loading");

                // Only active ('A') scrips outside group DO are read. VaR comes from the NSE VaR
                // table joined by ISIN, previous close from rmsc_spanbseratep by scrip code, and
                // price bands from rmsc_circuitfilter, defaulting to 0.
                OracleCommand cmd = new OracleCommand(@"select  r.token token,r.symbol symbol,r.isincode isincode ,nvl(r.voltraded,0)voltraded,nvl(nvl(r.ltp,c.ltp),0) ltp,importtime,nvl(v.FILLER2,0.00)+nvl(v.VARMARGIN,0.00) VAR , NVL(v.ADHOCMARGIN,0.00) ELM, nvl(c.ltp,0.00)PreclosePrice,nvl(l.lcircuit,0)LOWERPRICEBAND, nvl(ucircuit,0)UPPERPRICEBAND ,nvl(gsmcat,'99') GSM ,nvl(v.filler1,0) memvar,nvl(v.VARMARGIN,0.00)varo from  rmsc_spanbserate r, rmsc_spanbseratep c, rmsc_varmarg_nse v ,rmsc_circuitfilter l where trim(r.isincode)=trim(v.isin(+)) and trim(r.TOKEN)=trim(c.SCRIPCD(+))  and trim(r.TOKEN)=trim(l.scripcd(+))  and r.active = 'A' and r.token is not null and r.groupcd<>'DO' order by r.token", connection);

                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    cBseEquityMaster = new BSEEQRate();
                    cBseEquityMaster.TokenNumber = Convert.ToInt32(r["token"]);
                    cBseEquityMaster.ISINCode = r["isincode"].ToString();
                    cBseEquityMaster.VolumeTraded = Convert.ToDouble(r["voltraded"]);
                    cBseEquityMaster.Ltp = Convert.ToDouble(r["ltp"]);
                    // Unlike the NSE loader, varonly 'Y' here uses VAR, which is FILLER2 plus
                    // VARMARGIN, not VARO.
                    if (Variables.varonly == "Y")
                    {
                        cBseEquityMaster.VarRate = Convert.ToDouble(r["VAR"]);
                    }
                    else
                    {
                        cBseEquityMaster.VarRate = Convert.ToDouble(r["VAR"]) + Convert.ToDouble(r["ELM"]);
                    }
                    cBseEquityMaster.cvar = Convert.ToDouble(r["VARO"]) + Convert.ToDouble(r["ELM"]);  
                    cBseEquityMaster.LastUpdated = r["importtime"].ToString();

                    // The BSE symbol is stored as ISINName. No Series is set, and there is no
                    // symbol-keyed map for BSE.
                    cBseEquityMaster.ISINName = r["symbol"].ToString();

                    cBseEquityMaster.PreclosePrice = Convert.ToDouble(r["PreclosePrice"]);
                    cBseEquityMaster.LowerPriceBand = Convert.ToDouble(r["LOWERPRICEBAND"]);
                    cBseEquityMaster.UpperPriceBand = Convert.ToDouble(r["UPPERPRICEBAND"]);
                    cBseEquityMaster.GsmCat = r["GSM"].ToString();

                    // A rate above 100 is reset to 10 before member VaR is resolved. For example,
                    // VAR 80 plus ELM 30 gives 110, which becomes 10.
                    if (cBseEquityMaster.VarRate>100)
	                {
                        cBseEquityMaster.VarRate = 10;
                     }     


                    if (cBseEquityMaster.ISINCode == string.Empty)
                    {
                        cBseEquityMaster.ISINCode = "ISINCODETEMP";
                    }

                      // Member VaR comes from the NSE map by ISIN when present, and otherwise from
                      // this scrip's own rate. If that map is null, every scrip takes the
                      // fallback. A borrowed value of 0 or 100 is also replaced by the rate just
                      // below.
                      if (Variables.cMemeberVar != null && Variables.cMemeberVar.ContainsKey(cBseEquityMaster.ISINCode))
                    {
                        cBseEquityMaster.MemVar = Variables.cMemeberVar[cBseEquityMaster.ISINCode].rate;
                    }
                    else
                    {
                        cBseEquityMaster.MemVar = cBseEquityMaster.VarRate;
                    }
                    if (cBseEquityMaster.MemVar==0 || cBseEquityMaster.MemVar==100)
                    {
                        cBseEquityMaster.MemVar = cBseEquityMaster.VarRate;
                    }

                    if (Variables.para["APPLIEDMARGINEQ"] == "Y")
                    {
                        cBseEquityMaster.VarRate = cBseEquityMaster.MemVar;
                    }

                    // Uses the same formula as the NSE loader but without the floor, so when
                    // MemVar is below cvar the rate set above is left unchanged. MemVar 30 and
                    // cvar 17 give 33.
                    if (Variables.para["NEWAPPLIEDMARGINEQ"]=="Y")
                    {
                       if (cBseEquityMaster.MemVar>=cBseEquityMaster.cvar)
                       {
                           cBseEquityMaster.VarRate = cBseEquityMaster.MemVar - cBseEquityMaster.cvar + 20;
                       }
                    }




                    try
                    {
                        // As in the NSE loader, a failure here makes the catch skip the inserts
                        // for this scrip, and the first row for each token or ISIN is kept.
                        if (Variables.cT1t2scrip.ContainsKey(cBseEquityMaster.ISINCode))
                        {
                            cBseEquityMaster.SetType = "T1";
                        }
                        else
                        {
                            cBseEquityMaster.SetType = "T2";
                        }

                        Variables.cBSEEQRateToken.TryAdd(cBseEquityMaster.TokenNumber, cBseEquityMaster);
                        if (!Variables.cBSEEQRateIsin.ContainsKey(cBseEquityMaster.ISINCode))
                        {
                            Variables.cBSEEQRateIsin.TryAdd(cBseEquityMaster.ISINCode, cBseEquityMaster);
                        }
                      


                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                  
                }
          
                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load BSEEQ Rate Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Bse Scrip Master  Sucessfully Loaded");
        }

        /// <summary>
        /// Rebuilds the NSE derivative contract maps by token and by a composite contract key,
        /// reading only contracts that expire on or after Variables.BusinessDate.
        /// </summary>
        public static void LoadNSEFORate()
        {
            OracleConnection connection = null;

            NSEFORate cNSEFOMaster;


            Variables.cNSEFORateToken = new ConcurrentDictionary<int, NSEFORate>();
            Variables.cNSEFORateSymbol = new ConcurrentDictionary<string, NSEFORate>();

            OracleDataAccess.GetConnection(ref connection);
            try
            {
                LogWriter.UpdateStatusMessage("Nse Contract Master Start Loading");


                // A strike of -0.01 is read as 0 and a missing option type as 'FX'. Lot size falls
                // back to the largest lot for the symbol in the previous-day table, then to 1.
                // holydays counts holiday rows between the business date and expiry. OTHER is the
                // NSESYMBOL mapped from rmsc_symbolmap where bsesymbol equals this symbol, or else
                // the symbol itself.
                OracleCommand cmd = new OracleCommand(@"select r.token token,r.asset_token asset_token,r.instrument_type instrument_type,r.symbol symbol,to_char(r.expirydate,'dd-MON-yyyy') expirydate,DECODE(nvl(r.strikeprice,0),-.01,0,nvl(r.strikeprice,0)) strikeprice,nvl(r.option_type,'FX') option_type,nvl(r.voltraded,0) voltraded,nvl(nvl(r.ltp,v.ltp),0)ltp,r.importtime importtime ,nvl(v.ltp,0.00)PreclosePrice,nvl(nvl(MINIMUM_LOT_SIZE,max(v.lot) over  (PARTITION BY r.symbol)),1)MINIMUM_LOT_SIZE,nvl(r.SETTYPE,'C')SETTYPE , (select COUNT(*) from holiday where hdate between :bdate and r.expirydate) as holydays,NVL((select NSESYMBOL FROM rmsc_symbolmap where bsesymbol=r.symbol and rownum=1),r.symbol) as OTHER from  rmsc_spanforate r,rmsc_spanforatep v where r.EXPIRYDATE>=:bdate and  trim(r.INSTRUMENT_TYPE)=trim(v.INSTRUMENT_TYPE(+)) and trim(r.SYMBOL)=trim(v.SYMBOL(+)) and trim(r.EXPIRYDATE)=trim(v.EXPIRYDATE(+)) and trim(r.STRIKEPRICE)=trim(v.STRIKEPRICE(+)) and trim(r.OPTION_TYPE)=trim(v.OPTION_TYPE(+)) order by r.token", connection);
                // BindByName is needed because :bdate appears twice in the SQL, and one named
                // parameter feeds both places.
                cmd.BindByName = true;
                cmd.Parameters.Add("bdate", OracleDbType.Date).Value = Variables.BusinessDate.Date;
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);

                foreach (DataRow r in ds.Tables[0].Rows)
                {
                    cNSEFOMaster = new NSEFORate();
                    cNSEFOMaster.TokenNumber = Convert.ToInt32(r["token"]);
                    cNSEFOMaster.AssetTokenNumber = Convert.ToInt32(r["asset_token"]);
                    cNSEFOMaster.InstrumentType = r["instrument_type"].ToString();
                    cNSEFOMaster.Symbol = r["symbol"].ToString();
                    // The SQL formats expiry with the MON month abbreviation, and this exact parse
                    // expects invariant English month names, so it relies on the database session
                    // returning English abbreviations.
                    cNSEFOMaster.ExpiryDate = DateTime.ParseExact(r["expirydate"].ToString(), "dd-MMM-yyyy",System.Globalization.CultureInfo.InvariantCulture);
                    cNSEFOMaster.StrikePrice = Convert.ToDouble(r["strikeprice"]);
                    cNSEFOMaster.OptionType = r["option_type"].ToString();
                    cNSEFOMaster.VolumeTraded = Convert.ToDouble(r["voltraded"]);
                    cNSEFOMaster.Ltp = Convert.ToDouble(r["ltp"]);
                    cNSEFOMaster.LastUpdated = r["importtime"].ToString();


                    cNSEFOMaster.PreclosePrice = Convert.ToDouble(r["PreclosePrice"]);
                    cNSEFOMaster.LotSize = Convert.ToInt32(r["MINIMUM_LOT_SIZE"]);
                    // The holiday count is only an input: GetWorkingDays receives it along with
                    // the business and expiry dates, and its result replaces it as Daystoexpire.
                    cNSEFOMaster.Daystoexpire = Convert.ToInt32(r["holydays"]);
                    cNSEFOMaster.Daystoexpire = GetWorkingDays(Variables.BusinessDate, cNSEFOMaster.ExpiryDate, cNSEFOMaster.Daystoexpire);
                    cNSEFOMaster.SettType = r["SETTYPE"].ToString();
                    cNSEFOMaster.BseSymbol = r["OTHER"].ToString();

                    // Three index names are shortened: SENSEX to BSX, BANKEX to BKX and SENSEX50
                    // to SX50. Other names pass through unchanged.
                    if (cNSEFOMaster.BseSymbol == "SENSEX")
                        cNSEFOMaster.BseSymbol = "BSX";
                    if (cNSEFOMaster.BseSymbol == "BANKEX")
                        cNSEFOMaster.BseSymbol = "BKX";
                    if (cNSEFOMaster.BseSymbol == "SENSEX50")
                        cNSEFOMaster.BseSymbol = "SX50";

                    try
                    {

                        Variables.cNSEFORateToken.TryAdd(cNSEFOMaster.TokenNumber, cNSEFOMaster);
                        // The composite key joins instrument type, symbol, expiry as ddMMyyyy,
                        // option type and the strike with two decimals. For example, a future on
                        // ABC with strike 0 gives FUTIDX, ABC, the expiry digits, FX and 0.00 run
                        // together. When a key repeats, the first contract in token order wins.
                        Variables.cNSEFORateSymbol.TryAdd(cNSEFOMaster.InstrumentType + cNSEFOMaster.Symbol + cNSEFOMaster.ExpiryDate.ToString("ddMMyyyy") + cNSEFOMaster.OptionType + cNSEFOMaster.StrikePrice.ToString("0.00"), cNSEFOMaster);


                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }                  
                }
           
                connection.Close();
            }
            catch (Exception epr)
            {
                LogWriter.WriteLog(epr);
                MessageBox.Show("Failed to load NSEFO Rate Master due to :- " + epr.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            LogWriter.UpdateStatusMessage("Nse Contract Master  Sucessfully Loaded");
        }

    }
}
