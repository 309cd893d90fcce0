// Stands in for Oracle.ManagedDataAccess.Client.OracleConnection (ODP.NET): a session on the MariaDB
// server named by the appSetting "MariaDB" (host:port, default 127.0.0.1:3307); the Oracle user
// (User Id, else Data Source) is the MariaDB database. The server runs with NO_BACKSLASH_ESCAPES, as
// Oracle reads a backslash, and the client is told so: bound values keep their backslashes. The
// program opens no System.Transactions scope, so a session never enlists in one (under Mono a WCF
// host can leave an ambient transaction on a thread).
using System;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public OracleConnection() { }

        public OracleConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; Inner.ConnectionString = Translate(value); }
        }

        private string connectionString;

        private static string Translate(string connectionString)
        {
            string database = null, source = null;
            foreach (var part in connectionString.Split(';'))
            {
                var kv = part.Split(new[] { '=' }, 2);
                if (kv.Length < 2) continue;
                var key = kv[0].Trim().ToLowerInvariant();
                if (key == "user id") database = kv[1].Trim();
                if (key == "data source") source = kv[1].Trim();
            }
            var server = (ConfigurationManager.AppSettings["MariaDB"] ?? "127.0.0.1:3307").Split(':');
            return new MySqlConnectionStringBuilder
            {
                Server = server[0],
                Port = server.Length > 1 ? uint.Parse(server[1]) : 3306,
                UserID = "root",
                Database = database ?? source.Substring(source.LastIndexOf('/') + 1).Trim(),
                AllowUserVariables = true,
                NoBackslashEscapes = true,
                ConvertZeroDateTime = true,
                AutoEnlist = false
            }.ConnectionString;
        }

        public ConnectionState State => Inner.State;

        public void Open()
        {
            OracleSql.Run(() => { Inner.Open(); return 0; });
        }

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();

        public OracleCommand CreateCommand() => new OracleCommand { Connection = this };

        internal OracleTransaction Transaction;

        public OracleTransaction BeginTransaction() => Transaction = new OracleTransaction(this);
    }
}
