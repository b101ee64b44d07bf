// Stand-in for the Sync Framework scope store on SQL Server: the scope_info table holding each scope's tables, keys and columns.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Microsoft.Synchronization.Data.SqlServer
{
    internal static class SqlScope
    {
        internal const string ScopeTableExists = "OBJECT_ID(N'dbo.scope_info', N'U') IS NOT NULL";

        /// <summary>
        /// Runs work on the connection, opening it first and closing it after when it was closed.
        /// </summary>
        public static T Use<T>(SqlConnection connection, Func<T> work)
        {
            bool opened = connection.State != ConnectionState.Open;
            if (opened)
            {
                connection.Open();
            }
            try
            {
                return work();
            }
            finally
            {
                if (opened)
                {
                    connection.Close();
                }
            }
        }

        public static SqlCommand Command(SqlConnection connection, string sql, params object[] nameValues)
        {
            var command = new SqlCommand(sql, connection);
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        public static string Quote(string name)
        {
            return string.Join(".", name.Split('.').Select(part => "[" + part.Trim().Trim('[', ']').Replace("]", "]]") + "]"));
        }

        /// <summary>
        /// One line per table: name, key columns and columns, tab separated, lists comma separated.
        /// </summary>
        public static string Serialize(DbSyncScopeDescription description)
        {
            return string.Join("\n", description.Tables.Select(t =>
                t.LocalName + "\t" + string.Join(",", t.PkColumnNames) + "\t" + string.Join(",", t.Columns.Select(c => c.UnquotedName))));
        }

        public static List<ScopeTable> Read(SqlConnection connection, string scopeName)
        {
            string config = Use(connection, () =>
                (string)Command(connection,
                    "IF " + ScopeTableExists + " SELECT scope_config FROM dbo.scope_info WHERE sync_scope_name = @scope",
                    "@scope", scopeName).ExecuteScalar());
            if (config == null)
            {
                // An unprovisioned scope gives InvalidOperationException in this stub, where the
                // Sync Framework raises DbNotProvisionedException.
                throw new InvalidOperationException("The database is not provisioned for the sync scope '" + scopeName + "'.");
            }
            return config.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split('\t'))
                .Select(parts => new ScopeTable(parts[0], parts[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries), parts[2].Split(',')))
                .ToList();
        }
    }

    internal sealed class ScopeTable
    {
        public ScopeTable(string name, string[] keys, string[] columns)
        {
            Name = name;
            Keys = keys;
            Columns = columns;
        }

        public string Name { get; private set; }

        public string[] Keys { get; private set; }

        public string[] Columns { get; private set; }
    }
}
