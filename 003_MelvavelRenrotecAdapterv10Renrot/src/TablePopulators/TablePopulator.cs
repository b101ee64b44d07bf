using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Data;
using System.Data.SqlServerCe;
using System.Diagnostics;
using System.Reflection;
using System.Data.SqlClient;
using System.Configuration;
using MELVAVEL.DAL.Infrastructure.DatabaseContext;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.TablePopulators
{
    /// <summary>
    /// Base for one offline table: creates the table on the local database, copies rows selected
    /// from the central server into it, then runs any POST_SQL commands.
    /// </summary>
    internal abstract class TablePopulator
    {
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        // To override a connection timeout, append a parameter appsetting
        // specifying an override command time out in seconds.
        // 'CalsavoGeneration.SqlCommandTimeout'
        // 0 == never
        private static readonly int READCOMMANDTIMEOUT = GetSqlCommandTimeoutSeconds();

        /// <summary>
        /// Falls back to 120 seconds when the setting is missing or not an integer; a value of 0 is
        /// passed through and means no timeout.
        /// </summary>
        private static int GetSqlCommandTimeoutSeconds()
        {
            int overrideTimeout;
            if (int.TryParse(ConfigurationManager.AppSettings["CalsavoGeneration.SqlCommandTimeout"],
                out overrideTimeout))
            {
                return overrideTimeout;
            }

            return 120;
        }

        protected TablePopulator()
        {
            // Placeholders only; the real values are set per run from the SELECT text, and a name
            // missing from SELECT_SQL is skipped, so it is never sent.
            SqlParameters = new List<SqlParameter>() {
                new SqlParameter("@siteId", Guid.Empty),
                new SqlParameter("@accountId", Guid.Empty)
                                                                            };
        }

        /// <summary>
        /// Name of the table that the populator writes into
        /// </summary>
        protected abstract string DestinationTableName { get; }

        /// <summary>
        /// SQL CE DDL command to generate the schema for the table
        /// </summary>
        protected abstract string CREATE_SQL { get; }

        /// <summary>
        /// SQL server select that is applied to and populated into an CALSAVO table
        /// </summary>
        protected abstract string SELECT_SQL { get; }

        private IDbConnection _source { get; set; }
        private SqlCeConnection _destination { get; set; }

        protected Guid AccountId { get; set; }
        protected Guid SiteId { get; set; }

        public string GetTableName()
        {
            return DestinationTableName;
        }

        protected List<SqlParameter> SqlParameters { get; set; }

        /// <summary>
        /// SQL SERVER DML that proceed the INSERT command into the destination file
        /// </summary>
        protected virtual List<string> POST_SQL
        {
            get { return new List<string>(); }
        }

        /// <summary>
        /// Order matters: BeforePopulate may add parameters, the table must exist before rows are
        /// inserted, and POST_SQL runs last on the filled table.
        /// </summary>
        public void Populate(IDbConnection source, SqlCeConnection destination,
                             Guid accountId, Guid siteId)
        {
            if (source == null)
                throw new NullReferenceException("Source connection is null");

            if (destination == null)
                throw new NullReferenceException("Destination connection is null");

            _source = source;
            _destination = destination;

            // Call overrideable methods
            BeforePopulate(source, destination, accountId, siteId);
            CreateDestinationTable();
            PopulateDestinationTable(accountId, siteId);

            // POST_SQL builds a new list on every read, so an override should return the same
            // commands each time it is read.
            if (POST_SQL.Count > 0)
            {
                ExecuteNonQuery(_destination, POST_SQL);
            }
        }

        /// <summary>
        /// Same steps as Populate, but each inserted row is also mapped to T and returned for file
        /// export.
        /// </summary>
        public List<T> Populate<T>(IDbConnection source, SqlCeConnection destination,
                            Guid accountId, Guid siteId)
        {
            if (source == null)
                throw new NullReferenceException("Source connection is null");

            if (destination == null)
                throw new NullReferenceException("Destination connection is null");

            _source = source;
            _destination = destination;

            // Call overrideable methods
            BeforePopulate(source, destination, accountId, siteId);
            CreateDestinationTable();
            List<T> ret =  PopulateDestinationTable2<T>(accountId, siteId);

            if (POST_SQL.Count > 0)
            {
                ExecuteNonQuery(_destination, POST_SQL);
            }

            return ret;
        }

        /// <summary>
        /// This method allows the table populaters that have overloaded the ability to perform custom activity
        /// before execution of the Populate method to properly have access to customized setup.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        /// <param name="accountId"></param>
        /// <param name="siteId"></param>
        protected virtual void BeforePopulate(IDbConnection source, SqlCeConnection destination,
                                              Guid accountId, Guid siteId)
        { }

        /// <summary>
        /// This method allows the table populaters to move between the legacy behavior of shipping CALSAVO files and moving to shipping JSON files.
        /// This method should encapsulate operations that are required by both behaviors and are dependant on CONTEXT variables.
        /// </summary>
        /// <param name="accountId"></param>
        /// <param name="siteId"></param>
        public List<T> PopulateJson<T>(MelvavelContext context, Guid accountId, Guid siteId)
        {
            // The ids are spliced in as quoted text instead of bound parameters, and every
            // occurrence of the names is replaced, including longer names that begin with them.
            var _SELECT_SQL = SELECT_SQL.Replace("@accountId", $"'{accountId}'").Replace("@siteId", $"'{siteId}'");

            return context.Database.SqlQuery<T>(_SELECT_SQL).ToList();
        }

        /// <summary>
        /// Creates destination table in populator(s) implementation
        /// Additional table/index operations can be overriden in populator(s)
        ///  with DML (SQL server DML) in POST_SQL
        /// </summary>
        protected virtual void CreateDestinationTable()
        {
            ExecuteNonQuery(_destination, CREATE_SQL);
        }

        protected virtual void PopulateDestinationTable(Guid accountId, Guid siteId)
        {
            PopulateDestinationTableShared<object>(accountId, siteId, false);
        }

        protected virtual List<T> PopulateDestinationTable2<T>(Guid accountId, Guid siteId)
        {
            return PopulateDestinationTableShared<T>(accountId, siteId, true);
        }

        /// <summary>
        /// Streams the SELECT result row by row into an updatable SQL CE result set; returns the
        /// mapped rows only when generateCALSAVOJsonFile is true, otherwise null, or an empty list when
        /// no SELECT is defined.
        /// </summary>
        protected virtual List<T>  PopulateDestinationTableShared<T>(Guid accountId, Guid siteId, bool generateCALSAVOJsonFile = false)
        {
            List<T> resultSetList = new List<T>();

            if (string.IsNullOrEmpty(SELECT_SQL))
            {
                Log.DebugFormat("[{0} {1}] - No SELECT defined.", siteId, DestinationTableName);
                return resultSetList;
            }

            var stopwatch = new Stopwatch();
            stopwatch.Start();
            Log.DebugFormat("[{0} {1}] start", siteId, DestinationTableName);
            int count = 0;
            try
            {
                // interesting, some of them are lazy initialisation, some are not
                if (_source.State != ConnectionState.Open)
                    _source.Open();

                // SqlParameters lives on the instance, so each run adds copies of the SqlParameter
                // objects to a new command.
                using (var sourceCommand = _source.CreateCommand())
                {
                    foreach (var item in SqlParameters)
                    {
                        // A name appearing twice in SqlParameters stops the whole copy instead of
                        // being sent twice.
                        if (sourceCommand.Parameters.Contains(item.ParameterName) == false)
                        {
                            switch (item.ParameterName)
                            {
                                case "@siteId":
                                    if (SELECT_SQL.Contains("@siteId"))
                                        item.Value = siteId;
                                    else
                                        continue;
                                    // Only reached when the SELECT uses the name; continue skips
                                    // adding the parameter.
                                    break;

                                case "@accountId":
                                    if (SELECT_SQL.Contains("@accountId"))
                                        item.Value = accountId;
                                    else
                                        continue;
                                    break;
                            }

                            sourceCommand.Parameters.Add(((ICloneable)item).Clone());
                        }
                        else
                        {
                            throw new Exception($"Duplicated parameter {item.ParameterName} in collection");
                        }
                    }

                    sourceCommand.CommandText = SELECT_SQL;
                    sourceCommand.CommandTimeout = READCOMMANDTIMEOUT;

                    if (_destination.State == ConnectionState.Closed)
                        _destination.Open();

                    using (var destinationCommand = _destination.CreateCommand())
                    {
                        // TableDirect opens the table by name, so DestinationTableName must match
                        // the table made by CREATE_SQL.
                        destinationCommand.CommandType = CommandType.TableDirect;
                        destinationCommand.CommandText = DestinationTableName;

                        /*Hmmm, according to the documentation to help speed DDL and DML ops, use Update while Reading!*/
                        var resultSet = destinationCommand.ExecuteResultSet(ResultSetOptions.Updatable | ResultSetOptions.Scrollable);
                        // One record buffer is reused for every row; values are copied by column
                        // position, so SELECT columns must be in the same order and number as the
                        // CREATE_SQL columns.
                        var recordTest = resultSet.CreateRecord();

                        using (var reader = sourceCommand.ExecuteReader())
                        {
                            var fieldCount = reader.FieldCount;
                            // While / Insert method on updateable resultset
                            while (reader.Read())
                            {
                                for (var i = 0; i < fieldCount; i++)
                                {
                                    recordTest.SetValue(i, reader[i]);
                                }

                                // For PaidOutReasons, only rows whose IsSystemGenerated reads as
                                // false are inserted; a null value prints as empty and is skipped.
                                if (DestinationTableName != "PaidOutReasons")
                                {
                                    resultSet.Insert(recordTest);
                                    count += 1;
                                }
                                else if ($"{reader["IsSystemGenerated"]}".ToLower() == "false")
                                {
                                    resultSet.Insert(recordTest);
                                    count += 1;
                                }

                                // Only inserted rows are mapped, so the returned list matches
                                // count.
                                if (generateCALSAVOJsonFile && (DestinationTableName != "PaidOutReasons" || $"{reader["IsSystemGenerated"]}".ToLower() == "false"))
                                {
                                    try
                                    {
                                        resultSetList.Add(AutoMapper.Mapper.DynamicMap<SqlCeUpdatableRecord, T>(recordTest));
                                    }
                                    catch (Exception mapperException)
                                    {
                                        var msg = $"Generating {DestinationTableName} error >> {mapperException.Message}";
                                        Log.Error(msg);
                                        throw new Exception(msg);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Log.ErrorFormat("[{0} {1}] {2}", siteId, DestinationTableName, ex.Message);

                // Rethrowing with "throw ex" resets the stack trace to this method.
                throw ex;
            }
            finally
            {
                // automatically closed at the very end
                _source.Close();
                _destination.Close();
                Log.DebugFormat("[{0} {1}] {2} records", siteId, DestinationTableName, count);
            }

            stopwatch.Stop();
            var ms = stopwatch.ElapsedMilliseconds;
            // Example: 500 ms for 200 rows logs 2.5 ms/row; with zero rows it logs N/A instead of
            // dividing by zero.
            Log.InfoFormat("[{0} {1}] Complete: {2}ms : {3}ms/row", siteId, DestinationTableName, ms, count > 0 ? (ms / (count * 1.0)).ToString() : "N/A");

            if (generateCALSAVOJsonFile)
            { return resultSetList; }
            return null;
        }

        protected virtual void ExecuteNonQuery(IDbConnection destination, string commandText)
        {
            if (destination.State == ConnectionState.Closed)
                destination.Open();

            using (var command = destination.CreateCommand())
            {
                command.CommandText = commandText;
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    Log.Error("Exception thrown during SQL statement", ex);
                    Log.ErrorFormat("Query was: {0}", commandText);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs each command in order on one command object; the first failure is logged and stops
        /// the rest.
        /// </summary>
        protected void ExecuteNonQuery(IDbConnection destination, List<string> commandList)
        {
            if (destination.State == ConnectionState.Closed)
                destination.Open();

            using (var command = destination.CreateCommand())
            {
                foreach (var commandText in commandList)
                {
                    command.CommandText = commandText;

                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Exception thrown during SQL statement", ex);
                        Log.ErrorFormat("Query was: {0}", commandText);
                        throw;
                    }
                }
            }
        }

    }
}
