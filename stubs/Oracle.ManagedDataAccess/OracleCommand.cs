// Stands in for Oracle.ManagedDataAccess.Client.OracleCommand (ODP.NET): runs the Oracle SQL on MariaDB
// after OracleSql rewrites it; array binding (ArrayBindCount) runs it once for each array element.
using System;
using System.Data;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommand : IDisposable
    {
        public string CommandText { get; set; }
        /// <summary>
        /// Never read here: Build always sends CommandText as SQL text, while ODP.NET calls the
        /// stored procedure of that name when this is StoredProcedure.
        /// </summary>
        public CommandType CommandType { get; set; } = CommandType.Text;
        public OracleConnection Connection { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
        public bool BindByName { get; set; }
        public int ArrayBindCount { get; set; }

        public OracleCommand() { }

        public OracleCommand(string cmdText, OracleConnection conn)
        {
            CommandText = cmdText;
            Connection = conn;
        }

        internal MySqlCommand Build(int row)
        {
            var cmd = new MySqlCommand(OracleSql.Rewrite(CommandText, Parameters, BindByName, HasColumn), Connection.Inner, Connection.Transaction?.Inner);
            foreach (var p in Parameters)
            {
                var v = ArrayBindCount > 0 && p.Value is Array a ? a.GetValue(row) : p.Value;
                cmd.Parameters.AddWithValue("@" + p.ParameterName, OracleSql.Value(v));
            }
            return cmd;
        }

        // Whether the table ([database.]table) has the column; read when an outer join names it bare.
        private bool HasColumn(string table, string column)
        {
            using (var conn = new MySqlConnection(Connection.Inner.ConnectionString))
            using (var cmd = new MySqlCommand("select count(*) from information_schema.columns where table_schema = nvl(@s, database()) and table_name = @t and column_name = @c", conn))
            {
                int dot = table.LastIndexOf('.');
                cmd.Parameters.AddWithValue("@s", dot < 0 ? null : table.Substring(0, dot));
                cmd.Parameters.AddWithValue("@t", table.Substring(dot + 1));
                cmd.Parameters.AddWithValue("@c", column);
                conn.Open();
                return Convert.ToInt32(cmd.ExecuteScalar()) > 0;
            }
        }

        public int ExecuteNonQuery()
        {
            int n = 0;
            for (int i = 0; i < Math.Max(1, ArrayBindCount); i++)
                using (var cmd = Build(i))
                    n += OracleSql.Run(cmd.ExecuteNonQuery);
            return n;
        }

        public object ExecuteScalar()
        {
            using (var cmd = Build(0))
                return OracleSql.Run(() => OracleSql.Number(cmd.ExecuteScalar()));
        }

        public OracleDataReader ExecuteReader()
        {
            using (var cmd = Build(0))
                return OracleSql.Run(() => new OracleDataReader(cmd));
        }

        public void Dispose() => Parameters.Clear();
    }
}
