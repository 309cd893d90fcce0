/*
 * Loads rate masters, holdings, menu rights and carried-forward positions from Oracle into the
 * shared collections on Variables. Each loader gets a connection from
 * OracleDataAccess.GetConnection, fills a DataSet, converts each row into an object, and reports
 * progress through LogWriter status messages. A failed load is logged and shown in a message box,
 * and the "successfully loaded" status is still posted afterwards. loadPOS first runs UPDATE and
 * INSERT statements that fill in missing instrument fields and zero prices, so that its final
 * select reads the corrected rows. changeexpiry rewrites expiry dates in the trade and rate tables
 * from a per-day adjustment table.
 */
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Rate;
using RMS.Reports;
using RMS.Trades;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;

namespace RMS.Global
{
  public partial class Functions
  {
    /// <summary>
    /// Rebuilds the MCX F&amp;O contract cache, indexing each contract both by token number and by
    /// a composite contract key.
    /// </summary>
    public static void LoadMCXFORate()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      // The dictionaries are replaced before the connection is opened. A failed load therefore
      // leaves them empty or partly filled, never holding the previous contents.
      Variables.cMCXFORateToken = new ConcurrentDictionary<int, MCXFORate>();
      Variables.cMCXFORateSymbol = new ConcurrentDictionary<string, MCXFORate>();
      OracleDataAccess.GetConnection(ref conn);
      try
      {
        LogWriter.UpdateStatusMessage("MCXFO Contract Master Start Loading");
        DataSet dataSet = new DataSet();
        // The outer joins (+) keep contracts that have no row in RMSC_SPANMFORATEp. In that case
        // the LTP falls back to 0 and PreclosePrice to 0.00. A null strike, or the -.01 sentinel
        // strike, becomes 0, and a null option type becomes 'FX'. Expiry is returned as
        // dd-MON-yyyy text so the ParseExact call below can read it. Only contracts expiring on or
        // after BusinessDate are loaded.
        new OracleDataAdapter(new OracleCommand("select r.token token,r.asset_token asset_token,r.instrument_type instrument_type,r.symbol symbol,to_char(TRUNC(r.expirydate),'dd-MON-yyyy') expirydate,DECODE(nvl(r.strikeprice,0),-.01,0,nvl(r.strikeprice,0)) strikeprice,nvl(r.option_type,'FX') option_type,nvl(r.voltraded,0) voltraded,nvl(nvl(r.ltp,v.ltp),0) ltp,r.importtime importtime ,nvl(v.ltp,0.00)PreclosePrice,r.MINIMUM_LOT_SIZE lotsize,SETTYPE from RMSC_SPANMFORATE r, RMSC_SPANMFORATEp v where r.EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and  trim(r.INSTRUMENT_TYPE)=trim(v.INSTRUMENT_TYPE(+)) and trim(r.SYMBOL)=trim(v.SYMBOL(+)) and trim(r.EXPIRYDATE)=trim(v.EXPIRYDATE(+)) and trim(r.STRIKEPRICE)=trim(v.STRIKEPRICE(+)) and trim(r.OPTION_TYPE)=trim(v.OPTION_TYPE(+)) and r.expirydate is not null order by r.token", conn)).Fill(dataSet);
        foreach (DataRow row in dataSet.Tables[0].Rows)
        {
          MCXFORate rate = new MCXFORate();
          rate.TokenNumber = Convert.ToInt32(row["token"]);
          rate.LotSize = Convert.ToInt32(row["lotsize"]);
          rate.AssetTokenNumber = Convert.ToInt32(row["asset_token"]);
          rate.InstrumentType = row["INSTRUMENT_TYPE"].ToString().Trim();
          rate.Symbol = row["symbol"].ToString().Trim();
          // The format string matches the to_char mask in the query. If the text does not parse,
          // an exception is thrown here, which aborts the whole loop through the outer catch.
          rate.ExpiryDate = DateTime.ParseExact(row["expirydate"].ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture);
          rate.StrikePrice = Convert.ToDouble(row["strikeprice"]);
          rate.OptionType = row["option_type"].ToString().Trim();
          rate.VolumeTraded = Convert.ToDouble(row["voltraded"]);
          rate.Ltp = Convert.ToDouble(row["ltp"]);
          rate.LastUpdated = row["importtime"].ToString();
          rate.PreclosePrice = Convert.ToDouble(row["PreclosePrice"]);
          rate.SettType = row["SETTYPE"].ToString();
          try
          {
            // TryAdd returns false on a duplicate key instead of throwing, so the first row for a
            // token is kept. The rows arrive ordered by token.
            Variables.cMCXFORateToken.TryAdd(rate.TokenNumber, rate);
            // The symbol key joins the fields with no separator: instrument type, symbol, the
            // expiry as eight ddMMyyyy digits, option type, and the strike with two decimals. For
            // example, a strike of 52500 contributes "52500.00", and a future contributes "FX" as
            // its option type.
            Variables.cMCXFORateSymbol.TryAdd(rate.InstrumentType + rate.Symbol + rate.ExpiryDate.ToString("ddMMyyyy") + rate.OptionType + rate.StrikePrice.ToString("0.00"), rate);
          }
          catch (Exception ex)
          {
            // This catch only guards the two inserts. Conversion errors in the assignments above
            // escape to the outer handler instead.
            Console.WriteLine(ex.Message);
          }
        }
        conn.Close();
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed to load MCXFOFO Rate Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      // This line is reached whether or not the load succeeded.
      LogWriter.UpdateStatusMessage("MCXFO Contract Master  Sucessfully Loaded");
    }

