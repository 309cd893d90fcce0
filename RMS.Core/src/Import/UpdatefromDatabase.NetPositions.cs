/*
 * Copies open positions from a source Oracle database, reached through the database link named by
 * Db (the text after each '@'), into local RMS tables as brought-forward rows tagged with
 * TRN_SOURCE 'POS', or 'CUS' in one custodian branch. UpdateNetpos first builds a price fragment
 * and a date predicate from appSettings. It purges earlier 'POS' rows when the class-level Delete
 * flag is set, then chooses a branch from the Db name and runs one INSERT ... SELECT per segment.
 * Most inserts run only when GetUpdate returns true for a segment code and updtype.NETPOS, and
 * each sits in its own try/catch, so a failing statement is logged and the next one still runs.
 * RateDate and Delete are read from, and Delete written back to, the partial class.
 */
using System;
using System.Linq;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Configuration;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Logs;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is both the database-link name spliced into every FROM clause and the key for
        /// choosing a branch. Nothing is returned: results exist only as rows in the local tables,
        /// and errors appear only through LogWriter.
        /// </summary>
        private void UpdateNetpos(string Db)
        {
            // Script holds the current statement and is overwritten before each execution, so
            // catch blocks that log it record the statement that just failed. trdprice and
            // FOTradePrice are select-list fragments ending in the alias TRADEPRICE, and
            // OrgExpression is an optional extra WHERE predicate; all three are spliced into the
            // SQL text below.
            string Script = string.Empty, trdprice = string.Empty, OrgExpression = string.Empty, FOTradePrice = string.Empty;

            OracleConnection Cnn = null;
            // Cnn is filled through the ref parameter, and every command in this method runs on
            // that one connection.
            OracleDataAccess.GetConnection(ref Cnn);

            // subscript gets an extra UNION ALL branch only in the non-team-wise SHIL path when
            // the BFPOS parameter is "Y"; otherwise it stays empty and concatenating it leaves the
            // query unchanged.
            string subscript = string.Empty;
            string subscript1 = string.Empty;

            string segment = string.Empty;
            // The prefix test is case-insensitive and needs more than four characters. For
            // example, "shilX" upper-cases to "SHILX", its first four characters match, and the
            // segment becomes "SHIL". A name of exactly four characters skips the test and is used
            // unchanged.
            if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
            {
                segment = "SHIL";
            }
            else
            {
                // Any other name is used as is, and the switch compares it case-sensitively, so a
                // name that matches no label exactly falls to default.
                segment = Db;
            }

            // The outer try catches what the per-statement catches do not: the purge deletes,
            // PrevBusinessDate lookups made while the SQL strings are built, and loadCttMaster.
            // When it fires, every remaining statement of the chosen branch is skipped.
            try
            {
                // AppSettings returns null for a missing key, so any value other than exactly "Y",
                // absence included, selects the zero-price fragments.
                if (ConfigurationManager.AppSettings["NetPositionAvgRate"] == "Y")
                {
                    // Volume-weighted average per group. For example, +10 at 100 and +30 at 120
                    // give (1000+3600)/40 = 115, and +10 at 100 with -4 at 110 give (1000-440)/6 ≈
                    // 93.33. Every query using it keeps only groups with HAVING sum(trn_qty) != 0,
                    // so the divisor is non-zero for the rows that survive.
                    trdprice = "sum(TRN_QTY*tradeprice)/sum(TRN_QTY) TRADEPRICE";
                    // Same weighting as above, but the quantity for each row is chosen by exchange
                    // through DECODE, TRN_QTY for one exchange and UNIT for the other, matching
                    // the TRN_QTY column of the commodity inserts. Any other exchange would give
                    // NULL, and those queries exclude such rows by their IN filter.
                    FOTradePrice = "sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)*tradeprice)/sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRADEPRICE";
                }
                else
                {
                    // A literal zero keeps the same column position and TRADEPRICE alias, so the
                    // INSERT column lists still line up with the SELECT lists.
                    trdprice = "0 TRADEPRICE";
                    FOTradePrice = "0 TRADEPRICE";

                }

                if (ConfigurationManager.AppSettings["FromDateinNetposition"] == "Y")
                {
                    // The leading " and " lets this predicate be appended directly after another
                    // condition. Only the F&O (CAP) queries splice it in, capping trade_date at
                    // RateDate.
                    OrgExpression = " and  trade_date<='" + RateDate + "' ";
                }
                else
                {
                    // An empty string adds nothing to the F&O WHERE clauses, so every trade date
                    // qualifies.
                    OrgExpression = string.Empty;
                }


                // When Delete is true, rows with TRN_SOURCE 'POS' are removed from the four target
                // tables before reloading, so reloaded positions replace earlier ones instead of
                // adding to them. Rows tagged 'CUS' are not touched by this purge.
                if (Delete == true)
                {

                    // These deletes have no try of their own. If one throws, control goes to the
                    // outer catch, Delete stays true, and none of the inserts below run on this
                    // call.
                    new OracleCommand("DELETE FROM rmsc_Lcotrnmast WHERE  TRN_SOURCE='POS'", Cnn).ExecuteNonQuery();
                    new OracleCommand("DELETE FROM rmsc_fxcotrnmast WHERE  TRN_SOURCE='POS'", Cnn).ExecuteNonQuery();
                    new OracleCommand("DELETE FROM RMSC_RMSTRNFO WHERE  TRN_SOURCE='POS'", Cnn).ExecuteNonQuery();
                    new OracleCommand("DELETE FROM RMSC_RMSTRDGCX WHERE  TRN_SOURCE='POS'", Cnn).ExecuteNonQuery();
                    // Clearing the flag makes later calls on this instance append without purging,
                    // until something sets Delete true again.
                    Delete = false;
                }
                // Each case label corresponds to a kind of source database: the commodity and
                // currency cases fill one table each, the SHIL-style cases fill several, and
                // default fills only the F&O table.
                switch (segment)
                {

                    // Commodity positions go into rmsc_Lcotrnmast, but only when GetUpdate
                    // approves segment "COM".
                    case "COMDATA":

                        if (GetUpdate(Db, "COM", updtype.NETPOS))
                        {
                            // The query joins the trade table to partymst and partymst_fixes on
                            // client code and exchange, keeps contracts expiring on or after
                            // RateDate, and skips client codes equal to an exchange code. It nets
                            // quantity per exchange, client and contract. NVL maps a NULL
                            // tradestatus to 'ZZ' so those rows survive the NOT IN; without it NOT
                            // IN yields unknown and drops them. HAVING drops flat contracts, for
                            // example +5 and -5 netting to 0.
                            Script = @" insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY," + FOTradePrice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE 
from  COtrnmast@" + Db + @" c, partymst@" + Db + @" a, partymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and expirydate>='" + RateDate + @"' and  
nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  AND C.EXCHANGE IN('MCX','NCDEX') 
and clientcode NOT IN('MCX','NCDEX')  group by  c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";

                            try
                            {
                                // Each insert has its own try, so a failure here is logged and the
                                // method continues to break rather than aborting.
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                // Only the exception is logged here, not the SQL text, unlike
                                // several of the SHIL-style catches further down.
                                LogWriter.WriteLog(this, Ex);
                            }
                        }

                        break;

                    // Currency positions go into rmsc_fxcotrnmast, but only when GetUpdate
                    // approves segment "CUR".
                    case "FXDATA":
                        if (GetUpdate(Db, "CUR", updtype.NETPOS))
                        {
                            // Quantity is summed from unit. The exchange DECODE rewrites the three
                            // source exchange codes to their currency-segment codes and passes any
                            // other code through unchanged. TRADE_DATE is the previous business
                            // date stored under the currency key and is inserted as text in
                            // dd-MMM-yyyy form.
                            Script = @" insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(unit) QTY," + trdprice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCXCD"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, 
 DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,
'POS' TRN_SOURCE from  cotrnmast@" + Db + @" c, partymst@" + Db + @" a, partymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and 
expirydate>='" + RateDate + @"' and  nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  
AND C.EXCHANGE IN('MCXSE','NSE','BSE') and clientcode NOT IN('MCXSE','BSE','NSE')  group by  c.exchange, 
clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                            // A failure is logged and execution falls through to break.
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }

                        break;


                    // Builds the same commodity statement as the COMDATA case, against the same
                    // partymst and partymst_fixes tables.
                    case "COMPRO":

                        if (GetUpdate(Db, "COM", updtype.NETPOS))
                        {
                            Script = @" insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY," + FOTradePrice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE 
from  COtrnmast@" + Db + @" c, partymst@" + Db + @" a, partymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and expirydate>='" + RateDate + @"' and  
nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  AND C.EXCHANGE IN('MCX','NCDEX') 
and clientcode NOT IN('MCX','NCDEX')  group by  c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";

                            // A failure here is logged without the SQL text.
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }


                        break;

                    // Builds the same currency statement as the FXDATA case, against cotrnmast and
                    // partymst.
                    case "FXPRO":
                        if (GetUpdate(Db, "CUR", updtype.NETPOS))
                        {
                            Script = @" insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(unit) QTY," + trdprice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCXCD"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, 
 DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,
'POS' TRN_SOURCE from  cotrnmast@" + Db + @" c, partymst@" + Db + @" a, partymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and 
expirydate>='" + RateDate + @"' and  nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  
AND C.EXCHANGE IN('MCXSE','NSE','BSE') and clientcode NOT IN('MCXSE','BSE','NSE')  group by  c.exchange, 
clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                            // A failure here is logged without the SQL text.
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }

                        break;
                    // Runs up to three independently gated inserts for commodity, currency and
                    // F&O. Any combination of them may run, depending on what GetUpdate returns
                    // for each segment code.
                    case "SHILPI":
                        if (GetUpdate(Db, "COM", updtype.NETPOS))
                        {


                            // Same shape as the COMDATA statement, but the party tables are the
                            // CO-prefixed ones in the linked database.
                            Script = @" insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY," + FOTradePrice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE 
from  COtrnmast@" + Db + @" c, COpartymst@" + Db + @" a, COpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and expirydate>='" + RateDate + @"' and  
nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  AND C.EXCHANGE IN('MCX','NCDEX') 
and clientcode NOT IN('MCX','NCDEX')  group by  c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                // The failing statement text is written to the log after the
                                // exception.
                                LogWriter.WriteLog(Script);
                            }
                        }
                        // The currency insert reads fxtrnmast with the fx-prefixed party tables,
                        // and takes its trade date from a different PrevBusinessDate key than the
                        // FXDATA case.
                        if (GetUpdate(Db, "CUR", updtype.NETPOS))
                        {
                            Script = @" insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(unit) QTY," + trdprice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["NSECD"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, 
 DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,
'POS' TRN_SOURCE from  fxtrnmast@" + Db + @" c, fxpartymst@" + Db + @" a, fxpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and 
expirydate>='" + RateDate + @"' and  nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  
AND C.EXCHANGE IN('MCXSE','NSE','BSE') and clientcode NOT IN('MCXSE','BSE','NSE')  group by  c.exchange, 
clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }
                        // F&O positions go into RMSC_RMSTRNFO. The expiry cutoff here is the
                        // previous business date rather than RateDate, and OrgExpression is
                        // appended when configured.
                        if (GetUpdate(Db, "CAP", updtype.NETPOS))
                        {
                            // The inner select nets quantity per exchange, client and contract.
                            // The outer DECODE on EXCH has no default, so an exchange outside the
                            // three listed becomes NULL. The instrument-type DECODE ends with
                            // INSTRUMENT_TYPE as its default, so unlisted types pass through
                            // unchanged. Oracle's DECODE uses the first match, so a repeated
                            // search value has no further effect.
                            Script = @" INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty, TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) 
 SELECT DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, 
clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,
'" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + @"' TRADE_DATE,TRADEPRICE,NETPRICE 
 FROM  
(select  EXCH ,clientcode,symbol,instrument_type,expirydate,strikeprice,optiontype,securityname,sum(trn_qty) TRN_QTY,segment," + trdprice + @",0 NETPRICE  
from fotrnmast_view@" + Db + @",partymst@" + Db + @" 
where expirydate>='" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' " + OrgExpression + @" and nvl(tradestatus,'ZZ') not in ('BF','CF') 
and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code 
group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment 
 having sum(trn_qty) !=0)";

                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }



                        break;

                    // Two modes, chosen by the CTCLTEAMWISE appSetting. The team-wise path
                    // rebuilds helper tables and loads brought-forward rows attributed to team
                    // codes, without consulting GetUpdate. The other path uses the GetUpdate-gated
                    // net-position queries.
                    case "SHIL":
                        #region SHIL
                        if (ConfigurationManager.AppSettings["CTCLTEAMWISE"] == "Y")
                        {


                            // TRUNCATE is DDL in Oracle: it commits implicitly and cannot be
                            // rolled back. The table is emptied so the insert further down
                            // rebuilds it instead of appending. If truncation fails, it is logged
                            // and that insert still runs on top of the old rows.
                            Script = "TRUNCATE TABLE RMSC_BRANCHFILE";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }

                            // The holdings table is emptied here but refilled only by the
                            // cash-holding insert near the end of this branch. If that insert
                            // fails, the table stays empty.
                            Script = "TRUNCATE TABLE RMSC_RMSBENHOLDING";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }

                            // Each team/CTCL mapping row whose dateto equals the fixed literal
                            // becomes one branch-file row with USERID 0 and recordtype 'T'.
                            // SEGMENT||EXCHANGE joins the two codes with no separator into one
                            // lookup key for the DECODE. A pair not listed maps to '', which
                            // Oracle stores as NULL.
                            Script = "INSERT INTO RMSC_BRANCHFILE(USERID,CLIENTID, recordtype, station, proclient, ctclid) " +
                                  " SELECT 0 USERID,TEAMCODE,'T' RECTYPE, " +
                                  " DECODE(SEGMENT||EXCHANGE,'FXFBSE','BSECD','FXFNSE','NSECD','FXFMCXSE','MCXCD','FONFO','NSEFO','FOBFO','BSEFO','FOMFO','MCXFO','CAPNSE','NSEEQ','CAPBSE','BSEEQ','CAPMCX','MCXEQ','DGCXDGCX','DGCX','COMMCX','MCX','') EXCH, " +
                                  " TEAMCODE,CTCLID  FROM sysadm.TEAMCTCLMASTER@" + Db + " WHERE dateto='31-DEC-2050'";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                // The statement text is logged so the failing SQL can be
                                // inspected.
                                LogWriter.WriteLog(Script);
                            }



                            //-- BF CURRENCY 
                            Script = "INSERT INTO RMSC_FXCOTRNMAST(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE,CTCLTERMID) " +
                                  "select  f.TRADE_DATE,f.INSTRUMENT_TYPE,f.SYMBOL,f.EXPIRYDATE,f.STRIKEPRICE,decode(f.OPTIONTYPE,'FF','FX',f.OPTIONTYPE),decode(SYMBOL,'JPYINR',f.trn_qty/100000,f.trn_qty/1000),f.tradeprice,f.NETPRICE,NVL(e.teamcode,f.clientcode),NVL(e.teamcode,f.clientcode),'POS' TRN_SOURCE,f.TRADESTATUS,f.OPENCLOSFLAG,DECODE(f.EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',f.EXCHANGE),f.foctcltermid " +
                                  "from sysadm.bfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e " +
                                  "where nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid) and  f.trade_date between e.datefr and e.dateto and substr(f.exchange,1,1) = substr(e.exchange,1,1) and " +
                                  " e.rectype=2 and e.Segment='FXF' and " +
                                  " product='FXF' AND tradestatus='BF' AND TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'"; 


                            try
                            {
                                // Each team-wise insert has its own try, so later segments still
                                // load when this one fails.
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }
                            //-- COMMODITY

                            Script = "INSERT INTO RMSC_LCOTRNMAST(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE, TRN_QTY,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE,CTCLTERMID) " +
                            "select f.TRADE_DATE,f.INSTRUMENT_TYPE,f.SYMBOL,f.EXPIRYDATE,f.STRIKEPRICE,decode(f.OPTIONTYPE,'FF','FX',f.OPTIONTYPE) optiontype,DECODE(F.EXCHANGE,'NCDEX',F.TRN_QTY,'MCX',F.UNIT) TRN_QTY,f.tradeprice,f.NETPRICE,NVL(e.teamcode,f.clientcode) clientcode,NVL(e.teamcode,f.clientcode) orgclientid,'POS' TRN_SOURCE,f.TRADESTATUS,f.OPENCLOSFLAG,f.EXCHANGE ,f.foctcltermid " +
                            "from sysadm.cobfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e " +
                            "where nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid) and  f.trade_date between e.datefr and e.dateto and substr(f.exchange,1,1) = substr(e.exchange,1,1) and " +
                            " e.rectype=2 and e.Segment='COM' " +
                            " AND f.EXPIRYDATE >= F.TRADE_DATE and " +
                            " product='COM' AND tradestatus='BF' AND TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'";
                          



                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }

                            //-- EQ

                            Script = string.Empty;
                            // Loads F&O BF rows with the team join, excluding three house client
                            // codes. The exchange DECODE rewrites the three source codes to F&O
                            // codes and passes others through. The CL-to-BF DECODE makes no
                            // difference here because only BF rows are selected.
                            Script = "INSERT INTO RMSC_RMSTRNFO(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE,CTCLTERMID)" +
                            "select  f.TRADE_DATE,f.INSTRUMENT_TYPE,f.SYMBOL,f.EXPIRYDATE,f.STRIKEPRICE,decode(f.OPTIONTYPE,'FF','FX',f.OPTIONTYPE),f.trn_qty,f.tradeprice,f.NETPRICE,NVL(e.teamcode,f.clientcode),NVL(e.teamcode,f.clientcode),'POS' TRN_SOURCE,decode(f.TRADESTATUS,'CL','BF',f.TRADESTATUS),f.OPENCLOSFLAG,DECODE(f.EXCHANGE,'NSE','NSEFO','MCX','MCXFO','BSE','BSEFO',f.EXCHANGE), " +
                            "f.foctcltermid " +
                            "from sysadm.bfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e " +
                            "where nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid) and  f.trade_date between e.datefr and e.dateto and substr(f.exchange,1,1) = substr(e.exchange,1,1) and " +
                            " product='FO' and " +
                            " e.rectype=2 and e.Segment='FO'  and f.clientcode not in('CBSE','CNSE','FONSE') AND tradestatus ='BF'  AND TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'";


                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }

                            Script = string.Empty;
                            // Differs from the previous insert only in selecting CL rows that have
                            // a non-null adj_flag. The DECODE on TRADESTATUS stores them as BF, so
                            // RMSC_RMSTRNFO ends up with both kinds labelled BF.
                            Script = "INSERT INTO RMSC_RMSTRNFO(TRADE_DATE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE,CTCLTERMID)" +
                            "select  f.TRADE_DATE,f.INSTRUMENT_TYPE,f.SYMBOL,f.EXPIRYDATE,f.STRIKEPRICE,decode(f.OPTIONTYPE,'FF','FX',f.OPTIONTYPE),f.trn_qty,f.tradeprice,f.NETPRICE,NVL(e.teamcode,f.clientcode),NVL(e.teamcode,f.clientcode),'POS' TRN_SOURCE,decode(f.TRADESTATUS,'CL','BF',f.TRADESTATUS),f.OPENCLOSFLAG,DECODE(f.EXCHANGE,'NSE','NSEFO','MCX','MCXFO','BSE','BSEFO',f.EXCHANGE), " +
                            "f.foctcltermid " +
                            "from sysadm.bfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e " +
                            "where nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid) and  f.trade_date between e.datefr and e.dateto and substr(f.exchange,1,1) = substr(e.exchange,1,1) and " +
                            " product='FO' and " +
                            " e.rectype=2 and e.Segment='FO'  and f.clientcode not in('CBSE','CNSE','FONSE') AND tradestatus='CL' and adj_flag is not null  AND TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'";
                       

                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }

                            //-- Cash Hold


                            Script = "insert into RMSC_RMSBENHOLDING( CLIENTCD,SEGMENT, SYMBOL,series, QTY,BEN_HOLDING,NONPOA_DPHOLDING,POA_DPHOLDING,POP, VALUE,NSESYMBOL,NSESERIES,BSESYMBOL,MCXSYMBOL,MCXSERIES,ISINCODE) " +
                                  " " +
                                  "sElect cl CLIENTCD,DECODE(STN,'N','NSEEQ','B','BSEEQ','A','MCXEQ') EXCHANGE, " +
                                  "DECODE(STN,'N',NSESYMBOL,'B',BSESYMBOL,'A',MCXSYMBOL) SYMBOL,DECODE(STN,'N',NSESERIES,'B','BO','A',MCXSERIES)  SERIES, " +
                                  "QTY,QTY BENHOLDING ,0,0,0,QTY*TRADEPRICE VALUE, " +
                                   " NSESYMBOL,NSESERIES,BSESYMBOL,MCXSYMBOL,MCXSERIES,ISINCODE  " +
                                  "from " +
                                  "( " +
                                  "sELECT CL,TRN_SCRIP,SUM(TRN_QTY) QTY,MAX(TRADEPRICE)TRADEPRICE  FROM  " +
                                  "(select TRN_SCRIP, f.trn_qty,f.tradeprice,NVL(e.teamcode,f.clientcode)CL,NVL(e.teamcode,f.clientcode)CL1, " +
                                  " DECODE(f.EXCHANGE,'NSE','NSEEQ','MCX','MCXEQ','BSE','BSEEQ',f.EXCHANGE)EX, f.foctcltermid from sysadm.bfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e " +
                                  "   where nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid)  " +
                                  "  and  f.trade_date between e.datefr and e.dateto  " +
                                  "  and f.exchange=E.exchange " +
                                  " and product='CAP'  " +
                                  "  and  e.rectype=2  " +
                                  "  and e.Segment='CAP'  " +
                                  "  and f.clientcode not in('CBSE','CNSE','FONSE')  " +
                                  "  AND tradestatus in('BF','CL')  " +
                                  "  AND  TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "') GROUP BY  CL,TRN_SCRIP HAVING SUM(TRN_QTY)<>0   " +
                                  "),  " +
                                  "(Select sh_code ,max(nsesymbol) NSESYMBOL,max(nseseries) NSESERIES ,max(mcxsymbol) MCXSYMBOL,max(mcxseries) MCXSERIES,max(bsesymbol) BSESYMBOL,MAX(STN) STN,MAX(ISINCODE) ISINCODE from  " +
                                  "   	(select sh_code,sh_symbol nsesymbol,sh_series nseseries ,'' mcxsymbol,'' mcxseries,'' bsesymbol, 'N' STN, ISINCODE from sysadm.sharemst@" + Db + " where sh_symbol is not null  " +
                                  "    union all " +
                                  "    select scripcd sh_code,'' nsesymbol ,'' nseseries,symbol mcxsymbol,series mcxseries,'' bsesymbol,STNCODE,'' ISINCODE from sysadm.nodfile@" + Db + "  where stncode='A' and symbol is not null " +
                                  "    union all " +
                                  "	select scripcd sh_code,'' nsesymbol ,'' nseseries,'' mcxsymbol,'' mcxseries,symbol bsesymbol,STNCODE,'' ISINCODE from sysadm.nodfile@" + Db + "  where stncode='B' and symbol is not null " +
                                  " ) " +
                                  "group by sh_code) where trn_scrip=sh_code";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }







                            //-- BF DGCX



                            Script = string.Empty;
                            // Loads DGCX BF rows, taking quantity from unit, currency from cur and
                            // contractid from the contract table's uniqueid. The extra join on
                            // securityname = contname limits rows to contracts present in
                            // dgcontracts for that exchange, so a trade with no matching contract
                            // name is not inserted.
                            Script = "INSERT INTO RMSC_RMSTRDGCX(POSDATE,INSTRUMENTTYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,trn_qty,tradeprice,NETPRICE,clientcode,ORGCLIENTID,TRN_SOURCE,TRADESTATUS,OPENCLOSFLAG,EXCHANGE,CTCLTERMID,CURR,contractid)" +
                            "select  f.TRADE_DATE,f.INSTRUMENT_TYPE,f.SYMBOL,f.EXPIRYDATE,f.STRIKEPRICE,decode(f.OPTIONTYPE,'FF','FX',f.OPTIONTYPE),f.unit,f.tradeprice,f.NETPRICE,NVL(e.teamcode,f.clientcode), " +
                            "NVL(e.teamcode,f.clientcode),'POS' TRN_SOURCE,f.TRADESTATUS,f.OPENCLOSFLAG, " +
                            "DECODE(f.EXCHANGE,'NSE','NSEFO','MCX','MCXFO','BSE','BSEFO',f.EXCHANGE), " +
                            "f.foctcltermid,f.cur,uniqueid " +
                            "from sysadm.dgbfcftrnmast@" + Db + " f,sysadm.teamctclmaster@" + Db + " e, sysadm.dgcontracts@" + Db + " g where " +

                            "nvl(f.foctcltermid,f.userid)=nvl(e.ctclid,e.userid) " +
                            "and f.securityname=g.contname " +
                            "and  f.trade_date between e.datefr and e.dateto  " +
                            "and substr(f.exchange,1,1) = substr(e.exchange,1,1)  " +
                            "and product='DGCX'  " +
                            "and  e.rectype=2  " +
                            "and e.Segment='DGCX'  " +
                            "AND g.exchange='DGCX' " +
                            "and f.clientcode not in('CBSE','CNSE','FONSE','MCOMM')  " +
                            " AND tradestatus='BF' AND TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "'";
                            try
                            {

                                // The statement is always built, but it executes only when the
                                // segment dictionary has a "DGCX" key. Otherwise nothing runs and
                                // nothing is logged.
                                if (RMS.Global.Variables.cSegmentInfo.ContainsKey("DGCX"))
                                {
                                    new OracleCommand(Script, Cnn).ExecuteNonQuery();
                                }
                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                                LogWriter.WriteLog(Script);
                            }


                            // Called after all team-wise inserts, whether or not they succeeded.
                            // It has no inner try, so an exception here goes to the outer catch.
                            RMS.Global.Functions.loadCttMaster(Db);


                        }
                        else
                        {
                            // The non-team-wise path is gated per segment like the other cases.
                            // This commodity insert also fills ORGCLIENTID with the client code.
                            if (GetUpdate(Db, "COM", updtype.NETPOS))
                            {
                                Script = @" insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,ORGCLIENTID,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY," + FOTradePrice + @",clientcode,clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE 
from  COtrnmast@" + Db + @" c, COpartymst@" + Db + @" a, COpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and expirydate>='" + RateDate + @"' and  
nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  AND C.EXCHANGE IN('MCX','NCDEX') 
and clientcode NOT IN('MCX','NCDEX')  group by  c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                                try
                                {
                                    new OracleCommand(Script, Cnn).ExecuteNonQuery();

                                }
                                catch (Exception Ex)
                                {
                                    LogWriter.WriteLog(this, Ex);
                                    LogWriter.WriteLog(Script);
                                }

                            }
                            // The currency insert mirrors the SHILPI one, using fxtrnmast and the
                            // fx-prefixed party tables.
                            if (GetUpdate(Db, "CUR", updtype.NETPOS))
                            {
                                Script = @" insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(unit) QTY," + trdprice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["NSECD"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, 
 DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,
'POS' TRN_SOURCE from  fxtrnmast@" + Db + @" c, fxpartymst@" + Db + @" a, fxpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and 
expirydate>='" + RateDate + @"' and  nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  
AND C.EXCHANGE IN('MCXSE','NSE','BSE') and clientcode NOT IN('MCXSE','BSE','NSE')  group by  c.exchange, 
clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";

                                try
                                {
                                    new OracleCommand(Script, Cnn).ExecuteNonQuery();

                                }
                                catch (Exception Ex)
                                {
                                    LogWriter.WriteLog(this, Ex);
                                    LogWriter.WriteLog(Script);
                                }
                            }

                            // The F&O part can add a BF union branch (BFPOS), can run a separate
                            // custodian insert (CUSTODIAN), and always runs the main 'POS' insert
                            // when GetUpdate approves "CAP".
                            if (GetUpdate(Db, "CAP", updtype.NETPOS))
                            {
                                if (Global.Variables.para["BFPOS"] == "Y")
                                {
                                    // The fragment begins with "union all", so it must be appended
                                    // right after a HAVING clause inside the inner derived table,
                                    // and each branch must keep the same twelve columns in the
                                    // same order. The first branch adds the current day's BF rows.
                                    // The second reads BFTRNMAST with a fixed EXCH value and takes
                                    // INSTRUMENT_TYPE from the first six characters of
                                    // SECURITYNAME, for example "ABCDEFGH" gives "ABCDEF". Both
                                    // branches carry a zero TRADEPRICE.
                                    subscript = @" 
    union all 
    select EXCH, clientcode, symbol, instrument_type, expirydate, strikeprice, optiontype, securityname, sum(trn_qty)TRN_QTY, segment, 0 TRADEPRICE, 0 NETPRICE 
    from fotrnmast_view@" + Db + @", partymst@" + Db + @" 
    where expirydate >= '" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' and  TRADE_DATE='" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' AND tradestatus = 'BF' and clientcode NOT IN('CNSE', 'CBSE', 'CMCX') and clientcode = par_code " +
                                        "    group by Exch, clientcode, instrument_type, symbol, expirydate, strikeprice, optiontype, securityname, segment " +
                                        "    having sum(trn_qty) != 0 " +
                                        "    UNION ALL " +
                                        "    SELECT 'NSE' EXCH, TRN_CLIENTCD CLIENTCODE, SYMBOL, SUBSTR(SECURITYNAME, 1, 6)INSTRUMENT_TYPE, EXPIRYDATE, STRIKEPRICE, OPTIONTYPE, SECURITYNAME, TRN_QTY, 'OPT' SEGMENT, 0 TRADEPRICE, 0 NETPRICE " +
                                        "    FROM BFTRNMAST@" + Db + ", partymst@" + Db + " " +
                                        " WHERE  SEGMENTTYPE = 'F&O' and TRN_CLIENTCD NOT IN('CNSE', 'CBSE', 'CMCX') and TRN_CLIENTCD = par_code and trn_date = '29-mar-2019' AND STATUS='BF' AND  expirydate >= '" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' ";
                                }

                                // When the CUSTODIAN parameter is "Y", rows from foctrnmast are
                                // inserted tagged 'CUS'. They use the same decoding as the main
                                // insert, with the exchange column renamed EXCH and trn_instrument
                                // used as segment. The purge at the top deletes only 'POS' rows,
                                // so these rows are not removed by it.
                                if (Global.Variables.para["CUSTODIAN"] == "Y")
                                {
                                    Script = "INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty, TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) " +
                                        "SELECT DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, " +
                                        "clientcode,decode(symbol,'BKX','BANKEX','BSX','SENSEX',symbol) symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'CUS' TRN_SOURCE,'BF' TRADESTATUS,'" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' TRADE_DATE,TRADEPRICE,NETPRICE " +
                                        " FROM  " +
                                        " ( " +
                                        "  select  EXCH ,clientcode,symbol,instrument_type,expirydate,strikeprice,optiontype,securityname,sum(trn_qty) TRN_QTY,segment," + trdprice + ",0 NETPRICE " +
                                        "    from " +
                                        "    ( " +
                                        "     select exchange EXCH, clientcode, symbol, instrument_type, expirydate, strikeprice, optiontype, securityname, sum(trn_qty)TRN_QTY, trn_instrument segment, " + trdprice + ", 0 NETPRICE " +
                                        "     from foctrnmast@" + Db + ", partymst@" + Db + " " +
                                        "     where expirydate >= '" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' " + OrgExpression + " and nvl(tradestatus, 'ZZ') not in ('BF', 'CF')  and clientcode NOT IN('CNSE', 'CBSE', 'CMCX') and clientcode = par_code " +
                                        "     group by exchange,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,trn_instrument " +
                                        "     having sum(trn_qty) != 0 " +
                                        "    ) " +
                                        "    group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment having sum(trn_qty) != 0 " +
                                        ")";
                                    try
                                    {
                                        // A failure is logged with its SQL, and the main insert
                                        // below still runs.
                                        new OracleCommand(Script, Cnn).ExecuteNonQuery();

                                    }
                                    catch (Exception Ex)
                                    {
                                        LogWriter.WriteLog(this, Ex);
                                        LogWriter.WriteLog(Script);
                                    }
                                }
                                // Aggregates twice: the inner query nets each source, then the
                                // outer GROUP BY nets across all UNION ALL branches. For example,
                                // +10 from the view and -10 from a BF branch sum to 0 at the outer
                                // level and are dropped. In average-price mode the outer average
                                // weights the inner averages by net quantity: inner +10 at 100 and
                                // +30 at 120 give 115, and a BF branch row of +10 at 0 beside +10
                                // at 100 gives 1000/20 = 50. Two short symbol codes are expanded
                                // to longer names, and the expiry cutoff is the current
                                // BusinessDate.
                                Script = "INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty, TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) " +
                                        "SELECT DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, " +
                                        "clientcode,decode(symbol,'BKX','BANKEX','BSX','SENSEX',symbol) symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,'" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "' TRADE_DATE,TRADEPRICE,NETPRICE " +
                                        " FROM  " +
                                        " ( " +
                                        "  select  EXCH ,clientcode,symbol,instrument_type,expirydate,strikeprice,optiontype,securityname,sum(trn_qty) TRN_QTY,segment," + trdprice + ",0 NETPRICE " +
                                        "    from " +
                                        "    ( " +
                                        "    select EXCH, clientcode, symbol, instrument_type, expirydate, strikeprice, optiontype, securityname, sum(trn_qty)TRN_QTY, segment, " + trdprice + ", 0 NETPRICE " +
                                        "     from fotrnmast_view @" + Db + ", partymst@" + Db + " " +
                                        "     where expirydate >= '" + RMS.Global.Variables.BusinessDate.ToString("dd-MMM-yyyy") + "' " + OrgExpression + " and nvl(tradestatus, 'ZZ') not in ('BF', 'CF')  and clientcode NOT IN('CNSE', 'CBSE', 'CMCX') and clientcode = par_code " +
                                        "     group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment " +
                                        "     having sum(trn_qty) != 0 " + subscript + subscript1 +
                                        "    ) " +
                                        "    group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment having sum(trn_qty) != 0 " +
                                        ")";
                                try
                                {
                                    new OracleCommand(Script, Cnn).ExecuteNonQuery();

                                }
                                catch (Exception Ex)
                                {
                                    LogWriter.WriteLog(this, Ex);
                                    LogWriter.WriteLog(Script);
                                }
                            }

                        }
                        #endregion
                        break;

                    // Runs the same three gated inserts as the SHILPI case, logging only the
                    // exception on failure.
                    case "SHILPRO":
                        if (GetUpdate(Db, "COM", updtype.NETPOS))
                        {
                            Script = @" insert into  rmsc_Lcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(DECODE(C.EXCHANGE,'NCDEX',C.TRN_QTY,'MCX',C.UNIT)) TRN_QTY," + FOTradePrice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["MCX"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, c.exchange,'POS' TRN_SOURCE 
from  COtrnmast@" + Db + @" c, COpartymst@" + Db + @" a, COpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and expirydate>='" + RateDate + @"' and  
nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  AND C.EXCHANGE IN('MCX','NCDEX') 
and clientcode NOT IN('MCX','NCDEX')  group by  c.exchange, clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);

                            }

                        }

                        if (GetUpdate(Db, "CUR", updtype.NETPOS))
                        {
                            Script = @" insert into  rmsc_fxcotrnmast(TRADESTATUS,instrument_type,symbol,expirydate,strikeprice,optiontype,trn_QTY,
TRADEPRICE,clientcode,TRADE_DATE,NETPRICE,exchange,TRN_SOURCE) 
select  'BF' TRADESTATUS,instrument_type,symbol,to_char(expirydate,'dd-MON-yyyy') expirydate,strikeprice,DECODE(optiontype,'FF','FX',optiontype) optiontype,
sum(unit) QTY," + trdprice + @",clientcode,
'" + RMS.Global.Variables.PrevBusinessDate["NSECD"].ToString("dd-MMM-yyyy") + @"' TRADEDATE,0 NETPRICE, 
 DECODE(c.exchange,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',c.exchange) exch ,
'POS' TRN_SOURCE from  fxtrnmast@" + Db + @" c, fxpartymst@" + Db + @" a, fxpartymst_fixes@" + Db + @" b 
where  clientcode=b.party_cd and 
expirydate>='" + RateDate + @"' and  nvl(tradestatus,'ZZ') not in ('BF','CF')  and a.par_code = b.party_cd  AND c.EXCHANGE=b.EXCHANGE  
AND C.EXCHANGE IN('MCXSE','NSE','BSE') and clientcode NOT IN('MCXSE','BSE','NSE')  group by  c.exchange, 
clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype  
 having sum(trn_qty) !=0 ";

                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }

                        if (GetUpdate(Db, "CAP", updtype.NETPOS))
                        {
                            // The F&O statement is the same as in the SHILPI case.
                            Script = @" INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty, TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) 
 SELECT DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, 
clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,
'" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + @"' TRADE_DATE,TRADEPRICE,NETPRICE 
 FROM  
(select  EXCH ,clientcode,symbol,instrument_type,expirydate,strikeprice,optiontype,securityname,sum(trn_qty) TRN_QTY,segment," + trdprice + @",0 NETPRICE  
from fotrnmast_view@" + Db + @",partymst@" + Db + @" 
where expirydate>='" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + @"'" + OrgExpression + @"  
and nvl(tradestatus,'ZZ') not in ('BF','CF')   
and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code 
group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment 
 having sum(trn_qty) !=0)";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }
                        }

                        break;

                    // Any other segment name loads only F&O positions, and only when GetUpdate
                    // approves "CAP".
                    default:

                        if (GetUpdate(Db, "CAP", updtype.NETPOS))
                        {
                            // Same F&O statement as the SHILPI and SHILPRO cases: the expiry
                            // cutoff is the previous business date and OrgExpression is appended
                            // when configured.
                            Script = @"INSERT INTO RMSC_RMSTRNFO(EXCHANGE,INSTRUMENT_TYPE,Clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty, TRN_SOURCE,TRADESTATUS,TRADE_DATE,TRADEPRICE,NETPRICE) 
 SELECT DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') EXCH,DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE, 
clientcode,symbol,expirydate,strikeprice,optiontype,securityname,trn_qty,'POS' TRN_SOURCE,'BF' TRADESTATUS,
'" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + @"' TRADE_DATE,TRADEPRICE,NETPRICE 
 FROM  
(select  EXCH ,clientcode,symbol,instrument_type,expirydate,strikeprice,optiontype,securityname,sum(trn_qty) TRN_QTY,segment," + trdprice + @",0 NETPRICE  
from fotrnmast_view@" + Db + @",partymst@" + Db + @" 
where expirydate>='" + RMS.Global.Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + @"'" + OrgExpression + @"   
and nvl(tradestatus,'ZZ') not in ('BF','CF')  and clientcode NOT IN('CNSE','CBSE','CMCX') and clientcode=par_code  
group by Exch,clientcode,instrument_type,symbol,expirydate,strikeprice,optiontype,securityname,segment 
 having sum(trn_qty) !=0)";
                            try
                            {
                                new OracleCommand(Script, Cnn).ExecuteNonQuery();

                            }
                            catch (Exception Ex)
                            {
                                LogWriter.WriteLog(this, Ex);
                            }

                        }

                        break;

                }

            }
            catch (Exception Ex)
            {
                // Logs failures that escaped the inner catches, such as a purge delete, a missing
                // date key or loadCttMaster. Any statements after the failing point in this call
                // are not run.
                LogWriter.WriteLog(this, Ex);

            }

        }

    }
}
