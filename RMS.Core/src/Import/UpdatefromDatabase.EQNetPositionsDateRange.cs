/*
 * Loads client positions from Oracle database links into in-memory position objects and pushes
 * deposit and margin-funding balances into local stored procedures. The equity and F&O readers
 * build grouped buy, sell and net figures in SQL and fill a DataSet table named "CAP" or "FO". A
 * loader then turns every row into an EQNETPosition or FONETPosition; those objects are not kept
 * here, so any lasting effect comes from their constructors. The deposit and margin methods count
 * rows first, fill parallel arrays, and array-bind them so one execution runs the procedure once
 * per row. GetUpdate reads per-database flag strings from Variables.para, and any failure there
 * falls back to true.
 */
using System;
using System.Configuration;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using RMS.Reports;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// EquityNetPosition
        /// </summary>
        /// <param name="fromdt"></param>
        /// <param name="todt"></param>
        /// <param name="dbrefresh"></param>
        /// <param name="args"></param>
        public static void UpdateNetposEQdtrng(DateTime fromdt, DateTime todt, bool dbrefresh, params string[] args)
        {
            // Builds equity net positions for a date range. The connection is fetched before the
            // dbrefresh check, and the method returns with nothing loaded when dbrefresh is false.
            string database = string.Empty;
            string Str = string.Empty;
            string positionSchema = string.Empty;

            OracleConnection cnt = null;
            OracleDataAccess.GetConnection(ref cnt);
            DataSet ds = new DataSet();
            if (!dbrefresh)
            {
                return;
            }
            try
            {
                // The query runs only when ARBITPOSITIONDTRNG is "Y" and ARBITDATACM names a link.
                // Otherwise ds stays empty and loadPOSdtrngeq below creates no positions.
                if (ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
                {
                    positionSchema = ConfigurationManager.AppSettings["ARBITDATACM"];
                    if (positionSchema != string.Empty)
                    {
                        // Unions brought-forward rows from bftrnmast (only on fromdt, status 'BF',
                        // exchanges N and B, segment CAP) with trnmast trades from fromdt to todt,
                        // leaving out type 'X' trades at a zero rate. sharemst is outer-joined, so
                        // a scrip with no share record falls back to its own code as the symbol.
                        // Only clients flagged arbitragereq 'Y' are kept, with sums per exchange,
                        // scrip, symbol, client and series. Quantity is split by sign: trn_qty
                        // -100 at rate 50 gives SELLQTY 100, SELLVALUE 5000, BUYQTY 0 and netqty
                        // -100, and netvalue is sellvalue minus buyvalue.
                        Str = "select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL,SYMBOL) SYMBOL,sum(netqty) netqty,series,sum(buyqty) buyty,sum(sellqty) sellqty,sum(netqty) netqty,sum(buyvalue) buyvalue,sum(sellvalue)sellvalue,sum(sellvalue)-sum(buyvalue) netvalue from " +
                              "( select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, " +
                              "DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty " +
                              "from bftrnmast@" + positionSchema + ",sharemst@" + positionSchema + "  WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP'  AND trn_date= '" + fromdt.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "'  and status='BF'" +
                              "   union all  select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, nvl(sh_symbol,trn_scrip) symbol, " +
                              "SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, " +
                              "DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty " +
                              " from trnmast@" + positionSchema + ", sharemst@" + positionSchema + "  where trn_date between '" + fromdt.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "' and '" + todt.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "'" +
                              "  and NOT (trn_trntype='X' and trn_mktrate=0) " +
                              "and trn_scrip=sh_code(+) )  where trn_clientcd in(select par_code from partymst@" + positionSchema +
                              "  where nvl(arbitragereq,'N')='Y') group by " +
                              " exchange,trn_scrip, symbol, trn_clientcd, series";
                        // A failed fill is only logged. Loading still runs on whatever the DataSet
                        // holds.
                        try
                        {
                            OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(Str, cnt));
                            da.Fill(ds, "CAP");
                        }
                        catch (Exception e)
                        {
                            LogWriter.WriteLog(e);
                        }
                    }
                }
                // This loader treats every table as equity, whatever its name.
                loadPOSdtrngeq(ds);
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }
        }
        /// <summary>
        /// LoadPosition
        /// </summary>
        /// <param name="ds">ds</param>
        /// <param name="futrate">futrate</param>
        public static void loadPOSdtrng(DataSet ds, DateTime futrate)
        {
            // Rows of the "CAP" table become EQNETPosition objects with mode "back". Rows of any
            // other table become FONETPosition objects that also receive futrate. A single try
            // wraps the whole loop, so the first row that throws ends processing of every
            // remaining row and table.
            try
            {
                foreach (DataTable dt in ds.Tables)
                {
                    if (dt.TableName != "CAP")
                    {// FUTURE
                        foreach (DataRow dr in dt.Rows)
                        {
                            new FONETPosition(dr, "back", futrate);
                        }
                    }
                    // EQUITY
                    else
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // ReSharper disable once UnusedVariable
                            EQNETPosition obj = new EQNETPosition(dr, "back");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
            }
        }
        /// <summary>
        /// Unlike loadPOSdtrng, this version never checks the table name, so a futures table passed
        /// here would also be read as equity rows. An exception on any row stops the rest.
        /// </summary>
        public static void loadPOSdtrngeq(DataSet ds)
        {
            try
            {
                foreach (DataTable dt in ds.Tables)
                {

                    // EQUITY
                    foreach (DataRow dr in dt.Rows)
                        {
                            EQNETPosition obj = new EQNETPosition(dr, "back");
                        }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
            }
        }

        /// <summary>
        /// Copies non-zero NBFCEXPTIMES per client from the linked PARTYMST into RMSC_EXPTIMES, but
        /// only when that column exists on the link, checked through cols@db.
        /// </summary>
        private static void Getexposuretime(string db)
        {
            OracleConnection cnt = null;
            OracleDataAccess.GetConnection(ref cnt);
            string str = string.Empty;
            try
            {

                OracleCommand cmd = new OracleCommand("select cOLUMN_NAME from cols@" + db + "  where table_name='PARTYMST' AND  COLUMN_NAME='NBFCEXPTIMES'", cnt);
                OracleDataReader dr = cmd.ExecuteReader();
                // The truncate runs only when the column is found, so the table is emptied just
                // before the insert refills it. When the column is missing, str stays empty and
                // the existing rows are left as they are.
                if (dr.Read())
                {
                    str = "INSERT INTO RMSC_EXPTIMES(CODE,EXPTIMES) SELECT PAR_CODE,nvl(NBFCEXPTIMES,0) FROM PARTYMST@" + db + "  where nvl(NBFCEXPTIMES,0)<>0";
                    (new OracleCommand("truncate table RMSC_EXPTIMES", cnt)).ExecuteNonQuery();
                }
                if (str != string.Empty)
                {
                    (new OracleCommand(str, cnt)).ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
            }
        }
		        /// <summary>
		        /// Builds F&amp;O net positions from fotrnmast_view over the link named in
		        /// configuration. The query text is built first, but it runs only when ANALYSIS is
		        /// "Y" and the link name is non-empty.
		        /// </summary>
		        public static void UpdateNetposDtrngGaldatec()
        {
            OracleConnection cnt = null;
            OracleDataAccess.GetConnection(ref cnt);
            string database = string.Empty;
            DataSet ds = new DataSet();
            database = ConfigurationManager.AppSettings["ARBITDATASHILPI"];
            // Keeps contracts expiring on or after Variables.BusinessDate whose trade status is
            // not 'BF' or 'CF'. A null status reads as 'X' and is kept. Clients listed in the
            // local RMSC_CONTRA_CODE are dropped. Instrument types map to exchange names, for
            // example EQUOPT to OPTSTK and FUMIDX to FUTIDX, and unknown types pass through
            // unchanged. EXCH maps NSE, BSE and MCX to NSEFO, BSEFO and MCXFO, and any other value
            // becomes null. Sell value is ABS(qty*price), so a -10 lot at 200 adds 2000.
            string Str = "SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE, DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,   SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY, SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY, SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE, SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE FROM " +
                          " (select * from  " +
                          " fotrnmast_view@" + database + " where  " +
                          "Expirydate>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") +
                          "'" +
                          "  and nvl(tradestatus,'X') not in('BF','CF') " +
                          " and clientcode NOT IN(SELECT CODE FROM RMSC_CONTRA_CODE) )" +
                          "GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE ";

            if (ConfigurationManager.AppSettings["ANALYSIS"] == "Y")
            {
                if (database != string.Empty)
                {
                    try
                    {
                        OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(Str, cnt));
                        da.Fill(ds, "FO");
                    }
                    catch (Exception e)
                    {
                        LogWriter.WriteLog(e);
                    }
                    // Runs even when the fill failed. Any table the failed fill left behind is
                    // then simply loaded as it is.
                    loadPOSdtrngGaldatec(ds, DateTime.Now);
                }
            }


        }
        /// <summary>
        /// Same query, conditions and loading path as the method above.
        /// </summary>
        public static void UpdateNetposDtrngGaldatec2()
        {
            OracleConnection cnt = null;
            OracleDataAccess.GetConnection(ref cnt);
            string database = string.Empty;
            DataSet ds = new DataSet();
            database = ConfigurationManager.AppSettings["ARBITDATASHILPI"];
            string Str = "SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE, DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,   SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY, SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY, SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE, SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE FROM " +
                          " (select * from  " +
                          " fotrnmast_view@" + database + " where  " +
                          "Expirydate>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") +
                          "'" +
                          "  and nvl(tradestatus,'X') not in('BF','CF') " +
                          " and clientcode NOT IN(SELECT CODE FROM RMSC_CONTRA_CODE) )" +
                          "GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE ";

            // Runs only when ANALYSIS is "Y" and ARBITDATASHILPI is set. The query matches
            // UpdateNetposDtrngGaldatec.
            if (ConfigurationManager.AppSettings["ANALYSIS"] == "Y")
            {
                if (database != string.Empty)
                {
                    try
                    {
                        OracleDataAdapter da = new OracleDataAdapter(new OracleCommand(Str, cnt));
                        da.Fill(ds, "FO");
                    }
                    catch (Exception e)
                    {
                        LogWriter.WriteLog(e);
                    }
                    // The DateTime.Now argument is not what sets the expiry. The loader takes the
                    // expiry from Variables.CurrentExpiry.
                    loadPOSdtrngGaldatec(ds, DateTime.Now);
                }
            }


        }
        /// <summary>
        /// The "FO" rows are built with mode "BST" and an expiry parsed from
        /// Variables.CurrentExpiry in ddMMyyyy form. For example, "27062024" gives 27 June 2024. If
        /// that text does not parse, the exception ends the whole load and is logged. Tables with
        /// other names, apart from "RMSFO", are ignored. Both shown callers fill only an "FO"
        /// table.
        /// </summary>
        public static void loadPOSdtrngGaldatec(DataSet ds, DateTime futrate)
        {
            try
            {
                foreach (DataTable dt in ds.Tables)
                {
                    if (dt.TableName == "FO")
                    {// FUTURE
                        foreach (DataRow dr in dt.Rows)
                        {
                            new FONETPosition(dr, "BST", DateTime.ParseExact(Variables.CurrentExpiry, "ddMMyyyy", System.Globalization.CultureInfo.InvariantCulture));
                        }
                    }
                    else if (dt.TableName == "RMSFO")
                    {
                        // Before the "RMSFO" rows are added, the shared dictionary is created on
                        // first use or cleared. This keeps entries from an earlier load from
                        // mixing with the new rows.
                        if (Variables.cFONETPositiondtrnggaldatec == null)
                        {
                            Variables.cFONETPositiondtrnggaldatec = new System.Collections.Concurrent.ConcurrentDictionary<string, FONETPosition>();
                        }
                        else
                        {
                            Variables.cFONETPositiondtrnggaldatec.Clear();
                        }
                        foreach (DataRow dr in dt.Rows)
                        {
                            new FONETPosition(dr, "BST", DateTime.Now, "");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(e);
            }
        }
        /// <summary>
        /// Sends each client's open bank-guarantee and fixed-deposit total to
        /// rmsc_getupdateDeposit. A first count query sizes the arrays, and the same statement is
        /// then fetched into them. The fetch must return no more rows than the count did, or the
        /// array writes throw and the outer catch logs it.
        /// </summary>
        private void UpdateBgfd(string Db, string vardate)
        {
            OracleConnection cnt = null;
            int rowcount = 0;
            int cnt1 = 0;
            string[] PAR_CODE;
            string[] EXCH;
            string[] DEPOSIT;


            OracleDataAccess.GetConnection(ref cnt);
            try
            {
                // BGFDMST rows need mature_date after vardate, so rows with a null maturity are
                // excluded. COBGFDMST treats a null maturity as 31-DEC-2050, so those rows are
                // included. Both group by client and exchange without selecting exchange, so a
                // client with deposits on two exchanges yields two rows and two procedure calls.
                Statment = "SELECT CLIENTCD PAR_CODE,  SUM(amount) DEPOSIT FROM BGFDMST@" + Db +
                           " WHERE clientcd is not null and return_date is null and mature_date>:vardate GROUP BY clientcd,exchange" +
                           
                           " UNION ALL SELECT clientcd PAR_CODE,  SUM(amount)DEPOSIT FROM COBGFDMST@" +
                           Db + " WHERE clientcd is not null and return_date is null and nvl(mature_date,'31-DEC-2050') > :vardate GROUP BY clientcd,exchange ";
                OracleCommand cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", cnt);
                cmd.BindByName = true;
                // vardate is bound by name as Varchar2 in both queries, and Oracle converts it
                // when comparing against mature_date.
                cmd.Parameters.Add("vardate", OracleDbType.Varchar2, vardate, ParameterDirection.Input);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    rowcount = int.Parse(dr["noofrecord"].ToString());
                }
                PAR_CODE = new string[rowcount];
                DEPOSIT = new string[rowcount];

                EXCH = new string[rowcount];
                cmd = new OracleCommand(Statment, cnt);
                cmd.BindByName = true;
                cmd.Parameters.Add("vardate", OracleDbType.Varchar2, vardate, ParameterDirection.Input);
                ds = new DataSet();
                OracleDataAdapter da1 = new OracleDataAdapter(cmd);
                da1.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PAR_CODE[cnt1] = dr["PAR_CODE"].ToString();
                    DEPOSIT[cnt1] = dr["DEPOSIT"].ToString();

                    cnt1 = cnt1 + 1;
                }
                // Array binding with ArrayBindCount set to cnt1 executes the block once per
                // collected row. Here the deposit amount is the third procedure argument and the
                // second is 0.
                using (OracleCommand cmdabc = cnt.CreateCommand())
                {
                    cmdabc.CommandType = CommandType.Text;
                    cmdabc.BindByName = true;
                    cmdabc.Parameters.Add("pdepCODE", OracleDbType.Varchar2, PAR_CODE, ParameterDirection.Input);
                    cmdabc.Parameters.Add("pdepAmt", OracleDbType.Varchar2, DEPOSIT, ParameterDirection.Input);
                    cmdabc.ArrayBindCount = cnt1;
                    cmdabc.CommandText = " begin rmsc_getupdateDeposit(:pdepCODE,0,:pdepAmt); end;";
                    try
                    {
                        // When no rows were fetched, the procedure is never called.
                        if (cnt1 > 0)
                        {
                            OracleDataAccess.GetConnection(ref cnt);
                            cmdabc.Connection = cnt;
                            cmdabc.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);
            }
        }
		
		    /// <summary>
		    /// Segment-wise variant of UpdateBgfd. It also collects the exchange and calls
		    /// RMSC_segmentwisedeposit with exchange, client, 0 and amount for each row.
		    /// </summary>
		    private void UpdateBgfdSegment(string Db, string vardate)
        {
            OracleConnection cnt = null;
            OracleCommand cmd = null;
            int rowcount = 0;
            int cnt1 = 0;
            string[] PAR_CODE;
            string[] EXCH;
            string[] DEPOSIT;


            OracleDataAccess.GetConnection(ref cnt);
            try
            {
                // Only the BGFDMST branch maps exchange codes to segment names. For example, NFO
                // becomes NSEFO and any unlisted code becomes NSEEQ. COBGFDMST exchange values are
                // passed on as stored. Both branches treat a null maturity as 31-DEC-2050.
                Statment = "SELECT clientcd PAR_CODE, decode(EXCHANGE, 'NSE', 'NSEEQ', 'BSE', 'BSEEQ', 'NFO', 'NSEFO', 'BFO', 'BSEFO', 'MCX', 'MCXEQ', 'MFO', 'MCXFO', 'NSEEQ') exchange , SUM(amount) DEPOSIT FROM BGFDMST@" +
                           Db +
                           " WHERE clientcd is not null and return_date is null and nvl(mature_date,'31-DEC-2050')>:vardate GROUP BY clientcd,exchange " +
                           " UNION ALL SELECT clientcd PAR_CODE, EXCHANGE, SUM(amount)DEPOSIT FROM COBGFDMST@" +
                           Db + " WHERE clientcd is not null and return_date is null and nvl(mature_date,'31-DEC-2050') > :vardate GROUP BY clientcd, exchange ";
                cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", cnt);
                cmd.BindByName = true;
                cmd.Parameters.Add("vardate", OracleDbType.Varchar2, vardate, ParameterDirection.Input);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    rowcount = int.Parse(dr["noofrecord"].ToString());
                }
                PAR_CODE = new string[rowcount];
                DEPOSIT = new string[rowcount];

                EXCH = new string[rowcount];
                EXCH = new string[rowcount];
                cmd = new OracleCommand(Statment, cnt);
                cmd.BindByName = true;
                cmd.Parameters.Add("vardate", OracleDbType.Varchar2, vardate, ParameterDirection.Input);
                ds = new DataSet();
                OracleDataAdapter da1 = new OracleDataAdapter(cmd);
                da1.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PAR_CODE[cnt1] = dr["PAR_CODE"].ToString();
                    DEPOSIT[cnt1] = dr["DEPOSIT"].ToString();
                    // EXCH must be filled at the same index as PAR_CODE and DEPOSIT, because the
                    // array-bound call pairs the three arrays element by element.
                    EXCH[cnt1] = dr["EXCHANGE"].ToString();

                    cnt1 = cnt1 + 1;
                }
                using (OracleCommand cmdabc = cnt.CreateCommand())
                {
                    cmdabc.CommandType = CommandType.Text;
                    cmdabc.BindByName = true;
                    cmdabc.Parameters.Add("pdepCODE", OracleDbType.Varchar2, PAR_CODE, ParameterDirection.Input);
                    cmdabc.Parameters.Add("pdepAmt", OracleDbType.Varchar2, DEPOSIT, ParameterDirection.Input);

                    cmdabc.Parameters.Add("pdepEXCH", OracleDbType.Varchar2, EXCH, ParameterDirection.Input);
                    cmdabc.ArrayBindCount = cnt1;
                    cmdabc.CommandText = " begin RMSC_segmentwisedeposit(:pdepEXCH,:pdepCODE,0,:pdepAmt); end;";
                    try
                    {
                        if (cnt1 > 0)
                        {
                            OracleDataAccess.GetConnection(ref cnt);
                            cmdabc.Connection = cnt;
                            cmdabc.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);
            }
        }

        /// <summary>
        /// Get EQFOFX updation from config file
        /// </summary>
        /// <returns>true/false</returns>
        public bool GetUpdate(string dbname, updtype upd)
        {
            // Looks up "PARAM", a '#'-separated list of entries in the form DBNAME~FLAGS. The flag
            // character at position (int)upd decides the result. For example, with "DB1~YNY" and
            // an upd whose value is 1, DB1 gets false. An empty setting, a database with no entry,
            // or any exception gives true.
            bool flag = true;
            try
            {
                string str = Variables.para["PARAM"];
                if (str == string.Empty)
                    return true;
                string[] strarr = str.Split('#');
                foreach (string str1 in strarr)
                {
                    // Only the stored name is uppercased, so dbname matches only when the caller
                    // passes it in uppercase.
                    if (dbname == (str1.Split('~')[0]).ToUpper())
                    {
                        if ((str1.Split('~')[1]).ToCharArray()[(int)upd] == 'Y')
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                flag = true;
                LogWriter.Log(ex);
            }
            return flag;
        }
        /// <summary>
        /// Looks up "PARAMS", where each '#' entry is DBNAME~SEG$FLAGS~SEG$FLAGS. Both names are
        /// compared case-insensitively. For example, "DB1~NSEEQ$YN~NSEFO$NY" with Segment "nsefo"
        /// and upd 0 gives false. An unmatched database or segment, an empty setting, or an
        /// exception gives true, and the exception message goes to the console rather than the log.
        /// </summary>
        public bool GetUpdate(string dbname, string Segment, updtype upd)
        {
            bool flag = true;
            try
            {
                string str = Variables.para["PARAMS"];
                if (str == string.Empty)
                    return true;
                string[] strarr = str.Split('#');
                foreach (string str1 in strarr)
                {
                    if (dbname.ToUpper() == (str1.Split('~')[0]).ToUpper())
                    {
                        string[] strarr1 = str1.Split('~');
                        // The scan covers every '~' part, including the leading database name, and
                        // takes the flags after the first '$' of the first part whose prefix
                        // matches Segment.
                        foreach (string str2 in strarr1)
                        {
                            if (Segment.ToUpper() == (str2.Split('$')[0]).ToUpper())
                            {
                                if ((str2.Split('$')[1]).ToCharArray()[(int)upd] == 'Y')
                                {
                                    return true;
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                flag = true;
                Console.WriteLine(ex.Message);
            }
            return flag;
        }
        /// <summary>
        /// Sends each margin-trading client's MTF balance to rmsc_getupdateDeposit. The balance is
        /// the 'M' plus 'S' results of F_GetMTFFinbal as of 31-dec-2050, with nulls counted as 0.
        /// Clients whose total is zero are left out. Unlike UpdateBgfd, the amount is the second
        /// procedure argument and the third is 0.
        /// </summary>
        private void UpdateMarginTrading(string Db)
        {
            OracleConnection cnt = null;
            int rowcount = 0;
            int cnt1 = 0;
            string[] PAR_CODE;
            string[] EXCH;
            string[] DEPOSIT;

            OracleDataAccess.GetConnection(ref cnt);
            try
            {
                // The constant 'NSEEQ' EXCH column in the inner query is dropped by the outer
                // grouping on par_code.
                Statment = " select par_code,sum(dep) DEPOSIT from (" +
                           "  select PAR_CODE, 'NSEEQ' EXCH,nvl(F_GetMTFFinbal@" + Db +
                           "('M',PAR_CODE,'31-dec-2050','N', NULL),0)+nvl(F_GetMTFFinbal@"+
                           Db + "('S',PAR_CODE,'31-dec-2050','N', NULL),0) DEP FROM PARTYMST@"+
                           Db + " where margintradingcode is not null) group by par_code having sum(dep)<>0";
                OracleCommand cmd = new OracleCommand("select count(*)as noofrecord from(" + Statment + ")", cnt);
                DataSet ds = new DataSet();
                OracleDataAdapter da = new OracleDataAdapter(cmd);
                da.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    rowcount = int.Parse(dr["noofrecord"].ToString());
                }
                PAR_CODE = new string[rowcount];
                DEPOSIT = new string[rowcount];

                EXCH = new string[rowcount];
                cmd = new OracleCommand(Statment, cnt);
                ds = new DataSet();
                OracleDataAdapter da1 = new OracleDataAdapter(cmd);
                da1.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    PAR_CODE[cnt1] = dr["PAR_CODE"].ToString();
                    DEPOSIT[cnt1] = dr["DEPOSIT"].ToString();

                    cnt1 = cnt1 + 1;
                    // Rows are sent in batches of 50000. After each batch cnt1 returns to 0, so
                    // later rows overwrite the arrays from index 0 and ArrayBindCount covers only
                    // the new rows. With 120000 rows, the calls are 50000, 50000 and then 20000 in
                    // the final block below.
                    if (cnt1 % 50000 == 0)
                    {
                        using (OracleCommand cmdabc = cnt.CreateCommand())
                        {
                            cmdabc.CommandType = CommandType.Text;
                            cmdabc.BindByName = true;
                            cmdabc.Parameters.Add("pdepCODE", OracleDbType.Varchar2, PAR_CODE, ParameterDirection.Input);
                            cmdabc.Parameters.Add("pdepAmt", OracleDbType.Varchar2, DEPOSIT, ParameterDirection.Input);
                            cmdabc.ArrayBindCount = cnt1;
                            cmdabc.CommandText = " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
                            try
                            {
                                if (cnt1 > 0)
                                {
                                    OracleDataAccess.GetConnection(ref cnt);
                                    cmdabc.Connection = cnt;
                                    cmdabc.ExecuteNonQuery();
                                }
                            }
                            catch (OracleException ex)
                            {
                                LogWriter.WriteLog(this, ex);
                            }
                        }
                        cnt1 = 0;
                    }
                }
                // Sends the rows left after the last full batch. When the total is an exact
                // multiple of 50000, cnt1 is 0 and nothing further is executed.
                using (OracleCommand cmdabc = cnt.CreateCommand())
                {
                    cmdabc.CommandType = CommandType.Text;
                    cmdabc.BindByName = true;
                    cmdabc.Parameters.Add("pdepCODE", OracleDbType.Varchar2, PAR_CODE, ParameterDirection.Input);
                    cmdabc.Parameters.Add("pdepAmt", OracleDbType.Varchar2, DEPOSIT, ParameterDirection.Input);
                    cmdabc.ArrayBindCount = cnt1;
                    cmdabc.CommandText = " begin rmsc_getupdateDeposit(:pdepCODE,:pdepAmt,0); end;";
                    try
                    {
                        if (cnt1 > 0)
                        {
                            OracleDataAccess.GetConnection(ref cnt);
                            cmdabc.Connection = cnt;
                            cmdabc.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);
                    }
                }
            }
            catch (Exception e)
            {
                LogWriter.WriteLog(this, e);
            }
        }
    }
}
