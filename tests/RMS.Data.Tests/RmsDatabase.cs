using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;

namespace RMS.Data.Tests
{
    // The RMS user "rms" on the MariaDB that `.ci/mariadb start` runs, emptied and then built by the
    // code's own schema steps (dbmaint, DatabaseMaintenance.UpdateDatabase), once for all tests.
    public class RmsDatabase
    {
        public RmsDatabase()
        {
            Variables.RMS_HOME = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rms-data-tests")).FullName;
            File.WriteAllText(Path.Combine(Variables.RMS_HOME, "RMSMAIN.XML"), "<root/>"); // the download list UpdateDatabase edits
            Variables.Db = "ORCL";
            Variables.User = "rms";
            Variables.passwd = "rms";
            Variables.para = new ConcurrentDictionary<string, string>();
            foreach (var key in new[] { "CM", "ANALYSIS", "SELF", "LOGMSG" }) Variables.para[key] = "N";
            Variables.para["PARAM"] = Variables.para["PARAMS"] = string.Empty;
            foreach (DataRow r in Query("select table_name from user_tables").Rows)
                Execute("drop table " + r[0]);
            new dbmaint();
            new DatabaseMaintenance().UpdateDatabase();
        }

        public static DataTable Query(string sql, params object[] values)
        {
            var ds = new DataSet();
            new OracleDataAdapter(Command(sql, values)).Fill(ds);
            return ds.Tables[0];
        }

        public static void Execute(string sql, params object[] values)
        {
            using (var cmd = Command(sql, values)) cmd.ExecuteNonQuery();
        }

        private static OracleCommand Command(string sql, object[] values)
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            var cmd = new OracleCommand(sql, con);
            for (int i = 0; i < values.Length; i++) cmd.Parameters.Add("p" + i, values[i]);
            return cmd;
        }
    }
}
