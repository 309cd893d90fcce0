/*
 * Copies sub-branch details and arbitrage profit or loss figures from a remote Oracle database,
 * reached through the database link named by Db, into local tables by calling stored procedures.
 * Each method first counts the remote rows to size parallel string arrays, then runs the matching
 * select to fill them. It then calls a PL/SQL block once with array binding, so every row goes to
 * the procedure in one round trip. Errors are written to the log and not rethrown.
 */
using System;
using System.Data;
using System.Linq;

using RMS;




using Oracle.ManagedDataAccess.Client;
using RMS.Global;
using RMS.Logs;

namespace RMS.Import
{
    public partial class UpdatefromDatabase
    {
        /// <summary>
        /// Db is appended directly after '@' as the link name. A name longer than four characters
        /// that starts with "SHIL" (any case) reads three tables joined with UNION ALL. A name that
        /// is exactly "SHIL" or anything else reads only branchmst_sub.
        /// </summary>
        private void UpdateSubBranch(String Db)
        {
            OracleConnection objConnection = null;
            OracleCommand objCommand = null;
            int icnt = 0;
            int j = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref objConnection);
            try
            {
                // Delete is a shared member flag. Clearing it means only the first call after it
                // is set empties rmsc_submaster, and later calls add to what is there.
                if (Delete)
                {
                    objCommand = new OracleCommand("truncate table rmsc_submaster", objConnection);
                    objCommand.ExecuteNonQuery();

                    Delete = false;
                }

                if (Db.Length > 4 && Db.ToUpper().Substring(0,4)=="SHIL")
                {
                    objCommand = new OracleCommand("SELECT count(*)  noofrecord FROM(select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  branchmst_sub@" + Db + " UNION ALL select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  CObranchmst_sub@" + Db + " UNION ALL select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  FXbranchmst_sub@" + Db + ")", objConnection);
                }
                else
                {
                    objCommand = new OracleCommand("select count(*)as noofrecord from(select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  branchmst_sub@" + Db + ")", objConnection);
                }
                DataSet ds = new DataSet();
                OracleDataAdapter objDataAdapter = new OracleDataAdapter(objCommand);
                objDataAdapter.Fill(ds);
                // The count query returns a single row, and its value sizes the three arrays. The
                // later select is therefore expected to return no more rows than were counted
                // here.
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    icnt = int.Parse(dr["noofrecord"].ToString());
                }
                string[] pSUBCODE = new string[icnt];
                string[] pSUBNAME = new string[icnt];
                string[] pSUBEmail = new string[icnt];

