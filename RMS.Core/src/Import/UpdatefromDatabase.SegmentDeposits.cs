/*
 * Loads per-client, per-segment deposit balances from a linked Oracle database into rmsc_Deposit.
 * The account id and the database name choose one SQL text, which nets credits against debits per
 * party and maps exchange codes to segment names. Settings from the app config can add EPN
 * collateral rows or narrow the capital filter. The finished text runs twice, first wrapped in a
 * count to size arrays and then to read the rows, which go in one array-bound call to
 * RMSC_segmentwisedeposit. Status messages mark the start and end, and exceptions are logged, not
 * rethrown.
 */
using Oracle.ManagedDataAccess.Client;
using RMS.Global;
using RMS.Logs;
using System;
using System.Configuration;
using System.Data;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is the database link name appended after "@" in every table reference, and it also
        /// picks the branch: COMDATA, COMPRO, FXDATA or FXPRO, names starting with SHIL (compared
        /// upper-case), or anything else. When no statement is built, the method logs the end
        /// message and returns.
        /// </summary>
        private void UpdateDepositSegmentWise(string Db)
        {
            OracleConnection con = null;
            RMS.DataAccess.OracleDataAccess.GetConnection(ref con);
            OracleCommand _OraComm = new OracleCommand();
            _OraComm.CommandType = CommandType.Text;
            // Binding by name lets the three parameters be added in a different order from the
            // placeholders in the PL/SQL block built at the end.
            _OraComm.BindByName = true;
            _OraComm.Connection = con;
            // Stays empty unless an EPN setting is Y. When set, it ends in "union all" so it can
            // be spliced in front of the closing DUAL row in the SHIL branches of accounts 11250
            // and def.
            string addepstatement = string.Empty;
            //EPN Check Open Deposit
            string addepositcondition = "nvl(a.SCRIPCD, 'FF') != 'F&OMAR'";

            LogWriter.UpdateStatusMessage("DEPOSIT Master Start Loading");
            // EPN credits 80% of the received value. For a client with recqty 100 at avgprice 50,
            // the sum is 5000 and DEP is 4000, labelled NSEEQ. Only rows dated the previous NSEFO
            // business date count, and only if their settlement pays in after the current business
            // date. Both dates are embedded as dd-MMM-yyyy literals.
            if (ConfigurationManager.AppSettings["EPN"] == "Y")
                addepstatement = " select CLIENTCD,'NSEEQ' EXCH, ((sum(nvl(recqty,0)*avgprice))*.8) DEP from epnfile a where epndate = '" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "' and settno in (select settno from settfile b where b.settno = a.settno and payindate > '"+ Variables.BusinessDate.Date .ToString("dd-MMM-yyyy") + "') GROUP BY CLIENTCD union all ";
            // Checked after EPN, so when both settings are Y this full-value version replaces the
            // 80% one; the same 5000 then gives a DEP of 5000.
            if (ConfigurationManager.AppSettings["EPN100"] == "Y")
                addepstatement = " select CLIENTCD,'NSEEQ' EXCH, ((sum(nvl(recqty,0)*avgprice))*1) DEP from epnfile a where epndate = '" + Variables.PrevBusinessDate["NSEFO"].Date.ToString("dd-MMM-yyyy") + "' and settno in (select settno from settfile b where b.settno = a.settno and payindate > '" + Variables.BusinessDate.Date.ToString("dd-MMM-yyyy") + "') GROUP BY CLIENTCD union all ";
            // With OPTCOL on, rows whose script code is OPTCOL are excluded along with F&OMAR.
            // This condition is used only by the capital view query in the 11250 SHIL branch.
            if (ConfigurationManager.AppSettings["OPTCOL"] == "Y")
            {
                addepositcondition = @" nvl(a.SCRIPCD, 'FF') not in('F&OMAR','OPTCOL') ";
            }

            // nCounter takes the row count from the count query and sizes the arrays; i counts the
            // rows actually copied and becomes the array bind count.
            int nCounter = 0;
            int i = 0;
            try
            {
                // Delete is a class-level flag. Clearing it after the truncate means later calls
                // in the same run add to the table instead of wiping what earlier databases
                // loaded.
                if (Delete)
                {
                    // The truncate runs before any statement is chosen, so the table is cleared
                    // even when this call then loads nothing.
                    _OraComm.CommandText = "truncate table rmsc_Deposit";
                    _OraComm.ExecuteNonQuery();
                    Delete = false;
                }
                DataSet ds;
                //PAR_CODE,EXCHANGE,DEPOSIT

                Statment = string.Empty;
                // Statment is a class field and is cleared just above, so a statement built for an
                // earlier database cannot run again when no branch here sets one.
                switch (Global.Variables.AccountId)
                {
                    case "11250":
                        // GetUpdate is asked about one source kind (COM, CUR or CAP) for this Db.
                        // When it returns false for COM or CUR, the && fails and the next else-if
                        // is tried.
                        if ((Db.ToUpper() == "COMDATA" || Db.ToUpper() == "COMPRO") && GetUpdate(Db, "COM", updtype.DEPOSIT))
                        {
                            // Net deposit is credit minus debit per party and exchange, and groups
                            // netting to zero are dropped. F&OMAR rows are added with the opposite
                            // sign, debit minus credit, and the outer query sums both parts per
                            // party and exchange. The decode turns NSE into NSECD, MCXSE into
                            // MCXCD and BSE into BSECD, and passes other codes through unchanged.
                            Statment = "select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,sum(deposit)  AS  DEP  from(SELECT  exchange,PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + "  GROUP BY PARTY_CD,EXCHANGE HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                "union all SELECT EXCHANGE, PARTY_CD,SUM(NVL(debit,0)-NVL(credit,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   WHERE upper(SCRIPCD)='F&OMAR' GROUP BY PARTY_CD,exchange HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0)group by party_cd,EXCHANGE";
                            // The contract master is loaded only for COMDATA, not COMPRO, and
                            // before the deposit query runs.
                            if (Db.ToUpper() == "COMDATA") Global.Functions.loadCttMaster(Db);
                        }
                        else if ((Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO") && GetUpdate(Db, "CUR", updtype.DEPOSIT))
                        {
                            Statment = "select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,sum(deposit)  AS  DEP  from(SELECT  exchange,PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   " + faupto + "  GROUP BY PARTY_CD,EXCHANGE HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                "union all SELECT EXCHANGE, PARTY_CD,SUM(NVL(debit,0)-NVL(credit,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "   WHERE upper(SCRIPCD)='F&OMAR' GROUP BY PARTY_CD,exchange HAVING SUM(NVL(DEBIT,0)-NVL(CREDIT,0))<>0)group by party_cd,EXCHANGE";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            // Builds a union over whichever sources apply. Each fragment ends in
                            // UNION ALL, so the fixed DUAL row appended last always completes the
                            // syntax, even when no fragment is added.
                            Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from ( ";
                            // Commodity deposits are read only when the MCX or NCDEX segment is
                            // configured and GetUpdate allows COM.
                            if (Variables.cSegmentInfo.ContainsKey("MCX") || Variables.cSegmentInfo.ContainsKey("NCDEX"))
                            {
                                if (GetUpdate(Db, "COM", updtype.DEPOSIT))
                                {
                                    Statment += "SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM COPARTYTRN@" + Db + "  where NVL(SCRIPCD,'FF')!='F&OMAR' " + fauptoand + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0  UNION ALL  ";
                                }
                            }
                            // Currency deposits likewise need one of the NSECD, BSECD or MCXCD
                            // segments and GetUpdate for CUR.
                            if (Variables.cSegmentInfo.ContainsKey("NSECD") || Variables.cSegmentInfo.ContainsKey("BSECD") || Variables.cSegmentInfo.ContainsKey("MCXCD"))
                            {
                                if (GetUpdate(Db, "CUR", updtype.DEPOSIT))
                                {
                                    Statment += " SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM FXPARTYTRN@" + Db + " where NVL(SCRIPCD,'FF')!='F&OMAR' " + fauptoand + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all";
                                }
                            }

                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                            {
                                // Capital rows come unsummed from partytrn_cap_view and are summed
                                // by the outer query. The decode maps NSE to NSEEQ, NFO to NSEFO,
                                // MFO to MCXFO and so on, and any code not listed falls to NSEEQ.
                                Statment += " select a.party_cd PAR_CODE,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch, NVL(a.credit,0)-NVL(a.debit,0) DEP from partytrn_cap_view@" + Db + "  a  where  " + addepositcondition + fauptoand + " union all";
                            }
                            // The DUAL row carries an empty party and a zero amount. Its group
                            // sums to zero and is removed by having sum(dep)<>0, so it adds no
                            // output. In the same way, capital rows of 3000 and -3000 for one
                            // party and segment net to zero and drop out.
                            Statment += addepstatement + " select '' PARTY_CD,'' exch, 0 DEPOSIT FROM DUAL )) group by par_code,exch having sum(dep)<>0";
                            // For SHIL names the contract master is loaded on every call, not just
                            // for COMDATA.
                            Global.Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            // When GetUpdate returns false, Statment stays empty here and
                            // nothing is loaded.
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                            {
                                Statment = "  select par_code,exch,sum(dep) dep from (   select a.party_cd par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch,  NVL(a.credit,0)-NVL(a.debit,0) dep from partytrn_cap_view@" + Db + " a where nvl(a.SCRIPCD,'FF')!='F&OMAR' " + fauptoand + ")  group by par_code,exch having sum(dep)<>0";
                            }
                        }
                        break;
                    case "9649":
                        // Here the names are compared case-sensitively, while the SHIL test
                        // upper-cases the name. Any other name gets the PARTYTRN totals repeated
                        // as NSEFO, NSEEQ, BSEEQ and ALL, with the fauptoand filter only on the
                        // NSEFO copy.
                        if (Db == "COMDATA" || Db == "FXDATA" || Db == "COMPRO" || Db == "FXPRO" || Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                            {
                                // The same PARTYTRN net totals appear under NSEFO, NSEEQ, BSEEQ
                                // and ALL, and only the NSEFO copy applies fauptoand. FX and
                                // commodity totals follow per decoded exchange with fauptoand,
                                // then again as ALL with fauptoandT2. With no outer grouping, one
                                // party can get several ALL rows, one from each source table.
                                Statment = string.Format("select 'NSEFO' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@{0}  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR' {1} GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                    "UNION ALL " +
                                    "select 'NSEEQ' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@{0}  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                    "UNION ALL " +
                                    "select 'BSEEQ' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@{0}  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                    "UNION ALL " +
                                    "select 'ALL' exch,   PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@{0}  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                    "UNION ALL " +
                                    "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM FXPARTYTRN@{0} where  nvl(upper(SCRIPCD),'FF')!='F&OMAR' {1}  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                    "UNION ALL " +
                                    "SELECT  'ALL'  exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM FXPARTYTRN@{0}  where nvl(upper(SCRIPCD),'FF')!='F&OMAR' {2}    GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                    "UNION ALL " +
                                    "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM COPARTYTRN@{0} where  nvl(upper(SCRIPCD),'FF')!='F&OMAR' {1}  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 " +
                                    "UNION ALL " +
                                    "SELECT  'ALL'  exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM COPARTYTRN@{0}  where nvl(upper(SCRIPCD),'FF')!='F&OMAR' {2}    GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0", Db, fauptoand, fauptoandT2);
                                Global.Functions.loadCttMaster(Db);
                            }
                            else
                            {
                                // Per-exchange totals use fauptoand, while the ALL total across
                                // exchanges for each party uses fauptoandT2.
                                Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM PARTYTRN@" + Db + " where  nvl(upper(SCRIPCD),'FF')!='F&OMAR' " + fauptoand + "  GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0"
                                         + "union all"
                                         + " SELECT  'ALL'  exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM PARTYTRN@" + Db + "  where nvl(upper(SCRIPCD),'FF')!='F&OMAR' " + fauptoandT2
                                         + "    GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                                if (Db.ToUpper() == "COMDATA") Global.Functions.loadCttMaster(Db);
                            }
                        }
                        else
                            Statment = "select 'NSEFO' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR' " + fauptoand + " GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                        "UNION ALL " +
                                        "select 'NSEEQ' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                        "UNION ALL " +
                                        "select 'BSEEQ' exch, PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd " +
                                        "UNION ALL " +
                                        "select 'ALL' exch,   PARTY_CD PAR_CODE,sum(DEPOSIT) as DEP  from(SELECT  PARTY_CD,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEPOSIT   FROM PARTYTRN@" + Db + "  WHERE NVL(upper(SCRIPCD),'FF')!='F&OMAR'  GROUP BY PARTY_CD HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0)group by party_cd";
                        break;
                    case "11670":
                        // Account 11670 calls GetUpdate in no branch, so every branch builds a
                        // statement. faupto sits where a whole WHERE clause goes, while fauptoand
                        // follows an existing condition.
                        if (Db == "COMDATA" || Db == "FXDATA" || Db == "COMPRO" || Db == "FXPRO")
                        {
                            Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM PARTYTRN@" + Db + " " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                            if (Db.ToUpper() == "COMDATA") Global.Functions.loadCttMaster(Db);
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            // Commodity and currency totals are grouped per party and exchange
                            // inside, capital rows are added unsummed, and the outer query sums
                            // all three per party and segment.
                            Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from ("
                                     + "SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM COPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0  UNION ALL  "
                                     + " SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM FXPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0) union all"
                                     + " select a.party_cd,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch, NVL(a.credit,0)-NVL(a.debit,0) from partytrn_cap_view@" + Db + "  a   " + faupto + ")  group by par_code,exch having sum(dep)<>0";
                            Global.Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            Statment = "  select par_code,exch,sum(dep) dep from (   select a.party_cd par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch,  NVL(a.credit,0)-NVL(a.debit,0) dep from partytrn_cap_view@" + Db + " a " + faupto + ")  group by par_code,exch having sum(dep)<>0 ";
                        }
                        break;
                    case "def":
                        // Mirrors account 11250, but reads PARTYTRN through faupto with no
                        // separate F&OMAR handling in the COM and FX branches.
                        if ((Db == "COMDATA" || Db == "COMPRO") && GetUpdate(Db, "COM", updtype.DEPOSIT))
                        {
                            Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM PARTYTRN@" + Db + " " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                            if (Db.ToUpper() == "COMDATA") Global.Functions.loadCttMaster(Db);
                        }
                        else if ((Db == "FXDATA" || Db == "FXPRO") && GetUpdate(Db, "CUR", updtype.DEPOSIT))
                        {
                            Statment = "SELECT  decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,PARTY_CD PAR_CODE,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM PARTYTRN@" + Db + " " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0";
                        }
                        else if (Db.Length > 4 && Db.ToUpper().Substring(0, 4) == "SHIL")
                        {
                            Statment = " select par_code, exch ,sum(dep) dep from ( select par_code,exch,dep from (";
                            if (Variables.cSegmentInfo.ContainsKey("MCX") || Variables.cSegmentInfo.ContainsKey("NCDEX"))
                            {
                                if (GetUpdate(Db, "COM", updtype.DEPOSIT))
                                {
                                    Statment += " SELECT  PARTY_CD PAR_CODE,EXCHANGE exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM COPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0  UNION ALL  ";
                                }
                            }
                            if (Variables.cSegmentInfo.ContainsKey("NSECD") || Variables.cSegmentInfo.ContainsKey("BSECD") || Variables.cSegmentInfo.ContainsKey("MCXCD"))
                            {
                                if (GetUpdate(Db, "CUR", updtype.DEPOSIT))
                                {
                                    Statment += " SELECT  PARTY_CD PAR_CODE,decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) exch,SUM(NVL(CREDIT,0)-NVL(DEBIT,0))  AS  DEP   FROM FXPARTYTRN@" + Db + "  " + faupto + " GROUP BY PARTY_CD,exchange HAVING SUM(NVL(CREDIT,0)-NVL(DEBIT,0))<>0 union all";
                                }
                            }
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                            {
                                // Unlike the 11250 branch, no script-code condition is added to
                                // these capital rows; only faupto filters them.
                                Statment += " select a.party_cd PAR_CODE,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch, NVL(a.credit,0)-NVL(a.debit,0) DEP from partytrn_cap_view@" + Db + "  a   " + faupto + " UNION ALL  ";
                            }
                            // EPN rows, when enabled, join the union just before the closing DUAL
                            // row.
                            Statment = Statment + addepstatement + "  select '' PARTY_CD,'' exch, 0 dep FROM DUAL))group by par_code,exch having sum(dep)<>0";
                            Global.Functions.loadCttMaster(Db);
                        }
                        else
                        {
                            if (GetUpdate(Db, "CAP", updtype.DEPOSIT))
                            {
                                Statment = "  select par_code,exch,sum(dep) dep from (   select a.party_cd par_code,decode(a.exch,'NSE','NSEEQ','BSE','BSEEQ','NFO','NSEFO','BFO','BSEFO','MCX','MCXEQ','MFO','MCXFO','NSEEQ') exch,  NVL(a.credit,0)-NVL(a.debit,0) dep from partytrn_cap_view@" + Db + " a " + faupto + ")  group by par_code,exch having sum(dep)<>0 ";
                            }
                        }
                        break;
                }
                // Empty means no branch applied or every GetUpdate check failed; the end message
                // is still written so the status shows completion.
                if (string.IsNullOrEmpty(Statment))
                {
                    LogWriter.UpdateStatusMessage("DEPOSIT Master Start Loading END");
                    return;
                }
                // Runs the full statement once only to learn how many rows it returns, so the
                // arrays below can be sized before the rows are read.
                _OraComm.CommandText = "select count(*) as noofrecord from (" + Statment + ")";
                ds = new DataSet();

                OracleDataAdapter OraAdp = new OracleDataAdapter(_OraComm);
                OraAdp.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The count query yields one row, so the loop just takes its noofrecord value;
                    // with no rows, nCounter stays 0.
                    nCounter = int.Parse(dr["noofrecord"].ToString());
                }
                string[] PAR_CODE = new string[nCounter];
                string[] ex = new string[nCounter];
                string[] DEXPOSIT = new string[nCounter];
                string[] SEGEMENT = new string[nCounter];
                // The command object is reused; its text now becomes the statement itself, and a
                // fresh DataSet and adapter read the rows.
                _OraComm.CommandText = Statment;
                ds = new DataSet();
                OraAdp = new OracleDataAdapter(_OraComm);
                OraAdp.Fill(ds);
                foreach (DataRow pDr in ds.Tables[0].Rows)
                {
                    // Values are copied as strings, the DEP amount included, because all three
                    // parameters are bound as Varchar2 arrays.
                    PAR_CODE[i] = pDr["PAR_CODE"].ToString();
                    ex[i] = pDr["exch"].ToString();
                    DEXPOSIT[i] = pDr["DEP"].ToString();
                    i = i + 1;
                }

                _OraComm.Parameters.Add("pdepCODE", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = PAR_CODE;
                _OraComm.Parameters.Add("pdepAmt", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = DEXPOSIT;
                _OraComm.Parameters.Add("pSEGMENT", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = ex;
                // ArrayBindCount makes Oracle run the block once per array element, so each party
                // and segment row becomes one procedure call; the last argument, 0, is the same
                // for all.
                _OraComm.ArrayBindCount = i;
                _OraComm.CommandText = " begin RMSC_segmentwisedeposit(:pSEGMENT,:pdepCODE,:pdepAmt,0); end;";
                // A failure in the procedure call is caught here, and the end status message is
                // still written. Failures earlier, in the truncate or the queries, go to the outer
                // catch and skip that message.
                try
                {
                    RMS.DataAccess.OracleDataAccess.GetConnection(ref con);
                    _OraComm.Connection = con;
                    _OraComm.ExecuteNonQuery();
                }
                catch (OracleException OraExp)
                {
                    LogWriter.WriteLog(this, OraExp);                    
                }
                catch (Exception Exp)
                {
                    LogWriter.WriteLog(this, Exp);
                }
                LogWriter.UpdateStatusMessage("DEPOSIT Master Start Loading END");
            }
            catch (Exception Exp)
            {
                LogWriter.WriteLog(this, Exp);
            }
        }
    }
}
