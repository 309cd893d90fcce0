// Stands in for Oracle.ManagedDataAccess.Client.OracleParameter (ODP.NET): a named value bound to a command.
namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }

        public OracleParameter(string parameterName, object obj)
        {
            ParameterName = parameterName;
            Value = obj;
        }
    }
}
