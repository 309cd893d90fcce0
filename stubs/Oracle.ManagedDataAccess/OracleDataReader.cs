// Stands in for Oracle.ManagedDataAccess.Client.OracleDataReader (ODP.NET): the rows are read at once,
// so the connection is free for other commands while the caller walks them, as Oracle allows.
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    public sealed class OracleDataReader : IDisposable
    {
        private readonly List<string> names = new List<string>();
        private readonly List<object[]> rows = new List<object[]>();
        private int pos = -1;

        /// <summary>
        /// Only the first result set is read, while ODP.NET's reader can move on to later ones with
        /// NextResult.
        /// </summary>
        internal OracleDataReader(MySqlCommand cmd)
        {
            using (var r = cmd.ExecuteReader())
            {
                for (int i = 0; i < r.FieldCount; i++) names.Add(r.GetName(i));
                while (r.Read())
                {
                    var row = new object[r.FieldCount];
                    r.GetValues(row);
                    for (int i = 0; i < row.Length; i++) row[i] = OracleSql.Number(row[i]);
                    rows.Add(row);
                }
            }
        }

        public bool Read() => ++pos < rows.Count;
        public object this[int i] => rows[pos][i];
        public object this[string name] => this[GetOrdinal(name)];
        public DateTime GetDateTime(int i) => (DateTime)this[i];
        public bool IsDBNull(int i) => this[i] is DBNull;

        public int GetOrdinal(string name)
        {
            int i = names.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (i < 0) throw new IndexOutOfRangeException(name);
            return i;
        }

        public void Close() => rows.Clear();
        public void Dispose() => Close();
    }
}
