// Stand-in for Microsoft.Synchronization.Data.SqlServer.SqlSyncProvider (Sync Framework): reads a scope's rows and applies rows as updates or inserts.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Microsoft.Synchronization.Data.SqlServer
{
    /// <summary>
    /// Without change tracking every sync carries all rows of the scope's tables; rows deleted on one
    /// side are not deleted on the other.
    /// </summary>
    public class SqlSyncProvider : RelationalSyncProvider
    {
        private List<ScopeTable> _tables;
        private bool _opened;

        public SqlSyncProvider(string scopeName, SqlConnection connection)
        {
            ScopeName = scopeName;
            Connection = connection;
        }

        public string ScopeName { get; private set; }

        public SqlConnection Connection { get; private set; }

        public override void BeginSession(SyncProviderPosition position)
        {
            _tables = SqlScope.Read(Connection, ScopeName);
            _opened = Connection.State != ConnectionState.Open;
            if (_opened)
            {
                Connection.Open();
            }
        }

        public override DataSet GetChanges()
        {
            var changes = new DataSet(ScopeName);
            foreach (var table in Tables)
            {
                var data = new DataTable(table.Name);
                string sql = "SELECT " + string.Join(", ", table.Columns.Select(SqlScope.Quote)) + " FROM " + SqlScope.Quote(table.Name);
                using (var adapter = new SqlDataAdapter(SqlScope.Command(Connection, sql)))
                {
                    adapter.Fill(data);
                }
                data.PrimaryKey = table.Keys.Select(k => data.Columns[k]).ToArray();
                changes.Tables.Add(data);
            }
            return changes;
        }

        /// <summary>
        /// Each row updates the local row with its key, or is inserted when there is none. A row that
        /// fails raises ApplyChangeFailed and counts as failed; the others go on.
        /// </summary>
        public override void ApplyChanges(DataSet changes, SyncSessionStatistics sessionStatistics)
        {
            foreach (var table in Tables)
            {
                DataTable data = changes.Tables[table.Name];
                if (data == null)
                {
                    continue;
                }
                string[] columns = table.Columns.Where(c => data.Columns.Contains(c)).ToArray();
                string[] values = columns.Where(c => !table.Keys.Contains(c)).ToArray();
                string name = SqlScope.Quote(table.Name);
                string where = string.Join(" AND ", table.Keys.Select((k, i) => SqlScope.Quote(k) + " = @k" + i));
                string update = values.Length == 0
                    ? "SELECT COUNT(*) FROM " + name + " WHERE " + where
                    : "UPDATE " + name + " SET " + string.Join(", ", values.Select(c => SqlScope.Quote(c) + " = @c" + Array.IndexOf(columns, c))) + " WHERE " + where + "; SELECT @@ROWCOUNT";
                string identity = "IF OBJECTPROPERTY(OBJECT_ID(@table), 'TableHasIdentity') = 1 SET IDENTITY_INSERT " + name;
                string insert = identity + " ON; INSERT INTO " + name + " (" + string.Join(", ", columns.Select(SqlScope.Quote)) + ") VALUES ("
                    + string.Join(", ", columns.Select((c, i) => "@c" + i)) + "); " + identity + " OFF;";

                foreach (DataRow row in data.Rows)
                {
                    var parameters = new List<object> { "@table", table.Name };
                    parameters.AddRange(columns.SelectMany((c, i) => new[] { "@c" + i, row[c] }));
                    parameters.AddRange(table.Keys.SelectMany((k, i) => new[] { "@k" + i, row[k] }));
                    DbSyncStage stage = DbSyncStage.ApplyingUpdates;
                    try
                    {
                        if (Convert.ToInt32(SqlScope.Command(Connection, update, parameters.ToArray()).ExecuteScalar()) == 0)
                        {
                            stage = DbSyncStage.ApplyingInserts;
                            SqlScope.Command(Connection, insert, parameters.ToArray()).ExecuteNonQuery();
                        }
                        sessionStatistics.ChangesApplied++;
                    }
                    catch (SqlException e)
                    {
                        sessionStatistics.ChangesFailed++;
                        var remote = data.Clone();
                        remote.ImportRow(row);
                        // Only SQL errors reach ApplyChangeFailed here, so a row changed on both
                        // sides is simply written over. Sync Framework instead raises a conflict
                        // such as LocalUpdateRemoteUpdate.
                        OnApplyChangeFailed(new DbApplyChangeFailedEventArgs(
                            new DbSyncConflict(DbConflictType.ErrorsOccurred, stage, LocalRow(table, row), remote, e.Message), e));
                    }
                }
            }
        }

        public override void EndSession()
        {
            if (_opened)
            {
                Connection.Close();
                _opened = false;
            }
        }

        private IEnumerable<ScopeTable> Tables
        {
            get
            {
                if (_tables == null)
                {
                    throw new InvalidOperationException("BeginSession must be called first.");
                }
                return _tables;
            }
        }

        private DataTable LocalRow(ScopeTable table, DataRow row)
        {
            var local = new DataTable(table.Name);
            try
            {
                string sql = "SELECT * FROM " + SqlScope.Quote(table.Name) + " WHERE " + string.Join(" AND ", table.Keys.Select((k, i) => SqlScope.Quote(k) + " = @k" + i));
                using (var adapter = new SqlDataAdapter(SqlScope.Command(Connection, sql, table.Keys.SelectMany((k, i) => new[] { "@k" + i, row[k] }).ToArray())))
                {
                    adapter.Fill(local);
                }
            }
            catch (SqlException)
            {
            }
            return local;
        }
    }
}
