// Stand-in for SQL Server Compact 4.0's SqlCeCommand: runs its text on the SQLite connection behind SqlCeConnection.
namespace System.Data.SqlServerCe
{
    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    public sealed class SqlCeCommand : DbCommand, ICloneable
    {
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand()
        {
        }

        public SqlCeCommand(string commandText)
        {
            CommandText = commandText;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection, SqlCeTransaction transaction)
        {
            CommandText = commandText;
            Connection = connection;
            Transaction = transaction;
        }

        public override string CommandText { get; set; }
        /// <summary>Not used: waits for a locked database last the connection's "default lock timeout".</summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        /// <summary>For CommandType.TableDirect: the index that SqlCeResultSet.Seek searches.</summary>
        public string IndexName { get; set; }

        public new SqlCeConnection Connection { get; set; }

        public new SqlCeTransaction Transaction { get; set; }

        public new SqlCeParameterCollection Parameters
        {
            get { return parameters; }
        }

        protected override DbConnection DbConnection
        {
            get { return Connection; }
            set { Connection = (SqlCeConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return Transaction; }
            set { Transaction = (SqlCeTransaction)value; }
        }

        public override void Cancel()
        {
        }

        /// <summary>
        /// Prepare does nothing in this stub, while SQL Server Compact compiles the command against
        /// the open connection.
        /// </summary>
        public override void Prepare()
        {
        }

        public new SqlCeParameter CreateParameter()
        {
            return new SqlCeParameter();
        }

        protected override DbParameter CreateDbParameter()
        {
            return CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            if (SqlCeProcedures.IsCall(CommandText))
            {
                using (var reader = ExecuteReader())
                {
                    while (reader.NextResult())
                    {
                    }
                    return reader.RecordsAffected;
                }
            }
            using (var command = CreateInnerCommand())
            {
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException ex)
                {
                    throw SqlCeException.From(ex);
                }
            }
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return (SqlCeDataReader)ExecuteDbDataReader(CommandBehavior.Default);
        }

        public new SqlCeDataReader ExecuteReader(CommandBehavior behavior)
        {
            return (SqlCeDataReader)ExecuteDbDataReader(behavior);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            if (SqlCeProcedures.IsCall(CommandText))
                return SqlCeProcedures.Execute(this, behavior);
            var command = CreateInnerCommand();
            try
            {
                return new SqlCeDataReader(command.ExecuteReader(behavior), command);
            }
            catch (SqliteException ex)
            {
                command.Dispose();
                throw SqlCeException.From(ex);
            }
        }

        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options)
        {
            return new SqlCeResultSet(this, options);
        }

        public object Clone()
        {
            var clone = new SqlCeCommand
                            {
                                CommandText = CommandText,
                                CommandTimeout = CommandTimeout,
                                CommandType = CommandType,
                                DesignTimeVisible = DesignTimeVisible,
                                UpdatedRowSource = UpdatedRowSource,
                                IndexName = IndexName,
                                Connection = Connection,
                                Transaction = Transaction,
                            };
            foreach (SqlCeParameter parameter in parameters)
                clone.parameters.Add((SqlCeParameter)parameter.Clone());
            return clone;
        }

        internal SqliteCommand CreateInnerCommand()
        {
            // TableDirect reads through a plain SELECT of the whole table, so rows come back in
            // SQLite's order; SQL Server Compact opens the base table itself and, when IndexName
            // is set, returns the rows in that index's order.
            return CreateInnerCommand(CommandType == CommandType.TableDirect ? "SELECT * FROM [" + CommandText + "]" : CommandText);
        }

        internal SqliteCommand CreateInnerCommand(string text)
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection.");
            if (CommandType == CommandType.StoredProcedure)
                throw new SqlCeException("SQL Server Compact does not support stored procedures.");

            var command = Connection.Inner.CreateCommand();
            command.CommandText = text;
            // SQLite runs every statement of the connection inside its open transaction.
            var transaction = Transaction ?? Connection.CurrentTransaction;
            if (transaction != null)
                command.Transaction = transaction.Inner;
            foreach (SqlCeParameter parameter in parameters)
            {
                var name = SqlCeParameterCollection.TrimPrefix(parameter.ParameterName);
                command.Parameters.Add(new SqliteParameter("@" + name, SqlCeTypes.ToSqlite(parameter.Value)));
            }
            SqlCeProcedures.Define(command);
            return command;
        }
    }
}
