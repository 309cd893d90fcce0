// Stands in for Oracle.ManagedDataAccess.Client.OracleParameterCollection (ODP.NET): the Add forms the code calls.
using System.Collections.Generic;
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameterCollection : List<OracleParameter>
    {
        public OracleParameter Add(string name, object val)
        {
            return Add(name, OracleDbType.Varchar2, val, ParameterDirection.Input);
        }

        public OracleParameter Add(string name, OracleDbType dbType)
        {
            return Add(name, dbType, null, ParameterDirection.Input);
        }

        public OracleParameter Add(string name, OracleDbType dbType, ParameterDirection direction)
        {
            return Add(name, dbType, null, direction);
        }

        /// <summary>
        /// dbType and dir are dropped: an Output parameter gets no value back, unlike in ODP.NET.
        /// </summary>
        public OracleParameter Add(string name, OracleDbType dbType, object val, ParameterDirection dir)
        {
            var p = new OracleParameter(name, val);
            Add(p);
            return p;
        }
    }
}
