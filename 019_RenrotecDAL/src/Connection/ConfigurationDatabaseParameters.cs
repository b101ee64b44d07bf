/*
 * Supplies the provider name, connection string and Entity Framework metadata for one database
 * through a single shared instance. Each getter reads its appSettings key on first use and falls
 * back to a built-in constant when the setting is missing or empty. It then logs the result and
 * caches it in a field. Setting ConnectionString caches the new value, persists it through the
 * base Save, and raises ValueChanged.
 */
using System;
using System.Reflection;

namespace Renrotec.DAL.Connection
{
    public class ConfigurationDatabaseParameters : ConfigurationAccessor, IEntityConnectionProperties
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Fallbacks used when the matching key is missing or empty. METADATA names the conceptual,
        /// storage and mapping resources of the model.
        /// </summary>
        private const string PROVIDER = "System.Data.SqlServerCe.4.0";
        private const string METADATA = "res://*/RenrotecModel.csdl|res://*/RenrotecModel.ssdl|res://*/RenrotecModel.msl";
        private const string DATASOURCE = "RenrotecConfig.CALSAVO";

        // In C#, the singleton pattern must have following:
        // * private constructor
        // * static instance with properties as follows
        private static ConfigurationDatabaseParameters instance;
        /// <summary>
        /// Raised with null EventArgs after a non-empty ConnectionString has been saved. A handler
        /// that throws stops the remaining handlers, and its exception reaches the setter's caller
        /// after the file has already been written.
        /// </summary>
        public event System.EventHandler ValueChanged;

        public static ConfigurationDatabaseParameters Instance
        {
            get
            {
                // lock on type reference
                lock (typeof(ConfigurationDatabaseParameters))
                {
                    // Ensure Instance is only created once
                    if (instance == null)
                    {
                        instance = new ConfigurationDatabaseParameters();
                    }
                    return instance;
                }
            }
        }

        public string Provider
        {
            get
            {
                // Empty means not yet loaded. The fallback is never empty, so after the first read
                // the cached value is returned and later edits to the file are not seen.
                if (string.IsNullOrEmpty(databaseProvider))
                {
                    databaseProvider = GetString("ConfigurationDatabaseProvider");
                    if (string.IsNullOrEmpty(databaseProvider))
                    {
                        databaseProvider = PROVIDER;
                    }

                    Log.InfoFormat("Configuration Database Provider: {0}", databaseProvider);
                }

                return databaseProvider;
            }
        }

        public string ConnectionString
        {
            get
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    // A null from a missing key and an empty setting both lead to DATASOURCE.
                    connectionString = GetString("ConfigurationDatabaseConnectionString");
                    if (string.IsNullOrEmpty(connectionString))
                    {
                        connectionString = DATASOURCE;
                    }

                    Log.InfoFormat("Configuration Database ConnectionString: {0}", connectionString);
                }

                return connectionString;
            }

            set
            {
                // Null or empty input is ignored, so nothing is cached, saved or raised.
                if (string.IsNullOrEmpty(value)) return;

                connectionString = value;

                // Save to config file
                // Base Save method will also write to log file indicating what action took place
                Save("ConfigurationDatabaseConnectionString", connectionString);

                if (ValueChanged != null)
                {
                    ValueChanged(this, null);
                }
            }
        }

        public string Metadata
        {
            get
            {
                if (string.IsNullOrEmpty(entityMetadata))
                {
                    entityMetadata = GetString("ConfigurationDatabaseEntityMetadata");
                    if (string.IsNullOrEmpty(entityMetadata))
                    {
                        entityMetadata = METADATA;
                    }

                    Log.InfoFormat("Configuration Entity Metadata: {0}", entityMetadata);
                }

                return entityMetadata;
            }
        }

        /// <summary>
        /// Start empty so each getter loads its value on first access.
        /// </summary>
        private string databaseProvider = string.Empty;
        private string connectionString = string.Empty;
        private string entityMetadata = string.Empty;

        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private ConfigurationDatabaseParameters()
        {
        }
    }
}
