/*
 * Brings the database named by the TorveTecConnection connection string up to the schema version
 * embedded in this assembly. ValidateAndUpdateDatabase picks the path. For a SQL Server Compact
 * provider it makes sure the database file exists and passes two contexts to
 * CyvoFenDatabaseUpdater. Otherwise UpdateOEDatabase reads the stored version, runs the Create
 * script when that version is 0, then runs each numbered Update script above it in ascending order
 * and records every number it applies. The stored number is cached in the static _remoteVersion,
 * where -1 means it must be read again from the database.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Data.SqlClient;
using System.Data.SqlServerCe;
using System.Reflection;
using System.Configuration;
using System.Collections.Generic;
using log4net;
using Renrotec.DAL.DatabaseUpgrades;
using TorveTec.Infrastructure.Storage.RenrotecOrderEntry;
using TorveTec.Infrastructure.Storage.TorveTec.UnitOfWork;

namespace TorveTec.Infrastructure.Storage.Schema
{
    public class Manager
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const string TORVETEC_CONNECTION_KEY = "TorveTecConnection";

        /// <summary>
        /// The placeholder receives the integer version just applied, so each successful Update
        /// script adds one row to OERemoteVersion.
        /// </summary>
        private const string UPDATE_OE_REMOTE_VERSION_FORMAT = "INSERT OERemoteVersion (AppliedOn,Version) VALUES (getdate(),{0})";
        private const string OE_REMOTE_VERSION_COLUMN_NAME = "Version";
        private const string OE_REMOTE_VERSION_SQL = "GetRemoteVersion.sql";
        private const string OE_REMOTE_CREATE_SCHEMA_SQL = "CreateSchema.sql";

        /// <summary>
        /// A default instance has a null _value, so Value reports -1; an unset _remoteVersion
        /// therefore counts as not yet read.
        /// </summary>
        private struct RemoteVersion
        {
            private int? _value;

            public int Value
            {
                get { return _value ?? -1; }
            }

            public RemoteVersion(int value)
            {
                _value = value;
            }
        }

        /// <summary>
        /// Shared cache for ExistingRemoteVersion, reset to -1 by RefreshExistingRemoteVersion
        /// whenever the database may have changed.
        /// </summary>
        private static RemoteVersion _remoteVersion;

        #region Public Members

        public static void ValidateAndUpdateDatabase()
        {
            RemoteVersion libraryVersion = LibraryRemoteVersion;

            Log.InfoFormat("UpdateSchema called. Library Schema Number {0}", libraryVersion.Value);

            // SQL Server Compact (SQLite here) cannot run the T-SQL scripts: its tables come from the EF6 models.
            var torveTecConnection = ConfigurationManager.ConnectionStrings[TORVETEC_CONNECTION_KEY];
            // A missing connection entry makes ProviderName null, which fails this test and falls
            // through to the SQL Server path, where ConnectionString throws.
            if (torveTecConnection?.ProviderName == "System.Data.SqlServerCe.4.0")
            {
                // TorveTecUnitOfWork builds its model as it is made, so its file must exist first.
                if (!File.Exists(new SqlCeConnectionStringBuilder(torveTecConnection.ConnectionString).DataSource))
                    new SqlCeEngine(torveTecConnection.ConnectionString).CreateDatabase();
                // The two contexts are updated one after the other, each disposed before the next
                // is created.
                using (var context = new TorveTecUnitOfWork()) CyvoFenDatabaseUpdater.UpdateDatabase(context);
                using (var context = new OrderEntryContext()) CyvoFenDatabaseUpdater.UpdateDatabase(context);
                return;
            }

            UpdateOEDatabase();
        }

        #endregion

        #region Private Members

        private static void CreateOERemoteSchema()
        {
            Log.Debug("CreateOERemoteSchema called.");

            ExecuteNonQuery(GetResourceFile(true, OE_REMOTE_CREATE_SCHEMA_SQL));
            RefreshExistingRemoteVersion();
        }

        private static void UpdateOEDatabase()
        {
            Log.Debug("UpdateOEDatabase called.");

            // Zero is read when the version script returns 0 or a value that does not parse, and
            // it triggers the full Create script.
            if (ExistingRemoteVersion.Value == 0)
            {
                CreateOERemoteSchema();
            }

            RefreshExistingRemoteVersion();

            if (ExistingRemoteVersion.Value < LibraryRemoteVersion.Value)
            {
                // With a stored version of 3 and a library version of 5, this runs v_004.sql then
                // v_005.sql, recording 4 and then 5.
                for (int version = ExistingRemoteVersion.Value + 1; version <= LibraryRemoteVersion.Value; version++)
                {
                    // Zero-padding to three digits matches the embedded names, so version 4
                    // becomes v_004.sql.
                    string vFileName = string.Format("v_{0}.sql", version.ToString().PadLeft(3, '0'));
                    string scriptName = Assembly.GetExecutingAssembly().GetManifestResourceNames()
                                                .Where(n => n.Contains(string.Format("Update.{0}", vFileName))).Select(n => n).OrderByDescending(n => n)
                                                .FirstOrDefault();

                    // A version with no matching embedded script is skipped, and no row is
                    // recorded for it.
                    if (!string.IsNullOrEmpty(scriptName))
                    {
                        ExecuteNonQuery(GetResourceFile(false, vFileName));
                        ExecuteNonQuery(string.Format(UPDATE_OE_REMOTE_VERSION_FORMAT, version));
                    }

                    // The cache is cleared so the next loop test re-reads the stored version after
                    // each step.
                    RefreshExistingRemoteVersion();
                }
            }
        }

        private static void RefreshExistingRemoteVersion()
        {
            // Setting -1 rather than reading now defers the database query until
            // ExistingRemoteVersion is next used.
            _remoteVersion = new RemoteVersion(-1);
        }

        private static string GetResourceFile(bool isNewDeploy, string resourceFileName)
        {
            Assembly _assembly = Assembly.GetExecutingAssembly();
            // For example, Update with v_004.sql resolves to
            // TorveTec.Infrastructure.Storage.Schema.Update.v_004.sql.
            StreamReader sr = new StreamReader(_assembly.GetManifestResourceStream(string.Format("TorveTec.Infrastructure.Storage.Schema.{0}.{1}", isNewDeploy ? "Create" : "Update",resourceFileName)));
            return sr.ReadToEnd();
        }

        #endregion

        #region Properties

        private static RemoteVersion ExistingRemoteVersion
        {
            get
            {
                if (_remoteVersion.Value == -1)
                {
                    // The version script must return at least one row with a Version column; only
                    // the first row is read.
                    DataTable dt = DataTableFromSQL(GetResourceFile(false, OE_REMOTE_VERSION_SQL));
                    int value = 0;
                    // If parsing fails, value stays 0, which UpdateOEDatabase treats as an empty
                    // database.
                    int.TryParse(dt.Rows[0][OE_REMOTE_VERSION_COLUMN_NAME].ToString(), out value);
                    _remoteVersion = new RemoteVersion(value);
                }

                return _remoteVersion;
            }
        }

        private static string LibraryRemoteVersionResourceFilename
        {
            get
            {
                // Descending string order puts the highest version first because the names are
                // zero-padded, so v_012 sorts above v_009.
                List<string> versions = Assembly.GetExecutingAssembly().GetManifestResourceNames()
                                                .Where(n => n.Contains("Update.v_")).Select(n => n).OrderByDescending(n => n).ToList();

                if ((versions == null) || (versions.Count == 0))
                {
                    throw new InvalidOperationException("Unable to locate versioned Embedded Resource files.");
                }

                // Protecting the extension dot keeps it from being split. For example,
                // ...Schema.Update.v_012.sql becomes ...Update.v_012_sql, whose last segment
                // v_012_sql turns back into v_012.sql.
                return versions[0].Replace(".sql", "_sql").Split('.').Last().Replace("_sql", ".sql");
            }
        }

        private static RemoteVersion LibraryRemoteVersion
        {
            // v_012.sql loses its prefix and extension to leave 012, which converts to 12.
            get { return new RemoteVersion(Convert.ToInt32(LibraryRemoteVersionResourceFilename.ToLower().Replace("v_", "").Replace(".sql", ""))); }
        }

        private static string ConnectionString
        {
            get
            {
                string connectionString = String.Empty;

                // The connection string must be defined under TorveTecConnection. A missing
                // or empty entry stops the update before any SQL runs.
                if (ConfigurationManager.ConnectionStrings[TORVETEC_CONNECTION_KEY] == null)
                {
                    throw new InvalidOperationException("TorveTecConnection Connection string undefined");
                }
                else
                {
                    connectionString = ConfigurationManager.ConnectionStrings[TORVETEC_CONNECTION_KEY].ToString();
                }

                if (String.IsNullOrEmpty(connectionString))
                {
                    throw new InvalidOperationException("TorveTecConnection Connection string undefined");
                }

                return connectionString;
            }
        }

        #endregion

        #region Database Helpers

        private static DataTable DataTableFromSQL(string sql, string connectionString = "")
        {
            DataTable dataTable = new DataTable();

            // An empty connectionString argument means the configured TorveTecConnection
            // string is used.
            using (SqlCommand cmd = new SqlCommand(sql, new SqlConnection(String.IsNullOrEmpty(connectionString) ? ConnectionString : connectionString)))
            {
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                try
                {
                    // Fill opens and closes the connection itself when it finds it closed, so no
                    // explicit Open is needed here.
                    da.Fill(dataTable);
                }
                catch (Exception e)
                {
                    // this is just a shell to demonstrate that you would add
                    // logging code here if you needed it.
                    throw e;
                }
                finally
                {
                    if (null != cmd)
                    {
                        cmd.Connection.Close();
                        cmd.Connection.Dispose();
                        cmd.Dispose();
                    }
                    da.Dispose();
                }
            }
            return dataTable;
        }

        private static void ExecuteNonQuery(string sql, string connectionString = "")
        {
            // Scripts are split on GO lines. For example, "A\r\nGO\r\nB\r\nGO" yields "A\r\n" and
            // "B\r\nGO". A trailing piece that is empty, as when a script ends with GO\r\n, is
            // skipped below.
            string[] batch = sql.Split(new string[] { "GO\r\n" }, StringSplitOptions.None);

            SqlCommand cmd = null;

            try
            {
                foreach (string command in batch)
                {
                    if (!String.IsNullOrEmpty(command))
                    {
                        string commandText = command;
                        // A final GO without a following line break is not split off, so its two
                        // letters are trimmed here.
                        if (commandText.ToLower().EndsWith("go"))
                        {
                            commandText = command.Substring(0, command.Length - 2);
                        }
                        // Each batch runs on its own new connection, so the previous batch's
                        // command and connection are released first.
                        if (null != cmd)
                        {
                            cmd.Connection.Close();
                            cmd.Connection.Dispose();
                            cmd.Dispose();
                        }
                        cmd = new SqlCommand(commandText, new SqlConnection(String.IsNullOrEmpty(connectionString) ? ConnectionString : connectionString));
                        cmd.CommandType = System.Data.CommandType.Text;
                        cmd.CommandTimeout = 180; // seconds - index creation needs the longer timeout
                        cmd.Parameters.Add("@ReturnValue", SqlDbType.Int).Direction = ParameterDirection.ReturnValue;
                        cmd.Connection.Open();

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                // this is just a shell to demonstrate that you would add
                // logging code here if you needed it.
                throw e;
            }
            finally
            {
                // Releases the last batch's command and connection, whether the loop finished or
                // threw.
                if (null != cmd)
                {
                    cmd.Connection.Close();
                    cmd.Connection.Dispose();
                    cmd.Dispose();
                }
            }
        }

        #endregion
    }
}
