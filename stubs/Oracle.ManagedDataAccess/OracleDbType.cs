// Stands in for Oracle.ManagedDataAccess.Client.OracleDbType (ODP.NET): the parameter types the code binds.
namespace Oracle.ManagedDataAccess.Client
{
    public enum OracleDbType
    {
        Date,
        Decimal,
        NVarchar2,
        Varchar2
    }
}
