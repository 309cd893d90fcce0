using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;

namespace RMS.Data.Tests
{
    // Right behind the licence check, once for all tests, on a fresh database (the RMS user SYSADM on
    // the MariaDB that `.ci/mariadb start` runs): what RMS.Global.lic does once its licence passes, in
    // its order, then the program's start of day.
    public class RmsDatabase
    {
        public RmsDatabase()
        {
            Variables.RMS_HOME = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            // The database login; the schema (dbmaint, then the upgrade); the licensed segments NSEEQ
            // and NSEFO enabled, the others disabled; the validity; the setting paths.
            Variables.Db = "ORCL";
            Variables.User = "SYSADM";
            Variables.passwd = "rms";
            foreach (DataRow r in Query("select table_name from user_tables").Rows)
                Execute("drop table " + r[0]);
            new dbmaint();
            new DatabaseMaintenance().UpdateDatabase();
            Execute("insert into RMSC_SEGMENT_INFO(SEGMENT_ID, SEGMENT_NAME) values ('1', 'NSEEQ')");
            Execute("insert into RMSC_SEGMENT_INFO(SEGMENT_ID, SEGMENT_NAME) values ('2', 'NSEFO')");
            Execute("update rmsc_segment_info set enabled = decode(SEGMENT_NAME, 'NSEEQ', 1, 'NSEFO', 1, 0)");
            Variables.Validity = DateTime.Today.AddYears(1);
            string rpf = Variables.RMS_HOME + "\\rpffiles\\";
            File.WriteAllText(Path.Combine(Variables.RMS_HOME, "RMSMAIN.XML"), "<root><common><destination>" + rpf + "</destination><extractedfolder>" + rpf + "</extractedfolder></common></root>");
            Execute("update rmsc_file_detail set FILEPATH = :p0 where module in ('IMPORT', 'RPF')", rpf);
            RMS.Program.StartServer();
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
