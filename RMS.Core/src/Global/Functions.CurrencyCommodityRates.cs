/*
 * Loads the contract rate masters of seven segments from Oracle into shared concurrent
 * dictionaries on Variables, with one method per segment. Each method replaces its dictionaries
 * with new empty ones and queries contracts expiring on or after Variables.BusinessDate. It turns
 * each row into a rate object and indexes it by integer token and by a composed symbol key; NCDEX
 * is also indexed by a token-character string. The MCXCD, NSECD and BSECD loaders read nMulti from
 * Variables.cRbirefrate, so that map must be filled before they run. When Variables.clg has key
 * "CD", LoadNSECDRate and LoadBSECDRate first copy prices between two tables in opposite
 * directions, so the order in which they are called changes the prices loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using RMS.Rate;
using System.Collections.Concurrent;
using System.Globalization;
using RMS.DataAccess;
using RMS.Logs;

namespace RMS.Global
{
    public partial class Functions
    {
        /// <summary>
        /// Rebuilds the three NCDEX lookups from rmsc_spanratencdex, outer-joined to the NCDEX rows
        /// of rmsc_spanrateCOMp for the previous price. All three dictionaries hold the same
        /// NCDEXRate object for a row, so a change made through one lookup is seen through the
        /// others.
        /// </summary>
        public static  void LoadNCDEXRate()
        {
            OracleConnection cOracleConnection = null;
            NCDEXRate cCNCDEXRate = null;
            // The old dictionaries are dropped before the connection is opened. If the load fails,
            // readers see empty or partly filled maps, never the previous data.
            Variables.cNCDEXRate = new ConcurrentDictionary<int, NCDEXRate>();
            Variables.cNCDEXRateSymbol = new ConcurrentDictionary<string, NCDEXRate>();
            Variables.cNCDEXRateTokenchar = new ConcurrentDictionary<string, NCDEXRate>();
            // This call sits outside the try block, so any exception it raises goes to the caller
            // instead of the message box below.
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("NCDEX Contract Master Start Loading");
                DataSet DsNCDEXRates = new DataSet();
                // Ltp takes the current LTP, then the joined previous LTP, then 0. PreclosePrice
                // is the joined previous LTP or 0. The (+) marks make every join condition
                // optional, so contracts with no previous row still load. The tokenchar column
                // falls back to the symbol followed by the expiry as ddMONyyyy, and is upper-cased
                // either way.
                OracleCommand oracleCommand = new OracleCommand("select t.token token,NVL(t.asset_token,0) asset_token,t.instrument_type instrument_type,t.symbol,to_char(TRUNC(t.expirydate),'dd-MON-yyyy') expirydate,nvl(t.strikeprice,0) strikeprice,nvl(t.OPTIONTYPE,'FX') option_type,nvl(nvl(t.ltp,v.ltp),0) ltp,mktlot,NVL(t.comultiplier,1)comultiplier,t.importtime,nvl(t.voltraded,0)  voltraded,nvl(v.ltp,0.00)PreclosePrice,upper(nvl(tokenchar,t.symbol||to_char(TRUNC(t.expirydate),'ddMONyyyy'))) tokenchar from rmsc_spanratencdex t, rmsc_spanrateCOMp v  where  t.EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and v.INSTRUMENT_TYPE(+)=trim(t.INSTRUMENT_TYPE) and v.symbol(+)=t.symbol and v.expirydate(+)=trunc(t.expirydate) and  v.STRIKEPRICE(+)=t.STRIKEPRICE and  v.OPTIONTYPE(+)=t.optiontype and v.exchange(+)='NCDEX' order by  t.token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand);
                SqlDA_MClient.Fill(DsNCDEXRates);
                // The field conversions below run outside the inner try. A NULL in token or
                // mktlot, or an unparsable expiry, throws to the outer catch and stops the load at
                // that row.
                foreach (DataRow dr in DsNCDEXRates.Tables[0].Rows)
                {
                    cCNCDEXRate = new NCDEXRate();
                    cCNCDEXRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cCNCDEXRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cCNCDEXRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cCNCDEXRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    cCNCDEXRate.InstrumentType = dr["instrument_type"].ToString();
                    cCNCDEXRate.Symbol = dr["symbol"].ToString();
                    // The format must match the to_char mask 'dd-MON-yyyy' used in the query, or
                    // ParseExact throws and aborts the whole load.
                    cCNCDEXRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(),"dd-MMM-yyyy",CultureInfo.InvariantCulture);
                    cCNCDEXRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cCNCDEXRate.OptionType = dr["option_type"].ToString();
                    cCNCDEXRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cCNCDEXRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cCNCDEXRate.LastUpdated = dr["importtime"].ToString();
                    cCNCDEXRate.PreclosePrice = Convert.ToDouble( dr["PreclosePrice"]);
                    // DataRow column lookup falls back to a case-insensitive match, so "TOKENCHAR"
                    // finds the lower-case alias tokenchar.
                    cCNCDEXRate.TokenChar = dr["TOKENCHAR"].ToString();
                    try
                    {
                        // TryAdd returns false on a key already present and keeps the existing
                        // entry. Rows arrive ordered by token, so on a clash the first row loaded
                        // wins.
                        Variables.cNCDEXRate.TryAdd(cCNCDEXRate.TokenNumber, cCNCDEXRate);
                        Variables.cNCDEXRateTokenchar.TryAdd(cCNCDEXRate.TokenChar, cCNCDEXRate);
                        // The key joins instrument type, symbol, expiry as ddMMyyyy, option type
                        // and strike to two decimals. A strike of 72.5 becomes "72.50", so callers
                        // must build the key with the same "0.00" format.
                        Variables.cNCDEXRateSymbol.TryAdd(cCNCDEXRate.InstrumentType + cCNCDEXRate.Symbol + cCNCDEXRate.ExpiryDate.ToString("ddMMyyyy") + cCNCDEXRate.OptionType + cCNCDEXRate.StrikePrice.ToString("0.00"), cCNCDEXRate);

                    }
                    catch (Exception ex)
                    {
                        // Only the dictionary inserts are guarded here. A failure is written to
                        // the console and the loop goes on to the next row.
                        Console.WriteLine(ex.Message);
                    }

                }
                // The connection is closed once every row has been copied into the dictionaries.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // Rows added before the failure stay in the dictionaries, so the maps can be
                // partly filled after this point.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load NCDEX Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("NCDEX Contract Master  Sucessfully Loaded");

        }
        /// <summary>
        /// Rebuilds the token and symbol lookups for MCXCD from rmsc_spanrateMCXsx. Each contract
        /// also gets nMulti from Variables.cRbirefrate, keyed by the last three characters of a
        /// six-character symbol.
        /// </summary>
        public static void LoadMCXCDRate()
        {
            OracleConnection cOracleConnection = null;
            MCXCDRate cMCXCDRate = null;
            // Replaced up front, as in the other loaders, so earlier data is gone even if the
            // query fails.
            Variables.cMCXCDRate = new ConcurrentDictionary<int, MCXCDRate>();
            Variables.cMCXCDRateSymbol = new ConcurrentDictionary<string, MCXCDRate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("MCXCD Contract Master Start Loading");

                DataSet DsMCXCDRates = new DataSet();
                // Previous prices come from the MCXCD rows of rmsc_spanrateCDp. The option-type
                // join wraps the previous side in NVL(...,'FX'), so a previous row with no option
                // type matches a current row whose option type is 'FX'. A missing current strike
                // is compared as 0.
                OracleCommand oracleCommand = new OracleCommand("select t.token token,NVL(t.asset_token,0) asset_token,t.instrument_type instrument_type,t.symbol,to_char(TRUNC(t.expirydate),'dd-MON-yyyy') expirydate,nvl(t.strikeprice,0) strikeprice,nvl(t.OPTIONTYPE,'FX') option_type,nvl(nvl(t.ltp,v.ltp),0) ltp,mktlot,NVL(t.comultiplier,1)comultiplier,t.importtime,nvl(t.voltraded,0)  voltraded,nvl(v.ltp,0.00)PreclosePrice from rmsc_spanrateMCXsx t, rmsc_spanrateCDp v  where t.EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and v.INSTRUMENT_TYPE(+)=trim(t.INSTRUMENT_TYPE) and v.symbol(+)=t.symbol and v.expirydate(+)=trunc(t.expirydate)   and  NVL(v.OPTIONTYPE(+),'FX')=t.optiontype and  v.STRIKEPRICE(+)=NVL(t.STRIKEPRICE,0) and v.exchange(+)='MCXCD' order by  t.token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand);
                SqlDA_MClient.Fill(DsMCXCDRates);
                foreach (DataRow dr in DsMCXCDRates.Tables[0].Rows)
                {
                    cMCXCDRate = new MCXCDRate();
                    cMCXCDRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cMCXCDRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cMCXCDRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cMCXCDRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    cMCXCDRate.InstrumentType = dr["instrument_type"].ToString();
                    cMCXCDRate.Symbol = dr["symbol"].ToString();
                    // The parse mask is tied to the query's 'dd-MON-yyyy' to_char output.
                    cMCXCDRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cMCXCDRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cMCXCDRate.OptionType = dr["option_type"].ToString();
                    cMCXCDRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cMCXCDRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cMCXCDRate.LastUpdated = dr["importtime"].ToString();
                    cMCXCDRate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    // 1 is the value kept when no rate is found: the map is null, the symbol is
                    // not six characters, or its suffix is absent.
                    cMCXCDRate.nMulti = 1;
                    try
                    {
                        // A null map is skipped rather than treated as an error, so the load still
                        // runs before the rates exist, with every nMulti left at 1.
                        if(Variables.cRbirefrate!=null)
                        {
                            if(cMCXCDRate.Symbol.Length == 6)
                            {
                                // For a symbol "ABCDEF", Substring(3,3) gives "DEF", and that key
                                // selects the Rate used as nMulti.
                                if(Variables.cRbirefrate.ContainsKey(cMCXCDRate.Symbol.Substring(3,3)))
                                {
                                    // Rate is cast to double. This line is inside the inner try,
                                    // so a failing lookup only skips this row's inserts and does
                                    // not stop the load.
                                    cMCXCDRate.nMulti = (double)Variables.cRbirefrate[cMCXCDRate.Symbol.Substring(3, 3)].Rate;
                                }
                            }
                        }
                        Variables.cMCXCDRate.TryAdd(cMCXCDRate.TokenNumber, cMCXCDRate);
                        // Strike uses four decimals here ("0.0000"), so 72.5 becomes "72.5000",
                        // unlike the two decimals in the NCDEX and BSEFO keys. Callers must use
                        // the format of the segment they query.
                        Variables.cMCXCDRateSymbol.TryAdd(cMCXCDRate.InstrumentType + cMCXCDRate.Symbol + cMCXCDRate.ExpiryDate.ToString("ddMMyyyy") + cMCXCDRate.OptionType + cMCXCDRate.StrikePrice.ToString("0.0000"), cMCXCDRate);

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // Reached only after every row has been processed.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // Any dictionaries filled so far remain in place after a failure.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load MCXCD Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("MCXCD Contract Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds the NSECD token and symbol lookups from rmsc_spanrateNSECD, with the same
        /// nMulti rule as MCXCD. When Variables.clg has key "CD", it first rewrites the previous
        /// LTPs it is about to read.
        /// </summary>
        public static void LoadNSECDRate()
        {
            OracleConnection cOracleConnection = null;
            NSECDRate cCNSECDRate = null;
            Variables.cNSECDRate = new ConcurrentDictionary<int, NSECDRate>();
            Variables.cNSECDRateSymbol = new ConcurrentDictionary<string, NSECDRate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("NSECD Contract Master Start Loading");
                // The update must run before the select so that PreclosePrice, read through the
                // joined table, already holds the copied values.
                if(Variables.clg != null && Variables.clg.ContainsKey("CD"))
                {
                    // Each rmsc_spanrateCDP row takes PRECLOSEPRICE from the first
                    // rmsc_spanratebsecd row with the same option type, symbol, expiry, instrument
                    // type and strike. NVL keeps the old LTP when no such row exists.
                    // LoadBSECDRate copies the other way, so whichever loader runs first decides
                    // what the second one reads.
                    OracleCommand oracleCommand = new OracleCommand("UPDATE rmsc_spanrateCDP N SET N.LTP = NVL((SELECT  B.PRECLOSEPRICE FROM rmsc_spanratebsecd B WHERE b.optiontype = n.optiontype AND b.symbol = n.symbol AND B.expirydate = n.expirydate AND B.instrument_type = n.instrument_type AND b.strikeprice = n.strikeprice AND ROWNUM = 1),N.LTP)", cOracleConnection);
                    // The update runs on the shared connection with no explicit transaction, and
                    // is not rolled back if the select below fails.
                    oracleCommand.ExecuteNonQuery();
                }
                DataSet DsNSECDRates = new DataSet();
                // The join matches rows of rmsc_spanrateCDp tagged NSECD. Unlike MCXCD, the option
                // type is compared without NVL, so a previous row with a null option type never
                // matches.
                OracleCommand oracleCommand1 = new OracleCommand("select t.token token,NVL(t.asset_token,0) asset_token,t.instrument_type instrument_type,t.symbol,to_char(TRUNC(t.expirydate),'dd-MON-yyyy') expirydate,nvl(t.strikeprice,0) strikeprice,nvl(t.OPTIONTYPE,'FX') option_type,nvl(nvl(t.ltp,v.ltp),0) ltp,mktlot,NVL(t.comultiplier,1)comultiplier,t.importtime,nvl(t.voltraded,0)  voltraded,nvl(v.ltp,0.00)PreclosePrice from rmsc_spanrateNSECD t, rmsc_spanrateCDp v  where t.EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and v.INSTRUMENT_TYPE(+)=trim(t.INSTRUMENT_TYPE) and v.symbol(+)=t.symbol and v.expirydate(+)=trunc(t.expirydate)   and  v.OPTIONTYPE(+)=t.optiontype and  v.STRIKEPRICE(+)=NVL(t.STRIKEPRICE,0) and v.exchange(+)='NSECD' order by  t.token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand1);
                SqlDA_MClient.Fill(DsNSECDRates);
                foreach (DataRow dr in DsNSECDRates.Tables[0].Rows)
                {
                    cCNSECDRate = new NSECDRate();
                    // These conversions are outside the inner try, so a NULL token or mktlot ends
                    // the load in the outer catch.
                    cCNSECDRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cCNSECDRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cCNSECDRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cCNSECDRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    cCNSECDRate.InstrumentType = dr["instrument_type"].ToString();
                    cCNSECDRate.Symbol = dr["symbol"].ToString();
                    cCNSECDRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cCNSECDRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cCNSECDRate.OptionType = dr["option_type"].ToString();
                    cCNSECDRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cCNSECDRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cCNSECDRate.LastUpdated = dr["importtime"].ToString();
                    // PreclosePrice is taken from the PreclosePrice column, which is the
                    // previous-close LTP or 0.
                    cCNSECDRate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    // The default is kept unless the six-character lookup below finds a rate.
                    cCNSECDRate.nMulti = 1;
                    try
                    {
                        // Same rule as MCXCD: the last three characters of a six-character symbol
                        // select the Rate, for example "ABCDEF" selects "DEF".
                        if (Variables.cRbirefrate != null)
                        {
                            if (cCNSECDRate.Symbol.Length == 6)
                            {
                                if (Variables.cRbirefrate.ContainsKey(cCNSECDRate.Symbol.Substring(3, 3)))
                                {
                                    cCNSECDRate.nMulti = (double)Variables.cRbirefrate[cCNSECDRate.Symbol.Substring(3, 3)].Rate;
                                }
                            }
                        }
                        // On a duplicate token or symbol key, the first row stays, in token order.
                        Variables.cNSECDRate.TryAdd(cCNSECDRate.TokenNumber, cCNSECDRate);
                        // The strike is formatted as "0.0000", matching MCXCD and BSECD but not
                        // NCDEX or BSEFO.
                        Variables.cNSECDRateSymbol.TryAdd(cCNSECDRate.InstrumentType + cCNSECDRate.Symbol + cCNSECDRate.ExpiryDate.ToString("ddMMyyyy") + cCNSECDRate.OptionType + cCNSECDRate.StrikePrice.ToString("0.0000"), cCNSECDRate);

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // The connection is closed here once the whole result has been loaded.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // Maps filled before the failure are left as they are.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load NSECD Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("NSECD Contract Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds the BSEFO token and symbol lookups from rmsc_spanBSErate rows with groupcd
        /// 'DO'. It also attaches a second symbol, taken from rmsc_symbolmap or from three fixed
        /// overrides.
        /// </summary>
        public static void LoadBSEFORate()
        {
            OracleConnection cOracleConnection = null;
            BSEFORate cBSEFORate = null;
            // This token map is named cBSEFORateToken, unlike the cXXXRate names used by the other
            // segments.
            Variables.cBSEFORateToken = new ConcurrentDictionary<int, BSEFORate>();
            Variables.cBSEFORateSymbol = new ConcurrentDictionary<string, BSEFORate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("BSEFO Contract Master Start Loading");
                DataSet DsBSEFORates = new DataSet();
                // The join to rmsc_spanBforatep is on the trimmed token against SCRIPCD. OTHER is
                // the BSESYMBOL mapped to this symbol in rmsc_symbolmap, or the symbol itself when
                // no mapping exists. SETTYPE defaults to 'C'.
                OracleCommand oracleCommand = new OracleCommand("select token,r.SCRIPCD asset_token,instrument_type,FOsymbol ,symbol,to_char(expirydate,'dd-MON-yyyy')expirydate,nvl(strikeprice,0) strikeprice,nvl(option_type,'FX') option_type,nvl(voltraded,0) voltraded,nvl(nvl(r.ltp,v.ltp),0) ltp,importtime,nvl(v.ltp,0.00)PreclosePrice,LOTSIZE,nvl(r.SETTYPE,'C') SETTYPE,nvl((SELECT BSESYMBOL FROM rmsc_symbolmap WHERE NSESYMBOL=SYMBOL),symbol) AS OTHER from rmsc_spanBSErate r,rmsc_spanBforatep v where r.EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and trim(r.TOKEN)=trim(v.SCRIPCD(+))  and groupcd='DO' order by token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand);
                SqlDA_MClient.Fill(DsBSEFORates);
                foreach (DataRow dr in DsBSEFORates.Tables[0].Rows)
                {
                    cBSEFORate = new BSEFORate();
                    cBSEFORate.TokenNumber = Convert.ToInt32(dr["token"]);
                    // The asset token is read from the SCRIPCD column selected from
                    // rmsc_spanBSErate.
                    cBSEFORate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cBSEFORate.InstrumentType = dr["instrument_type"].ToString();
                    cBSEFORate.Symbol = dr["symbol"].ToString();
                    cBSEFORate.FOSymbol = dr["FOsymbol"].ToString();
                    cBSEFORate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cBSEFORate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cBSEFORate.OptionType = dr["option_type"].ToString();
                    cBSEFORate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cBSEFORate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cBSEFORate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    cBSEFORate.LastUpdated = dr["importtime"].ToString();
                    // This segment fills LotSize and SettType. MktLot, Comultipler and nMulti are
                    // not set here.
                    cBSEFORate.LotSize = Convert.ToInt32(dr["LOTSIZE"]);
                    cBSEFORate.SettType = dr["SETTYPE"].ToString();
                    // NseSymbol gets the mapped OTHER value first. The three checks below can then
                    // replace it.
                    cBSEFORate.NseSymbol = dr["OTHER"].ToString();
                    // These checks are separate ifs on exact, case-sensitive symbol matches. At
                    // most one can apply, and its fixed name overrides the mapping lookup.
                    if (cBSEFORate.Symbol == "BSX")
                    {
                        cBSEFORate.NseSymbol = "SENSEX";
                    }
                    if (cBSEFORate.Symbol == "BKX")
                    {
                        cBSEFORate.NseSymbol = "BANKEX";
                    }
                    if (cBSEFORate.Symbol == "SX50")
                        cBSEFORate.NseSymbol = "SENSEX50";
                    try
                    {
                        // The ContainsKey test before TryAdd gives the same result as TryAdd
                        // alone: the first row for a token is kept and later ones are ignored.
                        if (!Variables.cBSEFORateToken.ContainsKey(cBSEFORate.TokenNumber))
                        {
                            Variables.cBSEFORateToken.TryAdd(cBSEFORate.TokenNumber, cBSEFORate);
                        }
                        // The key uses a two-decimal strike ("0.00"), so 72.5 becomes "72.50". It
                        // is built twice here, once for the check and once for the insert.
                        if (!Variables.cBSEFORateSymbol.ContainsKey(cBSEFORate.InstrumentType + cBSEFORate.Symbol + cBSEFORate.ExpiryDate.ToString("ddMMyyyy") + cBSEFORate.OptionType + cBSEFORate.StrikePrice.ToString("0.00")))
                        {
                            Variables.cBSEFORateSymbol.TryAdd(cBSEFORate.InstrumentType + cBSEFORate.Symbol + cBSEFORate.ExpiryDate.ToString("ddMMyyyy") + cBSEFORate.OptionType + cBSEFORate.StrikePrice.ToString("0.00"), cBSEFORate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // Reached only after every row has been processed.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // The dictionaries may hold some rows after a failure.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load BSEFO Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("BSEFO Contract Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds the BSECD token and symbol lookups from rmsc_spanratebsecd alone, with the same
        /// nMulti rule as the other currency loaders. It may first refresh the previous prices of
        /// that table.
        /// </summary>
        public static void LoadBSECDRate()
        {
            OracleConnection cOracleConnection = null;
            BSECDRate cBSECDRate = null;
            Variables.cBSECDRate = new ConcurrentDictionary<int, BSECDRate>();
            Variables.cBSECDRateSymbol = new ConcurrentDictionary<string, BSECDRate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("BSECD Contract Master Start Loading");
                // Runs only when Variables.clg has key "CD". It must come before the select so the
                // refreshed PRECLOSEPRICE feeds both PreclosePrice and the Ltp fallback.
                if (Variables.clg != null && Variables.clg.ContainsKey("CD"))
                {
                    // PRECLOSEPRICE is set from the LTP of the first matching rmsc_spanrateCDP
                    // row, and stays the same when none matches. LoadNSECDRate writes the other
                    // way, from this table into rmsc_spanrateCDP, so the call order changes the
                    // values both loaders read.
                    OracleCommand oracleCommand = new OracleCommand("UPDATE rmsc_spanratebsecd N SET N.PRECLOSEPRICE=NVL((SELECT  B.ltp FROM rmsc_spanrateCDP B WHERE b.optiontype= n.optiontype AND b.symbol= n.symbol AND B.expirydate= n.expirydate AND B.instrument_type= n.instrument_type AND b.strikeprice= n.strikeprice AND ROWNUM=1),N.PRECLOSEPRICE)", cOracleConnection);
                    oracleCommand.ExecuteNonQuery();
                }
                DataSet DsBSECDRates = new DataSet();
                // There is no join here. Ltp falls back to this table's own precloseprice and then
                // to 0. comultiplier is selected twice, and the value read below is the one with
                // the NVL default of 1.
                OracleCommand oracleCommand1 = new OracleCommand("select token,NVL(asset_token,0) asset_token,instrument_type,symbol,to_char(TRUNC(expirydate),'dd-MON-yyyy') expirydate,nvl(strikeprice,0) strikeprice,nvl(OPTIONTYPE,'FX') option_type,nvl(nvl(ltp,precloseprice),0) ltp,mktlot,NVL(comultiplier,1)comultiplier,importtime,nvl(voltraded,0)  voltraded,nvl(precloseprice,0.00)PreclosePrice,comultiplier from rmsc_spanratebsecd where EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  order by  token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand1);
                SqlDA_MClient.Fill(DsBSECDRates);
                foreach (DataRow dr in DsBSECDRates.Tables[0].Rows)
                {
                    cBSECDRate = new BSECDRate();
                    cBSECDRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cBSECDRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cBSECDRate.InstrumentType = dr["instrument_type"].ToString();
                    cBSECDRate.Symbol = dr["symbol"].ToString();
                    cBSECDRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cBSECDRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cBSECDRate.OptionType = dr["option_type"].ToString();
                    cBSECDRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cBSECDRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    // PreclosePrice is taken from the PreclosePrice column, which is the
                    // precloseprice or 0.
                    cBSECDRate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    cBSECDRate.LastUpdated = dr["importtime"].ToString();
                    // mktlot has no NVL in the query, so a NULL here throws and ends the whole
                    // load in the outer catch.
                    cBSECDRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cBSECDRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    // The default stays 1 unless the lookup below finds a rate for the symbol's
                    // last three characters.
                    cBSECDRate.nMulti = 1;
                    try
                    {
                        // A null map or a symbol that is not six characters leaves nMulti at 1.
                        // For "ABCDEF", the key is "DEF".
                        if (Variables.cRbirefrate != null)
                        {
                            if (cBSECDRate.Symbol.Length == 6)
                            {
                                if (Variables.cRbirefrate.ContainsKey(cBSECDRate.Symbol.Substring(3, 3)))
                                {
                                    cBSECDRate.nMulti = (double)Variables.cRbirefrate[cBSECDRate.Symbol.Substring(3, 3)].Rate;
                                }
                            }
                        }
                        // On a duplicate token, the first row in token order is kept.
                        Variables.cBSECDRate.TryAdd(cBSECDRate.TokenNumber, cBSECDRate);
                        // A four-decimal strike is used in the key, as in MCXCD and NSECD.
                        Variables.cBSECDRateSymbol.TryAdd(cBSECDRate.InstrumentType + cBSECDRate.Symbol + cBSECDRate.ExpiryDate.ToString("ddMMyyyy") + cBSECDRate.OptionType + cBSECDRate.StrikePrice.ToString("0.0000"), cBSECDRate);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // The connection is closed here once all rows are in the dictionaries.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // Any entries added so far stay in the new dictionaries.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load BSECD Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("BSECD Contract Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds the BSECOM token and symbol lookups from rmsc_spanratebsecom alone. The query
        /// is the same shape as BSECD, but there is no pre-update and no nMulti lookup.
        /// </summary>
        public static void LoadBSECOMRate()
        {
            OracleConnection cOracleConnection = null;
            BSECOMRate cBSECOMRate = null;
            Variables.cBSECOMRate = new ConcurrentDictionary<int, BSECOMRate>();
            Variables.cBSECOMRateSymbol = new ConcurrentDictionary<string, BSECOMRate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("BSECOM Contract Master Start Loading");
                DataSet DsBSECOMRates = new DataSet();
                // Ltp falls back to this table's precloseprice and then to 0. Only contracts
                // expiring on or after the business date are returned.
                OracleCommand oracleCommand = new OracleCommand("select token,NVL(asset_token,0) asset_token,instrument_type,symbol,to_char(TRUNC(expirydate),'dd-MON-yyyy') expirydate,nvl(strikeprice,0) strikeprice,nvl(OPTIONTYPE,'FX') option_type,nvl(nvl(ltp,precloseprice),0) ltp,mktlot,NVL(comultiplier,1)comultiplier,importtime,nvl(voltraded,0)  voltraded,nvl(precloseprice,0.00)PreclosePrice,comultiplier from rmsc_spanratebsecom where EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  order by  token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand);
                SqlDA_MClient.Fill(DsBSECOMRates);
                foreach (DataRow dr in DsBSECOMRates.Tables[0].Rows)
                {
                    cBSECOMRate = new BSECOMRate();
                    cBSECOMRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cBSECOMRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cBSECOMRate.InstrumentType = dr["instrument_type"].ToString();
                    cBSECOMRate.Symbol = dr["symbol"].ToString();
                    cBSECOMRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cBSECOMRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cBSECOMRate.OptionType = dr["option_type"].ToString();
                    cBSECOMRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cBSECOMRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cBSECOMRate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    cBSECOMRate.LastUpdated = dr["importtime"].ToString();
                    cBSECOMRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cBSECOMRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    // Fixed at 1 for every commodity row, since Variables.cRbirefrate is not
                    // consulted here.
                    cBSECOMRate.nMulti = 1;
                    try
                    {
                        // The guard keeps the first row for each token, in token order, which is
                        // the same result TryAdd alone would give.
                        if (!Variables.cBSECOMRate.ContainsKey(cBSECOMRate.TokenNumber))
                        {
                            Variables.cBSECOMRate.TryAdd(cBSECOMRate.TokenNumber, cBSECOMRate);
                        }
                        // The symbol key uses a four-decimal strike, so 72.5 becomes "72.5000".
                        if (!Variables.cBSECOMRateSymbol.ContainsKey(cBSECOMRate.InstrumentType + cBSECOMRate.Symbol + cBSECOMRate.ExpiryDate.ToString("ddMMyyyy") + cBSECOMRate.OptionType + cBSECOMRate.StrikePrice.ToString("0.0000")))
                        {
                            Variables.cBSECOMRateSymbol.TryAdd(cBSECOMRate.InstrumentType + cBSECOMRate.Symbol + cBSECOMRate.ExpiryDate.ToString("ddMMyyyy") + cBSECOMRate.OptionType + cBSECOMRate.StrikePrice.ToString("0.0000"), cBSECOMRate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // Reached only when every row has been loaded.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // The dictionaries keep whatever was added before the failure.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load BSECOM Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("BSECOM Contract Master  Sucessfully Loaded");
        }
        /// <summary>
        /// Rebuilds the NSECOM token and symbol lookups from rmsc_spanratensecom in the same way as
        /// BSECOM, with nMulti fixed at 1.
        /// </summary>
        public static void LoadNSECOMRate()
        {
            OracleConnection cOracleConnection = null;
            NSECOMRate cNSECOMRate = null;
            Variables.cNSECOMRate = new ConcurrentDictionary<int, NSECOMRate>();
            Variables.cNSECOMRateSymbol = new ConcurrentDictionary<string, NSECOMRate>();
            OracleDataAccess.GetConnection(ref cOracleConnection);
            try
            {
                LogWriter.UpdateStatusMessage("NSECOM Contract Master Start Loading");
                DataSet DsNSECOMRates = new DataSet();
                // Same column set as BSECOM, minus the duplicate comultiplier. Ltp falls back to
                // precloseprice and then to 0.
                OracleCommand oracleCommand = new OracleCommand("select token,NVL(asset_token,0) asset_token,instrument_type,symbol,to_char(TRUNC(expirydate),'dd-MON-yyyy') expirydate,nvl(strikeprice,0) strikeprice,nvl(OPTIONTYPE,'FX') option_type,nvl(nvl(ltp,precloseprice),0) ltp,mktlot,NVL(comultiplier,1)comultiplier,importtime,nvl(voltraded,0)  voltraded,nvl(precloseprice,0.00)PreclosePrice from rmsc_spanratensecom where EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'  order by  token", cOracleConnection);
                OracleDataAdapter SqlDA_MClient = new OracleDataAdapter(oracleCommand);
                SqlDA_MClient.Fill(DsNSECOMRates);
                foreach (DataRow dr in DsNSECOMRates.Tables[0].Rows)
                {
                    cNSECOMRate = new NSECOMRate();
                    cNSECOMRate.TokenNumber = Convert.ToInt32(dr["token"]);
                    cNSECOMRate.AssetTokenNumber = Convert.ToInt32(dr["asset_token"]);
                    cNSECOMRate.InstrumentType = dr["instrument_type"].ToString();
                    cNSECOMRate.Symbol = dr["symbol"].ToString();
                    // Must match the 'dd-MON-yyyy' mask produced by the query, or the load stops
                    // at this row.
                    cNSECOMRate.ExpiryDate = DateTime.ParseExact(dr["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
                    cNSECOMRate.StrikePrice = Convert.ToDouble(dr["strikeprice"]);
                    cNSECOMRate.OptionType = dr["option_type"].ToString();
                    cNSECOMRate.VolumeTraded = Convert.ToDouble(dr["voltraded"]);
                    cNSECOMRate.Ltp = Convert.ToDouble(dr["ltp"]);
                    cNSECOMRate.PreclosePrice = Convert.ToDouble(dr["PreclosePrice"]);
                    cNSECOMRate.LastUpdated = dr["importtime"].ToString();
                    cNSECOMRate.MktLot = Convert.ToInt32(dr["mktlot"]);
                    cNSECOMRate.Comultipler = Convert.ToDouble(dr["comultiplier"]);
                    // No currency rate lookup is done, so nMulti stays 1.
                    cNSECOMRate.nMulti = 1;
                    try
                    {
                        // The first row for a token is kept and later duplicates are skipped.
                        if (!Variables.cNSECOMRate.ContainsKey(cNSECOMRate.TokenNumber))
                        {
                            Variables.cNSECOMRate.TryAdd(cNSECOMRate.TokenNumber, cNSECOMRate);
                        }
                        // The key uses a four-decimal strike, the same format as BSECOM.
                        if (!Variables.cNSECOMRateSymbol.ContainsKey(cNSECOMRate.InstrumentType + cNSECOMRate.Symbol + cNSECOMRate.ExpiryDate.ToString("ddMMyyyy") + cNSECOMRate.OptionType + cNSECOMRate.StrikePrice.ToString("0.0000")))
                        {
                            Variables.cNSECOMRateSymbol.TryAdd(cNSECOMRate.InstrumentType + cNSECOMRate.Symbol + cNSECOMRate.ExpiryDate.ToString("ddMMyyyy") + cNSECOMRate.OptionType + cNSECOMRate.StrikePrice.ToString("0.0000"), cNSECOMRate);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }

                }
                // The connection is closed here once the loop has finished.
                cOracleConnection.Close();
            }
            catch (Exception ex)
            {
                // Partly filled dictionaries remain after an exception.
                LogWriter.WriteLog(ex);
                MessageBox.Show("Failed to load NSECD Rate Master due to :- " + ex.Message.ToString(),"Error",MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            // This runs after both the normal path and the catch block.
            LogWriter.UpdateStatusMessage("NSECOM Contract Master  Sucessfully Loaded");
        }
    }
}
