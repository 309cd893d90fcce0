/*
 * Computes each client's collateral value per exchange segment from a linked Oracle database and
 * writes it into the deposit table. The caller passes the database link name and a variance date.
 * The link name and the shared flags (Delete, ConsiderPleagebleStock, varfromsharmst, settno,
 * VarRate and the Variables parameters) pick which valuation SQL is built. The method runs a count
 * query to size three arrays, fills them from the same SQL, and then array-binds them into one
 * PL/SQL call. Errors are logged and not rethrown, so a failed refresh leaves the table as the
 * previous steps left it.
 */
using System;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Security.Authentication;
using Excel;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Logs;


namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is spliced straight into the SQL as a database link suffix (table@Db), so it must be
        /// a valid link name. vardate is passed only to f_getTotalvarper in the branches that do
        /// not use varfromsharmst.
        /// </summary>
        private void UpdateCollateralsegmentwise(string Db, string vardate) {
            OracleConnection connection = null;
            OracleCommand command = null;

            // i holds the row count from the count query and sizes the arrays. j counts the rows
            // actually copied and becomes the array bind count.
            int i = 0;
            int j = 0;

            OracleDataAccess.GetConnection(ref connection);

            string mktype = string.Empty;
            string bncuspa = string.Empty;
            // Empty unless BENCUSPA is "N"; then rows whose marginid is BENCUSPA are excluded. A
            // null marginid becomes 'N' and is kept.
            if (Variables.para["BENCUSPA"] == "N") bncuspa = " and nvl(marginid, 'N') <> 'BENCUSPA' ";
            // Empty unless MARGINTRDCOL is "Y"; then MRGNTRD market-type rows are excluded. A null
            // mkttype is treated as 'F&O' and kept.
            if (Variables.para["MARGINTRDCOL"] == "Y") mktype = " and nvl(mkttype, 'F&O') != 'MRGNTRD'";
            try
            {

                // Zeroes every collateral column on every rmsc_Deposit row, but only on the first
                // call after Delete is set. Clearing the flag stops a later call in the same run
                // from zeroing the table again.
                if (Delete) {
                    command = new OracleCommand(
                        "update rmsc_Deposit set COLLATERAL=0,COLLATERAL_NSEEQ=0,COLLATERAL_BSEEQ=0,COLLATERAL_MCXEQ=0,COLLATERAL_BSEFO=0,COLLATERAL_NSEFO=0,COLLATERAL_MCXFO=0,COLLATERAL_MCX=0,COLLATERAL_NCDEX=0,COLLATERAL_NSECD=0,COLLATERAL_MCXCD=0,COLLATERAL_BSECD=0",
                        connection);
                    command.ExecuteNonQuery();
                    Delete = false;
                }
                string querystr = string.Empty;

                // The COM/CUR query nets each scrip's quantity as
                // PQTYCREDIT+DQTYCREDIT-PQTYDEBIT-DQTYDEBIT, for example 100+20-30-0 = 90. It
                // values that at the previous NSEFO business day's closing rate times
                // VARIANCE/100, with a missing VARIANCE counting as 100. Exchange codes NSE, MCXSE
                // and BSE are renamed to NSECD, MCXCD and BSECD, and any other code passes through
                // unchanged. If GetUpdate returns false, the condition fails and evaluation moves
                // on to the later branches.
                if ((Db.ToUpper() == "COMDATA" || Db.ToUpper() == "COMPRO") && GetUpdate(Db, "COM", updtype.COLLATRAL)) {
                        querystr =
                            "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from sharemst@" +
                            Db +
                            " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" +
                            Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" +
                            Db + " group by clientcd,scripcd,EXCHANGE) d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,EXCHANGE) where amt<>0 ";
                }
                else if ((Db.ToUpper() == "FXDATA" || Db.ToUpper() == "FXPRO") && GetUpdate(Db, "CUR", updtype.COLLATRAL)) {
                        // Builds the same SQL text as the COMDATA/COMPRO branch, reading sharemst
                        // and securitydeposit over the FX link.
                        querystr =
                            "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from sharemst@" +
                            Db +
                            " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate@" +
                            Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from securitydeposit@" +
                            Db + " group by clientcd,scripcd,EXCHANGE) d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,EXCHANGE) where amt<>0 ";
                }
                else if (Db.ToUpper().Length >= 7 && Db.ToUpper().Substring(0, 7) == "PRILARO") {
                    if (GetUpdate(Db, "COM", updtype.COLLATRAL)) {
                        // Uses the co-prefixed tables and Fun_GetClosRate_co. It also applies the
                        // mktype filter, and the HAVING clause drops scrips whose net quantity is
                        // zero before they are valued.
                        querystr =
                            querystr +
                            " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from cosharemst@" +
                            Db +
                            " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_co@" +
                            Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") +
                            "',scripcd) as CLOSPRICE  from cosecuritydeposit@" + Db +
                            "  where 1=1 " + mktype +
                            "   group by clientcd,scripcd,EXCHANGE having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code)  where clientcd is not null group by clientcd,EXCHANGE) where amt<>0 UNION ALL ";
                    }
                    if (GetUpdate(Db, "CUR", updtype.COLLATRAL)) {
                        // Mirrors the COM piece with the fx-prefixed tables and rate function.
                        querystr =
                            querystr +
                            " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(EXCHANGE,'NSE','NSECD','MCXSE','MCXCD','BSE','BSECD',EXCHANGE) EXCH,clientcd,sum(qty*nvl(closprice,0)*nvl(VARIANCE,100)/100)  as amt from (select  d.exchange,d.clientcd,d.scripcd,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE,d.CLOSPRICE  from fxsharemst@" +
                            Db +
                            " s,(select  EXCHANGE,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty,Fun_GetClosRate_fx@" +
                            Db + "('" + Variables.PrevBusinessDate["NSEFO"].ToString("dd-MMM-yyyy") + "',scripcd) as CLOSPRICE  from fxsecuritydeposit@" +
                            Db + " where 1=1 " + mktype +
                            "   group by clientcd,scripcd,EXCHANGE having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,EXCHANGE) where amt<>0  UNION ALL ";
                    }
                    // The CAP pieces map MKTTYPE to a segment code (F&O→NSEFO, MFO→MCXFO,
                    // BFO→BSEFO, MCX→MCXEQ, BSE→BSEEQ, CDMCXSE→MCXCD, CDNSE→NSECD, COMCX→MCX); any
                    // other value becomes NSEEQ. The closing rate comes from fun_getclosrateNew,
                    // which receives settno elements in the order 2, 0, 1.
                    if (GetUpdate(Db, "CAP", updtype.COLLATRAL)) {
                        // With pledgeable-stock mode on, securitydeposit is joined to sharemst and
                        // only scrips with NVL(pledgeable,'Y')='Y' count, so a null flag is
                        // treated as pledgeable.
                        if (ConsiderPleagebleStock)
                        {
                            // varfromsharmst takes the percentage from sharemst.VARIANCE,
                            // aggregated with max per client, scrip and market type. Otherwise it
                            // is computed by f_getTotalvarper from vardate, the scrip and VarRate.
                            // For example, 90 shares at a rate of 250 with 80% give 90*250*80/100
                            // = 18000.
                            if (varfromsharmst) {
                                querystr = querystr +
                                           " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" +
                                           Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] +
                                           "','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (select  mkttype,clientcd,scripcd ,max(VARIANCE) VARIANCE,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                           Db + ",sharemst@" + Db +
                                           " where scripcd=sh_code and NVL(pledgeable,'Y')='Y'   " + mktype + bncuspa +
                                           "  group by clientcd,scripcd,mkttype) group by clientcd,mkttype)where amt<>0";
                            } else {
                                // This piece has no "clientcd is not null" filter, unlike the
                                // other CAP pieces, so null client codes reach the outer nvl and
                                // become 'CLIENT'.
                                querystr = querystr +
                                           " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" +
                                           Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] +
                                           "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + vardate +
                                           "',scripcd,'" + VarRate +
                                           "') ,100)/100)  as amt from (select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                           Db + ",sharemst@" + Db +
                                           " where scripcd=sh_code and   NVL(pledgeable,'Y')='Y'   " + mktype + bncuspa +
                                           "  group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                            }
                        }
                        else if (varfromsharmst) {
                            // Outside pledgeable mode, sharemst is joined only to supply VARIANCE,
                            // and no pledgeable filter applies.
                            querystr = querystr +
                                       " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" +
                                       settno[2] + "','" + settno[0] + "','" + settno[1] +
                                       "','','') ,0)*nvl(VARIANCE ,100)/100)  as amt from (select  d.clientcd,d.scripcd,d.mkttype,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" +
                                       Db + " s,(select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + " where 1=1 " + mktype + bncuspa +
                                       "   group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code)  where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                        else {
                            // Here the joined sharemst is not needed, because the percentage comes
                            // from f_getTotalvarper; only securitydeposit is read.
                            querystr = querystr +
                                       " select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" +
                                       settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" +
                                       Db + "('" + vardate + "',scripcd,'" + VarRate +
                                       "') ,100)/100)  as amt from (select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + "  where 1=1 " + mktype + bncuspa +
                                       "  group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                    }
                    else {
                        // Closes any trailing UNION ALL left by the COM or CUR pieces so the SQL
                        // stays valid. This single row carries a zero amount.
                        querystr += " select '' EXCH,'' clientcd,0 amt from dual";
                    }
                } else {
                    // Other links value only the CAP segment. The querystr is assigned rather than
                    // appended, using the same four variants as the PRILARO CAP block, with the
                    // same pledgeable and variance rules.
                    if (GetUpdate(Db, "CAP", updtype.COLLATRAL)) {
                        if (ConsiderPleagebleStock)
                        {
                            if (varfromsharmst) {
                            // Keeps the HAVING clause on the net quantity, unlike the matching
                            // PRILARO piece.
                            querystr = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" +
                                       Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] +
                                       "','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (select  mkttype,clientcd,scripcd,max(VARIANCE) VARIANCE ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + ",sharemst@" + Db +
                                       " where scripcd=sh_code and NVL(pledgeable,'Y')='Y'   " + mktype + bncuspa +
                                       "  group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                            }else {
                            querystr = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" +
                                       Db + "(scripcd,'" + settno[2] + "','" + settno[0] + "','" + settno[1] +
                                       "','','') ,0)*nvl( f_getTotalvarper@" + Db + "('" + vardate +
                                       "',scripcd,'" + VarRate +
                                       "') ,100)/100)  as amt from (select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + ",sharemst@" + Db +
                                       " where scripcd=sh_code and NVL(pledgeable,'Y')='Y' " + mktype + bncuspa +
                                       "  group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                            }
                        }
                        else if (varfromsharmst) {
                            // Joins sharemst as a subquery alias purely to read VARIANCE per
                            // scrip.
                            querystr = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" +
                                       settno[2] + "','" + settno[0] + "','" + settno[1] +
                                       "','','') ,0)*nvl( VARIANCE ,100)/100)  as amt from (select  d.clientcd,d.scripcd,d.mkttype,s.sh_symbol,s.sh_series,d.qty,s.VARIANCE  from sharemst@" +
                                       Db + " s,(select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + " where 1=1 " + mktype + bncuspa +
                                       "   group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) d where d.scripcd=s.sh_code) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                        else {
                            // Percentage from f_getTotalvarper, with no sharemst join and no
                            // pledgeable filter.
                            querystr = "select exch,nvl(clientcd,'CLIENT') clientcd,amt from(select decode(MKTTYPE,'F&O','NSEFO','MFO','MCXFO','BFO','BSEFO','MCX','MCXEQ','BSE','BSEEQ','CDMCXSE','MCXCD','CDNSE','NSECD','COMCX','MCX','NSEEQ') EXCH,clientcd,sum(qty*nvl(fun_getclosrateNew@" + Db + "(scripcd,'" +
                                       settno[2] + "','" + settno[0] + "','" + settno[1] + "','','') ,0)*nvl( f_getTotalvarper@" +
                                       Db + "('" + vardate + "',scripcd,'" + VarRate +
                                       "') ,100)/100)  as amt from (select  mkttype,clientcd,scripcd ,sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0)) qty  from securitydeposit@" +
                                       Db + "  where 1=1 " + mktype + bncuspa +
                                       "   group by clientcd,scripcd,mkttype having sum(nvl(PQTYCREDIT,0)+nvl(DQTYCREDIT,0)  - nvl(PQTYDEBIT,0)-nvl(DQTYDEBIT,0))<>0) where clientcd is not null group by clientcd,mkttype)where amt<>0";
                        }
                    }
                }

                // Wraps the built SQL in a count so the arrays can be allocated before the rows
                // are read.
                if (Db == "COMDATA" || Db == "FXDATA" || Db == "COMPRO" || Db == "FXPRO")
                    command = new OracleCommand("select count(*)as noofrecord from(" + querystr + ")", connection);
                else
                    command = new OracleCommand("select count(*)as noofrecord from(" + querystr + ")", connection);

                DataSet ds = new DataSet();
                new OracleDataAdapter(command).Fill(ds);
                // The count query returns one row, so i ends as that count.
                foreach (DataRow row in ds.Tables[0].Rows)
                    i = int.Parse(row["noofrecord"].ToString());

                // The three parallel arrays share index j per row: code, segment and amount. The
                // amounts are kept as strings because they are bound as Varchar2.
                var msClientCode = new string[i];
                var mfCollateralAmt = new string[i];
                var msExchange = new string[i];

                // Runs the same SQL a second time to read the rows themselves into the arrays.
                command = new OracleCommand(querystr, connection);
                ds = new DataSet();
                new OracleDataAdapter(command).Fill(ds);
               foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Copies each row's client code, segment and amount into position j of the
                    // three arrays.
                    msClientCode[j] = row["CLIENTCD"].ToString();
                    msExchange[j] = row["EXCH"].ToString();
                    mfCollateralAmt[j] = row["AMT"].ToString();
                    j++;
                }
                // The array binding makes one execution run the PL/SQL block once per array
                // element. BindByName matches the :names in the text instead of the order in which
                // parameters were added.
                using (var cmd = connection.CreateCommand())
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.BindByName = true;
                    cmd.Parameters.Add("pcolCODE", OracleDbType.Varchar2, ParameterDirection.Input).Value = msClientCode;
                    cmd.Parameters.Add("pcolSeg", OracleDbType.Varchar2, ParameterDirection.Input).Value = msExchange;
                    cmd.Parameters.Add("pcolAmt", OracleDbType.Varchar2, ParameterDirection.Input).Value = mfCollateralAmt;
                    // Only the j filled entries are bound. When j is 0, the execute below is
                    // skipped entirely.
                    cmd.ArrayBindCount = j;

                    // Passes segment, client and amount to RMSC_segmentwisedeposit, with the
                    // literal 0 as its third argument.
                    cmd.CommandText = " begin RMSC_segmentwisedeposit(:pcolSeg,:pcolCODE,0,:pcolAmt); end;";
                    try
                    {

                        if (j > 0)
                        {
                            // Gets the connection again through the ref parameter and attaches the
                            // command to it, so the command runs on whatever connection
                            // GetConnection now supplies.
                            OracleDataAccess.GetConnection(ref connection);
                            cmd.Connection = connection;
                            cmd.ExecuteNonQuery();
                        }

                    }
                    catch (OracleException ex)
                    {
                        // Oracle errors from the batch update are logged here and swallowed, so
                        // the outer handler does not see them.
                        LogWriter.WriteLog(this, ex);
                    }

                }
            }
            catch (Exception ex)
            {
                // Catches failures from the reset, query building or reads, for example a missing
                // Variables.para key, an index error on settno, or the count query failing on an
                // empty querystr. These are logged, and the method returns normally.
                LogWriter.WriteLog(this, ex);
            }
        }
    }
}
