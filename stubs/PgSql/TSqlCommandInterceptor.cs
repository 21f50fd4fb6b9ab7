// A stand-in for SQL Server's EF6 provider over PostgreSQL: turns the T-SQL that the code sends as raw
// SQL (Database.ExecuteSqlCommand) into PostgreSQL, so that the given SQL stays as written, and reads
// results whole, as SQL Server's MultipleActiveResultSets allows more than one open reader.
namespace MelnoLio.Stubs.PgSql
{
    using System;
    using System.Data.Common;
    using System.Data.Entity.Infrastructure.Interception;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using Npgsql;
    using NpgsqlTypes;

    /// <summary>
    /// Rewrites raw T-SQL on Npgsql commands before EF runs them; commands written by
    /// <see cref="PgSqlGenerator"/> pass unchanged. Registered by <see cref="PgSqlProviderServices"/>.
    /// <list type="bullet">
    /// <item><c>[dbo].[Table]</c>, <c>[Column]</c> become <c>"dbo"."table"</c>, <c>"column"</c> (PostgreSQL folds bare names itself).</item>
    /// <item><c>GETDATE()</c> becomes <c>LOCALTIMESTAMP</c>; <c>N'..'</c> becomes <c>'..'</c>; a number run into a word (<c>3where</c>) is split.</item>
    /// <item><c>exec name a, b</c> becomes <c>SELECT * FROM "dbo"."name"(a, b)</c>, its parameters untyped, so that
    /// PostgreSQL converts them to the function's declared types as SQL Server converts procedure arguments.</item>
    /// </list>
    /// </summary>
    internal sealed class TSqlCommandInterceptor : DbCommandInterceptor
    {
        private static readonly ConditionalWeakTable<DbCommand, object> generated = new ConditionalWeakTable<DbCommand, object>();

        private static readonly Regex exec = new Regex(
            @"^\s*exec(?:ute)?\s+(?<name>(?:""[^""]+""|[A-Za-z_][\w$]*)(?:\s*\.\s*(?:""[^""]+""|[A-Za-z_][\w$]*))?)(?<args>.*?)\s*;?\s*$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        internal static void MarkGenerated(DbCommand command)
        {
            generated.Add(command, null);
        }

        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Rewrite(command);
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Rewrite(command);
        }

        /// <summary>
        /// Reads the result whole (see <see cref="BufferedDataReader"/>), as SQL Server's
        /// MultipleActiveResultSets lets the code start another command while it reads.
        /// </summary>
        public override void ReaderExecuted(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            if (command is NpgsqlCommand && interceptionContext.Result != null && !(interceptionContext.Result is BufferedDataReader))
            {
                interceptionContext.Result = new BufferedDataReader(interceptionContext.Result);
            }
        }

        public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Rewrite(command);
        }

        private static void Rewrite(DbCommand command)
        {
            object mark;
            if (!(command is NpgsqlCommand) || generated.TryGetValue(command, out mark))
            {
                return;
            }
            string sql = Rewrite(command.CommandText);
            var call = exec.Match(sql);
            if (call.Success)
            {
                var parts = call.Groups["name"].Value.Split('.');
                string name = Name(parts[parts.Length - 1]);
                string schema = parts.Length > 1 ? Name(parts[0]) : "\"dbo\"";
                sql = "SELECT * FROM " + schema + "." + name + "(" + call.Groups["args"].Value.Trim() + ")";
                foreach (NpgsqlParameter p in command.Parameters)
                {
                    Untype(p);
                }
            }
            command.CommandText = sql;
            generated.Add(command, null);
        }

        private static string Name(string part)
        {
            part = part.Trim();
            return part.StartsWith("\"", StringComparison.Ordinal) ? part : PgSqlGenerator.Quote(part);
        }

        /// <summary>
        /// Sends a parameter as text of unknown type, for PostgreSQL to read as the routine's parameter type.
        /// </summary>
        internal static void Untype(NpgsqlParameter p)
        {
            object v = p.Value;
            if (v is byte[])
            {
                return;
            }
            p.NpgsqlDbType = NpgsqlDbType.Unknown;
            p.Value = v == null || v is DBNull ? (object)DBNull.Value
                : v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture)
                : v is bool ? ((bool)v ? "true" : "false")
                : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rewrites the T-SQL forms token by token; string literals, quoted names and comments are kept.
        /// </summary>
        internal static string Rewrite(string sql)
        {
            var sb = new StringBuilder(sql.Length + 16);
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                int start = i;
                if (c == '\'' || c == '"')
                {
                    for (i++; i < n; i++)
                    {
                        if (sql[i] == c)
                        {
                            if (i + 1 < n && sql[i + 1] == c)
                            {
                                i++;
                                continue;
                            }
                            break;
                        }
                    }
                    i = Math.Min(i + 1, n);
                    sb.Append(sql, start, i - start);
                }
                else if (c == '[')
                {
                    var name = new StringBuilder();
                    for (i++; i < n; i++)
                    {
                        if (sql[i] == ']')
                        {
                            if (i + 1 < n && sql[i + 1] == ']')
                            {
                                name.Append(']');
                                i++;
                                continue;
                            }
                            break;
                        }
                        name.Append(sql[i]);
                    }
                    i = Math.Min(i + 1, n);
                    sb.Append(PgSqlGenerator.Quote(name.ToString()));
                }
                else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n')
                    {
                        i++;
                    }
                    sb.Append(sql, start, i - start);
                }
                else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 2;
                    sb.Append(sql, start, i - start);
                }
                else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
                {
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '@' || sql[i] == '#' || sql[i] == '$'))
                    {
                        i++;
                    }
                    string word = sql.Substring(start, i - start);
                    int j = i;
                    while (j < n && char.IsWhiteSpace(sql[j]))
                    {
                        j++;
                    }
                    if ((word == "N" || word == "n") && i < n && sql[i] == '\'')
                    {
                        continue;
                    }
                    if (string.Equals(word, "getdate", StringComparison.OrdinalIgnoreCase) && j < n && sql[j] == '(')
                    {
                        int close = sql.IndexOf(')', j);
                        if (close > 0 && sql.Substring(j + 1, close - j - 1).Trim().Length == 0)
                        {
                            sb.Append("LOCALTIMESTAMP");
                            i = close + 1;
                            continue;
                        }
                    }
                    sb.Append(word);
                }
                else if (char.IsDigit(c))
                {
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }
                    if (i + 1 < n && (sql[i] == 'e' || sql[i] == 'E') && (char.IsDigit(sql[i + 1]) || ((sql[i + 1] == '+' || sql[i + 1] == '-') && i + 2 < n && char.IsDigit(sql[i + 2]))))
                    {
                        for (i += 2; i < n && char.IsDigit(sql[i]); i++)
                        {
                        }
                    }
                    sb.Append(sql, start, i - start);
                    if (i < n && (char.IsLetter(sql[i]) || sql[i] == '_'))
                    {
                        sb.Append(' ');
                    }
                }
                else
                {
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }
    }
}
