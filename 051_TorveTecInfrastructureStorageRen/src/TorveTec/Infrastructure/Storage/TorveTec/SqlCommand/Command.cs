/*
 * Static helpers that run SQL Server Compact commands on a connection and, mostly, a transaction
 * the caller supplies; none of them commits or disposes those. ExecuteNonQuery and ExecuteScalar
 * run plain statements, and GetPrimaryKeyValues returns a list of first-column values.
 * SqlCeInsertUpdateBySeek upserts a row by seeking the primary-key index in TableDirect mode. On
 * any error it falls back to SqlCeInsertUpdateByWhereClause. Both upserts write values by column
 * ordinal in the dictionary's key order.
 */
namespace TorveTec.Infrastructure.Storage.TorveTec.SqlCommand {
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Linq;
    using System.Reflection;
    
    public class Command {
        #region Private Fields
        /// <summary>
        /// A single log4net logger, named after Command through reflection, shared by every static
        /// method.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Runs without a transaction and discards the affected-row count; the connection must
        /// already be open.
        /// </summary>
        public static void ExecuteNonQuery(string command, SqlCeConnection connection) {
            SqlCeCommand cmd = new SqlCeCommand {
                                                    Connection = connection,
                                                    CommandText = command
                                                };
            cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Enlists the command in transaction, which must belong to connection, and returns the
        /// number of affected rows.
        /// </summary>
        public static int ExecuteNonQuery(string command, SqlCeConnection connection, SqlCeTransaction transaction) {
            SqlCeCommand cmd = new SqlCeCommand {
                                                    Connection = connection,
                                                    Transaction = transaction,
                                                    CommandText = command
                                                };
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Used for SELECT statements with transation. i.e: Select Count(*)
        /// </summary>
        public static T ExecuteScalar<T>(string command, SqlCeConnection connection, SqlCeTransaction transaction) {
            SqlCeCommand cmd = new SqlCeCommand {
                                                    Connection = connection,
                                                    Transaction = transaction,
                                                    CommandText = command
                                                };
            // The result is unboxed straight to T, so T must match the returned type exactly. A
            // value boxed as int cannot be read as long, and a null or DBNull result cannot become
            // a value type; both cases throw.
            return (T)cmd.ExecuteScalar();
        }

        public static int ExecuteNonQuery(string command, Dictionary<string, string> spParams, SqlCeConnection connection, SqlCeTransaction transaction) {
            SqlCeCommand cmd = new SqlCeCommand();
            cmd.Connection = connection;
            cmd.Transaction = transaction;
            cmd.CommandText = command;
                               
            // Each entry becomes a named parameter. Only the exact string "NULL" is sent as
            // DBNull; every other value, including an empty string, is sent as text.
            if (spParams != null && spParams.Count > 0) {
                foreach (string paramName in spParams.Keys) {
                    if(spParams[paramName] == "NULL")  {
                        cmd.Parameters.Add(new SqlCeParameter(paramName, DBNull.Value));
                    } else {
                        cmd.Parameters.Add(new SqlCeParameter(paramName, spParams[paramName]));
                    }
                }
            } //end of parameters loop
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// Get data and translate into a list of a type through first inline column. Used for getting primary key values
        /// </summary>
        public static List<T> GetPrimaryKeyValues<T>(string command, SqlCeConnection connection) {
            SqlCeCommand cmd = new SqlCeCommand(command, connection);
            SqlCeDataAdapter adapter = new SqlCeDataAdapter(cmd);
            DataTable dt = new DataTable();
            try {
                // Fill opens and closes the connection itself if it was closed. A failed query is
                // only logged, so the caller gets an empty or partial list instead of an
                // exception.
                adapter.Fill(dt);
            } catch (Exception exc) {
                Log.ErrorFormat("Invalid T-SQL {0}. {1}", command, exc);
            } finally {
                cmd.Dispose();
                adapter.Dispose();
            }

            // Return list of type
            List<T> results = new List<T>();
            // A value that cannot be cast to T, such as DBNull, stops the loop. A warning is
            // logged and only the values collected before it are returned.
            try {
                if (dt != null && dt.Columns.Count > 0) {
                    foreach (DataRow dr in dt.Rows) {
                        results.Add((T)dr[0]);
                    }
                }
            } catch(Exception) {
                Log.WarnFormat("Unable to convert column value to type {0}", typeof(T));
            }
            return results;
        }

        /// <summary>
        /// The first dictionary key names the key column, and its value must parse as a Guid.
        /// Guid.Parse and First run before the try, so a malformed key or an empty dictionary
        /// throws straight to the caller.
        /// </summary>
        public static void SqlCeInsertUpdateBySeek(string tableName, Dictionary<string, string> spParams,
                                                           SqlCeConnection connection,
                                                           SqlCeTransaction transaction) {
            using (SqlCeCommand cmd = new SqlCeCommand()) {
                 string pkCol = spParams.Keys.First();
                 Guid pk = Guid.Parse(spParams[pkCol]);
                try {
                    cmd.CommandType = CommandType.TableDirect;
                    cmd.CommandText = tableName;
                    cmd.Connection = connection;
                    cmd.Transaction = transaction;
                    // TableDirect mode opens the table itself and seeks through the index named
                    // PK_ plus the table name, so that index must exist.
                    cmd.IndexName = "PK_" + tableName;
                    using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable)) {
                        if (rs.Seek(DbSeekOptions.FirstEqual, pk)) {
                            // Seek only positions the cursor; Read makes the found row current
                            // before values are set.
                            rs.Read();                            
                            int index = 0;
                            // The n-th dictionary value goes to column ordinal n, the key column
                            // included, so key order must follow the table's column order.
                            foreach (string pName in spParams.Keys) {
                                rs.SetValue(index, spParams[pName]);
                                index++;
                            }
                            rs.Update();
                        } 
                        else {
                            // No row has this key, so a new record is filled by the same ordinal
                            // rule and inserted.
                            SqlCeUpdatableRecord record = rs.CreateRecord();
                            int index = 0;
                            foreach (string pName in spParams.Keys) {
                                record.SetValue(index, spParams[pName]);
                                index++;
                            }
                            rs.Insert(record);
                        }
                    }
                } catch(Exception exc) {
                    // The fallback compares the key column to the quoted Guid, for example RoleId
                    // = '<guid>', and passes keepPrimaryKey as true. Errors raised there propagate
                    // to the caller.
                    Log.ErrorFormat("SqlCE TableDirect error. Try SqlCeInsertUpdateByWhereClause. {0}", exc);
                    //SqlCeInsertUpdateBySeek fail, default back to whereclause
                    string whereClause = string.Format("{0} = '{1}'", pkCol, pk);
                    SqlCeInsertUpdateByWhereClause(tableName, spParams,  whereClause, true, connection, transaction);
                }
            }
        }


        /// <summary>
        /// Selects the rows matching whereClause as an updatable result set. It updates only the
        /// first match, or inserts a new row when nothing matches.
        /// </summary>
        public static void SqlCeInsertUpdateByWhereClause(string tableName, Dictionary<string, string> spParams, string whereClause,  
                                                           bool keepPrimaryKey, SqlCeConnection connection,
                                                           SqlCeTransaction transaction) {
            using (SqlCeCommand cmd = new SqlCeCommand()) {
                try {
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = String.Format("SELECT * FROM {0} WHERE {1}", tableName, whereClause);
                    cmd.Connection = connection;
                    cmd.Transaction = transaction;

                    using (SqlCeResultSet rs = cmd.ExecuteResultSet(ResultSetOptions.Updatable)) {
                        if (rs.HasRows) {
                            if (rs.ReadFirst()) {
                                int index = 0;
                                foreach (string pName in spParams.Keys) {
                                    // With keepPrimaryKey true, ordinal 0 is left untouched on
                                    // update so an existing key is not rewritten; an insert still
                                    // writes every value.
                                    if (!(index == 0 && keepPrimaryKey)) {
                                        rs.SetValue(index, spParams[pName]);
                                    }
                                    index++;
                                }
                                rs.Update();
                            } 
                        } 
                        else {
                            SqlCeUpdatableRecord record = rs.CreateRecord();
                            int index = 0;
                            foreach (string pName in spParams.Keys) {
                                record.SetValue(index, spParams[pName]);
                                index++;
                            }
                            rs.Insert(record);
                        }       
                    }
                } catch(Exception exc) {
                    Log.ErrorFormat("SqlCe Exception {0}", exc);
                    // Logs the error and rethrows it, so a failed fallback from
                    // SqlCeInsertUpdateBySeek reaches its caller.
                    throw;
                }
            }
        }

        #endregion Public Methods
    }
}
