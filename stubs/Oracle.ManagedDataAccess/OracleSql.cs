// Part of the Oracle (ODP.NET) stand-in: rewrites the Oracle SQL that MariaDB in sql_mode=ORACLE
// cannot take, converts bound values, and turns MariaDB errors into OracleException.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace Oracle.ManagedDataAccess.Client
{
    internal static class OracleSql
    {
        private static readonly Regex Quoted = new Regex("'(?:[^']|'')*'|\"[^\"]*\"");
        private static readonly Regex Masked = new Regex("\u0002(\\d+)\u0002");
        private static readonly Regex Block = new Regex(@"\bfrom\b((?:(?!\b(?:where|union|minus|intersect|group|order)\b).)*)\bwhere\b(.*?)(?=\b(?:group\s+by|order\s+by|having|union|minus|intersect|connect)\b|$)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex CreateTable = new Regex(@"^\s*create\s+table\s+[\w.]+\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex Link = new Regex(@"\b(?:\w+\.)?(\w+)@(\w+)");
        private static readonly Regex Bind = new Regex(@"(?<![\w:]):(\w+)");
        private static readonly Regex DateText = new Regex(@"^(\d{1,2})-?([A-Za-z]{3})-?(\d{4})( \d{1,2}:\d\d(:\d\d)?( [AP]M)?)?$");
        private static readonly Regex XmlAgg = new Regex(@"\bxmlagg\s*\(\s*xmlelement\s*\(\s*\w+\s*,([^()]*)\)\s*\)\s*\.\s*extract\s*\(\s*\u0002\d+\u0002\s*\)", RegexOptions.IgnoreCase);

        internal static string Rewrite(string sql, OracleParameterCollection parameters, bool byName, Func<string, string, bool> hasColumn)
        {
            var quoted = new List<string>();
            sql = Quoted.Replace(sql, m =>
            {
                var q = m.Value;
                quoted.Add(q[0] == '"' ? q : "'" + Date(q.Substring(1, q.Length - 2)) + "'");
                return "\u0002" + (quoted.Count - 1) + "\u0002";
            });
            // A database link is read as a MariaDB database of that name on the same server, with
            // its owner dropped: hr.emp@remote becomes remote.emp, where Oracle would reach emp
            // through the link.
            sql = Link.Replace(sql, "$2.$1");
            sql = Regex.Replace(sql, @"\bPLS_INTEGER\b", "INT", RegexOptions.IgnoreCase);
            if (CreateTable.IsMatch(sql)) // every Oracle row has a ROWID
                sql = sql.Insert(sql.LastIndexOf(')'), ", ROWID BIGINT NOT NULL AUTO_INCREMENT UNIQUE INVISIBLE");
            sql = Regex.Replace(sql, @"\blimit\b", "\"$0\"", RegexOptions.IgnoreCase); // a column name in Oracle, a keyword in MariaDB
            sql = Regex.Replace(sql, @"\)\s+enable\b", ")", RegexOptions.IgnoreCase); // "constraint ... enable"
            sql = Calls(XmlAgg.Replace(sql, "group_concat($1 separator '')")); // xmlagg(xmlelement(e, x)).extract('//text()')
            if (sql.Contains("(+)"))
                sql = OuterJoins(sql.Replace("(+)", "\u0001"), hasColumn).Replace("\u0001", "(+)");
            int k = 0;
            if (parameters.Count > 0)
                sql = Bind.Replace(sql, b => "@" + (byName || k >= parameters.Count ? b.Groups[1].Value : parameters[k++].ParameterName));
            return Masked.Replace(sql, m => quoted[int.Parse(m.Groups[1].Value)]);
        }

        // "from a x, b y where x.c = y.c(+) and ..." becomes "from a x left join b y on x.c = y.c where ...",
        // in every query of the statement; a block it cannot read (OR at the top, ANSI joins) stays as it is.
        private static string OuterJoins(string s, Func<string, string, bool> hasColumn)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                int end = Close(s, i);
                if (end < 0) { sb.Append(s[i]); continue; }
                sb.Append('(').Append(OuterJoins(s.Substring(i + 1, end - i - 1), hasColumn)).Append(')');
                i = end;
            }
            s = sb.ToString();
            var blocks = Block.Matches(Flat(s));
            for (int b = blocks.Count - 1; b >= 0; b--)
            {
                Group from = blocks[b].Groups[1], where = blocks[b].Groups[2];
                string fromText = s.Substring(from.Index, from.Length), whereText = s.Substring(where.Index, where.Length);
                if (!whereText.Contains("\u0001") || Regex.IsMatch(Flat(fromText + " " + whereText), @"\b(or|join)\b", RegexOptions.IgnoreCase)) continue;
                var items = Split(fromText, "(,)");
                var conds = Split(whereText, @"\b(and|between)\b");
                var on = new List<string>[items.Count];
                var rest = new List<string>();
                foreach (var c in conds)
                {
                    var col = Regex.Match(c, @"(?:(\w+)\.)?(\w+)\s*\u0001");
                    if (!col.Success) { rest.Add(c); continue; }
                    int n = items.FindIndex(it => Owns(it, col.Groups[1].Success ? col.Groups[1].Value : null, col.Groups[2].Value, hasColumn));
                    if (n < 0) return s;
                    (on[n] = on[n] ?? new List<string>()).Add(c.Replace("\u0001", ""));
                }
                var joined = string.Join(" cross join ", items.Where((it, n) => on[n] == null));
                for (int n = 0; n < items.Count; n++)
                    if (on[n] != null) joined += " left join " + items[n] + " on " + string.Join(" and ", on[n]);
                s = s.Substring(0, from.Index) + " " + joined + " " + s.Substring(from.Index + from.Length, where.Index - from.Index - from.Length)
                    + " " + (rest.Count > 0 ? string.Join(" and ", rest) : "1=1") + " " + s.Substring(where.Index + where.Length);
            }
            return s;
        }

        // Calls MariaDB takes in another form: TO_CHAR(number), RTRIM(text, set of one character).
        private static string Calls(string sql)
        {
            // Oracle's RTRIM strips any trailing characters of the set, while MariaDB's TRIM
            // removes only whole repeats of the string, so the two agree only for a one-character
            // set; a one-argument TO_CHAR of a date gives MariaDB's own text, not Oracle's
            // NLS_DATE_FORMAT form.
            foreach (Match m in Regex.Matches(sql, @"\b(to_char|rtrim)\s*\(", RegexOptions.IgnoreCase).Cast<Match>().Reverse())
            {
                int open = m.Index + m.Length - 1, end = Close(sql, open);
                var args = Split(sql.Substring(open + 1, end - open - 1), ",");
                string name = m.Groups[1].Value.ToLowerInvariant(), call = null;
                if (name == "to_char" && args.Count == 1) call = "cast(" + args[0] + " as char)";
                if (name == "rtrim" && args.Count == 2) call = "trim(trailing " + args[1] + " from " + args[0] + ")";
                if (call != null) sql = sql.Substring(0, m.Index) + call + sql.Substring(end + 1);
            }
            return sql;
        }

        // Whether the FROM item (table [alias] or (subquery) alias) is the one the column belongs to.
        private static bool Owns(string item, string qualifier, string column, Func<string, string, bool> hasColumn)
        {
            var words = item.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            var name = words.Length > 1 ? words[words.Length - 1] : words[0].Substring(words[0].LastIndexOf('.') + 1);
            if (qualifier != null) return string.Equals(qualifier, name, StringComparison.OrdinalIgnoreCase);
            if (item[0] != '(') return hasColumn(words[0], column);
            var select = Regex.Match(Flat(item.Substring(1)), @"^\s*select\s+(?:distinct\s+)?(.*?)\bfrom\b", RegexOptions.IgnoreCase | RegexOptions.Singleline).Groups[1];
            return Split(item.Substring(1 + select.Index, select.Length), "(,)").Any(e => string.Equals(Regex.Match(e, @"(\w+)\s*$").Groups[1].Value, column, StringComparison.OrdinalIgnoreCase));
        }

        // The index of the parenthesis closing the one at i, or -1.
        private static int Close(string s, int i)
        {
            if (s[i] != '(') return -1;
            for (int depth = 0; i < s.Length; i++)
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && --depth == 0) return i;
            return -1;
        }

        // The text with every parenthesised part blanked, so keywords found in it are top-level ones.
        private static string Flat(string s)
        {
            var c = s.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                int end = Close(s, i);
                if (end < 0) continue;
                for (int j = i + 1; j < end; j++) c[j] = ' ';
                i = end;
            }
            return new string(c);
        }

        // Splits the text at top-level separators (an AND after BETWEEN does not split).
        private static List<string> Split(string text, string separator)
        {
            var parts = new List<string>();
            int start = 0;
            bool between = false;
            foreach (Match m in Regex.Matches(Flat(text), separator, RegexOptions.IgnoreCase))
            {
                if (m.Value.ToLowerInvariant() == "between") { between = true; continue; }
                if (between) { between = false; continue; }
                parts.Add(text.Substring(start, m.Index - start).Trim());
                start = m.Index + m.Length;
            }
            parts.Add(text.Substring(start).Trim());
            return parts;
        }

        /// <summary>
        /// Any quoted literal or bound string of this shape turns into MariaDB date text, even when
        /// it goes to a text column, where Oracle would store it as written: 14-FEB-2020 10:30 PM
        /// becomes 2020-02-14 22:30:00, and 14FEB2020 becomes 2020-02-14.
        /// </summary>
        private static string Date(string s)
        {
            DateTime d;
            var m = DateText.Match(s);
            if (!m.Success || !DateTime.TryParse(m.Groups[1] + "-" + m.Groups[2] + "-" + m.Groups[3] + m.Groups[4], CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return s;
            return d.ToString(m.Groups[4].Success ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        // Oracle stores an empty string as NULL and reads 'dd-MON-yyyy' text, its hyphens optional, as a date.
        internal static object Value(object v)
        {
            var s = v as string;
            if (s == null) return v ?? DBNull.Value;
            return s.Length == 0 ? (object)DBNull.Value : Date(s);
        }

        // Oracle's NUMBER keeps no trailing zeros: 5.00 from a DECIMAL(22,2) column reads as 5.
        internal static object Number(object v) => v is decimal d ? d / 1.000000000000000000000000000000000m : v;

        internal static void Numbers(DataTable table)
        {
            foreach (DataColumn c in table.Columns)
                if (c.DataType == typeof(decimal))
                    foreach (DataRow r in table.Rows)
                        if (r.RowState == DataRowState.Unchanged && r[c] is decimal)
                        {
                            r[c] = Number(r[c]);
                            r.AcceptChanges();
                        }
        }

        internal static T Run<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (MySqlException e)
            {
                // Only the message and the MariaDB exception carry over: ODP.NET's OracleException
                // also gives the Oracle error number in Number, which this one lacks, and the
                // message is MariaDB's, not an ORA- text.
                throw new OracleException(e.Message, e);
            }
        }
    }
}
