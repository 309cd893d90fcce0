/*
 * Opens Oracle connections and runs SQL text against them. OracleDataAccess.GetConnection builds a
 * connection string from the global login values and the DBIP app setting, and keeps one shared
 * connection in its static con field, replacing it when it is not open. GetConnOther opens a
 * separate connection for credentials the caller passes in. Most oraaccess helpers call
 * GetConnection first, so they share that one connection, and those that take SQL text, except
 * GetCode, strip semicolons before running it. The ExcuteParamcmd overloads run commands the
 * caller has already built.
 */
using Oracle.ManagedDataAccess.Client;
using RMS.Logs;
using System;
using System.Configuration;
using System.Data;
using System.Windows.Forms;

namespace RMS.DataAccess
{
    public sealed class OracleDataAccess
    {
        public static string SqlDatabase;
        public static string SqlUser;
        public static string SqlPassword;
        private static object ob;
        public static OracleConnection con;

        public OracleDataAccess()
        {
            ob = "RMS.DataAccess.OracleDataAccess";
        }

        /// <summary>
        /// Hands back the shared connection through conn when it is already open. Otherwise it
        /// closes any existing one, opens a new connection and stores it in both con and conn. Only
        /// an OracleException is caught: it is logged and false is returned with conn left
        /// unchanged, while other exceptions propagate.
        /// </summary>
        public static bool GetConnection(ref OracleConnection conn)
        {
            SqlDatabase = RMS.Global.Variables.Db;
            SqlUser = RMS.Global.Variables.User;
            SqlPassword = RMS.Global.Variables.passwd;
            string connectionString;
            // A DBIP value of "N" uses the database name alone as the data source. Any other
            // value, including a missing setting (null), is put in front, e.g. "host" and "DB"
            // give "host/ DB".
            if (ConfigurationManager.AppSettings["DBIP"] == "N")
            {
                connectionString = "Data Source=" + SqlDatabase +
                    ";User Id=" + SqlUser + ";Password=" + SqlPassword +
                    ";persist security info=false;Min Pool Size=10;Incr Pool Size=5; Decr Pool Size=2;Connection Timeout=600;Connection Lifetime=600;";
            }
            else
            {
                connectionString = "Data Source=" + ConfigurationManager.AppSettings["DBIP"] + "/ " + SqlDatabase +
                    ";User Id=" + SqlUser + ";Password=" + SqlPassword +
                    ";persist security info=false;Min Pool Size=10;Incr Pool Size=5; Decr Pool Size=2;Connection Timeout=600;Connection Lifetime=600;";
            }

            try {
                if (con != null && con.State == ConnectionState.Open)
                {
                    conn = con;
                    return true;
                }
                else
                {
                    // A connection that exists but is not open is closed before it is replaced, so
                    // only one shared connection object is kept.
                    if (con != null)
                        con.Close();

                    con = new OracleConnection(connectionString);
                    con.Open();
                    conn = con;
                    return true;
                }
            } catch (OracleException ex) {
                LogWriter.WriteLog((ex).Message);
                return false;
            }
        }

        /// <summary>
        /// Always opens a new connection and returns it through the con parameter, which hides the
        /// static field, so the shared connection is untouched. It does overwrite the static
        /// SqlDatabase, SqlUser and SqlPassword. Any failure is logged, shown in a message box and
        /// reported as false.
        /// </summary>
        public static bool GetConnOther(string Dbname, string Password, string dbuser, ref OracleConnection con)
        {
            SqlDatabase = Dbname;
            SqlUser = dbuser;
            SqlPassword = Password;
            string connectionString;
            if (ConfigurationManager.AppSettings["DBIP"] == "N")
            {
                connectionString = "Data Source=" + SqlDatabase +
                    ";User Id=" + SqlUser + ";Password=" + SqlPassword +
                    ";persist security info=false;Min Pool Size=10;Incr Pool Size=5; Decr Pool Size=2;Connection Timeout=600;Connection Lifetime=600;";
            }
            else
            {
                connectionString = "Data Source=" + ConfigurationManager.AppSettings["DBIP"] + "/ " + SqlDatabase +
                    ";User Id=" + SqlUser + ";Password=" + SqlPassword +
                    ";persist security info=false;Min Pool Size=10;Incr Pool Size=5; Decr Pool Size=2;Connection Timeout=600;Connection Lifetime=600;";
            }

            try
            {
                con = new OracleConnection(connectionString);
                con.Open();
                return true;
            }
            catch (Exception ex)
            {
                LogWriter.WriteLog((ex).Message);
                MessageBox.Show("connectivity issue with database, Please Check Database");
                return false;
            }
        }

