/*
 * Builds net positions for a date range, a single expiry or a span of expiries by reading trades
 * from up to four linked Oracle databases, then passes the results to loadPOSdtrng.
 * UpdateNetposDtrng first picks clients from Variables.cClientMaster by branch, group or client
 * code. It stores them in Variables.dtrngClientCode and turns them into a quoted SQL list. When
 * dbrefresh is set, reptype chooses one filter, and that filter drives the commodity, currency,
 * F&O and cash-market queries run against each configured link. Each query result goes into its
 * own named table in one DataSet. Each Fill is caught and logged separately, so a failing source
 * does not stop the ones after it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;
using RMS.Masters;


namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// When given, args holds a mode in args[0] and the value to match in args[1]. The mode is
        /// "BRANCH", "GROUP", or any other value, which means a client code. reptype "DTRNG"
        /// filters on trade dates fromdt to todt, "EXP" on expiry equal to exp, and "INTEREXP" on
        /// expiries from todt to exp. futrate is only handed on to loadPOSdtrng.
        /// </summary>
        public static void UpdateNetposDtrng(DateTime fromdt, DateTime todt, DateTime exp, DateTime futrate, string reptype, bool dbrefresh, params string[] args)
        {

            // Holds whichever SQL statement is about to run; it is reassigned before every Fill.
            string cons = string.Empty;
            string constrng = string.Empty;
            // Name of the database link for the current source block, read from configuration and
            // appended after "@" to every table name in its queries.
            string arbitdata = string.Empty;
            // bfclient and bfclientcd restrict brought-forward rows to the selected clients; with
            // no args they stay empty, so brought-forward rows are then taken for every client.
            string bfclient = string.Empty;
            string bfclientcd = string.Empty;
            OracleConnection conn = null;
            // This single connection is shared by every adapter in the method.
            OracleDataAccess.GetConnection(ref conn);
            // Set below only when reptype is "DTRNG", "INTEREXP" or "EXP"; every query embeds it
            // as its main WHERE condition.
            string strqry = "";
          
            // Every source writes into this one DataSet under its own table name, and loadPOSdtrng
            // reads the whole set at the end.
            DataSet ds = new DataSet();
            try
            {

                // An empty master is created if none exists, so the client lookups below have a
                // collection to query.
                if (Variables.cClientMaster == null) { Variables.cClientMaster = new ConcurrentDictionary<string, ClientDetail>(); }
                // Built as a comma-separated list of quoted codes with inner single quotes
                // doubled, for example AB'1 becomes 'AB''1'.
                string clientdtrng = string.Empty;
               
                string cFQuery;
                string cIQuery;
                // The client selection is rebuilt whenever args are passed, before the dbrefresh
                // check, so dtrngClientCode reflects the latest selection even on calls that fetch
                // nothing.
                if (args != null)
                {
                    // Cleared rather than recreated, so the same dictionary instance is kept and
                    // afterwards holds only this call's clients.
                    if (Variables.dtrngClientCode == null) { Variables.dtrngClientCode = new ConcurrentDictionary<string, ClientDetail>(); } else { Variables.dtrngClientCode.Clear(); }
                    if (args[0] == "BRANCH")
                    {
                        // Matches on BranchCode. For example, with clients C1 and C2 in that
                        // branch, clientdtrng grows to 'C1','C2', before the trailing comma is
                        // removed.
                        foreach (var kvpDTrng in (from x in Variables.cClientMaster where x.Value.BranchCode == args[1] select x).ToList())
                        {
                            // Keys come from a single dictionary, so each client is added once and
                            // TryAdd never meets a duplicate here.
                            Variables.dtrngClientCode.TryAdd(kvpDTrng.Key, kvpDTrng.Value);
                            clientdtrng = clientdtrng + "'" + kvpDTrng.Key.Replace("'", "''") + "',";
                        }
                        // Removes the last character, the trailing comma, so 'C1','C2', becomes
                        // 'C1','C2'.
                        clientdtrng = clientdtrng.Remove(clientdtrng.Length - 1, 1);
                    }
                    else if (args[0] == "GROUP")
                    {
                        // GROUP mode matches GroupClient against args[1], so every client sharing
                        // that group value is selected.
                        foreach (var kvpDTrng in (from x in Variables.cClientMaster where x.Value.GroupClient == args[1] select x))
                        {
                            Variables.dtrngClientCode.TryAdd(kvpDTrng.Key, kvpDTrng.Value);
                            clientdtrng = clientdtrng + "'" + kvpDTrng.Key.Replace("'", "''") + "',";
                        }
                        clientdtrng = clientdtrng.Remove(clientdtrng.Length - 1, 1);
                    }
                    else
                    {
                        // Any other mode compares the ClientCode property of each master entry,
                        // not the dictionary key, with args[1].
                        foreach (var kvpDTrng in (from x in Variables.cClientMaster where x.Value.ClientCode == args[1] select x))
                        {
                            Variables.dtrngClientCode.TryAdd(kvpDTrng.Key, kvpDTrng.Value);
                            clientdtrng = clientdtrng + "'" + kvpDTrng.Key.Replace("'", "''") + "',";
                        }
                        clientdtrng = clientdtrng.Remove(clientdtrng.Length - 1, 1);
                    }

                }


                // Without dbrefresh only the client selection above is updated; no query runs and
                // loadPOSdtrng is not called.
                if (!dbrefresh) return;
                // Earlier date-range results held in this shared collection are cleared before the
                // new fetch.
                if (Variables.cFONETPositiondtrngback != null) Variables.cFONETPositiondtrngback.Clear();
                if (args != null)
                {
                    // Dates are inserted as quoted text in dd-MMM-yyyy form, so Oracle converts
                    // them implicitly. The month abbreviation follows the current culture, so the
                    // database must accept that form.
                    constrng = "trade_date between '" + fromdt.ToString("dd-MMM-yyyy") + "' and '" + todt.ToString("dd-MMM-yyyy") + "' and clientcode in(" + clientdtrng + ")";
                    // The brought-forward rows are held to the same clients as the trades.
                    bfclient = " and clientcode in(" + clientdtrng + ")";
                    // bftrnmast names its client column TRN_CLIENTCD, so a second copy of the same
                    // list is kept for the brought-forward branches that read it.
                    bfclientcd = " AND TRN_CLIENTCD in(" + clientdtrng + ")";
                }
                else
                {
                    // With no args the range covers every client, and both brought-forward filters
                    // stay empty.
                    constrng = "trade_date between '" + fromdt.ToString("dd-MMM-yyyy") + "' and '" + todt.ToString("dd-MMM-yyyy") + "'";
                }

                // EXP filter: only contracts whose expiry equals exp, for the selected clients.
                cFQuery = " expirydate ='" + exp.ToString("dd-MMM-yyyy") + "' and clientcode in(" + clientdtrng + ")";
                // INTEREXP filter: BETWEEN includes both ends, so expiries on todt and on exp are
                // both counted.
                cIQuery = " expirydate between '" + todt.ToString("dd-MMM-yyyy") + "' and '" + exp.ToString("dd-MMM-yyyy") + "' and clientcode in(" + clientdtrng + ")";

                // Every query below uses strqry, so this choice applies to all sources; the
                // brought-forward additions are built only in DTRNG mode.
                if (reptype == "DTRNG")
                {
                    strqry = constrng;
                }
                else if (reptype == "INTEREXP")
                {
                    strqry = cIQuery;
                }
                else if (reptype == "EXP")
                {
                    strqry = cFQuery;
                }

                // Each source block needs ARBITPOSITIONDTRNG to be exactly "Y" and a non-empty
                // link name of its own.
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
                {
                        arbitdata = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACOM"];
                        if (arbitdata != string.Empty)
                        {
                            string mfquery;
                            // The brought-forward date comes from MIN(trade_date) over the
                            // filtered trades; if no trade matches, MIN is NULL, IN (NULL) matches
                            // nothing, and no brought-forward rows are added.
                            if (reptype == "DTRNG")
                            {
                                // In date-range mode, brought-forward rows (tradestatus 'BF') of the
                                // selected clients are added from the earliest trade date in the
                                // range, so the opening position is counted once. The main select
                                // excludes 'BF' and 'CF' rows, so those rows are not counted twice.
                                mfquery = "UNION ALL select * from cotrnmast@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in (select min(trade_date) from  cotrnmast@" + arbitdata + " where  " + strqry + " and clientcode NOT IN('MCX','NCDEX'))";
                            }
                            else
                            {
                                mfquery = "";
                            }

                            // Buy and sell are split by the sign of TRN_QTY. The quantity taken is
                            // TRN_QTY on NCDEX and UNIT on MCX, while values use TRN_QTY *
                            // TRADEPRICE * MULTIPLIER. For example, NCDEX TRN_QTY -5 at price 100
                            // with multiplier 10 gives SELLQTY 5 and SELLVALUE 5000. Option type
                            // FF is reported as FX.
                            cons = " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE,  EXCHANGE SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT),0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT)),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE FROM   (  select * from   cotrnmast@" + arbitdata + " where  " + strqry + " and nvl(tradestatus,'X') not in('BF','CF') AND  clientcode NOT IN('MCX','NCDEX')" + mfquery + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";

                            try
                            {
                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // Commodity rows from the ARBITDATACOM link land in table
                                // "comdata".
                                adp.Fill(ds, "comdata");
                            }
                            catch (Exception ex)
                            {
                                // A failed query is only logged, so the following sources still
                                // run and their tables still load.
                                LogWriter.WriteLog(ex);
                            }

                        }
                    
                }
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
                {

                        arbitdata = System.Configuration.ConfigurationManager.AppSettings["ARBITDATAFX"];
                        if (arbitdata != string.Empty)
                        {
                            string mfquery;
                            if (reptype == "DTRNG")
                            {
                                // Currency brought-forward rows use the same earliest-trade-date
                                // rule, with the currency client exclusions MCXSE, NSE and BSE.
                                mfquery = "UNION ALL select * from cotrnmast@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in  (select min(trade_date) from  cotrnmast@" + arbitdata + " where  " + strqry + " and clientcode NOT IN('MCXSE','NSE','BSE'))";
                            }
                            else
                            {
                                mfquery = "";
                            }
                            // Segments are renamed MCXSE to MCXCD, NSE to NSECD and BSE to BSECD,
                            // and any other exchange is kept as is. Quantities are plain TRN_QTY,
                            // while values include MULTIPLIER. For example, TRN_QTY 2 at price 80
                            // with multiplier 1000 gives BUYQTY 2 and BUYVALUE 160000.
                            cons = " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE,  DECODE(EXCHANGE,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',EXCHANGE) SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE FROM   (  select * from   cotrnmast@" + arbitdata + " where  " + strqry + " and nvl(tradestatus,'X') not in('BF','CF') AND  clientcode NOT IN('MCXSE','NSE','BSE')   " + mfquery + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // Currency rows from the ARBITDATAFX link land in table "fxdata".
                                adp.Fill(ds, "fxdata");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }
                        }
                    
                }

                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
                {
                        // This link is read for F&O, commodity, currency and cash data, and each
                        // result goes into its own table: SHFO, SHCOM, SHFX and CAP.
                        arbitdata = System.Configuration.ConfigurationManager.AppSettings["ARBITDATASHILPI"];
                        if (arbitdata != string.Empty)
                        {
                            string mfquery;
                            if (reptype == "DTRNG")
                            {
                                // Unlike the commodity and currency branches, the earliest-date
                                // subquery here excludes no client codes.
                                mfquery = " UNION ALL select * from fotrnmast_view@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in  (select min(trade_date) from  fotrnmast_view@" + arbitdata + " where  " + strqry + " ) ";
                            }
                            else
                            {
                                mfquery = "";
                            }

                            // Futures and options positions. Exchange instrument codes are mapped
                            // to one common set, and NSE/BSE/MCX become NSEFO/BSEFO/MCXFO. In
                            // date-range mode the second UNION ALL branch adds the selected
                            // clients' brought-forward F&O rows from bftrnmast, dated to the first
                            // trade date in the filter. In that branch the type and segment come
                            // from the first six characters of SECURITYNAME. Values here are
                            // qty * price with no multiplier.
                            cons = " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE,  DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE FROM   (select * from   fotrnmast_view@" + arbitdata + " where  " + strqry + "  and nvl(tradestatus,'X') not in('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') " + mfquery + " )GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE" + (reptype != "DTRNG" ? "" : "  UNION ALL  select TRN_CLIENTCD CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','FUMSTK','FUTSTK','OPMSTK','OPTSTK','OPMIDX','OPTIDX',SUBSTR(SECURITYNAME,1,6)) INSTRUMENT_TYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','BSEFO','EQUFUT','BSEFO','INDFUT','BSEFO','FUMIDX','MCXFO','FUTIVX','NSEFO','INDFUT','BSEFO','INDOPT','BSEFO','FUMSTK','MCXFO','OPMSTK','MCXFO','OPMIDX','MCXFO','NSEFO') SEGMENT,  DECODE(SIGN(TRN_QTY),1,TRN_QTY,0) BUYQTY,  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0) SELLQTY,  DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRN_MKTRATE,0) BUYVALUE,  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRN_MKTRATE),0) SELLVALUE  from bftrnmast@" + arbitdata + " WHERE  segmenttype='F&O' AND TRN_CLIENTCD NOT IN('CNSE','CBSE','CMCX')" + bfclientcd + " AND STATUS='BF' AND TRN_DATE IN (select min(trade_date) from  fotrnmast_view@" + arbitdata + " where  " + strqry + ")");
                            // In the statement above, the SEGMENT DECODE over EXCH has no default,
                            // so an exchange other than NSE, BSE or MCX yields NULL. The bftrnmast
                            // branch is not grouped, so each brought-forward row comes back as its
                            // own row. For example, a SECURITYNAME starting FUMSTK becomes FUTSTK
                            // in MCXFO, while one starting OPTSTK, which is not listed, keeps
                            // OPTSTK and falls to the NSEFO default.
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // F&O rows from this link land in table "SHFO".
                                adp.Fill(ds, "SHFO");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }
                            if (reptype == "DTRNG")
                            {
                                // Commodity brought-forward rows for this link, built the same way
                                // as in the ARBITDATACOM block.
                                mfquery = "UNION ALL select * from cotrnmast@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in (select min(trade_date) from  cotrnmast@" + arbitdata + " where  " + strqry + " and clientcode NOT IN('MCX','NCDEX'))";
                            }
                            else
                            {
                                mfquery = "";
                            }
                             // Same commodity statement as for "comdata", run through this link.
                             cons = " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE,  EXCHANGE SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT),0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(DECODE(EXCHANGE,'NCDEX',TRN_QTY,'MCX',UNIT)),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE FROM   (  select * from   cotrnmast@" + arbitdata + " where  " + strqry + "and nvl(tradestatus,'X') not in('BF','CF') AND  clientcode NOT IN('MCX','NCDEX')  " + mfquery + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // Commodity rows from this link land in table "SHCOM".
                                adp.Fill(ds, "SHCOM");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }
                            if (reptype == "DTRNG")
                            {
                                // Here currency brought-forward rows are read from fxtrnmast, the
                                // same table the main currency select below uses.
                                mfquery = "UNION ALL select * from fxtrnmast@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in  (select min(trade_date) from  fxtrnmast@" + arbitdata + " where  " + strqry + " and clientcode NOT IN('MCXSE','NSE','BSE'))";
                            }
                            else
                            {
                                mfquery = "";
                            }
                            // Same shape as the "fxdata" query, but trades come from fxtrnmast;
                            // segment renaming and the multiplier in values are unchanged.
                            cons = " SELECT CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,DECODE(optiontype,'FF','FX',optiontype) OPTIONTYPE,INSTRUMENT_TYPE,  DECODE(EXCHANGE,'MCXSE','MCXCD','NSE','NSECD','BSE','BSECD',EXCHANGE) SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE*MULTIPLIER,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,abs(TRN_QTY*TRADEPRICE*MULTIPLIER),0)) SELLVALUE FROM   (  select * from   fxtrnmast@" + arbitdata + " where  " + strqry + " and nvl(tradestatus,'X') not in('BF','CF') AND  clientcode NOT IN('MCXSE','NSE','BSE')  " + mfquery + " )GROUP BY EXCHANGE,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE";
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // Currency rows from this link land in table "SHFX".
                                adp.Fill(ds, "SHFX");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }
                            // Cash positions combine CAP brought-forward rows from bftrnmast dated
                            // fromdt, where N and B map to NSEEQ and BSEEQ, with trnmast trades
                            // from fromdt to todt, whose exchange comes from the first letter of
                            // trn_delvsettno. Type X trades at rate 0 are dropped. Only partymst
                            // clients with arbitragereq 'Y' are kept, and neither strqry nor the
                            // client selection applies. netvalue is sell minus buy: buying 10 at
                            // 50 and selling 4 at 55 gives netqty 6 and netvalue 220 - 500 = -280.
                            cons = "select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL,SYMBOL) SYMBOL,sum(netqty) netqty,series,sum(buyqty) buyqty,sum(sellqty) sellqty,sum(netqty) netqty,sum(buyvalue) buyvalue,sum(sellvalue)sellvalue,sum(sellvalue)-sum(buyvalue) netvalue from ( select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty from bftrnmast@" + arbitdata + ",sharemst@" + arbitdata + "  WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP'  AND trn_date= '" + fromdt.ToString("dd-MMM-yyyy") + "'  and status='BF'   union all  select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, nvl(sh_symbol,trn_scrip) symbol, SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty  from trnmast@" + arbitdata + ", sharemst@" + arbitdata + "  where trn_date between '" + fromdt.ToString("dd-MMM-yyyy") + "' and '" + todt.ToString("dd-MMM-yyyy") + "'  and NOT (trn_trntype='X' and trn_mktrate=0) and trn_scrip=sh_code(+) )  where trn_clientcd in(select par_code from partymst@" + arbitdata + "  where nvl(arbitragereq,'N')='Y') group by  exchange,trn_scrip, symbol, trn_clientcd, series";
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // BSE rows show the scrip code as SYMBOL, and the others show
                                // sh_symbol, or the scrip code when the outer join finds no
                                // sharemst row. Results go to table "CAP", which the ARBITDATACM
                                // block also fills.
                                adp.Fill(ds, "CAP");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }


                        }
                    
                }
                if (System.Configuration.ConfigurationManager.AppSettings["ARBITPOSITIONDTRNG"] == "Y")
                {

                        // Fourth source, ARBITDATACM, reads only F&O and cash data.
                        arbitdata = System.Configuration.ConfigurationManager.AppSettings["ARBITDATACM"];

                        if (arbitdata != string.Empty)
                        {
                            string mfquery;
                            if (reptype == "DTRNG")
                            {
                                // Built the same way as the F&O brought-forward branch of the
                                // ARBITDATASHILPI block.
                                mfquery = " UNION ALL select * from fotrnmast_view@" + arbitdata + " where tradestatus='BF'" + bfclient + " AND trade_date in  (select min(trade_date) from  fotrnmast_view@" + arbitdata + " where  " + strqry + " ) ";
                            }
                            else
                            {
                                mfquery = "";
                            }

                            // Same F&O statement as for "SHFO", including the ungrouped bftrnmast
                            // brought-forward branch in DTRNG mode, run through this link.
                            cons = "SELECT CLIENTCODE ,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  DECODE(INSTRUMENT_TYPE,'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','OPMIDX','OPTIDX',INSTRUMENT_TYPE) INSTRUMENT_TYPE,  DECODE(EXCH,'NSE','NSEFO','BSE','BSEFO','MCX','MCXFO') SEGMENT,    SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY,0)) BUYQTY,  SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0)) SELLQTY,  SUM(DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRADEPRICE,0)) BUYVALUE,  SUM(DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRADEPRICE),0)) SELLVALUE FROM   (select * from   fotrnmast_view@" + arbitdata + " where  " + strqry + " and nvl(tradestatus,'X') not in('BF','CF') and clientcode NOT IN('CNSE','CBSE','CMCX') " + mfquery + " )GROUP BY EXCH,CLIENTCODE,INSTRUMENT_TYPE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE" + (reptype != "DTRNG" ? "" : "  UNION ALL  select TRN_CLIENTCD CLIENTCODE,SYMBOL,EXPIRYDATE,STRIKEPRICE,OPTIONTYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','OPTSTK','EQUFUT','FUTSTK','INDFUT','FUTIDX','FUMIDX','FUTIDX','FUTIVX','FUTIDX','INDFUT','FUTIDX','INDOPT','OPTIDX','FUMSTK','FUTSTK','OPMSTK','OPTSTK','OPMIDX','OPTIDX',SUBSTR(SECURITYNAME,1,6)) INSTRUMENT_TYPE,  DECODE(SUBSTR(SECURITYNAME,1,6),'EQUOPT','BSEFO','EQUFUT','BSEFO','INDFUT','BSEFO','FUMIDX','MCXFO','FUTIVX','NSEFO','INDFUT','BSEFO','INDOPT','BSEFO','FUMSTK','MCXFO','OPMSTK','MCXFO','OPMIDX','MCXFO','NSEFO') SEGMENT,  DECODE(SIGN(TRN_QTY),1,TRN_QTY,0) BUYQTY,  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY),0) SELLQTY,  DECODE(SIGN(TRN_QTY),1,TRN_QTY*TRN_MKTRATE,0) BUYVALUE,  DECODE(SIGN(TRN_QTY),-1,ABS(TRN_QTY*TRN_MKTRATE),0) SELLVALUE  from bftrnmast@" + arbitdata + " WHERE  segmenttype='F&O' AND TRN_CLIENTCD NOT IN('CNSE','CBSE','CMCX')" + bfclientcd + " AND  STATUS='BF' AND TRN_DATE IN (select min(trade_date) from  fotrnmast_view@" + arbitdata + " where  " + strqry + ")");
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // F&O rows from this link land in table "FO".
                                adp.Fill(ds, "FO");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }

                            // Same cash statement as in the ARBITDATASHILPI block, run through
                            // this link.
                            cons = "select exchange,trn_clientcd,decode(exchange,'BSEEQ',TRN_SCRIP,'NSEEQ',SYMBOL,SYMBOL) SYMBOL,sum(netqty) netqty,series,sum(buyqty) buyqty,sum(sellqty) sellqty,sum(netqty) netqty,sum(buyvalue) buyvalue,sum(sellvalue)sellvalue,sum(sellvalue)-sum(buyvalue) netvalue from ( select DECODE(Exchange,'N','NSEEQ','B','BSEEQ','M','MCXEQ','') exchange,TRN_CLIENTCD,TRN_SCRIP, nvl(sh_symbol,trn_scrip) symbol,SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty from bftrnmast@" + arbitdata + ",sharemst@" + arbitdata + "  WHERE trn_scrip=sh_code(+) AND EXCHANGE IN('N','B') AND SEGMENTTYPE='CAP'  AND trn_date= '" + fromdt.ToString("dd-MMM-yyyy") + "'  and status='BF'   union all  select DECODE(substr(nvl(trn_delvsettno,''),1,1),'N','NSEEQ','B','BSEEQ','M','MCXEQ','') EXCHANGE ,trn_clientcd,trn_scrip, nvl(sh_symbol,trn_scrip) symbol, SH_SERIES series, DECODE(SIGN(trn_qty),1,trn_qty,0) BUYQTY, DECODE(SIGN(trn_qty),-1,ABS(trn_qty),0) SELLQTY, DECODE(SIGN(trn_qty),1,(trn_qty*TRN_MKTRATE),0) BUYVALUE, DECODE(SIGN(trn_qty),-1,(ABS(trn_qty)*TRN_MKTRATE),0) SellValue, trn_qty netqty  from trnmast@" + arbitdata + ", sharemst@" + arbitdata + "  where trn_date between '" + fromdt.ToString("dd-MMM-yyyy") + "' and '" + todt.ToString("dd-MMM-yyyy") + "'  and NOT (trn_trntype='X' and trn_mktrate=0) and trn_scrip=sh_code(+) )  where trn_clientcd in(select par_code from partymst@" + arbitdata + "  where nvl(arbitragereq,'N')='Y') group by  exchange,trn_scrip, symbol, trn_clientcd, series";
                            try
                            {

                                OracleDataAdapter adp = new OracleDataAdapter(new OracleCommand(cons, conn));
                                // Fill adds rows to a table that already exists, so when both
                                // links are configured the cash rows from both end up together in
                                // "CAP".
                                adp.Fill(ds, "CAP");

                            }
                            catch (Exception ex)
                            {
                                LogWriter.WriteLog(ex);
                            }

                        }
                    
                }
                    // Runs once every source block has been tried, with whichever tables were
                    // filled; futrate is passed on unchanged.
                    loadPOSdtrng(ds, futrate);
            }
            catch (Exception ex)
            {
                // Errors outside the per-query handlers, such as while building the client list or
                // the filters, are logged here and loadPOSdtrng is then skipped.
                LogWriter.WriteLog(ex);
            }
        }
    }
}
