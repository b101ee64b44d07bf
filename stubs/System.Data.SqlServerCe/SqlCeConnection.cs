// Stand-in for SQL Server Compact 4.0's SqlCeConnection: a database file opened through SQLite (Microsoft.Data.Sqlite).
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using System.Globalization;
    using System.IO;
    using System.Transactions;
    using IsolationLevel = System.Data.IsolationLevel;
    using Microsoft.Data.Sqlite;

    public sealed class SqlCeConnection : DbConnection
    {
        private static readonly object ProviderLock = new object();
        private static bool providerSet;

        private string connectionString = string.Empty;
        private SqliteConnection inner;
        private Enlistment enlistment;
        private bool closeDeferred;
        private bool disposeDeferred;

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        /// <summary>The transaction begun on this connection and not yet ended, if any.</summary>
        internal SqlCeTransaction CurrentTransaction { get; set; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set
            {
                if (State != ConnectionState.Closed)
                    throw new InvalidOperationException("The connection string cannot be changed while the connection is open.");
                connectionString = value ?? string.Empty;
            }
        }

        public override string Database
        {
            get { return DataSource; }
        }

        public override string DataSource
        {
            get { return new SqlCeConnectionStringBuilder(connectionString).DataSource; }
        }

        public override string ServerVersion
        {
            // This stub gives a fixed version string, while SQL Server Compact reports the version
            // of the engine that opened the file.
            get { return "4.0.8876.1"; }
        }

        public override ConnectionState State
        {
            get { return inner == null || closeDeferred ? ConnectionState.Closed : inner.State; }
        }

        public override int ConnectionTimeout
        {
            get { return 0; }
        }

        protected override DbProviderFactory DbProviderFactory
        {
            get { return SqlCeProviderFactory.Instance; }
        }

        public override void Open()
        {
            if (State == ConnectionState.Open)
                throw new InvalidOperationException("The connection is already open.");

            if (closeDeferred)
            {
                // Still open in the ambient transaction it joined.
                closeDeferred = false;
                OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
                return;
            }

            var builder = new SqlCeConnectionStringBuilder(connectionString);
            var path = builder.DataSource;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new SqlCeException(string.Format("The database file cannot be found. Check the path to the database. [ Data Source = {0} ]", path));

            if (inner == null)
            {
                inner = new SqliteConnection(ToSqliteConnectionString(builder));
                inner.StateChange += (sender, e) => OnStateChange(e);
            }

            try
            {
                inner.Open();
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message, ex);
            }

            // An ambient System.Transactions transaction is not joined on open: under Mono, opening
            // a WCF host or client leaves one open on the calling thread for good, and a connection
            // joined to it would hold the database's write lock until the process ends.
            RegisterServerFunctions();
        }

        /// <summary>
        /// Joins a System.Transactions transaction when asked: a local transaction runs until it
        /// commits or rolls back.
        /// </summary>
        public override void EnlistTransaction(Transaction transaction)
        {
            if (transaction == null || CurrentTransaction != null)
                return;
            enlistment = new Enlistment(this, BeginTransaction());
            transaction.EnlistVolatile(enlistment, EnlistmentOptions.None);
        }

        private void EndEnlistment()
        {
            enlistment = null;
            if (!closeDeferred)
                return;
            closeDeferred = false;
            inner.Close();
            if (disposeDeferred)
                Dispose();
        }

        /// <summary>A connection in an ambient transaction stays open until that transaction ends.</summary>
        public override void Close()
        {
            if (enlistment != null)
            {
                if (!closeDeferred)
                {
                    closeDeferred = true;
                    OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
                }
                return;
            }
            if (inner != null)
                inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("SQL Server Compact has one database per file.");
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.Unspecified);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqlCeTransaction)BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("BeginTransaction requires an open connection.");
            try
            {
                // An unspecified level opens the SQLite transaction as Serializable, whereas SQL
                // Server Compact's default isolation level is ReadCommitted.
                CurrentTransaction = new SqlCeTransaction(this, inner.BeginTransaction(isolationLevel == IsolationLevel.Unspecified ? IsolationLevel.Serializable : isolationLevel), isolationLevel);
            }
            catch (SqliteException ex)
            {
                throw SqlCeException.From(ex);
            }
            return CurrentTransaction;
        }

        public new SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand { Connection = this };
        }

        protected override DbCommand CreateDbCommand()
        {
            return CreateCommand();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && enlistment != null)
            {
                Close();
                disposeDeferred = true;
            }
            else if (disposing && inner != null)
            {
                inner.Dispose();
                inner = null;
            }
            base.Dispose(disposing);
        }

        internal static void EnsureProvider()
        {
            lock (ProviderLock)
            {
                if (providerSet)
                    return;
                SQLitePCL.raw.SetProvider(new SQLitePCL.SQLite3Provider_sqlite3());
                providerSet = true;
            }
        }

        private static string ToSqliteConnectionString(SqlCeConnectionStringBuilder builder)
        {
            EnsureProvider();
            var sqlite = new SqliteConnectionStringBuilder
                             {
                                 DataSource = builder.DataSource,
                                 Mode = SqliteOpenMode.ReadWrite,
                                 Pooling = false,
                             };
            // "default lock timeout" is in milliseconds; SQLite waits on a locked file for the command timeout.
            var lockTimeout = builder.DefaultLockTimeout;
            if (lockTimeout > 0)
                sqlite.DefaultTimeout = Math.Max(1, lockTimeout / 1000);
            return sqlite.ToString();
        }

        /// <summary>
        /// Functions of SQL Server Compact that SQLite lacks: CHARINDEX, GETDATE, the catalog views of
        /// INFORMATION_SCHEMA, and last_rows_affected, which the SQL generated for inserts reads.
        /// </summary>
        private void RegisterServerFunctions()
        {
            inner.CreateFunction("CHARINDEX", (string find, string search) => CharIndex(find, search, 1), true);
            inner.CreateFunction("CHARINDEX", (string find, string search, long start) => CharIndex(find, search, start), true);
            // Canonical functions that the SQLite SQL generation leaves by name; dates are text as Microsoft.Data.Sqlite writes them.
            inner.CreateFunction("AddDays", (string date, double days) => date == null ? null : FormatDate(ParseDate(date).AddDays(days)), true);
            inner.CreateFunction("TruncateTime", (string date) => date == null ? null : FormatDate(ParseDate(date).Date), true);
            inner.CreateFunction("GETDATE", () => FormatDate(DateTime.Now), false);
            inner.CreateFunction("last_rows_affected", () => (long)SQLitePCL.raw.sqlite3_changes(inner.Handle), false);

            using (var command = inner.CreateCommand())
            {
                command.CommandText =
                    "ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA; " +
                    "CREATE VIEW INFORMATION_SCHEMA.TABLES AS SELECT t.name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE " +
                    "FROM pragma_table_list t WHERE t.schema = 'main' AND t.type = 'table' AND t.name NOT LIKE 'sqlite\\_%' ESCAPE '\\'; " +
                    "CREATE VIEW INFORMATION_SCHEMA.COLUMNS AS SELECT t.name AS TABLE_NAME, c.name AS COLUMN_NAME, c.cid + 1 AS ORDINAL_POSITION, " +
                    "c.type AS DATA_TYPE, CASE WHEN c.\"notnull\" = 0 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE, c.dflt_value AS COLUMN_DEFAULT " +
                    "FROM pragma_table_list t, pragma_table_info(t.name, t.schema) c " +
                    "WHERE t.schema = 'main' AND t.type = 'table' AND t.name NOT LIKE 'sqlite\\_%' ESCAPE '\\';";
                command.ExecuteNonQuery();
            }
        }

        private sealed class Enlistment : IEnlistmentNotification
        {
            private readonly SqlCeConnection connection;
            private readonly SqlCeTransaction local;

            public Enlistment(SqlCeConnection connection, SqlCeTransaction local)
            {
                this.connection = connection;
                this.local = local;
            }

            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            public void Commit(System.Transactions.Enlistment enlistment)
            {
                local.Commit();
                connection.EndEnlistment();
                enlistment.Done();
            }

            public void Rollback(System.Transactions.Enlistment enlistment)
            {
                local.Rollback();
                connection.EndEnlistment();
                enlistment.Done();
            }

            public void InDoubt(System.Transactions.Enlistment enlistment)
            {
                connection.EndEnlistment();
                enlistment.Done();
            }
        }

        private static DateTime ParseDate(string date)
        {
            return DateTime.Parse(date, CultureInfo.InvariantCulture);
        }

        private static string FormatDate(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
        }

        private static long CharIndex(string find, string search, long start)
        {
            if (find == null || search == null)
                return 0;
            var from = start < 1 ? 0 : (int)Math.Min(start - 1, search.Length);
            return search.IndexOf(find, from, StringComparison.OrdinalIgnoreCase) + 1;
        }
    }
}
