using System;
using System.Data.Entity.Core.EntityClient;
using System.Data.SqlClient;
using System.Reflection;
using System.Text.RegularExpressions;

using log4net;

using Renrotec.DAL.Connection;

namespace Renrotec.DAL
{
    /// <summary>
    /// Builds Entity Framework connections to the local and configuration databases. The
    /// connection-string builders are cached and reset whenever the matching parameters change.
    /// </summary>
    public static class EntityConnectionFactory
    {
        private static readonly object configDatabaseAccessLock = new object();
        private static readonly object localDatabaseAccessLock = new object();
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static EntityConnectionStringBuilder _localDatabaseBuilder;
        private static EntityConnectionStringBuilder _configDatabaseBuilder;

        /// <summary>
        /// Subscribes once, for the life of the process, so that parameter changes drop the cached
        /// builder and the next connection rebuilds it.
        /// </summary>
        static EntityConnectionFactory()
        {
            LocalDatabaseParameters.Instance.ValueChanged += OnLocalDatabaseParameterValueChanged;
            ConfigurationDatabaseParameters.Instance.ValueChanged += OnConfigDatabaseParameterValueChanged;
        }

        /// <summary>
        /// Pulls individual keywords out of a raw connection string with regular expressions. A
        /// keyword that is absent yields an empty string.
        /// </summary>
        private class ConnectionStringHelper
        {
            private readonly string _connection;

            #region constructors and destructors

            public ConnectionStringHelper(string connection)
            {
                _connection = connection;
            }

            #endregion

