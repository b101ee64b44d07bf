// Stand-in for SqlSyncScopeProvisioning and SqlSyncScopeDeprovisioning (Sync Framework): records or removes scopes in scope_info.
using System.Data.SqlClient;
using System.Linq;

namespace Microsoft.Synchronization.Data.SqlServer
{
    public class SqlSyncScopeProvisioning
    {
        private readonly SqlConnection _connection;
        private readonly DbSyncScopeDescription _description;
        private DbSyncCreationOption _createTable = DbSyncCreationOption.CreateOrUseExisting;

        public SqlSyncScopeProvisioning(SqlConnection connection, DbSyncScopeDescription scopeDescription)
        {
            _connection = connection;
            _description = scopeDescription;
        }

        public bool ScopeExists(string scopeName)
        {
            return SqlScope.Use(_connection, () =>
                SqlScope.Command(_connection,
                    "IF " + SqlScope.ScopeTableExists + " SELECT COUNT(*) FROM dbo.scope_info WHERE sync_scope_name = @scope ELSE SELECT 0",
                    "@scope", scopeName).ExecuteScalar()) is int count && count > 0;
        }

        public void SetCreateTableDefault(DbSyncCreationOption option)
        {
            _createTable = option;
        }

        /// <summary>
        /// Creates scope_info when missing, each described table that is missing (unless table creation
        /// is Skip), and the scope's row, in one transaction.
        /// </summary>
        public void Apply()
        {
            SqlScope.Use(_connection, () =>
            {
                using (var transaction = _connection.BeginTransaction())
                {
                    Execute(transaction, "IF NOT (" + SqlScope.ScopeTableExists + ") CREATE TABLE dbo.scope_info (sync_scope_name nvarchar(100) NOT NULL PRIMARY KEY, scope_config nvarchar(max) NOT NULL)");
                    // Create acts like CreateOrUseExisting here: an existing table is kept. The
                    // Sync Framework option Create fails when the table already exists. No
                    // tracking tables, triggers or procedures are made.
                    if (_createTable != DbSyncCreationOption.Skip)
                    {
                        foreach (var table in _description.Tables)
                        {
                            string columns = string.Join(", ", table.Columns.Select(c => SqlScope.Quote(c.UnquotedName) + " " + c.Type + (c.IsNullable ? " NULL" : " NOT NULL")));
                            string key = table.PkColumnNames.Length == 0 ? string.Empty : ", PRIMARY KEY (" + string.Join(", ", table.PkColumnNames.Select(SqlScope.Quote)) + ")";
                            Execute(transaction, "IF OBJECT_ID(@table, N'U') IS NULL CREATE TABLE " + SqlScope.Quote(table.LocalName) + " (" + columns + key + ")", "@table", table.LocalName);
                        }
                    }
                    Execute(transaction, "INSERT INTO dbo.scope_info (sync_scope_name, scope_config) VALUES (@scope, @config)",
                        "@scope", _description.ScopeName, "@config", SqlScope.Serialize(_description));
                    transaction.Commit();
                }
                return 0;
            });
        }

        private void Execute(SqlTransaction transaction, string sql, params object[] nameValues)
        {
            using (var command = SqlScope.Command(_connection, sql, nameValues))
            {
                command.Transaction = transaction;
                command.ExecuteNonQuery();
            }
        }
    }

    public class SqlSyncScopeDeprovisioning
    {
        private readonly SqlConnection _connection;

        public SqlSyncScopeDeprovisioning(SqlConnection connection)
        {
            _connection = connection;
        }

        public void DeprovisionScope(string scopeName)
        {
            SqlScope.Use(_connection, () => SqlScope.Command(_connection,
                "IF " + SqlScope.ScopeTableExists + " DELETE FROM dbo.scope_info WHERE sync_scope_name = @scope",
                "@scope", scopeName).ExecuteNonQuery());
        }

        /// <summary>
        /// Removes every scope of the database.
        /// </summary>
        public void DeprovisionStore()
        {
            // Only scope_info is dropped, and the synced tables stay. The real deprovisioning also
            // removes the tracking tables, triggers and procedures, which this stub never creates.
            SqlScope.Use(_connection, () => SqlScope.Command(_connection,
                "IF " + SqlScope.ScopeTableExists + " DROP TABLE dbo.scope_info").ExecuteNonQuery());
        }
    }
}