                if (Db.Length > 4 && Db.ToUpper().Substring(0,4) == "SHIL")
                {
                    // Only the first branch of the UNION ALL carries the SUBNAME and SUBEMAIL
                    // aliases, because Oracle takes result column names from the first query. A
                    // missing name falls back to the sub code, and a missing mail becomes
                    // 'NOEMAIL'.
                    objCommand = new OracleCommand("select subcode, NVL(subname, subcode) SUBNAME,nvl(mail,'NOEMAIL') SUBEMAIL from  branchmst_sub@" + Db + " UNION ALL select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  CObranchmst_sub@" + Db + " UNION ALL select subcode, NVL(subname, subcode),nvl(mail,'NOEMAIL') from  FXbranchmst_sub@" + Db, objConnection);
                }
                else
                {

                    objCommand = new OracleCommand("select subcode, NVL(subname, subcode)SUBNAME,nvl(mail,'NOEMAIL')SUBEMAIL from  branchmst_sub@" + Db, objConnection);
                }
                ds = new DataSet();
                objDataAdapter = new OracleDataAdapter(objCommand);
                objDataAdapter.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    pSUBCODE[j] = dr["SUBCODE"].ToString();
                    pSUBNAME[j] = dr["SUBNAME"].ToString();
                    pSUBEmail[j] = dr["SUBEMAIL"].ToString();
                    j++;
                }
                using (var command = objConnection.CreateCommand())
                {
                    command.CommandType = System.Data.CommandType.Text;
                    // BindByName matches each parameter to its :name in the block rather than by
                    // its position.
                    command.BindByName = true;
                    command.Parameters.Add("pSUBCODE", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = pSUBCODE;
                    command.Parameters.Add("pSUBNAME", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = pSUBNAME;
                    command.Parameters.Add("pSUBEMAIL", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = pSUBEmail;
                    // ArrayBindCount makes the block run once per array element. For example, j =
                    // 3 calls RMSC_RMSSUBUPDATE three times, with elements 0, 1 and 2 of each
                    // array.
                    command.ArrayBindCount = j;
                    command.CommandText = " begin RMSC_RMSSUBUPDATE(:pSUBCODE,:pSUBNAME,:pSUBEMAIL); end;";

                    try
                    {
                        if (j > 0)
                        {
                            // GetConnection is called again by ref, and the command is pointed at
                            // whatever connection it leaves in objConnection.
                            RMS.DataAccess.OracleDataAccess.GetConnection(ref objConnection);
                            command.Connection = objConnection;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        LogWriter.WriteLog(this, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }
        /// <summary>
        /// Static, so it logs without an instance. It loads each client's figure for reptype 4 as
        /// PL - total_exp - interest, with NVL giving 0 if any part is null. For example, 1000 -
        /// 150 - 50 gives 800.
        /// </summary>
        public static void UpdateArbitpl(String Db)
        {
            OracleConnection objConnection = null;
            int icnt = 0;
            int j = 0;

            RMS.DataAccess.OracleDataAccess.GetConnection(ref objConnection);
            try
            {
                // Every row's DEP1 to DEP5 is zeroed first, so clients missing from this load end
                // up at zero rather than keeping earlier values.
                OracleCommand objCommandreset = new OracleCommand("UPDATE rmsc_tempatemapping SET DEP1=0,DEP2=0,DEP3=0,DEP4=0,DEP5=0", objConnection);
                objCommandreset.ExecuteNonQuery();

                 OracleCommand objCommand = new OracleCommand("select count(*)as noofrecord from(SELECT CLIENT,PL- total_exp- interest pl  FROM arbitreport_view@" + Db + " where reptype=4)",objConnection);

                DataSet ds = new DataSet();
                OracleDataAdapter objDataAdapter = new OracleDataAdapter(objCommand);
                objDataAdapter.Fill(ds);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    icnt = int.Parse(dr["noofrecord"].ToString());
                }
                string[] parbCODE = new string[icnt];
                string[] parbamt = new string[icnt];

                objCommand = new OracleCommand("SELECT CLIENT,NVL(PL- total_exp- interest,0) pl FROM arbitreport_view@" + Db + " where reptype=4", objConnection);
                ds = new DataSet();
                objDataAdapter = new OracleDataAdapter(objCommand);
                objDataAdapter.Fill(ds);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    parbCODE[j] = dr["CLIENT"].ToString();
                    parbamt[j] = dr["PL"].ToString();
                    if (RMS.Global.Variables.cClientMaster != null && RMS.Global.Variables.cClientMaster.ContainsKey(parbCODE[j].Trim()))
                    {
                        RMS.Global.Variables.cClientMaster[parbCODE[j].Trim()].DEP1 = Convert.ToDouble(parbamt[j].ToString());
                    }
                    j++;
                }
                using (var command = objConnection.CreateCommand())
                {
                    command.CommandType = System.Data.CommandType.Text;
                    command.BindByName = true;
                    
                    command.Parameters.Add("parbCODE", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = parbCODE;
                    command.Parameters.Add("parbamt", OracleDbType.Varchar2, System.Data.ParameterDirection.Input).Value = parbamt;
                    command.ArrayBindCount = j;
                    // The amounts are bound as Varchar2 strings, and the four remaining procedure
                    // arguments are passed as literal zeros for every row.
                    command.CommandText = "begin RMSC_GETUPDATETEMPMAPING(:parbCODE,:parbamt,0,0,0,0); end;";

                    try
                    {
                        if (j > 0)
                        {
                            RMS.DataAccess.OracleDataAccess.GetConnection(ref objConnection);
                            command.Connection = objConnection;
                            command.ExecuteNonQuery();
                        }
                    }
                    catch (OracleException ex)
                    {
                        // The instance-free overload of WriteLog is used here because the method
                        // is static.
                        LogWriter.WriteLog(ex);
                    }
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog(ex);
            }

        }
    }
}