    /// <summary>
    /// Rebuilds the MCX equity scrip cache, keyed by token and by symbol plus series, in the same
    /// way as the F&amp;O loader.
    /// </summary>
    public static void LoadMCXEQRate()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      Variables.cMCXEQRateToken = new ConcurrentDictionary<int, MCXEQRate>();
      Variables.cMCXEQRateSymbol = new ConcurrentDictionary<string, MCXEQRate>();
      OracleDataAccess.GetConnection(ref conn);
      try
      {
        LogWriter.UpdateStatusMessage("MCXEQ SCRIP Master Start Loading");
        DataSet dataSet = new DataSet();
        // The query excludes instrument type '5' and the IL and XX series. Var margin defaults to
        // 0, a missing GSM category becomes '99', and the LTP falls back to the RMSC_SPANMCXRATEP
        // price and then to 0.
        new OracleDataAdapter(new OracleCommand("select r.token token,r.symbol symbol,r.series series,r.isincode isincode,nvl(r.voltraded,0)voltraded,nvl(nvl(r.ltp,p.ltp),0) ltp,importtime,nvl(v.APPLMARGIN,0.00)varmargin,nvl(p.ltp,0.00) PreclosePrice,nvl(r.LOWERPRICEBAND,0)LOWERPRICEBAND, nvl(r.UPPERPRICEBAND,0)UPPERPRICEBAND,nvl(gsmcat,'99') GSM from rmsc_spanmcxrate r, RMSC_VARMARG_mcx v, RMSC_SPANMCXRATEP p  where   trim(r.SYMBOL)=trim(v.Symbol(+)) and  trim(r.SERIES)=trim(v.SERIES(+)) and  trim(r.SYMBOL)=trim(p.Symbol(+)) and  trim(r.SERIES)=trim(p.SERIES(+))  and  r.token is not null and r.INSTRUMENTTYPE<>'5'  and  trim(r.SERIES) not in('IL','XX') order by r.token", conn)).Fill(dataSet);
        foreach (DataRow row in dataSet.Tables[0].Rows)
        {
          MCXEQRate rate = new MCXEQRate();
          rate.TokenNumber = Convert.ToInt32(row["token"]);
          rate.Symbol = row["symbol"].ToString().Trim();
          rate.Series = row["series"].ToString().Trim();
          rate.ISINCode = row["isincode"].ToString().Trim();
          rate.VarRate = Convert.ToDouble(row["varmargin"]);
          rate.VolumeTraded = Convert.ToDouble(row["voltraded"]);
          rate.Ltp = Convert.ToDouble(row["ltp"]);
          rate.PreclosePrice = Convert.ToDouble(row["PreclosePrice"]);
          rate.LastUpdated = row["importtime"].ToString().Trim();
          rate.LowerPriceBand = Convert.ToDouble(row["LOWERPRICEBAND"]);
          rate.UpperPriceBand = Convert.ToDouble(row["UPPERPRICEBAND"]);
          rate.GsmCat = row["GSM"].ToString();
          // An empty ISIN is replaced with a fixed placeholder, so a stored rate never carries an
          // empty ISINCode.
          if (rate.ISINCode == string.Empty)
            rate.ISINCode = "ISINCODETEMP";
          try
          {
            Variables.cMCXEQRateToken.TryAdd(rate.TokenNumber, rate);
            // The key is Symbol followed directly by Series. For example, "ABC" and "EQ" give
            // "ABCEQ". Where two rows produce the same key, the first one by token order wins.
            Variables.cMCXEQRateSymbol.TryAdd(rate.Symbol + rate.Series, rate);
          }
          catch (Exception ex)
          {
            Console.WriteLine(ex.Message);
          }
        }
        conn.Close();
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed to load MCXEQ Rate Master due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      LogWriter.UpdateStatusMessage("MCXEQ SCRIP Master  Sucessfully Loaded");
    }

