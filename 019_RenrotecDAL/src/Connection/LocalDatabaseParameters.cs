/*
 * Supplies the provider name, connection string and Entity Framework metadata for the local
 * database through a single shared instance. Each getter reads its own appSettings key on first
 * use and falls back to a built-in constant when the setting is missing or empty. It logs the
 * result and caches it in a field. Setting ConnectionString caches the value, saves it to the
 * configuration file through the base Save, and notifies subscribers one by one so that a failing
 * handler can't disturb the others.
 */
using System;
using System.Reflection;

namespace Renrotec.DAL.Connection
{
    public class LocalDatabaseParameters : ConfigurationAccessor, IEntityConnectionProperties
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Fallbacks used when the matching Local key is missing or empty. DATASOURCE is a complete
        /// SqlClient connection string.
        /// </summary>
        private const string PROVIDER = "System.Data.SqlClient";
        private const string METADATA = "res://*/EntityFramework.RenrotecDataModel.csdl|res://*/EntityFramework.RenrotecDataModel.ssdl|res://*/EntityFramework.RenrotecDataModel.msl";
        private const string DATASOURCE = "data source=.\\sqlexpress;initial catalog=renrotec;integrated security=true;multipleactiveresultsets=True;App=EntityFramework";

        // In C#, the singleton pattern must have following:
        // * private constructor
        // * static instance with properties as follows
        private static LocalDatabaseParameters instance;
        public event EventHandler ValueChanged;

        /// <summary>
        /// Typed as the interface, so callers reach only IEntityConnectionProperties members
        /// without a cast.
        /// </summary>
        public static IEntityConnectionProperties Instance
        {
            get
            {
                // lock on type reference
                lock (typeof(LocalDatabaseParameters))
                {
                    // Ensure Instance is only created once
                    if (instance == null)
                    {
                        instance = new LocalDatabaseParameters();
                    }
                    return instance;
                }
            }
        }

        public string Provider
        {
            get
            {
                // An empty field triggers the config read. The fallback is never empty, so later
                // calls return the cached value without consulting the file again.
                if (string.IsNullOrEmpty(databaseProvider))
                {
                    databaseProvider = GetString("LocalDatabaseProvider");
                    if (string.IsNullOrEmpty(databaseProvider))
                    {
                        databaseProvider = PROVIDER;
                    }

                    Log.InfoFormat("Local Database Provider: {0}", databaseProvider);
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
                    connectionString = GetString("LocalDatabaseConnectionString");
                    if (string.IsNullOrEmpty(connectionString))
                    {
                        connectionString = DATASOURCE;
                    }

                    Log.InfoFormat("Local Database ConnectionString: {0}", connectionString);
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
                Save("LocalDatabaseConnectionString", connectionString);

                // Raised only after Save has written the file and the field holds the new value,
                // so a handler reading ConnectionString gets the new string.
                FireValueChangedEvent();
            }
        }

        /// <summary>
        /// Calls each subscriber separately from the invocation list and discards any exception. A
        /// failing handler neither stops the others nor reaches the setter. Handlers receive
        /// EventArgs.Empty.
        /// </summary>
        private void FireValueChangedEvent()
        {
            if (ValueChanged == null)
                return;
            foreach (EventHandler handler in ValueChanged.GetInvocationList())
            {
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch
                {
                }
            }
        }

        public string Metadata
        {
            get
            {
                if (string.IsNullOrEmpty(entityMetadata))
                {
                    entityMetadata = GetString("LocalDatabaseEntityMetadata");
                    if (string.IsNullOrEmpty(entityMetadata))
                    {
                        entityMetadata = METADATA;
                    }

                    Log.InfoFormat("Local Database Entity Metadata: {0}", entityMetadata);
                }

                return entityMetadata;
            }
        }

        /// <summary>
        /// Start empty, which the getters treat as not loaded.
        /// </summary>
        private string databaseProvider = string.Empty;
        private string connectionString = string.Empty;
        private string entityMetadata = string.Empty;

        /// <summary>
        /// Private, so Instance is the only way to obtain an object.
        /// </summary>
        private LocalDatabaseParameters()
        {
        }
    }
}