        /// <summary>
        /// Runs the Exist query and runs ins only when that query returns no row. It returns true
        /// only when the insert ran, false when a row already exists or no connection was obtained,
        /// and rethrows any exception.
        /// </summary>
        public static bool insertnew(String Exist, String ins)
        {
            OracleConnection conn = null;
            bool returnval = false;
            try
            {
                if (GetConnection(ref conn))
                {
                    using (OracleCommand exitcmd = conn.CreateCommand())
                    {
                        exitcmd.CommandType = CommandType.Text;
                        exitcmd.CommandText = Exist;
                        using (OracleDataReader reader = exitcmd.ExecuteReader())
                        if (!reader.Read())
                        {
                            using (OracleCommand inscmd = conn.CreateCommand())
                            {
                                inscmd.CommandType = CommandType.Text;
                                inscmd.CommandText = ins;
                                inscmd.ExecuteNonQuery();
                                returnval = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            return returnval;
        }
    }

    /// <summary>
    /// Its con field receives the same object as OracleDataAccess.con, because GetConnection
    /// assigns it through the ref parameter.
    /// </summary>
    public static class oraaccess
    {
        public static string SqlDatabase;
        public static string SqlUser;
        public static string SqlPassword;
        public static OracleConnection con;

        /// <summary>
        /// The caller owns the returned reader and must dispose it. GetConnection's result is
        /// ignored, so after a failure con keeps its previous value.
        /// </summary>
        public static OracleDataReader GetReader(string cm) {
            // Every ';' is removed, e.g. "select 1 from dual;" becomes "select 1 from dual".
            cm = cm.Replace(";", "");
            OracleDataAccess.GetConnection(ref con);
            OracleCommand command = new OracleCommand(cm, con);
            return command.ExecuteReader();
        }

        /// <summary>
        /// True when the query returns no rows, false as soon as one row can be read.
        /// </summary>
        public static Boolean NotExist(string stmt) {
            stmt = stmt.Replace(";", "");
            OracleDataAccess.GetConnection(ref con);
            using (OracleCommand exitcmd = new OracleCommand(stmt, con))
            using (OracleDataReader reader = exitcmd.ExecuteReader())
            {
                if (!reader.Read())
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Runs sqlupd first and runs sqlins only when the update changed zero rows. Errors are
        /// written to the console and not rethrown, so the caller gets no sign of failure.
        /// </summary>
        public static void ExcuteCommand(string sqlins, string sqlupd){
            sqlins = sqlins.Replace(";","");sqlupd = sqlupd.Replace(";","");
            OracleDataAccess.GetConnection(ref con);
            OracleCommand cmd = new OracleCommand(sqlupd, con);
            try
            {
                if (cmd.ExecuteNonQuery() == 0)
                {
                    cmd = new OracleCommand(sqlins, con);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex) {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Runs a single statement on the shared connection. Errors are printed to the console and
        /// swallowed.
        /// </summary>
        public static void ExcuteCommand(string sqlins)
        {
            sqlins = sqlins.Replace(";", "");
            OracleDataAccess.GetConnection(ref con);
            OracleCommand cmd = new OracleCommand(sqlins, con);                
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Follows the same update-then-insert rule as the two-string ExcuteCommand, but uses
        /// commands whose connection and parameters the caller set up. No connection is fetched
        /// here, and errors are printed and then rethrown.
        /// </summary>
        public static void ExcuteParamcmd(OracleCommand _inscmd, OracleCommand _updcmd)
        {
            try
            {
                if (_updcmd.ExecuteNonQuery() == 0)
                {
                    _inscmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Executes the caller's command unchanged, even though it is passed by ref. Errors are
        /// printed and rethrown.
        /// </summary>
        public static void ExcuteParamcmd(ref OracleCommand _cmdins)
        {
            try
            {
                _cmdins.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Fills a DataSet table named "table" and returns that table. Errors are printed and
        /// rethrown.
        /// </summary>
        public static DataTable GetTable(string sqlstmt) {
            DataSet ds = new DataSet();
            sqlstmt = sqlstmt.Replace(";", "");
            OracleDataAccess.GetConnection(ref con);
            OracleDataAdapter aad = new OracleDataAdapter(sqlstmt, con); try { aad.Fill(ds, "table"); }
            catch (Exception ex) { Console.WriteLine(ex.Message); throw; }
            return ds.Tables["table"];
        }
        
        /// <summary>
        /// Returns the first column of the first row as text. If the query returns no rows,
        /// ExecuteScalar gives null and the method returns null. A database NULL converts to "".
        /// Semicolons are not stripped here.
        /// </summary>
        public static String GetCode(string sqlstmt)
        {
            string strReturn = string.Empty;
            OracleDataAccess.GetConnection(ref con);
            try { object val = new OracleCommand(sqlstmt, con).ExecuteScalar(); strReturn = val == null ? null : Convert.ToString(val); }
            catch (Exception ex){Console.WriteLine(ex.Message); throw;}
            return strReturn;
        }
    }

}
