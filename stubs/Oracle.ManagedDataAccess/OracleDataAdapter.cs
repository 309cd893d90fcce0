// Stands in for Oracle.ManagedDataAccess.Client.OracleDataAdapter (ODP.NET): fills DataSets from MariaDB
// and, once an OracleCommandBuilder is attached, writes their changes back.
using System.Data;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataAdapter
    {
        private MySqlDataAdapter inner;
        internal OracleCommandBuilder Builder;

        public OracleCommand SelectCommand { get; set; }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
            : this(new OracleCommand(selectCommandText, selectConnection)) { }

        public int Fill(DataSet dataSet) => Fill(dataSet, "Table");

        public int Fill(DataSet dataSet, string srcTable)
        {
            inner = new MySqlDataAdapter(SelectCommand.Build(0));
            int n = OracleSql.Run(() => inner.Fill(dataSet, srcTable));
            OracleSql.Numbers(dataSet.Tables[srcTable]);
            return n;
        }

        /// <summary>
        /// Needs an earlier Fill, whose adapter it reuses, unlike ODP.NET's Update; commands exist
        /// only once a builder is attached.
        /// </summary>
        public int Update(DataSet dataSet, string srcTable)
        {
            using (Builder == null ? null : new MySqlCommandBuilder(inner))
                return OracleSql.Run(() => inner.Update(dataSet, srcTable));
        }
    }
}
