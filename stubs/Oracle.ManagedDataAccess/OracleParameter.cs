// Stands in for Oracle.ManagedDataAccess.Client.OracleParameter (ODP.NET): a named value bound to a command.
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter
    {
        public string ParameterName { get; set; }
        public OracleDbType OracleDbType { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public object Value { get; set; }

        public OracleParameter() { }

        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }
    }
}
