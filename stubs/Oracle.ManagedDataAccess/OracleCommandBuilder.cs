// Stands in for Oracle.ManagedDataAccess.Client.OracleCommandBuilder (ODP.NET): lets the adapter
// generate the insert, update and delete commands for Update.
namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleCommandBuilder
    {
        public OracleCommandBuilder(OracleDataAdapter adapter)
        {
            adapter.Builder = this;
        }
    }
}