    /// <summary>
    /// Loads client holdings and passes each aggregated row to the EQNETPosition constructor.
    /// </summary>
    public static void loadHolding()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      DataSet dataSet = new DataSet();
      OracleDataAccess.GetConnection(ref conn);
      try
      {
        LogWriter.UpdateStatusMessage("Holding Start Loading");
        // Series BE is rewritten to EQ before grouping, so BE and EQ holdings of the same client
        // and symbol are summed into one row. BEN_HOLDING is net of unpaid holding. The join to
        // RMSC_RMSPARTYMST keeps only clients present in the party master, and contra codes are
        // excluded.
        new OracleDataAdapter(new OracleCommand("SELECT  SEG SEGMENT,CL CLIENTCD,SY SYMBOL,ROUND(SUM(NVL(QTY,0))) QTY,ROUND(SUM(NVL(BEN_HOLDING,0)-NVL(UNPAID_HOLD,0))) BEN_HOLDING ,ROUND(SUM(NVL(NONPOA_DPHOLDING,0))) NONPOA_DPHOLDING,ROUND(SUM(NVL(POA_DPHOLDING,0))) POA_DPHOLDING,MAX(SERIES) SERIES,MAX(NVL(NSESYMBOL,'NO'))NSESYMBOL,MAX(NVL(NSESERIES,'NO'))NSESERIES,MAX(NVL(BSESYMBOL,'NO'))BSESYMBOL,MAX(NVL(MCXSYMBOL,'NO'))MCXSYMBOL,MAX(NVL(MCXSERIES,'NO'))MCXSERIES,SUM(NVL(POP,0)) POP,MAX(NVL(ISINCODE,'NOISIN')) ISINCODE,SUM(NVL(UNPAID_HOLD,0)) UNPAID_HOLD  FROM  ( SELECT H.SEGMENT AS SEG,H.CLIENTCD AS CL,H.SYMBOL AS SY,H.QTY AS QTY,H.BEN_HOLDING,H.NONPOA_DPHOLDING,H.POA_DPHOLDING,DECODE(H.SERIES,'BE','EQ',H.SERIES) SERIES, H.NSESYMBOL,H.NSESERIES,H.BSESYMBOL,H.MCXSYMBOL,H.MCXSERIES,H.POP,H.ISINCODE, h.unpaid_hold  FROM RMSC_RMSBENHOLDING H, RMSC_RMSPARTYMST P  WHERE CLIENTCD=PAR_CODE )where cl not in(select code  from rmsc_contra_code) GROUP BY  SEG, CL,SY,SERIES", conn)).Fill(dataSet, "hol");
        // The holding collection is cleared only if it already exists. This method never creates
        // it.
        if (Variables.cEQHolding != null)
          Variables.cEQHolding.Clear();
        foreach (DataRow row in dataSet.Tables["hol"].Rows)
        {
          // The constructed object is discarded here. The row data reaches the position only
          // through the constructor.
          new EQNETPosition(row);
        }
        conn.Close();
        LogWriter.WriteLog("holding");
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed to load Holding  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      LogWriter.UpdateStatusMessage("Holding  Sucessfully Loaded");
    }

