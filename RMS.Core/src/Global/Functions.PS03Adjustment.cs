/*
 * Loads brought-forward derivative positions, corporate-action adjustments and customer code
 * mappings from Oracle into the shared Variables collections. It first normalises the source
 * tables with in-place SQL updates. loadPS03 and loadExchPS03 read positions from the FO, currency
 * and commodity trade tables, and loadAdjustment and loadAdjustment1 read the day's contract
 * adjustments. loadCustmapping fills a keyed lookup, and loadSymbolClose rescales cached rate
 * objects for symbol changes. Each loader opens its own connection, reports progress through
 * LogWriter status messages, and on an exception inside its try logs it and shows a message box
 * instead of rethrowing.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;
using RMS.Masters;
using RMS.Rate;
using RMS.Reports;
using RMS.Trades;

namespace RMS.Global
{
    public partial class Functions
    {


        /// <summary>
        /// Prepares the position tables with a sequence of updates, then reads netted open
        /// positions and hands each row to the trade class for its exchange. The updates must run
        /// before the final select, because that select groups on the instrument columns and prices
        /// they fill in. Rows are appended to Variables.cBfclntrow, which is created if absent but
        /// never cleared here, so calling this twice adds every position again.
        /// </summary>
        public static void loadPS03()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            // GetConnection fills con by reference; it is called before the try, so a failure
            // there is not handled by this method's catch.
            OracleDataAccess.GetConnection(ref con);
            try
            {

                LogWriter.UpdateStatusMessage("Position file  Start Loading");

                // Fills instrument details for BSEFO positions from the BSE rate table by matching
                // BSESCRIPCD to token. Each column uses MAX so the subquery returns one value even
                // when a token appears on several rate rows. A position whose code has no rate row
                // gets null in all six columns.
                new OracleCommand("UPDATE RMSC_RMSTRNFO  SET  INSTRUMENT_TYPE=(SELECT MAX(INSTRUMENT_TYPE) FROM RMSC_SPANBSERATE where token= BSESCRIPCD),SYMBOL=(SELECT MAX(SYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),EXPIRYDATE=(SELECT MAX(EXPIRYDATE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),STRIKEPRICE=(SELECT MAX(STRIKEPRICE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),OPTIONTYPE=(SELECT MAX(OPTION_TYPE)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD),SECURITYNAME=(SELECT MAX(FOSYMBOL)  FROM RMSC_SPANBSERATE where token= BSESCRIPCD)   WHERE exchange='BSEFO'  and  TRN_SOURCE='POS' AND  BSESCRIPCD IS NOT NULL", con).ExecuteNonQuery();

                // For NSEFO positions with no instrument type (nvl(...,'X')='X' matches nulls),
                // the type is taken from the FO rate table by symbol and option type, again
                // through MAX.
                new OracleCommand("UPDATE RMSC_RMSTRNFO a SET  INSTRUMENT_TYPE=(SELECT MAX(b.INSTRUMENT_TYPE) FROM rmsc_spanforate b where b.symbol= a.symbol and optiontype=b.option_type)  WHERE a.exchange='NSEFO'  and  a.TRN_SOURCE='POS' AND  (nvl(a.INSTRUMENT_TYPE,'X')='X' or a.INSTRUMENT_TYPE='') ", con).ExecuteNonQuery();


                // Flags NSE rate rows whose trimmed symbol and series, concatenated, appear in
                // rmsc_spannseratep. Rows not listed keep their current ACTIVE value; nothing is
                // set back to 0.
                new OracleCommand("UPDATE  RMSC_SPANNSERATE SET ACTIVE=1 where trim(symbol)||trim(series) in (select  trim(symbol)||trim(series) from  rmsc_spannseratep)", con).ExecuteNonQuery();


                // The share master is rebuilt from scratch on each run: truncate, then insert.
                new OracleCommand("Truncate Table rmsc_sharemst", con).ExecuteNonQuery();



                // Each ISIN enters once. All NSE ISINs come first, then BSE ISINs not found on
                // NSE, then MCX ISINs found on neither, compared in upper case through MINUS.
                // Within each source, MAX picks one scrip name per ISIN, so an ISIN listed on both
                // NSE and BSE takes its name from the NSE table only.
                new OracleCommand("insert into rmsc_sharemst (isincode,scripname) select isincode,max(scripname) from rmsc_spannserate where isincode is not null group by isincode union all select upper(isincode),max(scripname) from rmsc_spanbserate a where a.isincode is not null and exists (select 1 from (select upper(isincode) isincode  from rmsc_spanbserate where isincode is not null  group by isincode  minus  select upper(isincode) isincode  from rmsc_spannserate where isincode is not null  group by isincode) b where upper(a.isincode)=upper(b.isincode)) group by isincode union all select upper(isincode),max(scripname) from rmsc_spanmcxrate a where a.isincode is not null and exists (select 1 from (select upper(isincode) isincode  from rmsc_spanmcxrate where isincode is not null  group by isincode minus (select upper(isincode) isincode  from rmsc_spanbserate where isincode is not null  group by isincode union select upper(isincode) isincode  from rmsc_spannserate where isincode is not null  group by isincode )) b where upper(a.isincode)=upper(b.isincode)) group by isincode", con).ExecuteNonQuery();



                // Only positions priced at 0 are touched. They take the LTP of the first matching
                // NSE FO contract (rownum=1), with null strikes compared as 0. A zero-priced row
                // with no matching contract ends up with a null price, which the final select
                // reads back as 0 through nvl.
                new OracleCommand("update rmsc_rmstrnfo a set tradeprice=(select ltp from rmsc_spanforatep b  where b.instrument_type=a.instrument_type and b.symbol=a.symbol and b.expirydate=a.expirydate and nvl(b.strikeprice,0)=nvl(a.strikeprice,0) and b.option_type=a.optiontype and rownum=1) where tradeprice=0", con).ExecuteNonQuery();

                // Same fill for BSE index futures and options still priced at 0. The rate table is
                // outer-joined to the LTP table on token and scrip code. Before comparing, DECODE
                // turns the rate table's short index codes into the names used on positions (SX50
                // to SENSEX50, BKX to BANKEX, BSX to SENSEX).
                new OracleCommand("update rmsc_rmstrnfo a set tradeprice=(select V.ltp from rmsc_spanBSErate r,rmsc_spanbforatep v  where trim(r.TOKEN)=trim(v.SCRIPCD(+)) and  r.groupcd='DO' and r.instrument_type in('OPTIDX','FUTIDX') AND r.instrument_type=a.instrument_type and DECODE(r.SYMBOL, 'SX50', 'SENSEX50', 'BKX', 'BANKEX', 'BSX', 'SENSEX', r.SYMBOL) = a.symbol and r.expirydate = a.expirydate and r.strikeprice = a.strikeprice and r.option_type = a.optiontype and rownum = 1) where a.tradeprice = 0", con).ExecuteNonQuery();

                // Errors in this block are logged and swallowed so the position select below still
                // runs; statements after the failing one in the block are skipped.
                try
                {
                    // Removes every position in a symbol whose symbol change takes effect on the
                    // business date with no target symbol, so those contracts are not loaded.
                    new OracleCommand("delete from RMSC_RMSTRNFO where symbol in(select SYMBOL\t from  RMSC_ADJ_SYMBOLCHANGE where  efdate='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and TOSYMBOL is null)", con).ExecuteNonQuery();

                    // Variables.clg is checked for null and for the key before it is read, so a
                    // missing setting skips the update. These updates have no WHERE clause, so
                    // every row in the currency table gets the chosen exchange.
                    if (Variables.clg != null && Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "ICCL")
                    {
                        new OracleCommand("UPDATE RMSC_FXCOTRNMAST SET EXCHANGE = 'BSECD'", con).ExecuteNonQuery();
                    }
                    if (Variables.clg != null && Variables.clg.ContainsKey("CD") && Variables.clg["CD"] == "NSCCL")
                    {
                        new OracleCommand("UPDATE RMSC_FXCOTRNMAST SET EXCHANGE = 'NSECD'", con).ExecuteNonQuery();
                    }

                    // Moves all FO positions to one exchange and renames symbols through
                    // RMSC_SYMBOLMAP; NVL keeps the existing symbol when no mapping row matches.
                    // If the subquery returns more than one row for a symbol, Oracle raises an
                    // error, which lands in the catch below.
                    if (Variables.clg != null && Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "ICCL")
                    {
                        new OracleCommand("UPDATE RMSC_RMSTRNFO SET EXCHANGE = 'BSEFO',SYMBOL = NVL((SELECT NSESYMBOL FROM RMSC_SYMBOLMAP WHERE Bsesymbol = SYMBOL), symbol)", con).ExecuteNonQuery();
                    }
                    // Same rewrite in the other direction, mapping through the same table with the
                    // lookup and result columns swapped.
                    if (Variables.clg != null && Variables.clg.ContainsKey("FO") && Variables.clg["FO"] == "NSCCL")
                    {
                        new OracleCommand("UPDATE RMSC_RMSTRNFO SET EXCHANGE = 'NSEFO',SYMBOL = NVL((SELECT BSESYMBOL FROM RMSC_SYMBOLMAP WHERE nsesymbol = SYMBOL), symbol)", con).ExecuteNonQuery();
                    }


                }
                catch (Exception ee)
                {
                    LogWriter.Log(ee);
                }
                // Unions brought-forward ('BF') rows with non-zero quantity from the FO, currency
                // and commodity trade tables. It keeps only enabled segments and excludes any
                // exchange plus client code pair listed as a contra code. The outer query drops
                // contracts expiring before the business date and rows with no symbol, then nets
                // quantity per contract, client, source, pro flag and member. For example, +50 and
                // -50 for the same client and contract sum to 0 and are removed by HAVING. Missing
                // client ids fall back to clientcode and missing pro flags to '1'.
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,FOSYMBOL,EXPIRYDATE,STRIKEPRICE, OPTIONTYPE,nvl(sum(trn_qty),0)trn_qty,nvl(max(tradeprice),0)tradeprice,ORGCLIENTID ,TRN_SOURCE ,PRO_CLIENT ,TMID from (select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,Securityname FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE , OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,nvl(ORGCLIENTID,clientcode)ORGCLIENTID ,TRN_SOURCE ,NVL(PRO_CLIENT,'1')PRO_CLIENT ,TMID from RMSC_RMSTRNFO   where tradestatus='BF' and trn_qty<>0 AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE)   UNION ALL select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0) STRIKEPRICE, OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice ,nvl(ORGCLIENTID,clientcode)ORGCLIENTID,TRN_SOURCE,NVL(PRO_CLIENT,'1')PRO_CLIENT ,TMID  from RMSC_FXCOTRNMAST   where tradestatus='BF' AND trn_qty<>0 AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE) UNION ALL select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'XX')OPTIONTYPE, nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,nvl(ORGCLIENTID,clientcode) ORGCLIENTID,TRN_SOURCE ,NVL(PRO_CLIENT,'1')PRO_CLIENT,TMID  from RMSC_LCOTRNMAST   where tradestatus='BF' AND  trn_qty<>0 AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') AND EXCHaNGE||CLIENTCODE NOT IN(SELECT  segmentid||code FROM RMSC_CONTRA_CODE))   where EXPIRYDATE>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND  symbol is not null group by EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,FOSYMBOL,EXPIRYDATE,STRIKEPRICE, OPTIONTYPE,ORGCLIENTID ,TRN_SOURCE ,PRO_CLIENT ,TMID having sum(trn_qty)<>0", con));
                adp.Fill(ds, "ps03");
                // Created on first use; later calls append to the same list.
                if (Variables.cBfclntrow == null)
                    Variables.cBfclntrow = new List<Trades.brfow>();
                foreach (DataRow dr in ds.Tables["ps03"].Rows)
                {
                    // Exactly one trade class is constructed for each recognised exchange name,
                    // and the object is not kept here. A row with any other exchange gets no trade
                    // object but is still added to the list below.
                    if (dr["EXCHANGE"].ToString() == "NSEFO")
                        new Trades.NSEFOTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "BSEFO")
                        new Trades.BSEFOTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "MCXCD")
                        new Trades.MCXCDTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "NSECD")
                        new Trades.NSECDTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "MCX")
                        new Trades.MCXTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "NCDEX")
                        new Trades.NCDEXTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "MCXFO")
                        new Trades.MCXFOTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "BSECD")
                        new Trades.BSECDTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "BSECOM")
                        new Trades.BSECOMTrade(dr);
                    else if (dr["EXCHANGE"].ToString() == "NSECOM")
                        new Trades.NSECOMTrade(dr);

                    Variables.cBfclntrow.Add(new Trades.brfow(dr["EXCHANGE"].ToString(), dr));


                }


                con.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Failed to load PS03  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            // This is outside the try, so the success message is also shown after a failure that
            // was reported above.
            LogWriter.UpdateStatusMessage("Position file Sucessfully Loaded");

        }


        /// <summary>
        /// Loads the raw exchange position rows (TRN_SOURCE 'PS03', matched case-insensitively)
        /// without netting. Each row is passed to FONETPosition and appended to
        /// Variables.cBFexchrow. Unlike loadPS03, it does not exclude contra codes, and it applies
        /// the expiry filter inside each branch of the union.
        /// </summary>
        public static void loadExchPS03()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            try
            {

                LogWriter.UpdateStatusMessage("Exchange Position file  Start Loading");
                // Repeats the symbol-change delete and the NSE FO price fill from loadPS03 so this
                // method can run on its own. Repeating them changes nothing further unless the
                // tables changed in between.
                new OracleCommand("delete from RMSC_RMSTRNFO where symbol in(select SYMBOL from  RMSC_ADJ_SYMBOLCHANGE where  efdate='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and TOSYMBOL is null)", con).ExecuteNonQuery();
                new OracleCommand("update rmsc_rmstrnfo a set tradeprice=(select ltp from rmsc_spanforatep b  where b.instrument_type=a.instrument_type and b.symbol=a.symbol and b.expirydate=a.expirydate and nvl(b.strikeprice,0)=nvl(a.strikeprice,0) and b.option_type=a.optiontype and rownum=1) where tradeprice=0", con).ExecuteNonQuery();

                // Three branches, one per trade table, share the same column list. Currency and
                // commodity rows get an empty FOSYMBOL, and commodity rows default a missing
                // option type to 'XX'.
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("select   EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,Securityname FOSYMBOL,TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE , OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,NVL(ORGCLIENTID,CLIENTCODE)ORGCLIENTID,TRN_SOURCE ,TMID from RMSC_RMSTRNFO   where tradestatus='BF' and UPPER(TRN_SOURCE)='PS03' and symbol is not null and trn_qty<>0  AND trunc(EXPIRYDATE)>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1')  UNION ALL  select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0) STRIKEPRICE, OPTIONTYPE,nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice ,NVL(ORGCLIENTID,CLIENTCODE)ORGCLIENTID,TRN_SOURCE ,TMID  from RMSC_FXCOTRNMAST   where tradestatus='BF'  and UPPER(TRN_SOURCE)='PS03' AND trn_qty<>0 AND  trunc(EXPIRYDATE)>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1') UNION ALL  select  EXCHANGE, TRADESTATUS, INSTRUMENT_TYPE,SYMBOL,'',TRUNC(EXPIRYDATE)EXPIRYDATE,nvl(STRIKEPRICE,0)STRIKEPRICE,NVL(OPTIONTYPE,'XX')OPTIONTYPE, nvl(trn_qty,0)trn_qty,nvl(tradeprice,0)tradeprice,NVL(ORGCLIENTID,CLIENTCODE)ORGCLIENTID,TRN_SOURCE, TMID  from RMSC_LCOTRNMAST   where tradestatus='BF' and  UPPER(TRN_SOURCE)='PS03' AND  trn_qty<>0 AND  trunc(EXPIRYDATE)>='" + Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND EXCHANGE IN(SELECT SEGMENT_NAME FROM RMSC_SEGMENT_INFO WHERE ENABLED='1')",con));

                adp.Fill(ds, "ps03");
                // As in loadPS03, the list is only created when null and is appended to on every
                // call.
                if (Variables.cBFexchrow == null)
                    Variables.cBFexchrow = new List<Trades.brfow>();
                foreach (DataRow dr in ds.Tables["ps03"].Rows)
                {
                    // Constructed once per row; the object is not kept by this loop.
                    new RMS.Reports.FONETPosition(dr);

                    Variables.cBFexchrow.Add(new Trades.brfow(dr["EXCHANGE"].ToString(), dr));
                }


                con.Close();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Failed to load Exchange  PS03  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Position file Sucessfully Loaded");

        }
       

        /// <summary>
        /// Reads today's corporate-action adjustments and rewrites stored prices, strikes and
        /// quantities to match. The selection uses the database's trunc(sysdate), not
        /// Variables.BusinessDate. Adjustments are applied through bound parameters, and finally
        /// every custom-source ('CUS') position is relabelled 'POS'.
        /// </summary>
        public static void loadAdjustment()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            LogWriter.UpdateStatusMessage("Adjustment Positionfile  Start Loading");
            try
            {
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("select EFDATE,SEGMENT,SYMBOL,ADJFACTOR,ADJ_TYPE from RMSC_ADJ_CONTRACTS where efdate=trunc(sysdate)", con));
                adp.Fill(ds, "adj");
                foreach (DataRow dr in ds.Tables["adj"].Rows)
                {
                    // The constructed object isn't kept by this loop; the loop below reads
                    // Variables.cAdjContracts instead.
                    new Adj_contract(dr);
                }
                if (Variables.cAdjContracts != null)
                {
                    foreach (Adj_contract a in Variables.cAdjContracts.Values)
                    {
                        // Segment and type are compared as exact, case-sensitive strings, so an
                        // adjustment for any other segment or with any other type changes nothing.
                        // The symbol is upper-cased before binding.
                        if (a.Segment == "NSEFO")
                        {
                            // For NSEFO, Multiply divides futures LTP (option_type 'FX') and
                            // option strikes by the factor, and multiplies quantities on custom
                            // positions. With factor 2, a strike of 1000 becomes 500 and a
                            // quantity of 50 becomes 100, so strike times quantity is unchanged.
                            // In the trade table, only 'CUS' rows are changed.
                            if (a.Adj_type == "Multiply")
                            {
                                ExecuteAdjustment(con, "update rmsc_spanforatep set LTP=LTP/:factor where option_type='FX' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                                ExecuteAdjustment(con, "update rmsc_spanforatep set strikeprice=strikeprice/:factor where option_type!='FX' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                                ExecuteAdjustment(con, "update RMSC_RMSTRNFO set strikeprice=strikeprice/:factor,TRN_QTY=TRN_QTY*:factor  where optiontype!='FX' AND TRN_SOURCE='CUS' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                                ExecuteAdjustment(con, "update RMSC_RMSTRNFO set TRN_QTY=TRN_QTY*:factor  where optiontype='FX' AND TRN_SOURCE='CUS' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                            else if (a.Adj_type == "Subtract")
                            {
                                // Subtract takes the factor off futures LTP, option strikes and
                                // custom option positions' strikes; quantities and custom futures
                                // positions are left alone. With factor 20, a strike of 1000
                                // becomes 980.
                                ExecuteAdjustment(con, "update rmsc_spanforatep set LTP=LTP-:factor where option_type='FX' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                                ExecuteAdjustment(con, "update rmsc_spanforatep set strikeprice=strikeprice-:factor where option_type!='FX' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                                ExecuteAdjustment(con, "update RMSC_RMSTRNFO set strikeprice=strikeprice-:factor where optiontype!='FX' AND TRN_SOURCE='CUS' AND symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                        }
                        else if (a.Segment == "BSEFO")
                        {
                            // BSEFO and MCXFO adjustments only touch strike prices in their own
                            // LTP tables, with no option type filter and no position changes.
                            if (a.Adj_type == "Multiply")
                            {
                                ExecuteAdjustment(con, "update rmsc_spanBforatep set strikeprice=strikeprice/:factor where symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                            else if (a.Adj_type == "Subtract")
                            {
                                ExecuteAdjustment(con, "update rmsc_spanBforatep set strikeprice=strikeprice-:factor where symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                        }
                        else if (a.Segment == "MCXFO")
                        {
                            if (a.Adj_type == "Multiply")
                            {
                                ExecuteAdjustment(con, "update rmsc_spanMforatep set strikeprice=strikeprice/:factor where symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                            else if (a.Adj_type == "Subtract")
                            {
                                ExecuteAdjustment(con, "update rmsc_spanMforatep set strikeprice=strikeprice-:factor where symbol=:symbol", a.AdjFactor, a.Symbol.ToUpper());
                            }
                        }
                    }
                }
                // Runs even when no adjustment applied. The quantity and strike updates above only
                // match 'CUS', so relabelling those rows 'POS' keeps a later call from adjusting
                // the same positions again.
                new OracleCommand("update RMSC_RMSTRNFO set TRN_SOURCE='POS' where  TRN_SOURCE='CUS'", con).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Adjustment to load PS03  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Adjustment Position file Sucessfully Loaded");

        }

        /// <summary>
        /// Runs one statement with the factor and symbol bound by name. ODP.NET binds by position
        /// by default, and statements such as the custom-position quantity update use :factor
        /// twice. Name binding lets both occurrences take the single factor parameter.
        /// </summary>
        private static void ExecuteAdjustment(OracleConnection con, string sql, object factor, string symbol)
        {
            OracleCommand cmd = new OracleCommand(sql, con);
            cmd.BindByName = true;
            cmd.Parameters.Add(new OracleParameter("factor", factor));
            cmd.Parameters.Add(new OracleParameter("symbol", symbol));
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Reads the same day's adjustment rows as loadAdjustment but only constructs an
        /// Adj_contract1 for each; no table is updated.
        /// </summary>
        public static void loadAdjustment1()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            LogWriter.UpdateStatusMessage("Adjustment Positionfile  Start Loading");
            try
            {
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("select EFDATE,SEGMENT,SYMBOL,ADJFACTOR,ADJ_TYPE from RMSC_ADJ_CONTRACTS where efdate=trunc(sysdate)", con));
                adp.Fill(ds, "adj");
                foreach (DataRow dr in ds.Tables["adj"].Rows)
                {
                    new Adj_contract1(dr);
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Adjustment to load PS03  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Adjustment Position file Sucessfully Loaded");

        }

        /// <summary>
        /// Rebuilds Variables.CustMaping from rmsc_custmapping. The dictionary is cleared before
        /// the query runs, so if the query fails the map is left empty rather than holding its
        /// previous contents.
        /// </summary>
        public static void loadCustmapping()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            if (Variables.CustMaping == null)
                Variables.CustMaping = new ConcurrentDictionary<string, custmapping>();
            else
                Variables.CustMaping.Clear();
            OracleDataAccess.GetConnection(ref con);
            LogWriter.UpdateStatusMessage("Custmapping  Start Loading");
            try
            {
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("SELECT exchange, cpcode, clientcode FROM rmsc_custmapping", con));
                adp.Fill(ds, "adj");
                foreach (DataRow dr in ds.Tables["adj"].Rows)
                {
                    custmapping cs = new custmapping();
                    cs.Exchange = dr["EXCHANGE"].ToString();
                    cs.CpCode = dr["CPCODE"].ToString();
                    cs.ClientCode = dr["CLIENTCODE"].ToString();
                    // The key is exchange and cpcode joined with no separator, so 'NSEFO' and 'C1'
                    // give 'NSEFOC1'. When two rows give the same key, the first one read is kept
                    // and later ones are skipped.
                    if (!Variables.CustMaping.ContainsKey(cs.Exchange + cs.CpCode))
                    {
                        Variables.CustMaping.TryAdd(cs.Exchange + cs.CpCode, cs);
                    }
                }
               
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Custmapping  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Custmapping file Sucessfully Loaded");

        }
        /// <summary>
        /// Applies today's symbol changes to cached rate objects in memory rather than to tables.
        /// For each change in NSEFO, BSEFO or MCXFO, every cached rate whose symbol equals the
        /// change's target symbol has its LTP and previous close rescaled. Changes in other
        /// segments are ignored.
        /// </summary>
        public static void loadSymbolClose()
        {
            OracleConnection con = null;
            DataSet ds = new DataSet();
            OracleDataAccess.GetConnection(ref con);
            LogWriter.UpdateStatusMessage("Adjustment Symbol CHANGE Positionfile  Start Loading");
            try
            {
                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand("select EFDATE,SEGMENT,SYMBOL,TOSYMBOL,ADJFACTOR,ADJ_TYPE from RMSC_ADJ_SYMBOLCHANGE where efdate=trunc(sysdate)", con));
                adp.Fill(ds, "adj");
                foreach (DataRow dr in ds.Tables["adj"].Rows)
                {
                    // As with Adj_contract, the loop below reads Variables.cAdjsymbolClose rather
                    // than these objects.
                    new Adj_Symbolclose(dr);
                }
                if (Variables.cAdjsymbolClose != null)
                {
                    foreach (Adj_Symbolclose a in Variables.cAdjsymbolClose.Values)
                    {
                        if (a.Segment == "NSEFO")
                        {

                            if (Variables.cNSEFORateSymbol != null)
                            {
                                // Every cached rate is scanned for each symbol change, and each
                                // cache is null-checked first.
                                foreach (NSEFORate o in Variables.cNSEFORateSymbol.Values)
                                {
                                    if (o.Symbol == a.ToSymbol)
                                    {
                                        // Rates with LTP 0 are skipped entirely, so their previous
                                        // close is not rescaled either. 'Multiply' divides both
                                        // prices by the factor, and any other type multiplies
                                        // them. With factor 2, an LTP of 400 becomes 200 under
                                        // Multiply and 800 otherwise.
                                        if (o.Ltp != 0)
                                        {
                                            if (a.Adj_type == "Multiply")
                                            {
                                                o.Ltp = o.Ltp / (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice / (double)a.AdjFactor;
                                            }
                                            else
                                            {
                                                o.Ltp = o.Ltp * (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice * (double)a.AdjFactor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (a.Segment == "BSEFO")
                        {
                            // Same rescaling, applied to the BSE FO rate cache.
                            if (Variables.cBSEFORateSymbol != null)
                            {
                                foreach (BSEFORate o in Variables.cBSEFORateSymbol.Values)
                                {
                                    if (o.Symbol == a.ToSymbol)
                                    {
                                        if (o.Ltp != 0)
                                        {
                                            if (a.Adj_type == "Multiply")
                                            {
                                                o.Ltp = o.Ltp / (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice / (double)a.AdjFactor;
                                            }
                                            else
                                            {
                                                o.Ltp = o.Ltp * (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice * (double)a.AdjFactor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (a.Segment == "MCXFO")
                        {
                            // Same rescaling, applied to the MCX FO rate cache.
                            if (Variables.cMCXFORateSymbol != null)
                            {
                                foreach (MCXFORate o in Variables.cMCXFORateSymbol.Values)
                                {
                                    if (o.Symbol == a.ToSymbol)
                                    {
                                        if (o.Ltp != 0)
                                        {
                                            if (a.Adj_type == "Multiply")
                                            {
                                                o.Ltp = o.Ltp / (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice / (double)a.AdjFactor;
                                            }
                                            else
                                            {
                                                o.Ltp = o.Ltp * (double)a.AdjFactor;
                                                o.PreclosePrice = o.PreclosePrice * (double)a.AdjFactor;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
                System.Windows.Forms.MessageBox.Show("Adjustment to load PS03  due to :- " + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }

            LogWriter.UpdateStatusMessage("Adjustment Position file Sucessfully Loaded");

        }
    }
}
