using System;
using System.Data;
using System.IO;
using Oracle.ManagedDataAccess.Client;
using RMS.DataAccess;
using RMS.Global;
using RMS.Rate;

namespace RMS.Core.Tests
{
    /// <summary>
    /// Right behind the licence check, once a test run, on a fresh database: what RMS.Global.lic
    /// does once its licence passes, in its order, the day's masters as the tests' input, then the
    /// program's start of day.
    /// </summary>
    static class Day
    {
        public static readonly DateTime Expiry = DateTime.Today.AddMonths(1);
        static bool started;

        /// <summary>The NSE cash master holds INFY (token 1594), last traded at 1400.</summary>
        public static NSEEQRate Infy => Variables.cNSEEQRateToken[1594];

        /// <summary>A test's trade line dated today, its contract expiring at Expiry.</summary>
        public static string Line(string line)
        {
            return line.Replace("11 Dec 2026", DateTime.Today.ToString("dd MMM yyyy")).Replace("2026-12-11", DateTime.Today.ToString("yyyy-MM-dd")).Replace("31Dec2026", Expiry.ToString("ddMMMyyyy"));
        }

        public static void Start()
        {
            if (started)
                return;
            started = true;
            // The application folder, where the program's RMSMAIN.XML is.
            Variables.RMS_HOME = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/');
            // The database login, on a fresh database; the schema (dbmaint, then the upgrade); the
            // segments of the tests' trades enabled, the others disabled; the validity; the setting paths.
            Variables.Db = "ORCL";
            Variables.User = "SYSADM";
            Variables.passwd = "rms";
            foreach (DataRow r in Query("select table_name from user_tables").Rows)
                Exec("drop table " + r[0]);
            new dbmaint();
            new DatabaseMaintenance().UpdateDatabase();
            string[] segments = { "NSEEQ", "NSEFO", "BSEEQ", "BSEFO", "MCX", "MCXFO" };
            for (int i = 0; i < segments.Length; i++)
                Exec("insert into RMSC_SEGMENT_INFO(SEGMENT_ID, SEGMENT_NAME) values (:p0, :p1)", i + 1, segments[i]);
            Exec("update rmsc_segment_info set enabled = case when SEGMENT_NAME in ('" + string.Join("','", segments) + "') then 1 else 0 end");
            Variables.Validity = DateTime.Today.AddYears(1);
            string rpf = Variables.RMS_HOME + "\\rpffiles\\";
            File.WriteAllText(Path.Combine(Variables.RMS_HOME, "RMSMAIN.XML"), "<root><common><destination>" + rpf + "</destination><extractedfolder>" + rpf + "</extractedfolder></common></root>");
            Exec("update rmsc_file_detail set FILEPATH = :p0 where module in ('IMPORT', 'RPF')", rpf);
            // The site's deposits come segment-wise: the day's IMPORT file (FileId 18) gives SD01's F&O deposit.
            Directory.CreateDirectory(rpf);
            File.WriteAllText(rpf + "SEGDEP.CSV", "SEGMENT,CODE,DEPOSIT,COLETTRAL\nFO,SD01,5000,700\n");
            Exec("insert into RMSC_FILE_DETAIL(FILEID, MODULE, SEGMENTID, DESCRIPTION, FILEPATH, FILENAME) values (18, 'IMPORT', 1, 'segment deposits', :p0, 'SEGDEP.CSV')", rpf);
            // The tests' clients and contracts: INFY on NSE cash, GOLD on MCX and MCX F&O,
            // the SENSEX future, and INFY's exposure rate on NSE F&O.
            foreach (string client in new[] { "C001", "B001", "D001" })
                Exec("insert into RMSC_RMSPARTYMST(PAR_CODE, PAR_NAME) values (:p0, :p1)", client, client);
            Exec("insert into RMSC_SPANNSERATE(TOKEN, SYMBOL, SERIES, ISINCODE, LTP, ACTIVE) values (1594, 'INFY', 'EQ', 'INE009A01021', 1400, '1')");
            Exec("insert into RMSC_SPANNSERATEP(SYMBOL, SERIES, LTP) values ('INFY', 'EQ', 1400)");
            Exec("insert into RMSC_SPANBSERATE(TOKEN, SCRIPCD, SYMBOL, FOSYMBOL, INSTRUMENT_TYPE, EXPIRYDATE, OPTION_TYPE, LTP, LOTSIZE, GROUPCD) values (870001, '1', 'SENSEX', 'SENSEX', 'FUTIDX', :p0, 'XX', 80000, 1, 'DO')", Expiry);
            Exec("insert into RMSC_SPANRATEMCX(TOKEN, ASSET_TOKEN, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, MKTLOT, COMULTIPLIER, LTP) values (1, 1, 'FUTCOM', 'GOLD', :p0, 1, 1, 75000)", Expiry);
            Exec("insert into RMSC_SPANMFORATE(TOKEN, ASSET_TOKEN, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, MINIMUM_LOT_SIZE, LTP) values (2, 2, 'FUTCOM', 'GOLD', :p0, 100, 75000)", Expiry);
            Exec("insert into RMSC_MARGINDETAIL(MGN_DATE, EXCHANGE, INSTRUMENT_TYPE, SYMBOL, EXPIRYDATE, EXP_MGN) values (:p0, 'NSEFO', 'FUTSTK', 'INFY', :p1, 3.5)", DateTime.Today, Expiry);
            RMS.Program.StartServer();
        }

        static DataTable Query(string sql)
        {
            var ds = new DataSet();
            new OracleDataAdapter(Command(sql, new object[0])).Fill(ds);
            return ds.Tables[0];
        }

        static void Exec(string sql, params object[] values)
        {
            using (var cmd = Command(sql, values)) cmd.ExecuteNonQuery();
        }

        static OracleCommand Command(string sql, object[] values)
        {
            OracleConnection con = null;
            OracleDataAccess.GetConnection(ref con);
            var cmd = new OracleCommand(sql, con);
            for (int i = 0; i < values.Length; i++) cmd.Parameters.Add("p" + i, values[i]);
            return cmd;
        }
    }
}