    /// <summary>
    /// Loads the menu entries that users are allowed to access into Variables.cMenu, keyed by menu
    /// id.
    /// </summary>
    public static void loadMenuData()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      DataSet dataSet = new DataSet();
      OracleDataAccess.GetConnection(ref conn);
      try
      {
        LogWriter.UpdateStatusMessage("MenuData Start Loading");
        // Only rows flagged 'Y' are read, and user 'ENTRY' is skipped. The main menu must belong
        // to an enabled, non-disabled segment, except that main menu id 2 is always admitted
        // through the UNION ALL with dual.
        new OracleDataAdapter(new OracleCommand("select userid, rectype, menuid, mainmenu, submenu, nvl(flag,'N') FLAG, mainmenuid from rmsc_usersecurity1 where userid!='ENTRY' AND nvl(flag,'N')='Y' and menuid is not null and mainmenuid  IN(SELECT MENUID FROM RMSC_SEGMENT_INFO where NVL(seg_disable, 'N') = 'N' AND menuid IS NOT NULL AND enabled = 1 union all select 2 from dual )  order by userid, mainmenuid, menuid ", conn)).Fill(dataSet, "menu");
        // The dictionary is created on the first call and emptied on later calls, so each load
        // replaces the previous set.
        if (Variables.cMenu == null)
          Variables.cMenu = new ConcurrentDictionary<string, RMS.Masters.menu.usermenu>();
        if (Variables.cMenu != null)
          Variables.cMenu.Clear();
        foreach (DataRow row in dataSet.Tables["menu"].Rows)
        {
          // The key is menuid alone, not user plus menu. With rows ordered by userid, only the
          // first user's row for each menu id is stored.
          if (!Variables.cMenu.ContainsKey(row["menuid"].ToString()))
          {
            RMS.Masters.menu.usermenu usermenu = new RMS.Masters.menu.usermenu();
            usermenu.userid = row["userid"].ToString();
            usermenu.Mainmenuid = row["mainmenuid"].ToString();
            usermenu.Mainmenu = row["mainmenu"].ToString();
            usermenu.Menuid = row["menuid"].ToString();
            usermenu.Menu = row["submenu"].ToString();
            Variables.cMenu.TryAdd(usermenu.Menuid, usermenu);
          }
        }
        conn.Close();
        LogWriter.WriteLog("holding");
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed to load MenuData  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      LogWriter.UpdateStatusMessage("MenuData loaded  Sucessfully Loaded");
    }

    /// <summary>
    /// Corrects the carried-forward position tables in place, then reads the net brought-forward
    /// positions and builds one exchange-specific trade object per row.
    /// </summary>
    public static void loadPOS()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      DataSet dataSet = new DataSet();
      OracleDataAccess.GetConnection(ref conn);

