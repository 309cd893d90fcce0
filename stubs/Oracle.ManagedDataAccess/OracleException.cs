// Stands in for Oracle.ManagedDataAccess.Client.OracleException (ODP.NET): the server's error, carried from MariaDB.
using System;
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleException : DbException
    {
        internal OracleException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