            #region property
            /// <summary>
            /// Gets the name of the local database
            /// </summary>
            public string DataSource
            {
                get
                {
                    string returnValue = string.Empty;
                    // Captures everything up to the next semicolon, so a value that itself
                    // contains a semicolon is cut short.
                    Regex regex = new Regex(@"Data\sSource(\s)*=(\s)*(?<DataSourceName>([^;]*))",
                        RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                    Match dataSourceMatcher = regex.Match(_connection);
                    if (dataSourceMatcher.Success)
                    {
                        returnValue = dataSourceMatcher.Groups["DataSourceName"].Value;
                    }
                    return returnValue;
                }
            }
            /// <summary>
            /// Gets the name of the database (RenrotecDatabase.Renrotec.BackOffice.Local)
            /// </summary>
            public string Database
            {
                get
                {
                    string returnValue = string.Empty;
                    Regex regex = new Regex(@"Initial\sCatalog(\s)*=(\s)*(?<DatabaseName>([^;]*))", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                    Match dataSourceMatcher = regex.Match(_connection);
                    if (dataSourceMatcher.Success)
                    {
                        returnValue = dataSourceMatcher.Groups["DatabaseName"].Value;
                    }
                    return returnValue;
                }
            }
            /// <summary>
            /// Gets a value indicating whether to use integrated security.
            /// </summary>
            /// <value>
            /// <c>true</c> if to use integration security; otherwise, <c>false</c>.
            /// </value>
            public bool UserIntegrationSecurity
            {
                get
                {
                    // Defaults to true when the keyword is absent and no user ID is given. When present, the value must
                    // parse as a boolean or be "SSPI" or "yes", in any case. For example, "no"
                    // gives false.
                    bool returnValue = string.IsNullOrWhiteSpace(UserId);
                    Regex regex = new Regex(@"Integrated\sSecurity(\s)*=(\s)*(?<SecurityMode>([^;]*))", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                    Match dataSourceMatcher = regex.Match(_connection);
                    if (dataSourceMatcher.Success)
                    {
                        string securityMode = dataSourceMatcher.Groups["SecurityMode"].Value.Trim();
                        bool parsedMode;
                        returnValue = bool.TryParse(securityMode, out parsedMode)
                            ? parsedMode
                            : securityMode.Equals("SSPI", StringComparison.OrdinalIgnoreCase) || securityMode.Equals("yes", StringComparison.OrdinalIgnoreCase);
                    }
                    return returnValue;
                }
            }

            public string UserId
            {
                get
                {
                    string returnValue = string.Empty;
                    Regex regex = new Regex(@"User\sId(\s)*=(\s)*(?<UserId>([^;]*))", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                    Match dataSourceMatcher = regex.Match(_connection);
                    if (dataSourceMatcher.Success)
                    {
                        returnValue = dataSourceMatcher.Groups["UserId"].Value;
                    }
                    return returnValue;
                }
            }

            public string Password
            {
                get
                {
                    string returnValue = string.Empty;
                    // This pattern also matches within "Pwd"-less keys whose names end in
                    // "Password".
                    Regex regex = new Regex(@"Password(\s)*=(\s)*(?<Password>([^;]*))", RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase);
                    Match dataSourceMatcher = regex.Match(_connection);
                    if (dataSourceMatcher.Success)
                    {
                        returnValue = dataSourceMatcher.Groups["Password"].Value;
                    }
                    return returnValue;
                }
            }
            #endregion
        }
 
        #region properties

        /// <summary>
        /// Gets a new connection to the configuration database.
        /// </summary>
        public static EntityConnection ConfigurationEntityConnection
        {
            get
            {
                // The lock only guards building the cached builder. Each call still returns a new
                // connection, which the caller owns and must dispose.
                lock (configDatabaseAccessLock)
                {
                    if (_configDatabaseBuilder == null)
                        _configDatabaseBuilder = CreateConfigurationDatabaseConnectionString();
                }

                // The builder is read outside the lock, so a concurrent reset could set it to null
                // between the lock and this line.
                return new EntityConnection(_configDatabaseBuilder.ConnectionString);
            }
        }

        public static EntityConnection LocalEntityConnection
        {
            get
            {
                lock (localDatabaseAccessLock)
                {
                    if (_localDatabaseBuilder == null)
                        _localDatabaseBuilder = CreateLocalDatabaseConnectionString();
                }

                // The builder is read outside the lock, so a concurrent reset could set it to null
                // between the lock and this line.
                return new EntityConnection(_localDatabaseBuilder.ConnectionString);
            }
        }

        #endregion

        #region foundation

        private static EntityConnectionStringBuilder CreateLocalDatabaseConnectionString()
        {
            EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder
            {
                Provider = LocalDatabaseParameters.Instance.Provider,
                Metadata = LocalDatabaseParameters.Instance.Metadata
            };

            ConnectionStringHelper helper = new ConnectionStringHelper(LocalDatabaseParameters.Instance.ConnectionString);

            // Rebuilds the string from parsed parts, so only data source, catalog, security and
            // credentials survive. Multiple active result sets are always turned on.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = helper.DataSource,
                InitialCatalog = helper.Database,
                MultipleActiveResultSets = true,
                IntegratedSecurity = helper.UserIntegrationSecurity,
            };


            // Credentials are copied only for SQL authentication.
            if (builder.IntegratedSecurity == false)
            {
                builder.UserID = helper.UserId;
                builder.Password = helper.Password;
            }
            entityBuilder.ProviderConnectionString = builder.ToString();
            // A copy is made with the password removed before logging, so the secret never reaches
            // the debug log.
            SqlConnectionStringBuilder logBuilder = new SqlConnectionStringBuilder(builder.ConnectionString);
            logBuilder.Remove("Password");
            Log.DebugFormat("ProviderConnectionString={0}", logBuilder.ConnectionString);
            return entityBuilder;
        }


        private static EntityConnectionStringBuilder CreateConfigurationDatabaseConnectionString()
        {
            EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder
            {
                Provider = ConfigurationDatabaseParameters.Instance.Provider,
                Metadata = ConfigurationDatabaseParameters.Instance.Metadata
            };

            // The whole configuration parameter string is used as the data source, not parsed like
            // the local one.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder
            {
                DataSource = ConfigurationDatabaseParameters.Instance.ConnectionString,
            };

            Log.DebugFormat("DataSource: {0}", builder.DataSource);

            // The mode keyword is appended after the built string rather than set through the
            // builder.
            entityBuilder.ProviderConnectionString = builder.ToString() + ";Mode='Read Write'";
            Log.DebugFormat("Provider Connection String: {0}", entityBuilder.ProviderConnectionString);
            return entityBuilder;
        }
        private static void OnLocalDatabaseParameterValueChanged(object sender, EventArgs e)
        {
            lock (localDatabaseAccessLock)
            {
                // Clearing the cache forces the next LocalEntityConnection call to rebuild from
                // the new parameters.
                _localDatabaseBuilder = null;
            }
        }
        private static void OnConfigDatabaseParameterValueChanged(object sender, EventArgs e)
        {
            lock (configDatabaseAccessLock)
            {
                // Clearing the cache forces the next ConfigurationEntityConnection call to rebuild
                // from the new parameters.
                _configDatabaseBuilder = null;
            }
        }
        #endregion
    }
}