      try
      {
        LogWriter.UpdateStatusMessage("Position file  Start Loading");
        // For BSEFO POS rows, instrument type, symbol, expiry, strike, option type and security
        // name are copied from RMSC_SPANBSERATE by token. MAX picks a single value when several
        // rate rows share a token. A token with no rate row gets nulls.
        new OracleCommand("UPDATE RMSC_RMSTRNFO  SET  INSTRUMENT_TYPE=(SELECT MAX(INSTRUMENT_TYPE) FROM RMSC_SPANBSERATE where token= BSESCRIPCD),SYMBOL=(SELECT MAX(SYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),EXPIRYDATE=(SELECT MAX(EXPIRYDATE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),STRIKEPRICE=(SELECT MAX(STRIKEPRICE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),OPTIONTYPE=(SELECT MAX(OPTION_TYPE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),SECURITYNAME=(SELECT MAX(FOSYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD)   WHERE exchange='BSEFO'  and  TRN_SOURCE='POS' AND  BSESCRIPCD IS NOT NULL", conn).ExecuteNonQuery();
        // NSEFO POS rows with no instrument type take one from rmsc_spanforate, matched on symbol
        // and option type.
        new OracleCommand("UPDATE RMSC_RMSTRNFO a SET  INSTRUMENT_TYPE=(SELECT MAX(b.INSTRUMENT_TYPE) FROM rmsc_spanforate b where b.symbol= a.symbol and optiontype=b.option_type)  WHERE a.exchange='NSEFO'  and  a.TRN_SOURCE='POS' AND  (nvl(a.INSTRUMENT_TYPE,'X')='X' or a.INSTRUMENT_TYPE='') ", conn).ExecuteNonQuery();
        // Runs after the previous update, so it only touches rows still without a type. SENSEX,
        // SENSEX50 and BANKEX are mapped from symbol plus option type: FX gives FUTIDX, and CE or
        // PE gives OPTIDX. For example, "BANKEX" with "PE" forms "BANKEXPE" and becomes OPTIDX.
        // Any other combination keeps its current value.
        new OracleCommand("UPDATE RMSC_RMSTRNFO a SET  INSTRUMENT_TYPE=(decode(a.SYMBOL||optiontype,'SENSEXFX','FUTIDX','SENSEX50FX','FUTIDX','BANKEXFX','FUTIDX','SENSEXCE','OPTIDX','SENSEX50CE','OPTIDX','BANKEXCE','OPTIDX','SENSEXPE','OPTIDX','SENSEX50PE','OPTIDX','BANKEXPE','OPTIDX',INSTRUMENT_TYPE ) ) WHERE a.exchange='NSEFO'  and  a.TRN_SOURCE='POS' AND  (nvl(a.INSTRUMENT_TYPE,'X')='X' or a.INSTRUMENT_TYPE='') ", conn).ExecuteNonQuery();
        // Symbol-series pairs found in the previous NSE rate table are marked ACTIVE=1.
        new OracleCommand("UPDATE  RMSC_SPANNSERATE SET ACTIVE=1 where trim(symbol)||trim(series) in (select  trim(symbol)||trim(series) from  rmsc_spannseratep)", conn).ExecuteNonQuery();
        // Fills rmsc_sharemst with one name per ISIN, with NSE taking precedence over BSE and BSE
        // over MCX. It inserts every NSE ISIN, then BSE ISINs absent from NSE, then MCX ISINs
        // absent from both. The comparisons are upper-cased.
        new OracleCommand("insert into rmsc_sharemst (isincode,scripname) select isincode,max(scripname) from rmsc_spannserate where isincode is not null group by isincode union all select upper(isincode),max(scripname) from rmsc_spanbserate a where a.isincode is not null and exists (select 1 from (select upper(isincode) isincode  from rmsc_spanbserate where isincode is not null  group by isincode  minus  select upper(isincode) isincode  from rmsc_spannserate where isincode is not null  group by isincode) b where upper(a.isincode)=upper(b.isincode)) group by isincode union all select upper(isincode),max(scripname) from rmsc_spanmcxrate a where a.isincode is not null and exists (select 1 from (select upper(isincode) isincode  from rmsc_spanmcxrate where isincode is not null  group by isincode minus (select upper(isincode) isincode  from rmsc_spanbserate where isincode is not null  group by isincode union select upper(isincode) isincode  from rmsc_spannserate where isincode is not null  group by isincode )) b where upper(a.isincode)=upper(b.isincode)) group by isincode", conn).ExecuteNonQuery();
        // Zero trade prices are filled from the rmsc_spanforatep LTP of the exactly matching
        // contract. A null strike counts as 0. rownum=1 takes a single matching row.
        new OracleCommand("update rmsc_rmstrnfo a set tradeprice=(select ltp from rmsc_spanforatep b  where b.instrument_type=a.instrument_type and b.symbol=a.symbol and b.expirydate=a.expirydate and nvl(b.strikeprice,0)=nvl(a.strikeprice,0) and b.option_type=a.optiontype and rownum=1) where tradeprice=0", conn).ExecuteNonQuery();
        // BSE short symbols SX50, BKX and BSX are expanded to SENSEX50, BANKEX and SENSEX so they
        // can match trade symbols. Only index futures and options in group DO are priced.
        new OracleCommand("update rmsc_rmstrnfo a set tradeprice=(select V.ltp from rmsc_spanBSErate r,rmsc_spanbforatep v  where trim(r.TOKEN)=trim(v.SCRIPCD(+)) and  r.groupcd='DO' and r.instrument_type in('OPTIDX','FUTIDX') AND r.instrument_type=a.instrument_type and DECODE(r.SYMBOL, 'SX50', 'SENSEX50', 'BKX', 'BANKEX', 'BSX', 'SENSEX', r.SYMBOL) = a.symbol and r.expirydate = a.expirydate and r.strikeprice = a.strikeprice and r.option_type = a.optiontype and rownum = 1) where a.tradeprice = 0", conn).ExecuteNonQuery();
        try
        {
          // The clearing settings in Variables.clg override the exchange on every row of the
          // currency or F&O trade table, because these updates have no WHERE clause. Failures here
          // are only logged and do not stop the position load.
          if (Variables.clg != null && Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "ICCL")
            new OracleCommand("UPDATE RMSC_FXCOTRNMAST SET EXCHANGE = 'BSECD'", conn).ExecuteNonQuery();
          if (Variables.clg != null && Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "NSCCL")
            new OracleCommand("UPDATE RMSC_FXCOTRNMAST SET EXCHANGE = 'NSECD'", conn).ExecuteNonQuery();
          if (Variables.clg != null && Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "ICCL")
            new OracleCommand("UPDATE RMSC_RMSTRNFO SET EXCHANGE = 'BSEFO'", conn).ExecuteNonQuery();
          if (Variables.clg != null && Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "NSCCL")
            new OracleCommand("UPDATE RMSC_RMSTRNFO SET EXCHANGE = 'NSEFO'", conn).ExecuteNonQuery();
        }
        catch (Exception ex)
        {
          LogWriter.Log(ex);
        }
        // Combines the F&O, currency (RMSC_FXCOTRNMAST) and RMSC_LCOTRNMAST POS rows with status
        // 'BF'. It keeps only enabled exchanges and drops exchange-plus-client pairs found in
        // RMSC_CONTRA_CODE. The result is summed per contract, client and source, and rows with a
        // zero net quantity or an expiry before BusinessDate are dropped. Only the F&O table
        // supplies FOSYMBOL. Null source defaults to 'PS03' and null PRO_CLIENT to '1'.
        var rmsc_rmstrnfoquery = "select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,FOSYMBOL,EXPIRYDATE,STRIKEPRICE , OPTIONTYPE,ORGCLIENTID, TRN_SOURCE,PRO_CLIENT, nvl(sum(trn_qty),0)trn_qty,nvl(max(tradeprice),0)tradeprice from ( select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,Securityname FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE , OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,nvl(ORGCLIENTID,clientcode)ORGCLIENTID, NVL(TRN_SOURCE,'PS03')TRN_SOURCE,NVL(PRO_CLIENT,'1')PRO_CLIENT from RMSC_RMSTRNFO   where tradestatus='BF' and UPPER(TRN_SOURCE)='POS'  AND  trn_qty<>0 AND   EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)UNION ALL select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0) STRIKEPRICE, OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice ,nvl(ORGCLIENTID,clientcode)ORGCLIENTID,NVL(TRN_SOURCE,'PS03')TRN_SOURCE ,NVL(PRO_CLIENT,'1')PRO_CLIENT  from RMSC_FXCOTRNMAST   where tradestatus='BF' AND UPPER(TRN_SOURCE)='POS'  AND trn_qty<>0 AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)  UNION ALL select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'XX')OPTIONTYPE, nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,nvl(ORGCLIENTID,clientcode)ORGCLIENTID,NVL(TRN_SOURCE,'PS03')TRN_SOURCE ,NVL(PRO_CLIENT,'1')PRO_CLIENT  from RMSC_LCOTRNMAST   where tradestatus='BF'  AND UPPER(TRN_SOURCE)='POS'  AND    trn_qty<>0 AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)) where EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND symbol is not null group by EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,FOSYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,ORGCLIENTID, TRN_SOURCE,PRO_CLIENT having sum(trn_qty)<>0";
        new OracleDataAdapter(new OracleCommand(rmsc_rmstrnfoquery, conn)).Fill(dataSet, "ps03");
        // The list is created when missing but never cleared, so calling this method again appends
        // the rows a second time.
        if (Variables.cBfclntrow == null)
          Variables.cBfclntrow = new List<brfow>();
        foreach (DataRow row in dataSet.Tables["ps03"].Rows)
        {
          // Rows whose expiry text is five characters or shorter get no trade object, but they are
          // still recorded below.
          if (row["EXPIRYDATE"].ToString().Length > 5)
          {
            // The exchange name selects the trade type. An exchange that is not listed produces no
            // trade object.
            if (row["EXCHANGE"].ToString() == "NSEFO")
              new NSEFOTrade(row);
            else if (row["EXCHANGE"].ToString() == "BSEFO")
              new BSEFOTrade(row);
            else if (row["EXCHANGE"].ToString() == "MCXCD")
              new MCXCDTrade(row);
            else if (row["EXCHANGE"].ToString() == "NSECD")
              new NSECDTrade(row);
            else if (row["EXCHANGE"].ToString() == "MCX")
              new MCXTrade(row);
            else if (row["EXCHANGE"].ToString() == "NCDEX")
              new NCDEXTrade(row);
            else if (row["EXCHANGE"].ToString() == "MCXFO")
              new MCXFOTrade(row);
            else if (row["EXCHANGE"].ToString() == "BSECD")
              new BSECDTrade(row);
          }
          // Every row returned by the query is appended together with its exchange name, whether
          // or not a trade was built from it.
          Variables.cBfclntrow.Add(new brfow(row["EXCHANGE"].ToString(), row));
        }
        conn.Close();
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed to load PS03  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      LogWriter.UpdateStatusMessage("Position file Sucessfully Loaded");
    }

