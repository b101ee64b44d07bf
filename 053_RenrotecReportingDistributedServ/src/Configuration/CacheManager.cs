/*
 * Keeps in-memory copies of configuration tables that are all read through one shared database
 * context. DataCache owns one lazily loaded list per table, plus one dictionary of menu items
 * keyed by id, and Init reloads them all. Each holder loads on its first read or on reset by
 * asking the singleton manager for every row of its type. Double-checked locking means concurrent
 * readers trigger a single load. When synced, the manager compares the database path reported by a
 * remote service with the one in app.config, and if they differ it rewrites the setting and
 * replaces the context.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using log4net;
using Renrotec.DAL;
using Renrotec.Reporting.Infrastructure.ServiceAgent.RENROTEC;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.Configuration
{
    public class DataCache
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Serializes whole-cache reloads so two concurrent Init calls don't interleave their
        /// per-table resets.
        /// </summary>
        private object cacheInit = new object();
        
        public DataCacheList<Renrotec.DAL.AdjustmentReason> AdjustmentReason = null;
        public DataCacheList<Renrotec.DAL.PaidOutReason> PaidOutReason = null;
        public DataCacheList<Renrotec.DAL.Tax> Tax = null;
        public DataCacheList<Renrotec.DAL.AdjustmentType> AdjustmentType = null;
        public DataCacheList<Renrotec.DAL.Area> Area = null;
        public DataCacheList<Renrotec.DAL.Component> Component = null;
        public DataCacheList<Renrotec.DAL.ComponentCategory> ComponentCategory = null;
        public DataCacheList<Renrotec.DAL.DayPart> DayPart = null;
        public DataCacheList<Renrotec.DAL.Job> Job = null;
        public DataCacheList<Renrotec.DAL.LaborCategory> LaborCategory = null;
        public DataCacheList<Renrotec.DAL.Location> Location = null;
        public DataCacheList<Renrotec.DAL.Menu> Menu = null;
        /// <summary>
        /// Unlike the other tables, menu items are held by id, and their category links are loaded
        /// eagerly with them.
        /// </summary>
        public DataCacheDictionary<Guid, Renrotec.DAL.MenuItem> MenuItem;
        public DataCacheList<Renrotec.DAL.MenuItemCategory> MenuItemCategory = null;
        public DataCacheList<Renrotec.DAL.MenuItemCategoryItem> MenuItemCategoryItem = null;
        public DataCacheList<Renrotec.DAL.PaymentOption> PaymentOption = null;
        public DataCacheList<Renrotec.DAL.PricingOverride> PricingOverride = null;
        public DataCacheList<Renrotec.DAL.ReportingCategoryItem> ReportingCategoryItem = null;
        public DataCacheList<Renrotec.DAL.ReportingSalesCategoryItem> ReportingSalesCategoryItem = null;
        public DataCacheList<Renrotec.DAL.SalesCategory> SalesCategory = null;
        public DataCacheList<Renrotec.DAL.ServingOption> ServingOption = null;
        public DataCacheList<Renrotec.DAL.Site> Site = null;
        public DataCacheList<Renrotec.DAL.User> User = null;

        public DataCache()
        {
            AdjustmentReason = new DataCacheList<Renrotec.DAL.AdjustmentReason>();
            PaidOutReason = new DataCacheList<Renrotec.DAL.PaidOutReason>();
            Tax = new DataCacheList<Renrotec.DAL.Tax>();
            AdjustmentType = new DataCacheList<Renrotec.DAL.AdjustmentType>();
            Area = new DataCacheList<Renrotec.DAL.Area>();
            Component = new DataCacheList<Renrotec.DAL.Component>();
            ComponentCategory = new DataCacheList<Renrotec.DAL.ComponentCategory>();
            DayPart = new DataCacheList<Renrotec.DAL.DayPart>();
            Job = new DataCacheList<Renrotec.DAL.Job>();
            LaborCategory = new DataCacheList<Renrotec.DAL.LaborCategory>();
            Location = new DataCacheList<Renrotec.DAL.Location>();
            Menu = new DataCacheList<Renrotec.DAL.Menu>();
            // Keys come from MenuItemId. The include path loads each item's category-item rows and
            // their categories in the same query. A duplicate id makes the load fail and leaves
            // this cache empty (see LoadCache).
            MenuItem = new DataCacheDictionary<Guid, Renrotec.DAL.MenuItem>(
                m => m.MenuItemId,
                "MenuItemCategoryItems.MenuItemCategory");
            MenuItemCategory = new DataCacheList<Renrotec.DAL.MenuItemCategory>();
            MenuItemCategoryItem = new DataCacheList<Renrotec.DAL.MenuItemCategoryItem>();
            PaymentOption = new DataCacheList<Renrotec.DAL.PaymentOption>();
            PricingOverride = new DataCacheList<Renrotec.DAL.PricingOverride>();
            ReportingCategoryItem = new DataCacheList<Renrotec.DAL.ReportingCategoryItem>();
            ReportingSalesCategoryItem = new DataCacheList<Renrotec.DAL.ReportingSalesCategoryItem>();
            SalesCategory = new DataCacheList<Renrotec.DAL.SalesCategory>();
            ServingOption = new DataCacheList<Renrotec.DAL.ServingOption>();
            Site = new DataCacheList<Renrotec.DAL.Site>();
            User = new DataCacheList<Renrotec.DAL.User>();
        }

        /// <summary>
        /// Reloads every table in the listed order, and each reset queries the database at once. If
        /// a list load throws, the exception leaves Init and the tables after it keep their earlier
        /// data.
        /// </summary>
        public void Init()
        {
            Log.Debug("Initializing Cache");
            lock (cacheInit)
            {
                AdjustmentReason.ResetCache();
                PaidOutReason.ResetCache();
                Tax.ResetCache();
                AdjustmentType.ResetCache();
                Area.ResetCache();
                Component.ResetCache();
                ComponentCategory.ResetCache();
                DayPart.ResetCache();
                Job.ResetCache();
                LaborCategory.ResetCache();
                Location.ResetCache();
                Menu.ResetCache();
                MenuItem.ResetCache();
                MenuItemCategory.ResetCache();
                MenuItemCategoryItem.ResetCache();
                PaymentOption.ResetCache();
                PricingOverride.ResetCache();
                ReportingCategoryItem.ResetCache();
                ReportingSalesCategoryItem.ResetCache();
                SalesCategory.ResetCache();
                ServingOption.ResetCache();
                Site.ResetCache();
                User.ResetCache();
            }
        }
    }

    /// <summary>
    /// Lazily loaded list of all rows of T. A failed load throws to the reader and leaves the list
    /// unloaded, so the next read retries.
    /// </summary>
    public class DataCacheList<T> where T : class
    {
        /// <summary>
        /// Cleared by ResetCache. It is read outside the lock as a fast path and checked again
        /// inside it.
        /// </summary>
        private bool _isLoaded = false;
        private List<T> _objectCache = new List<T>();
        private readonly object _lock = new object();

        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Marks the list stale and then reads Cache, so the reload happens now rather than on the
        /// next consumer's read. KeepAlive only gives the getter's result a use.
        /// </summary>
        public void ResetCache()
        {
            Log.DebugFormat("Resetting Cache: {0}", typeof(T));
            _isLoaded = false;

            GC.KeepAlive(Cache);
        }

        public List<T> Cache
        {
            get
            {
                // Once the list is loaded, readers skip the lock entirely.
                if (!_isLoaded)
                {
                    lock (_lock)
                    {
                        if (!_isLoaded)
                        {
                            // The query is deferred, so Any and ToList each enumerate it
                            // separately.
                            IEnumerable<T> rows = CalsavoManager.Instance.GetAllContextValues<T>();
                            // An empty table yields a fresh empty list. Callers get the live list
                            // and not a copy, so a reload swaps the reference while a list
                            // returned earlier keeps its old rows.
                            _objectCache = rows.Any() ? rows.ToList() : new List<T>();
                            _isLoaded = true;
                            Log.DebugFormat("Cache loaded: {0}. Count: {1}", typeof(T), _objectCache.Count);
                        }
                    }
                }
                return _objectCache;
            }
        }
    }

    /// <summary>
    /// Lazily loaded lookup of all TValue rows, keyed by the selector's result. Unlike the list, a
    /// failed load is logged, replaced by an empty dictionary and still counted as loaded, so
    /// nothing retries until the next ResetCache.
    /// </summary>
    public class DataCacheDictionary<TKey, TValue>
        where TValue : class
    {
        private readonly Func<TValue, TKey> _idSelector;
        /// <summary>
        /// Navigation paths applied in order as Include calls on the query; the array is empty when
        /// none were given.
        /// </summary>
        private readonly string[] _entityFrameworkIncludes;
        private Dictionary<TKey, TValue> _cache;
        private readonly object _lock = new object();
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private bool _isLoaded = false;

        public DataCacheDictionary(Func<TValue, TKey> idSelector, params string[] entityFrameworkIncludes)
        {
            _idSelector = idSelector;
            _entityFrameworkIncludes = entityFrameworkIncludes;
        }

        /// <summary>
        /// Marks the cache stale and reloads it immediately instead of waiting for a read.
        /// </summary>
        public void ResetCache()
        {
            Log.DebugFormat("Resetting Cache: {0}", typeof(TValue));
            _isLoaded = false;

            LoadCache();
        }
        public IReadOnlyDictionary<TKey, TValue> Cache
        {
            get
            {
                // Each read wraps the current dictionary in a new read-only view. A view taken
                // before a reload keeps showing the old dictionary, because the reload replaces
                // _cache rather than refilling it.
                LoadCache();
                return new ReadOnlyDictionary<TKey, TValue>(_cache);
            }
        }

        private void LoadCache()
        {
            if (!_isLoaded)
            {
                lock (_lock)
                {
                    if (!_isLoaded)
                    {
                        try
                        {
                            IEnumerable<TValue> results = CalsavoManager.Instance.GetAllContextValues<TValue>(_entityFrameworkIncludes);
                            // ToDictionary throws on a duplicate or null key, and that exception
                            // lands in the catch below.
                            _cache = results.ToDictionary(_idSelector);
                            Log.DebugFormat("Cache loaded: {0}. Count: {1}", typeof(TValue), _cache.Count);
                        }
                        catch (Exception ex)
                        {
                            Log.Error("Unable to load cache.", ex);
                            _cache = new Dictionary<TKey, TValue>();
                        }
                        finally
                        {
                            // Set in finally so that failure, as well as success, ends the load;
                            // otherwise every read after a failure would query again.
                            _isLoaded = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Read-only view that shows each value of an underlying dictionary through a selector. The
    /// selector runs on every access, and its results are not stored. Keys and Count come straight
    /// from the source.
    /// </summary>
    internal class PropertyDictionaryWrapper<TKey, TValue, TProperty> :
        IReadOnlyDictionary<TKey, TProperty>
    {
        private readonly IReadOnlyDictionary<TKey, TValue> _dict;
        private readonly Func<TValue, TProperty> _propertySelector;

        public PropertyDictionaryWrapper(
            IReadOnlyDictionary<TKey, TValue> dict,
            Func<TValue, TProperty> propertySelector)
        {
            _dict = dict;
            _propertySelector = propertySelector;
        }

        public bool ContainsKey(TKey key)
        {
            return _dict.ContainsKey(key);
        }

        public IEnumerable<TKey> Keys { get { return _dict.Keys; } }
        /// <summary>
        /// Returns false for a missing key, and also when the stored value is null. In the null
        /// case the selector has already been called with null, and its result is left in value.
        /// </summary>
        public bool TryGetValue(TKey key, out TProperty value)
        {
            TValue tmpValue;
            if (_dict.TryGetValue(key, out tmpValue))
            {
                value = _propertySelector(tmpValue);
                return tmpValue != null;
            }
            value = default(TProperty);
            return false;
        }

        public IEnumerable<TProperty> Values
        {
            get
            {
                // The projection is lazy: the selector runs as the caller enumerates the sequence.
                return _dict.Values.Select(_propertySelector);
            }
        }

        public TProperty this[TKey key]
        {
            // A missing key throws KeyNotFoundException from the underlying dictionary.
            get { return _propertySelector(_dict[key]); }
        }

        public int Count
        {
            get { return _dict.Count; }
        }

        /// <summary>
        /// Pairs are built one at a time during enumeration and follow the source's order.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TProperty>> GetEnumerator()
        {
            return _dict
                .Select(v => new KeyValuePair<TKey, TProperty>(
                    v.Key,
                    _propertySelector(v.Value)))
                .GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
    /// <summary>
    /// Process-wide holder of the single database context. Every cache loads through it, and
    /// SyncRenrotecDatabase can swap it.
    /// </summary>
    public sealed class CalsavoManager
    {
        #region log4net configuration
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        /// <summary>
        /// Built by the field initializer; the private constructor prevents any other instance.
        /// </summary>
        private static readonly CalsavoManager instance = new CalsavoManager();
        /// <summary>
        /// Guards the creation and replacement of _context, and is shared by the context getter and
        /// the sync method.
        /// </summary>
        private static object _contextLock;
        private static SqlConfigurationUnitOfWork _context ;

        private Dictionary<Type, Dictionary<Guid, string>> _namesByTypeById = new Dictionary<Type, Dictionary<Guid, string>>();

        static CalsavoManager()
        {
            _contextLock = new object();
        }

        private CalsavoManager()
        {
        }

        public static CalsavoManager Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Asks the remote service for the current database file. If that path differs from the one
        /// stored in app.config, it writes the new path to the data layer and the config, disposes
        /// the old context and creates a new one. Errors are logged and rethrown. Caches loaded
        /// before a switch keep their rows until they are reset.
        /// </summary>
        public void SyncRenrotecDatabase()
        {
            Log.Debug ("SyncRenrotecDatabase called.");
			try {
                string calsavoPathInOE = GetCalsavoPathFromOrderEntry();
                Log.DebugFormat("NSOE Services database path: {0}", calsavoPathInOE);
                Log.DebugFormat("app.config database path: {0}", ConfigurationDatabaseConnectionString);
                // Compared case-insensitively, because file paths such as C:\Data\x.calsavo and
                // c:\data\X.CALSAVO name the same file. The context is rebuilt only on a real change.
                if (string.Compare(calsavoPathInOE, ConfigurationDatabaseConnectionString, true) != 0)
                {
                    // The path comparison runs before the lock is taken; only the swap itself is
                    // serialized with context creation.
                    lock (_contextLock)
                    {
                        Log.DebugFormat("ResetContext: {0}", calsavoPathInOE);
                        // Both the data-layer connection string and the app.config value are
                        // updated, so the next sync finds the paths equal and leaves the context
                        // alone.
                        DAL.Connection.ConfigurationDatabaseParameters.Instance.ConnectionString = calsavoPathInOE;
                        ConfigurationDatabaseConnectionString = calsavoPathInOE;

                        if (_context is IDisposable)
                        {
                            ((IDisposable)_context).Dispose();
                        }
                        _context = new SqlConfigurationUnitOfWork();

                        Log.DebugFormat("context has been reset, connection string={0}", DAL.Connection.ConfigurationDatabaseParameters.Instance.ConnectionString);
                    }
                }


			} catch (Exception ex) {
				Log.Error(ex);
				throw;
			}
        }

		/// <summary>
		/// Returns a deferred query over the shared context, and nothing runs until the caller
		/// enumerates it. With no includes the params array is empty and the loop adds nothing. For
		/// example, the menu item cache passes one path, which gives GetAll followed by one
		/// Include.
		/// </summary>
		public IEnumerable<T> GetAllContextValues<T>(params string[] includes) where T : class
        {
            Log.DebugFormat("GetAllContextValues<{0}>", typeof(T));
            IQueryable<T> result = context.GetAll<T>();
            foreach (var include in includes)
            {
                result = result.Include(include);
            }
			return result;
		}

		private Guid SYSTEM_ID {
			get {
				return new Guid ("99999999-9999-9999-9999-999999999999"); 
			}
		}

        /// <summary>
        /// Fetches the database path setting through a new service proxy and requires the file to
        /// be visible to this process. A missing or unreachable file raises FileNotFoundException.
        /// Every failure is logged here and rethrown to the caller.
        /// </summary>
        private string GetCalsavoPathFromOrderEntry()
		{
			try
			{
				Log.Debug("GetCalsavoPathFromOrderEntry() called");
				var client = new Infrastructure.ServiceAgent.RENROTEC.ClientProxy(Service.ReportingServiceMapper); 
				string dbfile = client.GetRENROTECSystemSetting(ClientProxy.RENROTECSystemSettings.DatabasePath).Value;  

				Log.DebugFormat("DatabasePath = {0}", dbfile); 

                // File.Exists also returns false for a null path, or for one this process's
                // account cannot access.
                if (!System.IO.File.Exists(dbfile))
                    throw new System.IO.FileNotFoundException("Renrotec.Reporting cannot access the RENROTEC database file. Make sure the service can access the file via file or UNC path.");

                return dbfile; 
			}
			catch (EndpointNotFoundException ex)
			{
				// An unreachable service endpoint is logged with a hint to start it first, and the
				// exception still propagates.
				Log.ErrorFormat("Cannot connect to RENROTEC Server - please make sure that the service is started prior to starting reporting. {0}", ex.Message);
				throw; 
			}
			catch (Exception ex)
			{
				Log.Error(ex); 
				throw; 
			}
		}

        #region Properties
        private SqlConfigurationUnitOfWork context
        {
            get
            {
                // Created lazily under the same lock that SyncRenrotecDatabase uses when it
                // replaces the context.
                lock (_contextLock)
                {
                    if (_context == null)
                    {
                        Log.Debug("Creating context");
                        _context = new SqlConfigurationUnitOfWork();
                    }
                }
                // The reference is returned after the lock is released, so a query built from it
                // keeps pointing at that context even if a sync then disposes and replaces it.
                return _context;
            }
        }

		/// <summary>
		/// Reads app.config from disk on every access. A missing key yields an empty string, so the
		/// first sync against any non-empty reported path rebuilds the context.
		/// </summary>
		private string ConfigurationDatabaseConnectionString {
			get {
					
				var file = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                var settings = file.AppSettings.Settings;
                if (!settings.AllKeys.Contains("ConfigurationDatabaseConnectionString"))
                    return string.Empty;
                else
                    return file.AppSettings.Settings["ConfigurationDatabaseConnectionString"].Value;
			} 
			set {
                var file = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
				
				// Removing the key and then adding it replaces any existing value with the new
				// one.
				file.AppSettings.Settings.Remove ("ConfigurationDatabaseConnectionString");
				file.AppSettings.Settings.Add ("ConfigurationDatabaseConnectionString", value);

                // Save the changes in App.config file.
                file.Save(System.Configuration.ConfigurationSaveMode.Modified);

				// Force a reload of a changed section.
				System.Configuration.ConfigurationManager.RefreshSection("appSettings");
			} 
		}
		#endregion
	}
}
