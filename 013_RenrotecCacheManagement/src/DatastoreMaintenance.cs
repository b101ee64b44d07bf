/*
 * Brings the local SQL Server CE configuration database up to the current schema by adding the
 * Printers.GroupBySeatNumber and Sites.EnableSeatNumber columns when they are absent. Update
 * creates one connection, and the two helpers open it on first use and share it for every check
 * and ALTER. Each column is probed before it is added, so running Update again changes nothing.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;
using Renrotec.DAL.Connection;
using Renrotec.DAL.DatabaseUpgrades;
using log4net;

namespace Renrotec.CacheManagement
{
    internal class DatastoreMaintenance
    {
        #region  Member Variables

        // Logger
        /// <summary>
        /// Instance of the ILog object for use with the logger.
        /// The logger is to be used like so:
        /// {
        ///     Log.Debug("This will be printed if the debug level is enabled");
        /// }
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Public Methods 

        /// <summary>
        /// A missing database file is logged and ignored as a first installation. Any other failure
        /// is logged and rethrown as an ApplicationException, which stops the caller.
        /// </summary>
        public static void Update()
        {
            try
            {
                var sqlCEConnectionString = new SqlConnectionStringBuilder();
                sqlCEConnectionString.DataSource = ConfigurationDatabaseParameters.Instance.ConnectionString;

                using (var conn = new SqlCeConnection(sqlCEConnectionString.ConnectionString))
                {
                    if (!ColumExists(conn, "Printers", "GroupBySeatNumber"))
                    {
                        // NOT NULL with DEFAULT(0) lets existing rows take false instead of making
                        // the ALTER fail on them.
                        string query = "ALTER TABLE Printers ADD GroupBySeatNumber bit NOT NULL DEFAULT(0)";
                        ExecuteAdhocNonQuery(conn, query);
                    }

                    if (!ColumExists(conn, "Sites", "EnableSeatNumber"))
                    {
                        string query = "ALTER TABLE Sites ADD EnableSeatNumber bit NOT NULL DEFAULT(0)";
                        ExecuteAdhocNonQuery(conn, query);
                    }
                }
             }
            catch (Exception ex)
            {
                Log.Error(ex);    
                // The match is on the message text, so only this exact SQL CE message counts as a
                // first installation.
                if (ex is SqlCeException && ex.Message.Contains("The database file cannot be found. Check the path to the database."))
                {
                    Log.ErrorFormat("CALSAVO not found; Assuming initial installation - continuing. {0} {1}", ConfigurationDatabaseParameters.Instance.ConnectionString, ex);
                }
                else
                {
                    throw new ApplicationException("Fatal error updating data schema.");  
                }
            }
        }

        /// <summary>
        /// Counts the matching rows in INFORMATION_SCHEMA.COLUMNS using parameters, so a result of
        /// 0 means the column is absent and 1 means it exists.
        /// </summary>
        private static bool ColumExists(SqlCeConnection connection, string tableName, string columnName)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            using (SqlCeCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText =
                    "SELECT COUNT(*) ColumnExists " +
                    "FROM INFORMATION_SCHEMA.COLUMNS " +
                    "WHERE TABLE_NAME = @tableName " +
                    "AND COLUMN_NAME = @columnName";
                cmd.Parameters.AddWithValue("@tableName", tableName);
                cmd.Parameters.AddWithValue("@columnName", columnName);
                var exists = (int)cmd.ExecuteScalar();
                return exists != 0;
            }
        }

        /// <summary>
        /// Runs the text exactly as given, with no parameters, so it is only called with the fixed
        /// ALTER statements above.
        /// </summary>
        private static void ExecuteAdhocNonQuery(SqlCeConnection connection, string query)
        {
            if (connection.State != ConnectionState.Open)
                connection.Open();

            using (SqlCeCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = query;
                cmd.ExecuteNonQuery();
            }
        }

        #endregion
    }

}
