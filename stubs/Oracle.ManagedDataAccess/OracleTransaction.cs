// Stands in for Oracle.ManagedDataAccess.Client.OracleTransaction (ODP.NET): a MariaDB transaction on the
// connection; while it is open every command of that connection runs in it, as in Oracle.
using System;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleTransaction : IDisposable
    {
        private readonly OracleConnection conn;
        internal readonly MySqlTransaction Inner;

        internal OracleTransaction(OracleConnection conn)
        {
            this.conn = conn;
            Inner = OracleSql.Run(() => conn.Inner.BeginTransaction());
        }

        public void Commit() { OracleSql.Run(() => { Inner.Commit(); return 0; }); Dispose(); }

        public void Rollback() { OracleSql.Run(() => { Inner.Rollback(); return 0; }); Dispose(); }

        public void Dispose()
        {
            if (conn.Transaction == this) conn.Transaction = null;
            Inner.Dispose();
        }
    }
}