    /// <summary>
    /// Applies the expiry-date changes that take effect on BusinessDate to rmsc_rmstrnfo and
    /// rmsc_spanforatep. Each adjustment row yields two UPDATE commands.
    /// </summary>
    public static void changeexpiry()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      DataSet dataSet = new DataSet();
      List<OracleCommand> commandList = new List<OracleCommand>();
      OracleDataAccess.GetConnection(ref conn);
      new OracleDataAdapter(new OracleCommand("select segment,symbol,to_char(frdate,'dd-MON-yyyy')frd,to_char(todate,'dd-MON-yyyy')tod from RMSC_ADJ_EXPIRYCHANGE WHERE EFDATE='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'", conn)).Fill(dataSet, "EXP");
      foreach (DataRow row in dataSet.Tables["EXP"].Rows)
      {
        string str1 = string.Empty;
        string str2 = string.Empty;
        // The SYMBOL value "ALL" means every symbol in the segment, so the symbol condition and
        // its parameter are left out.
        bool allSymbols = row["SYMBOL"].ToString() == "ALL";
        if (allSymbols)
        {
          str1 = "Update rmsc_rmstrnfo set expirydate=:tod where EXCHANGE=:seg  AND  expirydate=:frd";
          str2 = "UPDATE rmsc_spanforatep SET expirydate=:tod where EXCHANGE=:seg  AND  expirydate=:frd";
        }
        else
        {
          str1 = "Update rmsc_rmstrnfo set expirydate=:tod where EXCHANGE=:seg and  symbol=:sym AND  expirydate=:frd";
          str2 = "UPDATE rmsc_spanforatep SET expirydate=:tod where EXCHANGE=:seg and  symbol=:sym AND  expirydate=:frd";
        }
        foreach (string cmdText in new string[] { str1, str2 })
        {
          OracleCommand command = new OracleCommand(cmdText, conn);
          // With BindByName set, parameters match the placeholders by name, so the order of the
          // Add calls does not have to follow their order in the SQL.
          command.BindByName = true;
          // The dates are bound as the dd-MON-yyyy strings produced by the select's to_char.
          // Expiry-date comparison and assignment in the UPDATEs rely on Oracle converting these
          // strings.
          command.Parameters.Add(new OracleParameter("tod", row["TOD"].ToString()));
          command.Parameters.Add(new OracleParameter("seg", row["SEGMENT"].ToString()));
          if (!allSymbols)
            command.Parameters.Add(new OracleParameter("sym", row["SYMBOL"].ToString()));
          command.Parameters.Add(new OracleParameter("frd", row["FRD"].ToString()));
          commandList.Add(command);
        }
      }
      // The commands run only after every adjustment row has been read, in row order, so a later
      // adjustment sees the dates written by an earlier one. There is no catch, so an error
      // propagates to the caller and leaves the remaining commands unexecuted.
      foreach (OracleCommand command in commandList)
        command.ExecuteNonQuery();
    }

    /// <summary>
    /// Loads net positions for the date range in enabled segments, excluding contra client codes,
    /// and passes each row to the FONETPosition constructor.
    /// </summary>
    public static void loadPOSdtrng()
    {
      Oracle.ManagedDataAccess.Client.OracleConnection conn = null;
      DataSet dataSet = new DataSet();
      OracleDataAccess.GetConnection(ref conn);
      try
      {
        LogWriter.UpdateStatusMessage("Date Range Position file  Start Loading");
        new OracleDataAdapter(new OracleCommand("select CLIENTCD,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,INSTRUMENT_TYPE,SEGMENT,BUYQTY,SELLQTY,BUYVALUE,SELLVALUE from rmsc_rmsdtrngnetpos where Segment IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND SEGMENT||CLIENTCD NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)", conn)).Fill(dataSet, "ps03");
        foreach (DataRow row in dataSet.Tables["ps03"].Rows)
          new FONETPosition(row, "", DateTime.Now);
        conn.Close();
      }
      catch (Exception ex)
      {
        LogWriter.WriteLog(ex);
        MessageBox.Show("Failed Date Range Position file  due to :- " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      LogWriter.UpdateStatusMessage("Date Range Position file Sucessfully Loaded");
    }
  }
}
