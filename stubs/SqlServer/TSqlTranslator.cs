// Stand-in for SQL Server 2005's T-SQL dialect: rewrites the T-SQL the library and its schema
// script send into SQLite's dialect; see README.md beside this file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.SqlClient
{
    /// <summary>
    /// Rewrites only what the library's own SQL and its schema script use: statements not ended
    /// by ';', "... SELECT @@IDENTITY", SELECT TOP n, CONVERT, ISNULL, LEN, DATEADD/DATEDIFF
    /// dateparts, N'' literals, [dbo]., sys.Tables, sys.fn_my_permissions, WAITFOR DELAY, SET
    /// options, and CREATE TABLE (T-SQL column types, IDENTITY, timestamp, clustered keys).
    /// </summary>
    internal static class TSqlTranslator
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.CultureInvariant;

        private const string SysTables =
            "(SELECT name, rootpage AS object_id, 'U' AS type, 'USER_TABLE' AS type_desc " +
            "FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%')";

        /// <summary>
        /// Column types as declared in the SQLite file, chosen so Mono.Data.Sqlite reads them back
        /// as the CLR types SqlClient gives (int → Int32, money → Decimal, bit → Boolean, ...).
        /// </summary>
        private static readonly Dictionary<string, string> ColumnTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "int", "int" }, { "bigint", "bigint" }, { "smallint", "smallint" }, { "tinyint", "tinyint" },
            { "bit", "bit" }, { "money", "money" }, { "smallmoney", "money" }, { "decimal", "decimal" }, { "numeric", "decimal" },
            { "float", "float" }, { "real", "real" },
            { "datetime", "datetime" }, { "smalldatetime", "datetime" }, { "date", "datetime" },
            { "nvarchar", "nvarchar" }, { "varchar", "varchar" }, { "nchar", "nchar" }, { "char", "char" },
            { "ntext", "ntext" }, { "text", "ntext" }, { "xml", "ntext" },
            { "image", "image" }, { "varbinary", "varbinary" }, { "binary", "binary" },
            { "uniqueidentifier", "uniqueidentifier" }, { "timestamp", "binary(8)" }, { "rowversion", "binary(8)" },
        };

        /// <summary>
        /// The SQLite form of a T-SQL batch; delayMilliseconds carries a WAITFOR DELAY taken out.
        /// </summary>
        public static string Translate(string sql, out int delayMilliseconds)
        {
            delayMilliseconds = 0;
            Match wait = Regex.Match(sql, @"\bWAITFOR\s+DELAY\s+'(\d+):(\d+)(?::(\d+))?(?:[:.](\d+))?'", Options);
            if (wait.Success)
            {
                delayMilliseconds = ((Number(wait.Groups[1]) * 60 + Number(wait.Groups[2])) * 60 + Number(wait.Groups[3])) * 1000 + Number(wait.Groups[4]);
                sql = sql.Remove(wait.Index, wait.Length);
            }

            sql = StripComments(sql);
            sql = Regex.Replace(sql, @"\bsys\.fn_my_permissions\s*\(\s*NULL\s*,\s*'SERVER'\s*\)", "temp.fn_my_permissions_server", Options);
            sql = ConvertToCast(sql);
            sql = Top(sql);
            sql = OutsideLiterals(sql, Code);

            List<string> statements = new List<string>();
            foreach (string part in SplitTopLevel(sql, ';'))
            {
                string statement = part.Trim();
                // An ALTER TABLE that adds a constraint or check is dropped whole, so unlike SQL
                // Server the file never enforces it.
                if (statement.Length == 0 || Regex.IsMatch(statement, @"^ALTER\s+TABLE\b.*\b(CONSTRAINT|CHECK)\b", Options | RegexOptions.Singleline))
                    continue;
                statements.Add(Regex.IsMatch(statement, @"^CREATE\s+TABLE\b", Options) ? CreateTable(statement) : statement);
            }
            return string.Join(";\n", statements.ToArray());
        }

        private static int Number(Group group)
        {
            return group.Success ? int.Parse(group.Value, CultureInfo.InvariantCulture) : 0;
        }

        /// <summary>
        /// Rewrites of the code between string literals.
        /// </summary>
        private static string Code(string code)
        {
            code = Regex.Replace(code, @"\[dbo\]\.|\bdbo\.", string.Empty, Options);
            // These SET options turn into empty statements. With IDENTITY_INSERT gone, an insert
            // of an explicit identity value succeeds here, where SQL Server refuses it while the
            // option is OFF.
            code = Regex.Replace(code, @"\bSET\s+(IDENTITY_INSERT\s+\S+|NOCOUNT|ANSI_NULLS|ANSI_PADDING|ANSI_WARNINGS|QUOTED_IDENTIFIER|ARITHABORT|XACT_ABORT|CONCAT_NULL_YIELDS_NULL)\s+(ON|OFF)\b", ";", Options);
            code = Regex.Replace(code, @"(\n\s*)(CREATE|ALTER|DROP|INSERT|UPDATE|DELETE)\b", "$1;$2", Options);
            // @@IDENTITY and SCOPE_IDENTITY() both become last_insert_rowid(), which, unlike SQL
            // Server's @@IDENTITY, no longer reports a row inserted by a trigger once that trigger
            // ends.
            code = Regex.Replace(code, @"\bSELECT\s+@@IDENTITY\b", ";SELECT last_insert_rowid()", Options);
            code = Regex.Replace(code, @"@@IDENTITY\b|\bSCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", Options);
            code = Regex.Replace(code, @"\bISNULL\s*\(", "ifnull(", Options);
            // SQL Server's LEN ignores trailing blanks and SQLite's length counts them, so LEN('ab
            // ') is 2 there and 4 here.
            code = Regex.Replace(code, @"\bLEN\s*\(", "length(", Options);
            code = Regex.Replace(code, @"\b(DATEADD|DATEDIFF)\s*\(\s*\[?(\w+)\]?\s*,", "$1('$2',", Options);
            // A cast to datetime becomes a cast to TEXT, so the value is neither checked nor put
            // in DateFormat. A cast to bit becomes INTEGER, so CAST(5 AS bit) gives 5 here, not 1.
            code = Regex.Replace(code, @"\bAS\s+(small)?datetime\b", "AS TEXT", Options);
            code = Regex.Replace(code, @"\bAS\s+bit\b", "AS INTEGER", Options);
            code = Regex.Replace(code, @"\(\s*max\s*\)", string.Empty, Options);
            // The object_id given here is the table's SQLite root page number, not a SQL Server
            // object id.
            code = Regex.Replace(code, @"\bsys\.tables\b", SysTables, Options);
            code = Regex.Replace(code, @"\bWITH\s*\(\s*PAD_INDEX[^)]*\)|\b(TEXTIMAGE_)?ON\s+\[PRIMARY\]|\b(NON)?CLUSTERED\b", string.Empty, Options);
            return code;
        }

        /// <summary>
        /// CONVERT(type, expression[, style]) becomes CAST(expression AS type).
        /// </summary>
        private static string ConvertToCast(string sql)
        {
            Regex convert = new Regex(@"\bCONVERT\s*\(", Options);
            for (Match m = NextMatch(convert, sql, 0); m != null; m = NextMatch(convert, sql, m.Index))
            {
                int open = m.Index + m.Length - 1;
                int close = MatchParen(sql, open);
                if (close < 0)
                    break;
                List<string> args = SplitTopLevel(sql.Substring(open + 1, close - open - 1), ',');
                if (args.Count < 2)
                    break;
                // Any style argument is dropped, so CONVERT(varchar, d, 112) gives the value in
                // its stored form rather than formatted by that style.
                sql = sql.Substring(0, m.Index) + "CAST(" + args[1].Trim() + " AS " + args[0].Trim() + ")" + sql.Substring(close + 1);
            }
            return sql;
        }

        /// <summary>
        /// SELECT TOP n ... becomes SELECT ... LIMIT n at the end of the same (sub)query; TOP n
        /// PERCENT (as views use it with ORDER BY) is dropped.
        /// </summary>
        private static string Top(string sql)
        {
            Regex top = new Regex(@"(?<=\bSELECT\s+(DISTINCT\s+)?)TOP\s*(\(\s*)?(?<n>\d+)(\s*\))?(?<percent>\s+PERCENT\b)?", Options);
            for (Match m = NextMatch(top, sql, 0); m != null; m = NextMatch(top, sql, m.Index))
            {
                sql = sql.Remove(m.Index, m.Length);
                if (m.Groups["percent"].Success)
                    continue;
                int end = m.Index, depth = 0;
                for (; end < sql.Length; end++)
                {
                    end = Skip(sql, end);
                    char c = sql[end];
                    if (c == '(')
                        depth++;
                    else if ((c == ')' && depth-- == 0) || (c == ';' && depth == 0))
                        break;
                }
                sql = sql.Insert(Math.Min(end, sql.Length), " LIMIT " + m.Groups["n"].Value + " ");
            }
            return sql;
        }

        /// <summary>
        /// A T-SQL CREATE TABLE as SQLite takes it: types declared as ColumnTypes says, an int
        /// IDENTITY column as INTEGER PRIMARY KEY AUTOINCREMENT (its separate primary key
        /// constraint dropped), text compared case-insensitively as SQL Server's default collation
        /// does, and each timestamp column filled on insert and refreshed by a trigger on update.
        /// </summary>
        private static string CreateTable(string statement)
        {
            Match head = Regex.Match(statement, @"^CREATE\s+TABLE\s+(\[[^\]]+\]|[\w.]+)\s*\(", Options);
            int open = head.Index + head.Length - 1;
            int close = MatchParen(statement, open);
            if (!head.Success || close < 0)
                return statement;
            string table = head.Groups[1].Value.Trim('[', ']');

            List<string> items = SplitTopLevel(statement.Substring(open + 1, close - open - 1), ',');
            List<string> columns = new List<string>();
            List<string> triggers = new List<string>();
            string identity = null;
            foreach (string raw in items)
            {
                string item = raw.Trim();
                if (item.Length == 0 || Regex.IsMatch(item, @"^(CONSTRAINT\s+\S+\s+)?(PRIMARY\s+KEY|UNIQUE|FOREIGN\s+KEY|CHECK)\b", Options))
                    continue;
                Match column = Regex.Match(item, @"^(\[[^\]]+\]|\w+)\s+(\[[^\]]+\]|\w+)\s*", Options);
                string name = column.Groups[1].Value;
                string type = column.Groups[2].Value.Trim('[', ']');
                string rest = item.Substring(column.Length);
                string args = string.Empty;
                if (rest.StartsWith("("))
                {
                    int end = MatchParen(rest, 0);
                    args = rest.Substring(0, end + 1);
                    rest = rest.Substring(end + 1);
                }

                string declared;
                if (!ColumnTypes.TryGetValue(type, out declared))
                    declared = type + args;
                else if (!declared.Contains("("))
                    declared += args;

                if (Regex.IsMatch(rest, @"\bIDENTITY\b", Options))
                {
                    identity = name.Trim('[', ']');
                    // The column becomes the table's rowid key even when T-SQL did not make it the
                    // primary key. An IDENTITY(seed, increment) is ignored, so values start at 1
                    // and step by 1.
                    declared = "INTEGER PRIMARY KEY AUTOINCREMENT";
                    rest = Regex.Replace(rest, @"\bIDENTITY\s*(\([^)]*\))?|\bPRIMARY\s+KEY\b", string.Empty, Options);
                }
                else if (type.Equals("timestamp", StringComparison.OrdinalIgnoreCase) || type.Equals("rowversion", StringComparison.OrdinalIgnoreCase))
                {
                    rest = " NOT NULL DEFAULT (rowversion())";
                    triggers.Add(string.Format(
                        "CREATE TRIGGER [{0}_{1}_rowversion] AFTER UPDATE ON [{0}] FOR EACH ROW BEGIN UPDATE [{0}] SET {2} = rowversion() WHERE rowid = NEW.rowid; END",
                        table, name.Trim('[', ']'), name));
                }
                else if (Regex.IsMatch(declared, @"^n?(var)?char|^ntext", Options))
                {
                    // Any COLLATE given is replaced by NOCASE, so even a case-sensitive collation
                    // compares case-insensitively here. NOCASE also folds only ASCII letters,
                    // unlike SQL Server's default collation.
                    rest = Regex.Replace(rest, @"\bCOLLATE\s+\w+", string.Empty, Options) + " COLLATE NOCASE";
                }
                columns.Add(name + " " + declared + " " + rest.Trim());
            }

            // A separate primary key on anything but the identity column is kept as it was.
            foreach (string raw in items)
            {
                Match key = Regex.Match(raw.Trim(), @"^(CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\(([^)]*)\)", Options);
                if (key.Success && (identity == null || key.Groups[2].Value.Replace("[", "").Replace("]", "").Replace("ASC", "").Trim() != identity))
                    columns.Add(raw.Trim());
                else if (!key.Success && Regex.IsMatch(raw.Trim(), @"^(CONSTRAINT\s+\S+\s+)?(UNIQUE|FOREIGN\s+KEY|CHECK)\b", Options))
                    columns.Add(raw.Trim());
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("CREATE TABLE [").Append(table).Append("] (\n    ").Append(string.Join(",\n    ", columns.ToArray())).Append("\n)");
            foreach (string trigger in triggers)
                sb.Append(";\n").Append(trigger);
            return sb.ToString();
        }

        private static Match NextMatch(Regex regex, string sql, int start)
        {
            bool[] literal = LiteralMask(sql);
            for (Match m = regex.Match(sql, start); m.Success; m = m.NextMatch())
                if (!literal[m.Index])
                    return m;
            return null;
        }

        private static bool[] LiteralMask(string sql)
        {
            bool[] mask = new bool[sql.Length + 1];
            for (int i = 0; i < sql.Length; i++)
                if (sql[i] == '\'')
                {
                    int end = Skip(sql, i);
                    for (int j = i; j <= end; j++)
                        mask[j] = true;
                    i = end;
                }
            return mask;
        }

        /// <summary>
        /// Applies rewrite to the text between string literals; the N of N'...' goes.
        /// </summary>
        private static string OutsideLiterals(string sql, Func<string, string> rewrite)
        {
            StringBuilder sb = new StringBuilder();
            int start = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '\'')
                    continue;
                int end = Skip(sql, i);
                string code = sql.Substring(start, i - start);
                if (Regex.IsMatch(code, @"(?<![\w@#$])N$", Options))
                    code = code.Substring(0, code.Length - 1);
                sb.Append(rewrite(code)).Append(sql, i, end - i + 1);
                start = end + 1;
                i = end;
            }
            return sb.Append(rewrite(sql.Substring(start))).ToString();
        }

        private static string StripComments(string sql)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                int end = Skip(sql, i);
                bool comment = sql[i] == '-' || sql[i] == '/';
                if (!comment || end == i)
                    sb.Append(sql, i, end - i + 1);
                else
                    sb.Append(' ');
                i = end;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The index of the last character of the string literal, bracketed name or comment that
        /// starts at i, or i itself.
        /// </summary>
        private static int Skip(string s, int i)
        {
            char c = s[i];
            char next = i + 1 < s.Length ? s[i + 1] : '\0';
            int end = i;
            if (c == '\'' || c == '"')
            {
                for (end = i + 1; end < s.Length; end++)
                    if (s[end] == c)
                    {
                        if (end + 1 < s.Length && s[end + 1] == c)
                            end++;
                        else
                            break;
                    }
            }
            else if (c == '[')
                end = s.IndexOf(']', i + 1);
            else if (c == '-' && next == '-')
                end = s.IndexOf('\n', i) - 1;
            else if (c == '/' && next == '*')
                end = s.IndexOf("*/", i + 2, StringComparison.Ordinal) + 1;
            return end < i ? s.Length - 1 : Math.Min(end, s.Length - 1);
        }

        private static int MatchParen(string s, int open)
        {
            int depth = 0;
            for (int i = open; i < s.Length; i++)
            {
                i = Skip(s, i);
                if (s[i] == '(')
                    depth++;
                else if (s[i] == ')' && --depth == 0)
                    return i;
            }
            return -1;
        }

        private static List<string> SplitTopLevel(string s, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                i = Skip(s, i);
                char c = s[i];
                if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (c == separator && depth == 0)
                {
                    parts.Add(s.Substring(start, i - start));
                    start = i + 1;
                }
            }
            parts.Add(s.Substring(start));
            return parts;
        }
    }
}
