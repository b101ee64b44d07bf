// Stand-in helper: stored procedures, which SQLite lacks, kept in the database's table __Procedures with their body as SQLite SQL.
namespace System.Data.SqlServerCe
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using Microsoft.Data.Sqlite;

    /// <summary>
    /// SQL Server Compact itself has no stored procedures and rejects CREATE PROCEDURE and EXEC.
    /// Here both work: the parameter declarations are dropped, the body runs as SQLite SQL, and the
    /// call opens its own transaction when none is already open.
    /// </summary>
    internal static class SqlCeProcedures
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>CREATE [OR ALTER] PROCEDURE name [parameter declarations] AS body: the declarations are not kept.</summary>
        private static readonly Regex Definition = new Regex(@"^\s*CREATE\s+(?<replace>OR\s+ALTER\s+)?PROC(EDURE)?\s+(?<name>\[[^\]]+\]|[\w.]+).*?\bAS\s+(?<body>.*)$", Options);

        private static readonly Regex Call = new Regex(@"^\s*EXEC(UTE)?\s+(?<name>\[[^\]]+\]|[\w.]+)(?<arguments>.*?)[\s;]*$", Options);

        private static readonly Regex Argument = new Regex(@"^\s*@(?<name>\w+)\s*=\s*(?<value>.*?)\s*$", Options);

        /// <summary>A procedure's definition becomes the row of __Procedures that holds it.</summary>
        public static void Define(SqliteCommand command)
        {
            var definition = Definition.Match(command.CommandText ?? string.Empty);
            if (!definition.Success)
                return;
            command.CommandText = "CREATE TABLE IF NOT EXISTS [__Procedures] ([Name] TEXT COLLATE NOCASE PRIMARY KEY, [Body] TEXT NOT NULL); " +
                                  (definition.Groups["replace"].Success ? "INSERT OR REPLACE" : "INSERT") +
                                  " INTO [__Procedures] ([Name], [Body]) VALUES (@__Name, @__Body)";
            command.Parameters.Add(new SqliteParameter("@__Name", Name(definition)));
            command.Parameters.Add(new SqliteParameter("@__Body", definition.Groups["body"].Value));
        }

        public static bool IsCall(string text)
        {
            return Call.IsMatch(text ?? string.Empty);
        }

        /// <summary>
        /// EXEC name @parameter = value, ...: the body's statements run in one transaction with the
        /// call's values bound by name, and the last statement's result set is returned.
        /// </summary>
        public static SqlCeDataReader Execute(SqlCeCommand call, CommandBehavior behavior)
        {
            var match = Call.Match(call.CommandText);
            var name = Name(match);
            var body = Body(call, name);
            var arguments = Arguments(call, match.Groups["arguments"].Value);
            var statements = Statements(body);

            var connection = call.Connection;
            var transaction = call.Transaction ?? connection.CurrentTransaction;
            var own = transaction == null ? connection.BeginTransaction() : null;
            try
            {
                SqlCeDataReader reader = null;
                for (var i = 0; i < statements.Count; i++)
                {
                    var command = new SqlCeCommand(statements[i], connection, transaction ?? own);
                    foreach (var argument in arguments)
                        command.Parameters.AddWithValue("@" + argument.Key, argument.Value);
                    if (i < statements.Count - 1)
                        command.ExecuteNonQuery();
                    else
                        reader = command.ExecuteReader(behavior);
                }
                // SQLite commits with a SELECT still being read.
                if (own != null)
                    own.Commit();
                return reader;
            }
            catch
            {
                if (own != null)
                    own.Rollback();
                throw;
            }
        }

        private static string Name(Match match)
        {
            return match.Groups["name"].Value.Trim('[', ']');
        }

        private static string Body(SqlCeCommand call, string name)
        {
            using (var command = call.Connection.Inner.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '__Procedures'";
                command.Transaction = (call.Transaction ?? call.Connection.CurrentTransaction)?.Inner;
                if ((long)command.ExecuteScalar() > 0)
                {
                    command.CommandText = "SELECT [Body] FROM [__Procedures] WHERE [Name] = @name";
                    command.Parameters.AddWithValue("@name", name);
                    var body = command.ExecuteScalar() as string;
                    if (body != null)
                        return body;
                }
            }
            throw new SqlCeException(string.Format("Could not find stored procedure '{0}'.", name));
        }

        /// <summary>Each argument's value: a parameter of the call, NULL, a quoted text or a number.</summary>
        private static Dictionary<string, object> Arguments(SqlCeCommand call, string text)
        {
            var arguments = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var item in Regex.Split(text, ",(?=(?:[^']*'[^']*')*[^']*$)"))
            {
                if (item.Trim().Length == 0)
                    continue;
                var argument = Argument.Match(item);
                if (!argument.Success)
                    throw new SqlCeException(string.Format("The procedure's arguments are given as @name = value. [ {0} ]", item.Trim()));
                var value = argument.Groups["value"].Value;
                object bound;
                if (value.StartsWith("@", StringComparison.Ordinal))
                {
                    var index = call.Parameters.IndexOf(value);
                    if (index < 0)
                        throw new SqlCeException(string.Format("The parameter is not defined. [ {0} ]", value));
                    bound = call.Parameters[index].Value;
                }
                else if (string.Equals(value, "NULL", StringComparison.OrdinalIgnoreCase))
                    bound = DBNull.Value;
                else if (value.EndsWith("'", StringComparison.Ordinal))
                    bound = value.Substring(value.IndexOf('\'') + 1, value.Length - value.IndexOf('\'') - 2).Replace("''", "'");
                else
                {
                    long number;
                    bound = long.TryParse(value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number)
                                ? (object)number
                                : double.Parse(value, NumberStyles.Float, CultureInfo.InvariantCulture);
                }
                arguments[argument.Groups["name"].Value] = bound;
            }
            return arguments;
        }

        /// <summary>The body's statements, each ended where SQLite finds a complete statement.</summary>
        private static List<string> Statements(string body)
        {
            var statements = new List<string>();
            var start = 0;
            for (var i = 0; i < body.Length; i++)
            {
                if (body[i] != ';' || SQLitePCL.raw.sqlite3_complete(body.Substring(start, i - start + 1)) == 0)
                    continue;
                statements.Add(body.Substring(start, i - start + 1));
                start = i + 1;
            }
            if (body.Substring(start).Trim().Length > 0)
                statements.Add(body.Substring(start));
            return statements;
        }
    }
}
