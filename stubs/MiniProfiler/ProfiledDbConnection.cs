// Stand-in for MiniProfiler 3: a connection and command wrapper that report each SQL command to the profiler.
using System.Data;
using System.Data.Common;

namespace StackExchange.Profiling.Data
{
    public enum SqlExecuteType
    {
        NonQuery,
        Scalar,
        Reader
    }

    public interface IDbProfiler
    {
        /// <summary>
        /// Only start and finish exist in this stub. MiniProfiler's interface also has
        /// ReaderFinish, OnError and IsActive, so failures are never reported as errors here.
        /// </summary>
        void ExecuteStart(IDbCommand command, SqlExecuteType executeType);
        void ExecuteFinish(IDbCommand command, SqlExecuteType executeType);
    }

    /// <summary>Passes everything to the wrapped connection; commands it creates are timed by the profiler when one is given.</summary>
    public class ProfiledDbConnection : DbConnection
    {
        private readonly DbConnection _connection;
        private readonly IDbProfiler _profiler;

        public ProfiledDbConnection(DbConnection connection, IDbProfiler profiler)
        {
            _connection = connection;
            _profiler = profiler;
        }

        public DbConnection WrappedConnection => _connection;

        public override string ConnectionString
        {
            get { return _connection.ConnectionString; }
            set { _connection.ConnectionString = value; }
        }

        public override string Database => _connection.Database;
        public override string DataSource => _connection.DataSource;
        public override string ServerVersion => _connection.ServerVersion;
        public override ConnectionState State => _connection.State;
        public override void ChangeDatabase(string databaseName) => _connection.ChangeDatabase(databaseName);
        public override void Close() => _connection.Close();
        public override void Open() => _connection.Open();
        /// <summary>
        /// In this stub transactions come back unwrapped, where MiniProfiler wraps them in a
        /// ProfiledDbTransaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => _connection.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new ProfiledDbCommand(_connection.CreateCommand(), this, _profiler);

        protected override void Dispose(bool disposing)
        {
            if (disposing) _connection.Dispose();
            base.Dispose(disposing);
        }
    }

    public class ProfiledDbCommand : DbCommand
    {
        private readonly DbCommand _command;
        private DbConnection _connection;
        private readonly IDbProfiler _profiler;

        public ProfiledDbCommand(DbCommand command, DbConnection connection, IDbProfiler profiler)
        {
            _command = command;
            _connection = connection;
            _profiler = profiler;
        }

        public override string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return _command.CommandTimeout; }
            set { _command.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _command.CommandType; }
            set { _command.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return _command.DesignTimeVisible; }
            set { _command.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _command.UpdatedRowSource; }
            set { _command.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = value;
                _command.Connection = (value as ProfiledDbConnection)?.WrappedConnection ?? value;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _command.Parameters;

        protected override DbTransaction DbTransaction
        {
            get { return _command.Transaction; }
            set { _command.Transaction = value; }
        }

        public override void Cancel() => _command.Cancel();
        public override void Prepare() => _command.Prepare();
        protected override DbParameter CreateDbParameter() => _command.CreateParameter();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            _profiler?.ExecuteStart(this, SqlExecuteType.Reader);
            try
            {
                // In this stub the reader comes back unwrapped, and timing stops as soon as it is
                // returned. MiniProfiler wraps it in a ProfiledDbDataReader and also reports when
                // it is closed.
                return _command.ExecuteReader(behavior);
            }
            finally
            {
                _profiler?.ExecuteFinish(this, SqlExecuteType.Reader);
            }
        }

        public override int ExecuteNonQuery()
        {
            _profiler?.ExecuteStart(this, SqlExecuteType.NonQuery);
            try
            {
                return _command.ExecuteNonQuery();
            }
            finally
            {
                _profiler?.ExecuteFinish(this, SqlExecuteType.NonQuery);
            }
        }

        public override object ExecuteScalar()
        {
            _profiler?.ExecuteStart(this, SqlExecuteType.Scalar);
            try
            {
                return _command.ExecuteScalar();
            }
            finally
            {
                _profiler?.ExecuteFinish(this, SqlExecuteType.Scalar);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _command.Dispose();
            base.Dispose(disposing);
        }
    }
}
