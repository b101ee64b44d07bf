/*
 * Keeps a process-wide, in-memory cache of configuration, menu, staff and localization data in
 * named groups, and tells listeners when a group changes. Each group object is stored in
 * CachedData under a Guid, and DataKeys maps the group's name to that Guid. A refresh loads a new
 * object under a new Guid and then swaps the mapping, so readers keep the old object until the
 * swap. Startup loads every group once, publishes the configuration and sets the shared state that
 * the typed getters check before reading. Refresh and several update methods then push a
 * cache-changed message onto PublishedMessages.
 */
namespace Renrotec.CacheManagement
{
    using DAL;
    using Renrotec.DAL.Configuration;
    using Renrotec.DAL.DTO.Configuration;
    using Renrotec.ServiceAgent.TorveTec;

    using AutoMapper;

    using Common.Events;
    using Common.Messages;
    using Common.Session;
    using Common.Topic;
    using Common.Utilities;

    using DTO;
    using Renrotec.DAL.DTO.Customer;
    using Renrotec.DAL.DTO.MenuItems;
    using Renrotec.DAL.DTO.Roles;
    using Renrotec.DAL.DTO.TimeClock;
    using Renrotec.DAL.DTO.UnavailableItems;

    using Localization;

    using System.Collections;
    using System.Collections.Concurrent;
    using log4net;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reactive.Subjects;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using Renrotec.ServiceAgent;
    using MELVAVEL.DTOAdapter.CALSAVOModels;
    using Renrotec.CacheManagement.WebOrdering.CacheData;
    using Renrotec.DAL.DTO.Drawer;
    using Renrotec.DAL.DTO.Teams;
    using Menu = Renrotec.DAL.DTO.MenuItems.Menu;
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using User = Renrotec.DAL.DTO.Roles.User;
    using Job = Renrotec.DAL.DTO.Roles.Job;
    using Location = Renrotec.DAL.DTO.Configuration.Location;
    using Area = Renrotec.DAL.DTO.Configuration.Area;
    using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
    using Program = Renrotec.DAL.DTO.Configuration.Program;
    using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
    using LaborCategory = Renrotec.DAL.DTO.Configuration.LaborCategory;
    using Printer = Renrotec.DAL.DTO.Configuration.Printer;
    using Drawer = Renrotec.DAL.DTO.Configuration.Drawer;
    using BreakSettings = Renrotec.DAL.DTO.TimeClock.BreakSettings;
    using AccountLanguages = Renrotec.CacheManagement.Localization.AccountLanguages;
    using AdjustmentReasonLocalizations = Renrotec.CacheManagement.Localization.AdjustmentReasonLocalizations;
    using AreaLocalizations = Renrotec.CacheManagement.Localization.AreaLocalizations;
    using ComponentCategoryLocalizations = Renrotec.CacheManagement.Localization.ComponentCategoryLocalizations;
    using ComponentLocalizations = Renrotec.CacheManagement.Localization.ComponentLocalizations;
    using ConvenienceCenterCategoryLocalizations = Renrotec.CacheManagement.Localization.ConvenienceCenterCategoryLocalizations;
    using CourseLocalizations = Renrotec.CacheManagement.Localization.CourseLocalizations;
    using GratuityLocalizations = Renrotec.CacheManagement.Localization.GratuityLocalizations;
    using MenuItemCategoryLocalizations = Renrotec.CacheManagement.Localization.MenuItemCategoryLocalizations;
    using MenuItemLocalizations = Renrotec.CacheManagement.Localization.MenuItemLocalizations;
    using MenuLocalizations = Renrotec.CacheManagement.Localization.MenuLocalizations;
    using PaymentOptionLocalizations = Renrotec.CacheManagement.Localization.PaymentOptionLocalizations;
    using PromoItemLocalizations = Renrotec.CacheManagement.Localization.PromoItemLocalizations;
    using ReceiptAccountSettingLocalizations = Renrotec.CacheManagement.Localization.ReceiptAccountSettingLocalizations;
    using ReceiptLabelLocalizations = Renrotec.CacheManagement.Localization.ReceiptLabelLocalizations;
    using ReceiptSiteSettingLocalizations = Renrotec.CacheManagement.Localization.ReceiptSiteSettingLocalizations;
    using ServingOptionCategoryLocalizations = Renrotec.CacheManagement.Localization.ServingOptionCategoryLocalizations;
    using ServingOptionLocalizations = Renrotec.CacheManagement.Localization.ServingOptionLocalizations;
    using SiteLocalizations = Renrotec.CacheManagement.Localization.SiteLocalizations;
    using TaxLocalizations = Renrotec.CacheManagement.Localization.TaxLocalizations;
    using Renrotec.CacheManagement.DTO;
    using Renrotec.CacheManagement.Localization;
    using System.Reactive.Linq;
    using MELVAVEL.DTOAdapter;


    /// <summary>
    /// Also the ICacheManager implementation. The one shared object comes from Instance. Most
    /// members read and write through the static cacheManager field rather than through this, so on
    /// an object made by the testing factories those members still reach the singleton's groups.
    /// </summary>
    public class CacheManager : ICacheManager, IDisposable
    {
        #region Fields

        /// <summary>
        /// Guards only Startup. When two threads start the cache at once, the second waits here,
        /// then sees isLoaded already set and skips loading.
        /// </summary>
        private readonly object dataLoadKey = new object();
        /// <summary>
        /// Logger named after the declaring type, resolved once per instance through reflection.
        /// </summary>
        private readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Source for PublishedMessages. A plain Subject keeps no history, so a subscriber that
        /// attaches after a broadcast never sees it. OnNext runs the subscribers on the calling
        /// thread.
        /// </summary>
        private readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();

        /// <summary>
        /// Keeps the latest configuration (buffer size 1) and replays it to each new subscriber.
        /// RefreshCaches and RefreshSingleCache wait on its first value, so they block until
        /// Startup, or the seeded testing factory, has pushed one.
        /// </summary>
        private readonly ReplaySubject<OrderEntryConfiguration> _configurationUpdatedSubject = new ReplaySubject<OrderEntryConfiguration>(1);

        private const double DEFAULT_KEY_EXPIRATION = 120;
        /// <summary>
        /// Static, so every instance, testing ones included, shares one state. Startup and Refresh
        /// move it, and CacheReadableState reads it to gate the typed getters.
        /// </summary>
        private static CachingStatusType _currentState = CachingStatusType.Idle;
        /// <summary>
        /// Static lock shared by all instances. Every use in this class takes the reader side with
        /// an infinite timeout (-1) and releases it in a finally block. Reader holders do not block
        /// one another; only a writer would.
        /// </summary>
        static ReaderWriterLock rwLock = new ReaderWriterLock();
        private bool _blnDisposed = false;
        /// <summary>
        /// The single shared instance, created on first use of Instance. Members that go through
        /// this field touch the singleton's groups whichever object they are called on.
        /// </summary>
        static CacheManager cacheManager = null;
        /// <summary>
        /// Set at the end of Startup whether or not errors occurred. While it is true, later
        /// Startup calls skip loading, and only Refresh replaces groups.
        /// </summary>
        static bool isLoaded = false;

        /// <summary>
        /// Created empty on first read of Customers and filled only by UpdateCustomer.
        /// </summary>
        private List<Customer> _customers;
        /// <summary>
        /// Created on first read of UserLockoutByDeviceId; holds one lockout per device id.
        /// </summary>
        private ConcurrentDictionary<Guid, DAL.DTO.Roles.UserLockout> _userLockoutByDeviceId;

        /// <summary>
        /// Backing field for BackupServer.
        /// </summary>
        private BackupServer _backupServer;

        #endregion region Constructor

        #region Properties

        
        /// <summary>
        /// Reads the static state, so every instance reports the same value.
        /// </summary>
        public CachingStatusType CurrentState
        {
            get { return _currentState; }
        }

        



        /// <summary>
        /// Holds all of our Cache specific items.
        /// </summary>
        private ConcurrentDictionary<Guid, Object> CachedData { get; set; }

        /// <summary>
        /// Dictionary of guids as keys identifying each piece of data.
        /// This allows us to update one cached set at a time, and corral ordering
        /// </summary>
        private ConcurrentDictionary<string, Guid> DataKeys { get; set; }

        /// <summary>
        /// Key Value Pairs: Device ID and most recent updated time, prevents repeated floods of menus from happening.
        /// </summary>
        private ConcurrentDictionary<Guid, DateTime> MenuCacheRequests { get; set; }

        /// <summary>
        /// Synchronized view over _publishedMessages, set in the constructor. The setter lets a
        /// caller replace what it subscribes to, but PublishMessage still pushes into the private
        /// subject.
        /// </summary>
        public IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; set; }

        /// <summary>
        /// Synchronized view over the replay subject. A subscriber gets the last published
        /// configuration at once, then each later one.
        /// </summary>
        public IObservable<OrderEntryConfiguration> ConfigurationUpdated { get; private set; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Private, so outside code gets objects only through Instance or the testing factories.
        /// Synchronize wraps each subject so that concurrent pushes reach observers one at a time
        /// instead of overlapping.
        /// </summary>
        private CacheManager()
        {
            ConfigurationUpdated = _configurationUpdatedSubject.Synchronize();
            PublishedMessages = _publishedMessages.Synchronize();

            CachedData = new ConcurrentDictionary<Guid, Object>();
            DataKeys = new ConcurrentDictionary<string, Guid>();
            MenuCacheRequests = new ConcurrentDictionary<Guid, DateTime>();
        }

        /// <summary>
        /// Returns a separate object, not the singleton, with empty dictionaries and no
        /// configuration yet. RefreshCaches called on it would wait until a configuration is
        /// published.
        /// </summary>
        public static CacheManager CreateNewCacheManagerForTesting()
        {
            return new CacheManager();
        }

        /// <summary>
        /// Seeds the replay subject before returning. ConfigurationUpdated then hands this
        /// configuration to subscribers at once, and the waits in the refresh methods do not block.
        /// </summary>
        public static CacheManager CreateNewCacheManagerForTesting(OrderEntryConfiguration configurationToStartWith)
        {
            var cacheManagerToReturn = new CacheManager();
            cacheManagerToReturn._configurationUpdatedSubject.OnNext(configurationToStartWith);
            return cacheManagerToReturn;
        }

        /// <summary>
        /// Creates the singleton lazily. Locking on the type object serializes every read, not just
        /// the first, so two threads can never create two instances.
        /// </summary>
        public static CacheManager Instance
        {
            get
            {
                lock (typeof(CacheManager))
                {
                    if (cacheManager == null)
                    {
                        cacheManager = new Renrotec.CacheManagement.CacheManager();
                    }
                    return cacheManager;
                }
            }
        }

        /// <summary>
        /// Resolves the group name to its current Guid, then the Guid to the stored object, using
        /// this object's own dictionaries. An unknown name, or a Guid whose data a refresh has just
        /// removed, throws KeyNotFoundException. A wrong T throws InvalidCastException.
        /// </summary>
        public T GetCachedObject<T>(String key)
        {
            return (T)CachedData[DataKeys[key]];
        }

        /// <summary>
        /// Pushes the pair to subscribers synchronously. An exception thrown by a subscriber is
        /// logged here and does not reach the caller, so a failing listener cannot undo a cache
        /// change that was already made.
        /// </summary>
        private void PublishMessage(RenrotecTopic t, RenrotecMessage renrotecMsg)
        {
            try
            {
                _publishedMessages.OnNext(Tuple.Create(t, renrotecMsg));
            }
            catch (System.Exception ex)
            {
                Log.Error(ex);
            }
        }

        /// <summary>
        /// Builds the broadcast that tells listeners which groups changed. The outer message
        /// carries empty source and session ids. The payload names the device in a DeviceId
        /// attribute and lists one Description child per group name. For descriptions [UsersCache],
        /// the DataList holds a single child whose Value is UsersCache.
        /// </summary>
        private RenrotecMessage CreateCacheRefreshedMessage(IEnumerable<string> descriptions, Guid deviceId)
        {
            RenrotecMessage renrotecMsg = new RenrotecMessage()
            {
                SourceId = Guid.Empty,
                SessionId = Guid.Empty,
                Event = RenrotecEvent.CacheChangedNotification,
                Priority = MessagePriorityType.NonUrgent,
                MessageScope = MessageScopeType.All
            };

            var message = new MessageInfo()
            {
                Name = "Source",
                Value = Guid.Empty.ToString(),
                MessageAttrbutes = 
                    {
                        new MessageInfoAttrib()
                            {
                                Name = "DeviceId",
                                Value = deviceId.ToString()
                            }
                    },
                Containers =
                {
                    new MessageContainer()
                    {
                        Name = "DataList",
                        Children = descriptions.Select(d => new MessageInfo() { Name = "Description", Value = d }).ToList()
                    }
                }


            };

            // The inner tree is wrapped with the Broadcast topic and the same event and priority
            // as the outer message, and is stored as the outer message's payload.
            var containedMessege = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Broadcast, RenrotecEvent.CacheChangedNotification, MessagePriorityType.NonUrgent, message, true);

            renrotecMsg.Payload = containedMessege;

            return renrotecMsg;
        }

        /// <summary>
        /// Same message as the first overload. It also carries the ids of affected menu items and
        /// components in MessageAdditionalData, when either list has entries.
        /// </summary>
        private RenrotecMessage CreateCacheRefreshedMessage(IEnumerable<string> descriptions, Guid deviceId, List<Guid> menuItems, List<Guid> components)
        {
            RenrotecMessage renrotecMsg = new RenrotecMessage()
            {
                SourceId = Guid.Empty,
                SessionId = Guid.Empty,
                Event = RenrotecEvent.CacheChangedNotification,
                Priority = MessagePriorityType.NonUrgent,
                MessageScope = MessageScopeType.All
            };

            // Attached only when at least one list is non-empty, and a null list is sent as empty.
            // For menuItems [A] and components null, Data is [A] and AdditionalData is empty. For
            // two empty lists nothing is attached.
            if ((menuItems != null && menuItems.Any()) || (components != null && components.Any()))
            {
                renrotecMsg.MessageAdditionalData = new MessageAdditionalData()
                {
                    Data = menuItems ?? new List<Guid>(), AdditionalData = components ?? new List<Guid>()
                };
            }

            var message = new MessageInfo()
            {
                Name = "Source",
                Value = Guid.Empty.ToString(),
                MessageAttrbutes = 
                    {
                        new MessageInfoAttrib()
                            {
                                Name = "DeviceId",
                                Value = deviceId.ToString()
                            }
                    },
                Containers =
                {
                    new MessageContainer()
                    {
                        Name = "DataList",
                        Children =  descriptions.Select(d => new MessageInfo() { Name = "Description", Value = d }).ToList()
                    
                    }
                }


            };

            var containedMessege = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Broadcast, RenrotecEvent.CacheChangedNotification, MessagePriorityType.NonUrgent, message, true);

            renrotecMsg.Payload = containedMessege;

            return renrotecMsg;
        }

        /// <summary>
        /// Variant for stock levels. Each group name yields a Description child followed by a
        /// Publish flag child, which is 1 when isPublish is true and 0 otherwise. For [StockLevels]
        /// with isPublish false, the DataList holds Description=StockLevels, then Publish=0, and
        /// the counts themselves also travel as JSON.
        /// </summary>
        private RenrotecMessage CreateCacheRefreshedMessage(IEnumerable<string> descriptions, Guid deviceId, List<StockLevel> menuItems, List<StockLevel> components, bool isPublish = true)
        {
            RenrotecMessage renrotecMsg = new RenrotecMessage()
            {
                SourceId = Guid.Empty,
                SessionId = Guid.Empty,
                Event = RenrotecEvent.CacheChangedNotification,
                Priority = MessagePriorityType.NonUrgent,
                MessageScope = MessageScopeType.All
            };

            var message = new MessageInfo()
            {
                Name = "Source",
                Value = Guid.Empty.ToString(),
                MessageAttrbutes =
                {
                    new MessageInfoAttrib()
                    {
                        Name = "DeviceId",
                        Value = deviceId.ToString()
                    }
                }
            };

            // SelectMany keeps the pairs in order, so a receiver reading the children two at a
            // time sees each name followed by its flag.
            var dataList = new MessageContainer()
            {
                Name = "DataList",
                Children = descriptions.SelectMany(d => new[]
                    {
                        new MessageInfo() { Name = "Description", Value = d },
                        new MessageInfo() { Name = "Publish", Value = isPublish ? "1" : "0" }
                    })
                    .ToList()
            };

            // SetStockLevels passes isPublish as true when no ready StockLevels object was given,
            // so this block runs only when the caller supplied one.
            if (!isPublish)
            {
                // Three children, each carrying its list as UTF-8 JSON in an attribute named
                // Object: menu items, components and serving options. The serving options list is
                // always empty.
                MessageContainer stocklevelsToSendToGOPWeb = new MessageContainer()
                {
                    Name = "Stocklevels",
                };
                var menuItemsMessageInfo = new MessageInfo()
                {
                    Name = "MenuItems"
                };
                var componentsMessageInfo = new MessageInfo()
                {
                    Name = "Components"
                };
                var servingOptionsMessageInfo = new MessageInfo()
                {
                    Name = "ServingOptions"
                };
                var menuItemsMessageInfoAttrib = new MessageInfoAttrib()
                {
                    Name = "Object",
                    Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, menuItems)
                };
                var componentsMessageInfoAttrib = new MessageInfoAttrib()
                {
                    Name = "Object",
                    Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8, components)
                };
                var servingOptionsMessageInfoAttrib = new MessageInfoAttrib()
                {
                    Name = "Object",
                    Value = JsonSerializationUtility.SerializeObject(Encoding.UTF8,
                        new List<StockLevel>()) // Not currently updating serving options so we'll just leave empty
                };
                menuItemsMessageInfo.MessageAttrbutes.Add(menuItemsMessageInfoAttrib);
                componentsMessageInfo.MessageAttrbutes.Add(componentsMessageInfoAttrib);
                servingOptionsMessageInfo.MessageAttrbutes.Add(servingOptionsMessageInfoAttrib);
                stocklevelsToSendToGOPWeb.Children.Add(menuItemsMessageInfo);
                stocklevelsToSendToGOPWeb.Children.Add(componentsMessageInfo);
                stocklevelsToSendToGOPWeb.Children.Add(servingOptionsMessageInfo);

                // Both lists must be non-null here, because Any is called on them directly. The
                // container is added only if one of the lists has entries. It goes in before the
                // DataList, so it comes first in Containers.
                if (menuItems.Any() || components.Any())
                {
                    message.Containers.Add(stocklevelsToSendToGOPWeb);
                }
                
            }

            // The DataList is always added, after any stock container.
            message.Containers.Add(dataList);

            var payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.Broadcast, RenrotecEvent.CacheChangedNotification,
                    MessagePriorityType.NonUrgent, message, true);

            renrotecMsg.Payload = payload;

            return renrotecMsg;
        }

        /// <summary>
        /// Completes both streams through Dispose(true).
        /// </summary>
        public void Dispose()
        {
            Log.Debug("Cache Manager:  Disposing Called");
            Dispose(true);
        }

        /// <summary>
        /// Signals OnCompleted to every subscriber of both streams. After that, an Rx subject
        /// ignores further OnNext calls, so later cache changes are no longer broadcast and no new
        /// configuration is pushed.
        /// </summary>
        public virtual void Dispose(bool blnDisposing)
        {
            if (!_blnDisposed)
            {
                _configurationUpdatedSubject.OnCompleted();
                _publishedMessages.OnCompleted();
            }
        }

        /// <summary>
        /// True only when the singleton exists and the shared state is Completed,
        /// CompletedWithErrors or Refreshing. Idle and Loading give false, so the typed getters
        /// return their defaults until Startup finishes. Refreshing stays readable because a
        /// refresh keeps the old objects mapped until it swaps the keys.
        /// </summary>
        public bool CacheReadableState
        {
            get
            {
                bool blnCacheReadableState = false;

                if (cacheManager != null)
                {
                    if (_currentState == CachingStatusType.Completed || _currentState == CachingStatusType.CompletedWithErrors || _currentState == CachingStatusType.Refreshing)
                        blnCacheReadableState = true;
                }

                return blnCacheReadableState;
            }

        }

        /// <summary>
        /// Checks one group by name. It reads the Guid from a snapshot of the keys, then reads the
        /// stored object. A missing name, or a Guid that a refresh removed after the snapshot,
        /// throws KeyNotFoundException, which is logged and gives false. It does not look at
        /// CurrentState or at the entry's own validity.
        /// </summary>
        public bool SpecificCacheReadableState(string cacheType)
        {
            bool isReadable = false;

            if (cacheManager.CachedData != null && ClonedDataKeys != null)
            {
                try
                {
                    if (cacheManager.CachedData[ClonedDataKeys[cacheType]] != null)
                        isReadable = true;
                    else
                        isReadable = false;
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                    isReadable = false;
                }
            }

            return isReadable;
        }

        /// <summary>
        /// A fresh copy of the singleton's name-to-Guid map on every read, with one entry per
        /// mapped group, or an empty map when there is no singleton. Callers look names up in the
        /// copy, so a key swap happening at the same moment cannot change the Guid they picked.
        /// </summary>
        private Dictionary<string, Guid> ClonedDataKeys
        {
            get
            {
                if (cacheManager == null)
                {
                    return new Dictionary<string, Guid>();
                }

                return new Dictionary<string, Guid>(cacheManager.DataKeys);
            }
        }

        /// <summary>
        /// Replace exsiting keys while adding new and update values in cached data.
        /// Thread-Safe.
        /// </summary>
        /// <param name="newKeys">Use newKeys.ToDictionary()</param>
        private void UpdateCacheDictionary(ICollection<KeyValuePair<string, Guid>> newKeys)
        {

            // Called by Refresh after the new objects are already in CachedData under their new
            // Guids. For each name it points the mapping at the new Guid, then drops the old
            // object. For example, UsersCache mapped to G1, with new data stored at G2, ends up
            // mapped to G2 with G1 removed. All the names then go out in one broadcast with
            // Guid.Empty as the device.
            Log.DebugFormat("(Enter) Parameter Count: {0}", newKeys.Count);

            int changeCount = 0;

            try
            {

                List<string> descriptions = new List<string>();

                foreach (KeyValuePair<string, Guid> kvPair in newKeys)
                {
                    // Known group: replace the mapping, then drop its old data. A name seen for
                    // the first time is just added.
                    if (cacheManager.DataKeys.ContainsKey(kvPair.Key))
                    {
                        Guid oldGuid = cacheManager.DataKeys[kvPair.Key];

                        //Update Guid
                        bool tempBool;

                        // The mapping is swapped in one step. If another thread changed it first,
                        // its mapping is kept and that thread drops the old data.
                        tempBool = cacheManager.DataKeys.TryUpdate(kvPair.Key, kvPair.Value, oldGuid);

                        // Remove Old Reference
                        if (tempBool && cacheManager.CachedData.ContainsKey(oldGuid))
                        {
                            object outVal;

                            cacheManager.CachedData.TryRemove(oldGuid, out outVal);
                        }
                    }
                    else
                    {
                        // A new name, such as a group that threw during Startup and so never got a
                        // key, is simply mapped, and there is nothing old to remove.
                        cacheManager.DataKeys.TryAdd(kvPair.Key, kvPair.Value);
                    }

                    Log.InfoFormat("Cached updated for data group:  {0}", kvPair.Key);

                    // Every name is counted and broadcast, even when TryUpdate lost to another
                    // thread.
                    descriptions.Add(kvPair.Key);
                }

                // No broadcast is sent when nothing was passed in, for example when Refresh
                // matched no member or every matched member threw.
                if (descriptions.Count > 0)
                {
                    RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage(descriptions, Guid.Empty);

                    cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
                }

                // Counts the names processed; used only for the exit log.
                changeCount = descriptions.Count;
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so Refresh carries on and sets its final
                // state even if the swap or the broadcast failed partway.
                Log.Error(ex);
            }
            finally
            {
                Log.DebugFormat("(Exit) Number of cache updated: {0}", changeCount);
            }
        }

        /// <summary>
        /// Makes a fresh, unloaded object for each group, tagged with the CacheMemberType whose
        /// name becomes its key. The list order is the load order in Startup and the scan order in
        /// Refresh.
        /// </summary>
        private List<ICacheData> GetEmptyCacheMembers(bool calledFromRefresh = false)
        {
            var cacheMembers = new List<ICacheData>
            {
                new CALSAVOJsonCache(){Tag=CacheMemberType.CALSAVOJsonCache },
                new DailySessions(){Tag=CacheMemberType.DailySessionsCache},
                new JsonFile() {Tag=CacheMemberType.JsonFile},
                new TrainingUsers(){Tag=CacheMemberType.TrainingUserCache },
                new GuestFacingOverrideState() { Tag = CacheMemberType.GuestFacingOverrideState },
                new SiteOpenState() { Tag = CacheMemberType.SiteOpenState },
                new LaborSchedules() { Tag = CacheMemberType.LaborSchedules },
                new MenuItems(){Tag=CacheMemberType.MenuItemsCache },
                new Sites(){Tag=CacheMemberType.SitesCache },
                new Areas() {Tag=CacheMemberType.AreasCache},
                new AdjustmentReasons() {Tag=CacheMemberType.AdjustmentReasonsCache},
                new Locations() {Tag=CacheMemberType.LocationsCache},
                new Users() {Tag=CacheMemberType.UsersCache},
                new Jobs() {Tag=CacheMemberType.JobsCache},
                new PrinterSettings() {Tag = CacheMemberType.PrinterSettings},
                new Combos() {Tag=CacheMemberType.CombosCache},
                new Programs() {Tag=CacheMemberType.ProgramsCache},
                new Taxes () {Tag=CacheMemberType.TaxCache},
                new GratuityCache() {Tag=CacheMemberType.GratuityCache},
                new PaymentOptionCache() {Tag=CacheMemberType.PaymentOption},
                new PrintRoutes() {Tag=CacheMemberType.PrintRouteCache},
                new ComponentPrintRoutes() {Tag=CacheMemberType.ComponentPrintRouteCache},
                new MenuCache() {Tag=CacheMemberType.MenusCache},
                new PrintersCache() {Tag=CacheMemberType.Printers},
                new LaborCategoriesCache() {Tag=CacheMemberType.LaborCategories},
                new SystemSettingsCache() {Tag=CacheMemberType.SystemSettings},
                new ConfigurationBuilder() {Tag=CacheMemberType.MiscellaneousConfiguration},
                new WebOrderingData() {Tag = CacheMemberType.WebOrderingData},
                new WebOrderingPaymentOptionCache(){ Tag = CacheMemberType.WebOrderingPaymentOption },
                new WebOrderingAreaCache(){ Tag = CacheMemberType.WebOrderingArea },
                new BreakSettingsCache() {Tag=CacheMemberType.BreakSettingsCache},
                new DrawersCache() {Tag=CacheMemberType.Drawers},
                new DrawerAssignments() {Tag=CacheMemberType.DrawerAssignments},
                new AccountLanguages() {Tag = CacheMemberType.AccountLanguagesCache},
                new AdjustmentReasonLocalizations() {Tag = CacheMemberType.AdjustmentReasonLocalizationsCache},
                new AreaLocalizations() {Tag = CacheMemberType.AreaLocalizationsCache},
                new ComponentCategoryLocalizations() {Tag = CacheMemberType.ComponentCategoryLocalizationsCache},
                new ComponentLocalizations() {Tag = CacheMemberType.ComponentLocalizationsCache},
                new ConvenienceCenterCategoryLocalizations() {Tag = CacheMemberType.ConvenienceCenterCategoryLocalizationsCache},
                new CourseLocalizations() {Tag = CacheMemberType.CourseLocalizationsCache},
                new GratuityLocalizations() {Tag = CacheMemberType.GratuityLocalizationsCache},
                new MenuItemCategoryLocalizations() {Tag = CacheMemberType.MenuItemCategoryLocalizationsCache},
                new MenuItemLocalizations() {Tag = CacheMemberType.MenuItemLocalizationsCache},
                new MenuLocalizations() {Tag = CacheMemberType.MenuLocalizationsCache},
                new PaymentOptionLocalizations() {Tag = CacheMemberType.PaymentOptionLocalizationsCache},
                new PromoItemLocalizations() {Tag = CacheMemberType.PromoItemLocalizationsCache},
                new ReceiptAccountSettingLocalizations() {Tag = CacheMemberType.ReceiptAccountSettingLocalizationsCache},
                new ReceiptLabelLocalizations() {Tag = CacheMemberType.ReceiptLabelLocalizationsCache},
                new ReceiptSiteSettingLocalizations() {Tag = CacheMemberType.ReceiptSiteSettingLocalizationsCache},
                new ServingOptionCategoryLocalizations() {Tag = CacheMemberType.ServingOptionCategoryLocalizationsCache},
                new ServingOptionLocalizations() {Tag = CacheMemberType.ServingOptionLocalizationsCache},
                new SiteLocalizations() {Tag = CacheMemberType.SiteLocalizationsCache},
                new TaxLocalizations() {Tag = CacheMemberType.TaxLocalizationsCache}
            };

            // UnavailableItems, StockLevels and Teams are built only for Startup. Refresh passes
            // true, so Refresh never reloads these three. They keep whatever SetUnavailableItems,
            // SetStockLevels and UpdateTeamCache have written into them.
            if (!calledFromRefresh)
            {
                cacheMembers.Add(new UnavailableItems() { Tag = CacheMemberType.UnavailableItems });
                cacheMembers.Add(new StockLevels() { Tag = CacheMemberType.StockLevels });
                cacheMembers.Add(new Teams() { Tag = CacheMemberType.Teams });
            }

            return cacheMembers;
        }

        /// <summary>
        /// This will go through each item in the cache, and make sure there are no preexisting data models.
        ///   if there are caches already existing, they will use those, else they will query the database.
        /// </summary>
        public void Startup()
        {
            List<ICacheData> newCache;
            // Holding dataLoadKey for the whole load makes a concurrent caller wait here, then
            // take the already-started branch.
            lock (dataLoadKey)
            {

                Log.DebugFormat("InitializeCache Started:  {0}", DateTime.Now.ToLongTimeString());

                // isLoaded is static, so once one Startup has finished, any later Startup on any
                // instance only logs and returns.
                if (cacheManager == null || !isLoaded)
                {
                    // Loading keeps CacheReadableState false for the whole load, so the typed
                    // getters return defaults rather than half-built groups.
                    _currentState = CachingStatusType.Loading;

                    //Database maintenance / cleanup
                    DatastoreMaintenance.Update();

                    // Becomes true if any member reports errors, throws or cannot be stored.
                    var hasErrorInNewCache = false;

                    newCache = GetEmptyCacheMembers();

                    // The same configuration object is handed to every member and then published,
                    // so all groups load against one instance.
                    var configuration = OrderEntryConfiguration.Instance;
                    foreach (var currentItem in newCache)
                    {
                        Log.DebugFormat("Starting Caching of {0} @ {1} ... ", currentItem.Tag.ToString(),
                            DateTime.Now);

                        try
                        {
                            // Startup uses InitializeCache; Refresh calls ForceReloadCache on
                            // fresh objects instead.
                            currentItem.InitializeCache(configuration);

                            // Errors accumulate with |=, so one failing group marks the run
                            // CompletedWithErrors while the other groups still load.
                            hasErrorInNewCache |= currentItem.ErrorsInitializingCache;

                            var newGuid = Guid.NewGuid();
                            // The name is mapped before the object is stored. A lookup that lands
                            // between the two finds the Guid but no object, and fails with
                            // KeyNotFoundException, which SpecificCacheReadableState turns into
                            // false.
                            cacheManager.DataKeys.TryAdd(currentItem.Tag.ToString(), newGuid);

                            // TryAdd fails only on a duplicate Guid; that case is counted as an
                            // error.
                            if (!cacheManager.CachedData.TryAdd(newGuid, currentItem))
                            {
                                hasErrorInNewCache = true;
                            }

                            Log.DebugFormat("{0}: Timestamp = {1}", currentItem.Tag, currentItem.Timestamp);
                        }
                        catch (Exception ex)
                        {
                            // A member that throws is skipped and gets no key, and the loop goes
                            // on. Until a Refresh of it succeeds, SpecificCacheReadableState
                            // reports it as false, and direct lookups of its name throw
                            // KeyNotFoundException.
                            Log.Error(ex);

                            hasErrorInNewCache = true;
                        }

                        Log.DebugFormat("Completed Caching of {0} @ {1} ... ", currentItem.Tag.ToString(),
                            DateTime.Now);
                    }
                    // Publishing after the loop releases anyone waiting in RefreshCaches or
                    // RefreshSingleCache, and gives subscribers the configuration the groups were
                    // built with.
                    PublishConfiguration(configuration);

                    // Clears only the local list; the loaded objects stay reachable through
                    // CachedData.
                    newCache.Clear();

                    // The final state is set after publishing. A subscriber that reacts to the
                    // configuration on this thread can therefore still see Loading and get
                    // defaults from the typed getters.
                    if (hasErrorInNewCache)
                    {
                        _currentState = CachingStatusType.CompletedWithErrors;
                    }
                    else
                    {
                        _currentState = CachingStatusType.Completed;
                    }

                    Log.DebugFormat("InitializeCache Ended:  {0}", DateTime.Now.ToLongTimeString());

                    // Set even when errors occurred, so failed groups are recovered only through
                    // Refresh, not by calling Startup again.
                    isLoaded = true;
                }
                else
                {
                    Log.Debug("InitializeCache Ended:  Cache Already Started");
                }
            }

            Log.InfoFormat("Cache Current State:  {0}", _currentState);
            
        }

        /// <summary>
        /// OnNext on the replay subject replaces the value held for late subscribers. Current
        /// subscribers receive it synchronously on this thread.
        /// </summary>
        private void PublishConfiguration(OrderEntryConfiguration configuration)
        {
            Log.Info("Publishing new configuration");
            _configurationUpdatedSubject.OnNext(configuration);
        }

        /// <summary>
        /// Blocks until at least one configuration has been published. If Startup has not run, or
        /// on an unseeded testing object, it waits indefinitely. It then reloads 46 groups through
        /// separate Refresh calls, each with its own maintenance pass and broadcast. Listeners
        /// therefore get one message per group, and while it runs a reader may see some groups new
        /// and others old.
        /// </summary>
        public void RefreshCaches()
        {
            ConfigurationUpdated.FirstAsync().Wait();

            var configuration = OrderEntryConfiguration.Instance;

            // CALSAVOJsonCache, DailySessionsCache, JsonFile, TrainingUserCache,
            // GuestFacingOverrideState, SiteOpenState and LaborSchedules are not in this list, so
            // a full refresh leaves those groups as they are.
            Refresh(CacheMemberType.MenuItemsCache, configuration);
            Refresh(CacheMemberType.SitesCache, configuration);
            Refresh(CacheMemberType.AreasCache, configuration);
            Refresh(CacheMemberType.AdjustmentReasonsCache, configuration);
            Refresh(CacheMemberType.LocationsCache, configuration);
            Refresh(CacheMemberType.UsersCache, configuration);
            Refresh(CacheMemberType.JobsCache, configuration);
            Refresh(CacheMemberType.PrinterSettings, configuration);
            Refresh(CacheMemberType.CombosCache, configuration);
            Refresh(CacheMemberType.ProgramsCache, configuration);
            Refresh(CacheMemberType.TaxCache, configuration);
            Refresh(CacheMemberType.GratuityCache, configuration);
            Refresh(CacheMemberType.PaymentOption, configuration);
            Refresh(CacheMemberType.PrintRouteCache, configuration);
            Refresh(CacheMemberType.ComponentPrintRouteCache, configuration);
            Refresh(CacheMemberType.MenusCache, configuration);
            Refresh(CacheMemberType.Printers, configuration);
            Refresh(CacheMemberType.LaborCategories, configuration);
            Refresh(CacheMemberType.SystemSettings, configuration);
            Refresh(CacheMemberType.MiscellaneousConfiguration, configuration);
            Refresh(CacheMemberType.WebOrderingData, configuration);
            Refresh(CacheMemberType.BreakSettingsCache, configuration);
            Refresh(CacheMemberType.Drawers, configuration);
            Refresh(CacheMemberType.DrawerAssignments, configuration);
            Refresh(CacheMemberType.AccountLanguagesCache, configuration);
            Refresh(CacheMemberType.AdjustmentReasonLocalizationsCache, configuration);
            Refresh(CacheMemberType.AreaLocalizationsCache, configuration);
            Refresh(CacheMemberType.ComponentCategoryLocalizationsCache, configuration);
            Refresh(CacheMemberType.ComponentLocalizationsCache, configuration);
            Refresh(CacheMemberType.ConvenienceCenterCategoryLocalizationsCache, configuration);
            Refresh(CacheMemberType.CourseLocalizationsCache, configuration);
            Refresh(CacheMemberType.GratuityLocalizationsCache, configuration);
            Refresh(CacheMemberType.MenuItemCategoryLocalizationsCache, configuration);
            Refresh(CacheMemberType.MenuItemLocalizationsCache, configuration);
            Refresh(CacheMemberType.MenuLocalizationsCache, configuration);
            Refresh(CacheMemberType.PaymentOptionLocalizationsCache, configuration);
            Refresh(CacheMemberType.PromoItemLocalizationsCache, configuration);
            Refresh(CacheMemberType.ReceiptAccountSettingLocalizationsCache, configuration);
            Refresh(CacheMemberType.ReceiptLabelLocalizationsCache, configuration);
            Refresh(CacheMemberType.ReceiptSiteSettingLocalizationsCache, configuration);
            Refresh(CacheMemberType.ServingOptionCategoryLocalizationsCache, configuration);
            Refresh(CacheMemberType.ServingOptionLocalizationsCache, configuration);
            Refresh(CacheMemberType.SiteLocalizationsCache, configuration);
            Refresh(CacheMemberType.TaxLocalizationsCache, configuration);
            Refresh(CacheMemberType.WebOrderingPaymentOption, configuration);
            Refresh(CacheMemberType.WebOrderingArea, configuration);

            // Published once, after all the groups, so subscribers react to the finished refresh
            // rather than to each group.
            PublishConfiguration(configuration);
        }

        /// <summary>
        /// Waits at most one second for a published configuration. If none arrives, Timeout makes
        /// Wait throw TimeoutException and nothing is refreshed. Otherwise it reloads the one group
        /// and publishes the configuration again.
        /// </summary>
        public void RefreshSingleCache(CacheMemberType cacheType)
        {
            ConfigurationUpdated.FirstAsync().Timeout(TimeSpan.FromSeconds(1)).Wait();

            var configuration = OrderEntryConfiguration.Instance;

            Refresh(cacheType, configuration);
            PublishConfiguration(configuration);
        }

        /// <summary>
        /// Runs Refresh on a thread-pool thread. Exceptions are logged inside the task instead of
        /// faulting it.
        /// </summary>
        private Task RefreshSingleCacheOnTaskPoolAsync(CacheMemberType cacheType, OrderEntryConfiguration configuration)
        {

            return Task.Run(() =>
            {
                try
                {
                    Refresh(cacheType, configuration);
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            });

        }

        /// <summary>
        /// Get the last timestamp update of individual cache item
        /// </summary>
        /// <param name="cacheMember"></param>
        /// <returns></returns>
        public DateTime GetTimeStamp(CacheMemberType cacheMember)
        {
            // An unknown name throws KeyNotFoundException from the key snapshot. An entry that is
            // not an ICacheData, or a missing singleton, gives DateTime.MinValue.
            if(cacheManager != null)
            {
                var key = ClonedDataKeys[cacheMember.ToString()];
                var item = cacheManager.CachedData[key] as ICacheData;
                if(item != null)
                {
                    return item.Timestamp;
                }
                return DateTime.MinValue;
            }
            return DateTime.MinValue;
        }
        #region Json Menu Cache

        /// <summary>
        /// The order matters. The payload is saved to the file cache first, then the in-memory
        /// JsonFile entry is updated under the reader lock, then the broadcast goes out, and last
        /// the remote payload is marked Complete. If the in-memory update throws, the exception
        /// leaves after the lock is released, so no broadcast is sent and the payload is not
        /// marked.
        /// </summary>
        public void UpdateJSONMenuCache(Guid notificationPayloadId, string data)
        {
            Log.DebugFormat("UpdateJSONMenuCache started {0}", DateTime.Now);

            DateTime lastModifiedTime = DateTime.MinValue;
            Log.DebugFormat("JSON Menu Cache Update for TorveTec NotificationPayloadId {0}",
                notificationPayloadId);

            FileCache.Save(FileCache.CacheType.JsonFlatMenuData, data);

            Log.Debug("New cache file written");

            Dictionary<string, Guid> newKeys = new Dictionary<string, Guid>();

            newKeys.Add(CacheMemberType.JsonFile.ToString(), Guid.NewGuid());
            try
            {
                // Held only around the in-memory update and released in finally, whatever the
                // update does.
                rwLock.AcquireReaderLock(-1);
                ((JsonFile)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.JsonFile.ToString()]]).UpdateJSONMenuData(data);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }

            List<string> descriptions = new List<string>() { CacheMemberType.JsonFile.ToString() };

            RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage(descriptions, Guid.Empty);

            cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);

            // A Guid.Empty id means there is no remote payload to mark, so the status call is
            // skipped.
            if (notificationPayloadId != Guid.Empty)
                ClientProxy.UpdateNotificationPayloadStatus(notificationPayloadId, ClientProxy.PayloadStatus.Complete);
        }

        #endregion Json Menu Cache

        #region Labor Schedule

        /// <summary>
        /// Same order as the menu update: the file first, then the LaborSchedules entry under the
        /// reader lock, then the broadcast, then the payload status. The broadcast names only
        /// LaborSchedules.
        /// </summary>
        public void UpdateJSONLaborScheduleCache(Guid notificationPayloadId, string data)
        {
            Log.DebugFormat("UpdateJSONLaborScheduleCache started {0}", DateTime.Now);

            DateTime lastModifiedTime = DateTime.MinValue;
            Log.DebugFormat("JSON Labor Schedule Cache Update for TorveTec NotificationPayloadId {0}",
                notificationPayloadId);

            FileCache.Save(FileCache.CacheType.JsonLaborSchedule, data);

            Log.Debug("New cache file written");

            Dictionary<string, Guid> newKeys = new Dictionary<string, Guid>();

            newKeys.Add(CacheMemberType.LaborSchedules.ToString(), Guid.NewGuid());

            try
            {
                rwLock.AcquireReaderLock(-1);

                ((LaborSchedules)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LaborSchedules.ToString()]]).UpdateJSONLaborSchedule(data);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }
            
            List<string> descriptions = new List<string>() { CacheMemberType.LaborSchedules.ToString() };

            RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage(descriptions, Guid.Empty);

            cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);

            if (notificationPayloadId != Guid.Empty)
                ClientProxy.UpdateNotificationPayloadStatus(notificationPayloadId, ClientProxy.PayloadStatus.Complete);
        }

        #endregion Labor Schedule


        #region Calsavo-Json Cache

        /// <summary>
        /// Saves the CALSAVO data, updates the in-memory entry, then reloads every refreshable group
        /// from it. Errors in these steps are logged, and the broadcast still goes out.
        /// </summary>
        public void UpdateCALSAVOJsonCache(Guid notificationPayloadId, string data)
        {
            Log.DebugFormat("UpdateCALSAVOJsonCache started {0}", DateTime.Now);
            DateTime lastModifiedTime = DateTime.MinValue;
            Log.DebugFormat("CALSAVO JSON Cache Update for TorveTec NotificationPayloadId {0}",
                notificationPayloadId);

            // The file is written before anything in memory changes, so it holds the new data even
            // if the steps below fail.
            FileCache.Save(FileCache.CacheType.CALSAVOJsonData, data);

            Log.Debug("New cache file written");

            Dictionary<string, Guid> newKeys = new Dictionary<string, Guid>();
            newKeys.Add(CacheMemberType.CALSAVOJsonCache.ToString(), Guid.NewGuid());

            try
            {
                // RefreshCaches runs while the reader lock is held, so the whole 46-group reload
                // happens inside it and blocks until a configuration has been published. Any
                // exception from the entry update or from the reload is logged, and the method
                // goes on to the broadcast.
                rwLock.AcquireReaderLock(-1);
                ((CALSAVOJsonCache)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CALSAVOJsonCache.ToString()]]).UpdateCALSAVOJsonCache(data);
                RefreshCaches();
            }
            catch (Exception ex)
            {
                Log.Error("Error: " + ex.Message);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }

            // Sold-out ids are those with a stock count of exactly 0; negative counts are not
            // included. For menu item counts A=0, B=3 and C=-1, the list is [A]. StockLevels here
            // is the gated getter, so an invalid group yields a fresh, empty entry.
            List<Guid> menuItems = cacheManager.StockLevels.CacheData.MenuItems.Where(mi => mi.StockCount == 0).Select(mi => mi.StockLevelId).ToList();
            List<Guid> components = cacheManager.StockLevels.CacheData.Components.Where(co => co.StockCount == 0).Select(mi => mi.StockLevelId).ToList();

            // Sent through the overload that attaches the sold-out ids, when either list is
            // non-empty, to a message that names only CALSAVOJsonCache.
            RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.CALSAVOJsonCache.ToString() }), Guid.Empty, menuItems, components);

            cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);

            Log.Debug("Finished refreshing caches");
        }

        #endregion Calsavo-Json Cache

        #region Recaching

        /// <summary>
        /// <param name="cacheType"></param>  Enum value of CacheMemberType to specify which member to refresh
        /// </summary>
        public void Refresh(CacheMemberType cacheType, OrderEntryConfiguration configuration)
        {
            // Builds fresh objects, reloads the matching ones and stores each under a new Guid.
            // Only then does it swap the name mappings in UpdateCacheDictionary, so for any group
            // a reader sees either the whole old object or the whole new one.
            Log.DebugFormat("(Enter) Cache Type: {0} at {1}",
                cacheType, DateTime.Now.ToLongTimeString());

            try
            {
                // With no singleton, nothing happens beyond a warning.
                if (cacheManager != null)
                {
                    // Refreshing keeps CacheReadableState true, so readers go on using the old
                    // objects while the new ones load.
                    _currentState = CachingStatusType.Refreshing;

                    // Runs the maintenance pass on every call, so RefreshCaches runs it once per
                    // group.
                    DatastoreMaintenance.Update();

                    var hasErrorInNewCache = false;

                    // Passing true leaves out UnavailableItems, StockLevels and Teams. Asking for
                    // one of those matches nothing and sends no broadcast.
                    var newCache = GetEmptyCacheMembers(true);
                    var newKeys = new Dictionary<string, Guid>();

                    foreach (var currentItem in newCache)
                    {
                        // All matches every member in the list; any other value matches only the
                        // member whose tag equals cacheType. For example,
                        // Refresh(CacheMemberType.TaxCache) reloads just the Taxes object.
                        if ((cacheType == CacheMemberType.All) || ((CacheMemberType)currentItem.Tag == cacheType))
                        {
                            try
                            {
                                currentItem.ForceReloadCache(configuration);

                                hasErrorInNewCache |= currentItem.ErrorsInitializingCache;

                                var n = Guid.NewGuid();
                                // Only members that reach this point get a new mapping. A member
                                // that throws is left out, so its name keeps pointing at the old
                                // object and the old data stays in use.
                                newKeys.Add(currentItem.Tag.ToString(), n);

                                // The new object is stored under its new Guid before the swap.
                                // Until UpdateCacheDictionary runs, it is present but cannot be
                                // reached by name.
                                hasErrorInNewCache |= !cacheManager.CachedData.TryAdd(n, currentItem);

                                Log.DebugFormat("{0} Cache Added:  Errors = {1}, {2}", currentItem.Tag,
                                    hasErrorInNewCache, DateTime.Now.ToLongTimeString());
                            }
                            catch (Exception ex)
                            {
                                Log.Error(ex);

                                hasErrorInNewCache = true;
                            }
                        }
                    }

                    // Clears the local list only; the stored objects remain.
                    newCache.Clear();

                    // Update Key to Old Cache Value
                    UpdateCacheDictionary(newKeys);

                    // Only a refresh of exactly UsersCache triggers the reporting refresh;
                    // CacheMemberType.All does not.
                    if (cacheType == CacheMemberType.UsersCache)
                    {
                        Renrotec.ServiceAgent.RenrotecReporting.ClientProxy.RefreshReportingDatabase();
                    }

                    // The state reflects this refresh alone. A Startup that ended
                    // CompletedWithErrors becomes Completed after any clean Refresh, even of an
                    // unrelated group.
                    if (hasErrorInNewCache)
                    {
                        _currentState = CachingStatusType.CompletedWithErrors;
                    }
                    else
                    {
                        _currentState = CachingStatusType.Completed;
                    }

                    Log.DebugFormat("RefreshCache Ended:  {0}, {1}",
                        _currentState, DateTime.Now.ToLongTimeString());
                }
                else
                {
                    Log.Warn("Cache Manager Instance Not Started");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);

                // Rethrown after logging. An exception raised before the final state is set, for
                // example by the maintenance pass, leaves the state at Refreshing, which
                // CacheReadableState still treats as readable.
                throw;
            }
            finally
            {
                Log.DebugFormat("(Exit) CacheState = {0}, {1}",
                    _currentState, DateTime.Now.ToLongTimeString());
            }
        }

        #endregion recaching

        #region MenuCache

        /// <summary>
        /// The getters from here on follow one pattern: check CacheReadableState, look the group up
        /// by name, cast it with as, and rely on the entry's own IsValidCache. A failed check gives
        /// false. A name missing from the keys still throws KeyNotFoundException.
        /// </summary>
        public bool ValidMenusCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var menuCacheItem = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenusCache.ToString()]] as MenuCache;
                    if (menuCacheItem != null)
                    {
                        return menuCacheItem.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns the menus entry's MenuList, or a new empty list when the guard fails or the
        /// entry is not a MenuCache.
        /// </summary>
        public List<Menu> Menus
        {
            get
            {
                if (ValidMenuItemCache)
                {
                    var menuCacheItem = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenusCache.ToString()]] as MenuCache;
                    if (menuCacheItem != null)
                    {
                        return menuCacheItem.MenuList;
                    }
                }
                return new List<Menu>();

            }
        }

        #endregion

        #region MenuItemCache

        /// <summary>
        /// Same pattern, for the menu items group.
        /// </summary>
        public bool ValidMenuItemCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var menuItemsCache =
                        cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemsCache.ToString()]] as MenuItems;
                    if (menuItemsCache != null)
                    {
                        return menuItemsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns MenuItemsList from the entry, or a new empty list when the group is not valid.
        /// </summary>
        public List<MenuItem> MenuItems
        {
            get
            {
                if (ValidMenuItemCache)
                {
                    var menuItemsCache =
                        cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemsCache.ToString()]] as MenuItems;
                    if (menuItemsCache != null)
                    {
                        return menuItemsCache.MenuItemsList;
                    }
                }
                return new List<MenuItem>();
            }
        }

        #endregion

        #region Print Route Cache

        /// <summary>
        /// Does not check CacheReadableState. The PrintRouteCache name must already be mapped, or
        /// the lookup throws KeyNotFoundException. An entry of another type, or one that is not
        /// valid, gives an empty list.
        /// </summary>
        public List<Location> GetMenuItemPrintRoutes(Guid menuItemId, Guid fromAreaId)
        {
            var prtRoutesCache =
                    cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PrintRouteCache.ToString()]] as PrintRoutes;
            if (prtRoutesCache != null && prtRoutesCache.IsValidCache)
            {
                return prtRoutesCache.GetMenuItemRoutes(menuItemId, fromAreaId);
            }
            return new List<Location>();
        }

        /// <summary>
        /// Same as the item routes, for one component id and without an area.
        /// </summary>
        public List<Location> GetMenuItemComponentPrintRoutes(Guid menuItemComponentId)
        {
            var prtComponentRoutesCache =
                    cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ComponentPrintRouteCache.ToString()]] as ComponentPrintRoutes;
            if (prtComponentRoutesCache != null && prtComponentRoutesCache.IsValidCache)
            {
                return prtComponentRoutesCache.GetMenuItemComponentRoutes(menuItemComponentId);
            }
            return new List<Location>();
        }

        #endregion // Print Route Cache

        #region Areas Cache

        /// <summary>
        /// Validity of the areas group; false until Startup finishes.
        /// </summary>
        public bool ValidAreaCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var areaCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AreasCache.ToString()]] as Areas;

                    if (areaCache != null)
                    {
                        return areaCache.IsValidCache;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// AreasList from the entry, or a new empty list.
        /// </summary>
        public List<Area> Areas
        {
            get
            {
                if (ValidAreaCache)
                {
                    var areaCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AreasCache.ToString()]] as Areas;
                    if (areaCache != null)
                    {
                        return areaCache.AreasList;
                    }
                }
                return new List<Area>();
            }
        }

        #endregion

        #region Users Cache

        /// <summary>
        /// Validity of the users group; used by UserCacheTimestamp.
        /// </summary>
        public bool ValidUserCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var userCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.UsersCache.ToString()]] as Users;
                    if (userCache != null)
                    {
                        return userCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the users entry without checking CurrentState or validity. It works during Loading
        /// once the group is mapped, and throws KeyNotFoundException before that. It returns null,
        /// not an empty list, when the entry is not a Users object.
        /// </summary>
        public List<User> Users
        {
            get
            {
                var userCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.UsersCache.ToString()]] as Users;
                if (userCache != null)
                {
                    return userCache.UsersList;
                }
                return null;
            }
        }

        /// <summary>
        /// Timestamp of the users entry, or DateTime.MinValue when the group is not valid.
        /// </summary>
        public DateTime UserCacheTimestamp
        {
            get
            {
                if (ValidUserCache)
                {
                    var userCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.UsersCache.ToString()]] as Users;
                    if (userCache != null)
                    {
                        return userCache.Timestamp;
                    }
                }
                return DateTime.MinValue;
            }
        }
        #endregion

        #region Customer Cache

        /// <summary>
        /// Created on first read. It is not part of CachedData: nothing loads or refreshes it, and
        /// no broadcast follows a change.
        /// </summary>
        public IList<Customer> Customers
        {
            get { return _customers ?? (_customers = new List<Customer>()); }
        }

        /// <summary>
        /// Adds the customer only if no entry has the same CustomerId; an existing entry is left as
        /// it was, not replaced. Locking the list itself serializes concurrent UpdateCustomer
        /// calls.
        /// </summary>
        public void UpdateCustomer(Customer customer)
        {
            lock (Customers)
            {
                var existingCustomer = Customers.FirstOrDefault(c => c.CustomerId == customer.CustomerId);

                if (existingCustomer == null)
                    Customers.Add(customer);
            }
        }

        #endregion Customer Cache

        #region Unavailable Items Cache

        /// <summary>
        /// When the group is not valid, returns a new UnavailableItems entry that is stored
        /// nowhere, so anything written to it is lost.
        /// </summary>
        public IUpdatableCacheEntry<Renrotec.DAL.DTO.UnavailableItems.UnavailableItems> UnavailableItems
        {
            get
            {
                if (IsValidCache(CacheMemberType.UnavailableItems))
                {
                    return GetIUpdatableCacheEntry<Renrotec.DAL.DTO.UnavailableItems.UnavailableItems>(CacheMemberType.UnavailableItems);
                }
                else
                {
                    return new UnavailableItems();
                }
            }
        }

        /// <summary>
        /// Same fallback, for the guest-facing override entry.
        /// </summary>
        public IUpdatableCacheEntry<OverrideState> GuestFacingOverrideState
        {
            get
            {
                if (IsValidCache(CacheMemberType.GuestFacingOverrideState))
                {
                    return GetIUpdatableCacheEntry<OverrideState>(CacheMemberType.GuestFacingOverrideState);
                }
                else
                {
                    return new GuestFacingOverrideState();
                }
            }
        }

        /// <summary>
        /// Same fallback, for the site-open entry.
        /// </summary>
        public IUpdatableCacheEntry<OverrideState> SiteOpenState
        {
            get
            {
                if (IsValidCache(CacheMemberType.SiteOpenState))
                {
                    return GetIUpdatableCacheEntry<OverrideState>(CacheMemberType.SiteOpenState);
                }
                else
                {
                    return new SiteOpenState();
                }
            }
        }

        /// <summary>
        /// Replaces the whole unavailable set with the given lists, stamped with the current time;
        /// it does not merge them with what was there, so empty lists clear a set. A failed update
        /// is logged, the broadcast still goes out and true is returned. Only a broadcast failure
        /// is rethrown.
        /// </summary>
        public bool SetUnavailableItems(Guid deviceId, Guid userId, List<Guid> menuItems, List<Guid> components, List<Guid> servingOptions, bool hideUnavailableInUI)
        {
            if (!IsValidCache(CacheMemberType.UnavailableItems))
            {
                Log.Debug("ValidUnavailableItemCache was false, returning false method failed");
                return false;
            }

            var temp = new Renrotec.DAL.DTO.UnavailableItems.UnavailableItems()
            {
                TimeStamp = DateTime.Now,
                UnavailableMenuItems = Renrotec.DAL.DTO.UnavailableItems.UnavailableItems.ConvertGuidList(menuItems),
                UnavailableComponents = Renrotec.DAL.DTO.UnavailableItems.UnavailableItems.ConvertGuidList(components),
                UnavailableServingOptions = Renrotec.DAL.DTO.UnavailableItems.UnavailableItems.ConvertGuidList(servingOptions),
                HideUnavailableInUI = hideUnavailableInUI
            };

            try
            {
                // The as cast yields null for an entry of another type, and then nothing is
                // updated.
                var unavailableItemsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.UnavailableItems.ToString()]] as
                    UnavailableItems;
                if (unavailableItemsCache != null)
                    unavailableItemsCache.UpdateCacheValue(temp);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            // The broadcast carries the menu item and component ids in MessageAdditionalData; the
            // serving options are not sent.
            try
            {
                // Notify all other cash managers that the cache has changed
                RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.UnavailableItems.ToString() }), deviceId, menuItems, components);

                cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
            }
            catch (Exception ex)
            {

                Log.Error(ex);
                throw;
            }

            return true;
        }
        #endregion

        #region Stock Level Cache

        /// <summary>
        /// Gated getter. An invalid group yields a new StockLevels entry that is stored nowhere.
        /// </summary>
        public IUpdatableCacheEntry<Renrotec.DAL.DTO.UnavailableItems.StockLevels> StockLevels
        {
            get
            {
                if (IsValidCache(CacheMemberType.StockLevels))
                {
                    return GetIUpdatableCacheEntry<Renrotec.DAL.DTO.UnavailableItems.StockLevels>(CacheMemberType.StockLevels);
                }
                else
                {
                    return new StockLevels();
                }
            }
        }


        /// <summary>
        /// Applies stock changes. Request counts are added to the cached counts for the same id,
        /// and the result is written to the entry. The sold-out list is then recomputed and pushed
        /// to UnavailableItems if it changed, and a stock broadcast follows. Returns false only
        /// when the group is not valid.
        /// </summary>
        public bool SetStockLevels(Guid? deviceId, Guid? userId, bool? hideUnavailableInUI, List<StockLevel> menuItems,
            List<StockLevel> components, bool immediateUpdate, Renrotec.DAL.DTO.UnavailableItems.StockLevels stockLevels = null)
        {
            if (!IsValidCache(CacheMemberType.StockLevels))
            {
                Log.Debug("ValidStockLevelCache was false, returning false method failed");
                return false;
            }

            // Left join of the requested rows onto the cached rows by StockLevelId, where each
            // request count is a delta. With cached A=5 and a request of A=-2 and B=4 (B not
            // cached), the result is A=3 and B=4. Cached ids missing from the request do not
            // appear in the result. A request id matched by two cached rows yields two rows.
            IEnumerable<StockLevel> mergedMenuItemModifiedLevels = menuItems.GroupJoin(cacheManager.StockLevels.CacheData.MenuItems, requestMenuItems => requestMenuItems.StockLevelId, originalMenuItems => originalMenuItems.StockLevelId, (requestMenuItems, menuItemsGroup) => new { requestMenuItems, menuItemsGroup })
                .SelectMany(a => a.menuItemsGroup.DefaultIfEmpty(), (a, newMenuItems) => new StockLevel()
                {
                    StockLevelId = a.requestMenuItems.StockLevelId,
                    StockCount = newMenuItems == null ? a.requestMenuItems.StockCount : newMenuItems.StockCount + a.requestMenuItems.StockCount
                });
            // The same delta merge, for components.
            IEnumerable<StockLevel> mergedComponentsModifiedLevels = components.GroupJoin(cacheManager.StockLevels.CacheData.Components, requestComponents => requestComponents.StockLevelId, originalComponents => originalComponents.StockLevelId, (requestComponents, ComponentsGroup) => new { requestComponents, ComponentsGroup })
                .SelectMany(a => a.ComponentsGroup.DefaultIfEmpty(), (a, newComponents) => new StockLevel()
                {
                    StockLevelId = a.requestComponents.StockLevelId,
                    StockCount = newComponents == null ? a.requestComponents.StockCount : newComponents.StockCount + a.requestComponents.StockCount
                });

            // A ready stockLevels object, when passed, is used as it is, and the two lazy merge
            // queries never run. A null hideUnavailableInUI is stored as false.
            Renrotec.DAL.DTO.UnavailableItems.StockLevels temp = stockLevels ?? new Renrotec.DAL.DTO.UnavailableItems.StockLevels()
            {
                LastUpdatedTimeStamp = DateTime.Now,
                HideUnavailableInUI = hideUnavailableInUI ?? false,
                MenuItems = mergedMenuItemModifiedLevels.ToList(),
                Components = mergedComponentsModifiedLevels.ToList()
            };
            try
            {
                // immediateUpdate true selects UpdateCacheValue; false selects
                // TimedUpdateCacheValue. A failure in either, including a null cast, is logged and
                // the method continues.
                if (immediateUpdate)
                {
                    (cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.StockLevels.ToString()]] as
                    StockLevels).UpdateCacheValue(temp);
                }
                else
                {
                    (cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.StockLevels.ToString()]] as
                    StockLevels).TimedUpdateCacheValue(temp);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }

            // Recomputes the sold-out ids (count exactly 0) from the entry after the update, and
            // compares them as sets, in both directions, with the ids now marked unavailable.
            List<Guid> updatedSoldOutMenuItems = cacheManager.StockLevels.CacheData.MenuItems.Where(mi => mi.StockCount == 0).Select(mi => mi.StockLevelId).ToList();
            List<Guid> updatedSoldOutComponents = cacheManager.StockLevels.CacheData.Components.Where(co => co.StockCount == 0).Select(mi => mi.StockLevelId).ToList();
            List<Guid> currentSoldOutMenuItems = cacheManager.UnavailableItems.CacheData.UnavailableMenuItems.Select(mi => mi.Id).ToList();
            List<Guid> currentSoldOutComponents = cacheManager.UnavailableItems.CacheData.UnavailableComponents.Select(co => co.Id).ToList();
            // Any difference triggers SetUnavailableItems. With an updated zero set of {A} and
            // current unavailable items {A, B}, B appears on one side only, so the unavailable set
            // becomes {A}. Serving options are passed as an empty list, so this call also clears
            // the unavailable serving options. Null device and user ids become Guid.Empty.
            if (updatedSoldOutMenuItems.Except(currentSoldOutMenuItems).ToList().Any() || currentSoldOutMenuItems.Except(updatedSoldOutMenuItems).ToList().Any() || updatedSoldOutComponents.Except(currentSoldOutComponents).ToList().Any() || currentSoldOutComponents.Except(updatedSoldOutComponents).ToList().Any())
            {
                SetUnavailableItems(deviceId ?? Guid.Empty, userId ?? Guid.Empty, updatedSoldOutMenuItems, updatedSoldOutComponents, new List<Guid>(), hideUnavailableInUI ?? false);
            }

            try
            {
                // The stock broadcast carries the request lists as they were sent, not the merged
                // counts. isPublish is true when no stockLevels object was given. When one was
                // given, the Publish flags are 0 and the request lists travel as JSON.
                RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.StockLevels.ToString() }), deviceId ?? Guid.Empty, menuItems, components, stockLevels == null);

                cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
            }
            catch (Exception ex)
            {

                Log.Error(ex);
                throw;
            }

            return true;
        }
        #endregion

        #region Teams Cache
        /// <summary>
        /// Gated getter, with a fresh, unstored Teams entry as the fallback.
        /// </summary>
        public IUpdatableCacheEntry<Renrotec.DAL.DTO.Teams.Teams> Teams
        {
            get
            {
                if (IsValidCache(CacheMemberType.Teams))
                {
                    return GetIUpdatableCacheEntry<Renrotec.DAL.DTO.Teams.Teams>(CacheMemberType.Teams);
                }
                else
                {
                    return new Teams();
                }
            }
        }
        /// <summary>
        /// Copies AllTeams into a new list with ToList, so the stored value does not follow later
        /// additions to or removals from the caller's collection. teams and AllTeams must be
        /// non-null. isBatch true skips the broadcast.
        /// </summary>
        public bool UpdateTeamCache(Guid deviceId, Guid userId, Renrotec.DAL.DTO.Teams.Teams teams, bool isBatch = false)
        {
            if (!IsValidCache(CacheMemberType.Teams))
            {
                Log.Debug("IsValidCache was false, returning false method failed");
                return false;
            }

            var newTeams = new Renrotec.DAL.DTO.Teams.Teams
            {
                AllTeams = teams.AllTeams.ToList()
            };

            try
            {
                // Update errors, such as a failed cast, are logged, and the method still returns
                // true.
                rwLock.AcquireReaderLock(-1);
                (cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.Teams.ToString()]] as
                    Teams).UpdateCacheValue(newTeams);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }
            if (!isBatch)
            {
                try
                {
                    // Notify all other cash managers that the cache has changed
                    RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.Teams.ToString() }), deviceId);

                    cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
                }
                catch (Exception ex)
                {

                    Log.Error(ex);
                    throw;
                }
            }

            return true;
        }
        #endregion Teams Cache

        #region Drawer Assignment Cache

        public IUpdatableCacheEntry<Renrotec.DAL.DTO.Drawer.DrawerAssignments> DrawerAssignments
        {
            get
            {
                if (IsValidCache(CacheMemberType.DrawerAssignments))
                {
                    return GetIUpdatableCacheEntry<Renrotec.DAL.DTO.Drawer.DrawerAssignments>(CacheMemberType.DrawerAssignments);
                }
                else
                {
                    return new DrawerAssignments();
                }
            }
        }

        /// <summary>
        /// Skips any validity check and writes through the DrawerAssignments getter, which hands
        /// back an unstored entry when the group is not valid. In that case the update lands
        /// nowhere, yet the broadcast still goes out and true is returned.
        /// </summary>
        public bool UpdateDrawerAssignmentCache(Guid deviceId, Renrotec.DAL.DTO.Drawer.DrawerAssignments drawerAssignments)
        {
            // Stamped with the current time, so the stored value records when this call ran.
            var temp = new Renrotec.DAL.DTO.Drawer.DrawerAssignments
            {
                TimeStamp = DateTime.Now,
                DeviceDrawers = drawerAssignments.DeviceDrawers
            };

            try
            {
                rwLock.AcquireReaderLock(-1);
                cacheManager.DrawerAssignments.UpdateCacheValue(temp);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }

            try
            {
                // Notify all other cash managers that the cache has changed
                RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.DrawerAssignments.ToString() }), deviceId);

                cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return true;
        }

        #endregion // Drawer Assignment Cache


        #region LaborSchedules Cache

        /// <summary>
        /// Gated getter, with a fresh, unstored LaborSchedules entry as the fallback.
        /// </summary>
        public IUpdatableCacheEntry<Renrotec.DAL.DTO.LaborSchedules.LaborSchedules> LaborSchedules
        {
            get
            {
                if (IsValidCache(CacheMemberType.LaborSchedules))
                {
                    return GetIUpdatableCacheEntry<Renrotec.DAL.DTO.LaborSchedules.LaborSchedules>(CacheMemberType.LaborSchedules);
                }
                else
                {
                    return new LaborSchedules();
                }
            }
        }

        /// <summary>
        /// Stores the given schedules in the entry as passed. Unlike UpdateJSONLaborScheduleCache,
        /// it writes no file and sends no broadcast.
        /// </summary>
        public bool UpdateLaborScheduleCache(Renrotec.DAL.DTO.LaborSchedules.LaborSchedules laborschedules)
        {
            if (!IsValidCache(CacheMemberType.LaborSchedules))
            {
                Log.Debug("IsValidCache was false, returning false method failed");
                return false;
            }

            try
            {
                rwLock.AcquireReaderLock(-1);
                ((LaborSchedules)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LaborSchedules.ToString()]]).UpdateCacheValue(laborschedules);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }

            return true;
        }
        #endregion LaborSchedules Cache

        #region CALSAVOJson Cache

        /// <summary>
        /// Gated getter, with an unstored CALSAVOJsonCache as the fallback.
        /// </summary>
        public IUpdatableCacheEntry<MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO> CALSAVOJson
        {
            get
            {
                if (IsValidCache(CacheMemberType.CALSAVOJsonCache))
                {
                    return GetIUpdatableCacheEntry<MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO>(CacheMemberType.CALSAVOJsonCache);
                }
                else
                {
                    return new CALSAVOJsonCache();
                }
            }
        }

        /// <summary>
        /// Writes the given CALSAVO model to the in-memory entry only. No file is saved and no
        /// broadcast is sent.
        /// </summary>
        public bool UpdateCALSAVOJsonCache(MELVAVEL.DTOAdapter.CALSAVOModels.CALSAVO CALSAVOJson)
        {
            // Returns false only for an invalid group. An update failure is logged and the method
            // still returns true.
            if (!IsValidCache(CacheMemberType.CALSAVOJsonCache))
            {
                Log.Debug("IsValidCache was false, returning false method failed");
                return false;
            }

            try
            {
                rwLock.AcquireReaderLock(-1);
                ((CALSAVOJsonCache)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CALSAVOJsonCache.ToString()]]).UpdateCacheValue(CALSAVOJson);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
            finally
            {
                rwLock.ReleaseReaderLock();
            }

            return true;
        }
        #endregion CALSAVOJson Cache

        #region Jobs Cache

        /// <summary>
        /// Validity of the jobs group.
        /// </summary>
        public bool ValidJobCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var jobCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.JobsCache.ToString()]] as Jobs;
                    if (jobCache != null)
                    {
                        return jobCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// JobsList from the entry, or a new empty list.
        /// </summary>
        public List<Job> Jobs
        {
            get
            {
                if (ValidJobCache)
                {
                    var jobCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.JobsCache.ToString()]] as Jobs;
                    if (jobCache != null)
                    {
                        return jobCache.JobsList;
                    }
                }
                return new List<Job>();
            }
        }

        /// <summary>
        /// Timestamp of the jobs entry, or DateTime.MinValue when the group is not valid.
        /// </summary>
        public DateTime JobCacheTimestamp
        {
            get
            {
                if (ValidJobCache)
                {
                    var jobCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.JobsCache.ToString()]] as Jobs;
                    if (jobCache != null)
                    {
                        return jobCache.Timestamp;
                    }
                }
                return DateTime.MinValue;
            }
        }

        #endregion

        #region Training User Cache

        /// <summary>
        /// Guid.Empty is never a training user. For any other id, the group must hold an entry and
        /// the id must be in its Guid list. The entry is read through
        /// ICacheEntry&lt;ListContainer&lt;Guid&gt;&gt;, so an entry of another type throws
        /// InvalidCastException.
        /// </summary>
        public bool IsTrainingUser(Guid userId)
        {
            if (userId == Guid.Empty)
            {
                return false;
            }

            return IsValidCache(CacheMemberType.TrainingUserCache) &&
                GetICacheEntry<ListContainer<Guid>>(CacheMemberType.TrainingUserCache).CacheData.Data.Contains(userId);
        }

        /// <summary>
        /// Removes the user from the training list and broadcasts only when the removal changed
        /// something. Returns true whenever the group is valid, even if the user was not listed,
        /// while EnlistTrainingUser returns whether its add happened.
        /// </summary>
        public bool DismissTrainingUser(Guid deviceId, Guid userId)
        {
            if (!IsValidCache(CacheMemberType.TrainingUserCache))
            {
                Log.Debug("ValidTrainingUserCache was false, returning false method failed");
                return false;
            }

            var result = GetICollectionCacheEntry<Guid>(CacheMemberType.TrainingUserCache).RemoveCacheItemValue(userId);

            try
            {
                if (result)
                {
                    // Notify all other cash managers that the cache has changed
                    RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage((new List<string>() { CacheMemberType.TrainingUserCache.ToString() }), deviceId);

                    cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
                }

            }
            catch (Exception ex)
            {

                Log.Error(ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Adds the user and broadcasts only on a change. For a user who is already listed, the
        /// result of AddCacheItemValue decides both the return value and whether a message is sent.
        /// </summary>
        public bool EnlistTrainingUser(Guid deviceId, Guid userId)
        {
            if (!IsValidCache(CacheMemberType.TrainingUserCache))
            {
                Log.Debug("ValidTrainingUserCache was false, returning false method failed");
                return false;
            }

            var result = GetICollectionCacheEntry<Guid>(CacheMemberType.TrainingUserCache).AddCacheItemValue(userId);

            try
            {
                if (result)
                {
                    // Notify all other cash managers that the cache has changed
                    RenrotecMessage cacheRefreshedMessage = CreateCacheRefreshedMessage(
                        (new List<string>() { CacheMemberType.TrainingUserCache.ToString() }), deviceId);

                    cacheManager.PublishMessage(RenrotecTopic.Broadcast, cacheRefreshedMessage);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }

            return result;
        }

        #endregion Training User Cache

        #region Locations cache
        /// <summary>
        /// Validity of the locations group.
        /// </summary>
        public bool ValidLocationCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var locationCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LocationsCache.ToString()]] as Locations;

                    if (locationCache != null)
                    {
                        return locationCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// LocationsList from the entry, or a new empty list.
        /// </summary>
        public List<Location> Locations
        {
            get
            {
                if (ValidLocationCache)
                {
                    var locationCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LocationsCache.ToString()]] as Locations;

                    if (locationCache != null)
                    {
                        return locationCache.LocationsList;
                    }
                }
                return new List<Location>();
            }
        }

        /// <summary>
        /// False for an unknown id, for a location not marked as training, and whenever Locations
        /// falls back to its empty list.
        /// </summary>
        public bool IsTrainingLocation(Guid locationId)
        {
            var location = Locations.FirstOrDefault(l => l.LocationId == locationId);

            if (location != null && location.IsTraining)
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Site Cache

        /// <summary>
        /// Validity of the sites group.
        /// </summary>
        public bool ValidSiteCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var siteCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.SitesCache.ToString()]] as Sites;

                    if (siteCache != null)
                    {
                        return siteCache.IsValidCache;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// CurrentSite from the entry, or a new default Site when the group is not valid, so the
        /// fallback is an object rather than null.
        /// </summary>
        public Renrotec.DAL.DTO.Sites.Site CurrentSite
        {
            get
            {
                if (ValidSiteCache)
                {
                    var cachedSite = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.SitesCache.ToString()]] as Sites;

                    if (cachedSite != null)
                    {
                        return cachedSite.CurrentSite;
                    }
                }

                return new Renrotec.DAL.DTO.Sites.Site();
            }
        }

        #endregion

        #region Flat Menu Cache

        /// <summary>
        /// Reads under the reader lock and returns an empty string while the cache is not readable.
        /// On a readable cache, a missing JsonFile mapping throws KeyNotFoundException, and an
        /// entry of another type throws InvalidCastException.
        /// </summary>
        public string CompressedFlatMenuDataJson
        {
            get
            {
                var compressedJSON = string.Empty;

                try
                {
                    rwLock.AcquireReaderLock(-1);

                    if (CacheReadableState)
                    {
                        compressedJSON = ((JsonFile)cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.JsonFile.ToString()]]).CompressedFlatMenuDataJson;
                    }
                }
                finally
                {
                    rwLock.ReleaseReaderLock();
                }

                return compressedJSON;
            }
        }

        #endregion Flat Menu Cache

        #region Daily Sessions Cache

        /// <summary>
        /// Validity of the daily sessions group.
        /// </summary>
        public bool ValidSessionCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var dailySessionsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.DailySessionsCache.ToString()]] as DailySessions;
                    if (dailySessionsCache != null)
                    {
                        return dailySessionsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Sessions for one business date, with training sessions removed. A date that is cached is
        /// read from the in-memory dictionary. Otherwise, or when the group is not valid,
        /// DailySessions.GetUserSessionsFromDailySessionDataByDate supplies them. Keys match only
        /// on the exact DateTime value, time of day included.
        /// </summary>
        public List<UserSession> GetSessionsByBusinessDate(DateTime businessDate)
        {
            var sessions = new List<UserSession>();

            if (ValidSessionCache)
            {
                var dailySessionsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.DailySessionsCache.ToString()]] as DailySessions;

                if (dailySessionsCache != null
                    && dailySessionsCache.SessionDictionary.ContainsKey(businessDate))
                {
                    // AvailableSessions looks the entry up again. Each Hashtable value must be a
                    // UserSession, or Cast throws InvalidCastException.
                    sessions.AddRange
                    (
                        AvailableSessions[businessDate].Values.Cast<UserSession>().ToList()
                    );
                }
                else
                {
                    sessions.AddRange(DailySessions.GetUserSessionsFromDailySessionDataByDate(businessDate));
                }
            }
            else
            {
                sessions.AddRange(DailySessions.GetUserSessionsFromDailySessionDataByDate(businessDate));
            }

            // Training sessions are dropped after the sessions are gathered, whichever source they
            // came from. TrimExcess frees the spare capacity of the returned list.
            List<UserSession> returnSessions = sessions.Where(s => !s.IsTraining).ToList();
            returnSessions.TrimExcess();
            return returnSessions;
        }

        /// <summary>
        /// True only when the group is valid and the exact DateTime is a key.
        /// </summary>
        public bool ContainsDailySessions(DateTime businessDate)
        {
            if (ValidSessionCache)
            {
                var dailySessionsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.DailySessionsCache.ToString()]] as DailySessions;

                if (dailySessionsCache != null)
                {
                    return dailySessionsCache.SessionDictionary.ContainsKey(businessDate);
                }
            }

            return false;
        }

        /// <summary>
        /// The entry's dictionary from date to Hashtable, or null when the group is not valid.
        /// </summary>
        private IDictionary<DateTime, Hashtable> AvailableSessions
        {
            get
            {
                if (ValidSessionCache)
                {
                    var dailySessionsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.DailySessionsCache.ToString()]] as DailySessions;

                    if (dailySessionsCache != null)
                    {
                        return dailySessionsCache.SessionDictionary;
                    }
                }
                return null;
            }
        }

        #endregion

        #region AdjustmentReasons Cache

        /// <summary>
        /// Validity of the adjustment reasons group.
        /// </summary>
        public bool ValidAdjustmentReasonsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var adjustmentReasonsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AdjustmentReasonsCache.ToString()]] as AdjustmentReasons;
                    if (adjustmentReasonsCache != null)
                    {
                        return adjustmentReasonsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Returns AdjustmentReasonList, or null rather than an empty list.
        /// </summary>
        public List<Renrotec.DAL.DTO.AdjustmentReason> AdjustmentReasons
        {
            get
            {
                // This getter is gated on its own group's validity.
                if (ValidAdjustmentReasonsCache)
                {
                    var adjustmentReasonsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AdjustmentReasonsCache.ToString()]] as AdjustmentReasons;
                    if (adjustmentReasonsCache != null)
                    {
                        return adjustmentReasonsCache.AdjustmentReasonList;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Ids of the reasons whose AdjustmentType is one of types. No types gives an empty list.
        /// With types T1 and T2 and reasons R1 of type T1 and R2 of type T3, the result holds only
        /// R1's id. When AdjustmentReasons falls back to null, Where throws ArgumentNullException.
        /// </summary>
        public List<Guid> GetAdjustmentReasonsByType(params Renrotec.DAL.DTO.AdjustmentType[] types)
        {
            return cacheManager.AdjustmentReasons.Where(ar => types.Contains(ar.AdjustmentType)).Select(ar => ar.AdjustmentReasonId).ToList();
        }

        #endregion

        #region Combos Cache

        /// <summary>
        /// Validity of the combos group.
        /// </summary>
        public bool ValidCombosCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var combosCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CombosCache.ToString()]] as Combos;
                    if (combosCache != null)
                    {
                        return combosCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// ComboList from the entry, or null when the group is not valid.
        /// </summary>
        public IList<Renrotec.DAL.DTO.Combo> Combos
        {
            get
            {
                if (ValidCombosCache)
                {
                    var combosCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CombosCache.ToString()]] as Combos;
                    if (combosCache != null)
                    {
                        return combosCache.ComboList;
                    }
                }
                return null;
            }
        }

        #endregion

        #region DataTrigger

        /// <summary>
        /// Trigger settings from the system settings group, or null when the cache is not readable
        /// or the entry is not valid.
        /// </summary>
        public DataTrigger DataTrigger
        {
            get
            {
                if (CacheReadableState)
                {
                    var triggerCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.SystemSettings.ToString()]] as SystemSettingsCache;
                    if (triggerCache != null && triggerCache.IsValidCache)
                    {
                        return triggerCache.DataTrigger;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Gratuity Cache

        /// <summary>
        /// Validity of the gratuity group.
        /// </summary>
        public bool ValidGratuityDefinitionCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var gratuityCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.GratuityCache.ToString()]] as GratuityCache;
                    if (gratuityCache != null)
                    {
                        return gratuityCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// GratuityList from the entry, or null when the group is not valid.
        /// </summary>
        public IList<Gratuity> GratuityDefinitions
        {
            get
            {
                if (ValidGratuityDefinitionCache)
                {
                    var gratuityCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.GratuityCache.ToString()]] as GratuityCache;
                    if (gratuityCache != null)
                    {
                        return gratuityCache.GratuityList;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Programs Cache

        /// <summary>
        /// Validity of the programs group.
        /// </summary>
        public bool ValidProgramsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var programsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ProgramsCache.ToString()]] as Programs;
                    if (programsCache != null)
                    {
                        return programsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// ProgramList from the entry, or null when the group is not valid.
        /// </summary>
        public IList<Program> Programs
        {
            get
            {
                if (ValidProgramsCache)
                {
                    var programsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ProgramsCache.ToString()]] as Programs;
                    if (programsCache != null)
                    {
                        return programsCache.ProgramList;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Media Library Cache

        /// <summary>
        /// No state or validity check. PrinterSettings must be mapped and be of type
        /// PrinterSettings, or this throws KeyNotFoundException or NullReferenceException.
        /// </summary>
        public string MediaLibraryRootDirectory
        {
            get
            {
                return ((cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PrinterSettings.ToString()]]) as PrinterSettings).mediaLibraryRootDirectory;
            }
        }

        /// <summary>
        /// Same unchecked read, for the receipt logo path.
        /// </summary>
        public string ReceiptLogoPath
        {
            get
            {
                return ((cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PrinterSettings.ToString()]]) as PrinterSettings).ReceiptLogoPath;
            }
        }

        #endregion

        #region Labor Cateogry Cache

        /// <summary>
        /// Validity of the labor categories group.
        /// </summary>
        public bool ValidLaborCategoryCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var laborCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LaborCategories.ToString()]] as LaborCategoriesCache;
                    if (laborCache != null)
                    {
                        return laborCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// LaborCategoryList from the entry, or a new empty list.
        /// </summary>
        public IList<LaborCategory> LaborCategories
        {
            get
            {
                if (ValidLaborCategoryCache)
                {
                    var laborCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.LaborCategories.ToString()]] as LaborCategoriesCache;
                    if (laborCache != null)
                    {
                        return laborCache.LaborCategoryList;
                    }
                }
                return new List<LaborCategory>();
            }
        }

        #endregion

        #region Break Settings Cache

        /// <summary>
        /// Validity of the break settings group.
        /// </summary>
        public bool ValidBreakConfigurationCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var breakConfigurationCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.BreakSettingsCache.ToString()]] as BreakSettingsCache;

                    if (breakConfigurationCache != null)
                    {
                        return breakConfigurationCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// BreakSettings from the entry, or a new default BreakSettings, never null.
        /// </summary>
        public BreakSettings BreakSettings
        {
            get
            {
                if (ValidBreakConfigurationCache)
                {
                    var breakConfigurationCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.BreakSettingsCache.ToString()]] as BreakSettingsCache;
                    if (breakConfigurationCache != null)
                    {
                        return breakConfigurationCache.BreakSettings;
                    }
                }
                return new BreakSettings();
            }
        }

        #endregion

        #region Printer Cache

        /// <summary>
        /// Validity of the printers group.
        /// </summary>
        public bool ValidPrinterCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var printerCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.Printers.ToString()]] as PrintersCache;
                    if (printerCache != null)
                    {
                        return printerCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Printers from the entry, or a new empty list.
        /// </summary>
        public List<Printer> Printers
        {
            get
            {
                if (ValidPrinterCache)
                {
                    var printerCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.Printers.ToString()]] as PrintersCache;
                    if (printerCache != null)
                    {
                        return printerCache.Printers;
                    }
                }
                return new List<Printer>();
            }
        }

        #endregion

        #region Drawer Cache

        /// <summary>
        /// Validity of the drawers group.
        /// </summary>
        public bool ValidDrawerCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var drawerCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.Drawers.ToString()]] as DrawersCache;

                    if (drawerCache != null)
                    {
                        return drawerCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Drawers from the entry, or a new empty list.
        /// </summary>
        public List<Drawer> Drawers
        {
            get
            {
                if (ValidDrawerCache)
                {
                    var drawerCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.Drawers.ToString()]] as DrawersCache;
                    if (drawerCache != null)
                    {
                        return drawerCache.Drawers;
                    }
                }
                return new List<Drawer>();
            }
        }

        #endregion

        #region Tax Cache

        /// <summary>
        /// Validity of the tax group.
        /// </summary>
        public bool ValidTaxCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var taxCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.TaxCache.ToString()]] as Taxes;
                    if (taxCache != null)
                    {
                        return taxCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// TaxList from the entry, or a new empty list.
        /// </summary>
        public IList<Tax> Taxes
        {
            get
            {
                if (ValidTaxCache)
                {
                    var taxCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.TaxCache.ToString()]] as Taxes;
                    if (taxCache != null)
                    {
                        return taxCache.TaxList;
                    }
                }
                return new List<Tax>();
            }
        }

        #endregion

        #region Payment Option Cache

        /// <summary>
        /// The id-to-string map from the payment option entry. It checks readability and entry
        /// validity in one getter, and falls back to a new empty dictionary.
        /// </summary>
        public Dictionary<Guid, string> PaymentOptions
        {
            get
            {
                if (CacheReadableState)
                {
                    var paymentCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PaymentOption.ToString()]] as PaymentOptionCache;
                    if (paymentCache != null)
                    {
                        if (paymentCache.IsValidCache)
                        {
                            return paymentCache.PaymentOptions;
                        }
                    }
                }
                return new Dictionary<Guid, string>();
            }
        }

        #endregion

        #region Localization Cache

        #region Account Language Cache

        /// <summary>
        /// Validity of the account languages group; false while the cache is not readable.
        /// </summary>
        public bool ValidAccountLanguagesCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var accountLanguagesCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AccountLanguagesCache.ToString()]] as AccountLanguages;
                    if (accountLanguagesCache != null)
                    {
                        return accountLanguagesCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// AccountLanguageList from the entry, or null, so callers must check for null.
        /// </summary>
        public List<Renrotec.DAL.Localization.AccountLanguage> AccountLanguages
        {
            get
            {
                if (ValidAccountLanguagesCache)
                {
                    var accountLanguagesCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AccountLanguagesCache.ToString()]] as AccountLanguages;
                    if (accountLanguagesCache != null)
                    {
                        return accountLanguagesCache.AccountLanguageList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Adjustment Reason Localization Cache

        /// <summary>
        /// Validity of the adjustment reason localizations group.
        /// </summary>
        public bool ValidAdjustmentReasonLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var adjustmentReasonLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AdjustmentReasonLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.AdjustmentReasonLocalizations;
                    if (adjustmentReasonLocalizationsCache != null)
                    {
                        return adjustmentReasonLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.AdjustmentReasonLocalization> AdjustmentReasonLocalizations
        {
            get
            {
                if (ValidAdjustmentReasonLocalizationsCache)
                {
                    var adjustmentReasonLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AdjustmentReasonLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.AdjustmentReasonLocalizations;
                    if (adjustmentReasonLocalizationsCache != null)
                    {
                        return adjustmentReasonLocalizationsCache.AdjustmentReasonLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Area Localization Cache

        /// <summary>
        /// Validity of the area localizations group.
        /// </summary>
        public bool ValidAreaLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var areaLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AreaLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.AreaLocalizations;
                    if (areaLocalizationsCache != null)
                    {
                        return areaLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.AreaLocalization> AreaLocalizations
        {
            get
            {
                if (ValidAreaLocalizationsCache)
                {
                    var areaLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.AreaLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.AreaLocalizations;
                    if (areaLocalizationsCache != null)
                    {
                        return areaLocalizationsCache.AreaLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Component Category Localization Cache

        /// <summary>
        /// Validity of the component category localizations group.
        /// </summary>
        public bool ValidComponentCategoryLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var componentCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ComponentCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ComponentCategoryLocalizations;
                    if (componentCategoryLocalizationsCache != null)
                    {
                        return componentCategoryLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ComponentCategoryLocalization> ComponentCategoryLocalizations
        {
            get
            {
                if (ValidComponentCategoryLocalizationsCache)
                {
                    var componentCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ComponentCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ComponentCategoryLocalizations;
                    if (componentCategoryLocalizationsCache != null)
                    {
                        return componentCategoryLocalizationsCache.ComponentCategoryLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Component Localization Cache

        /// <summary>
        /// Validity of the component localizations group.
        /// </summary>
        public bool ValidComponentLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var componentLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ComponentLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ComponentLocalizations;
                    if (componentLocalizationsCache != null)
                    {
                        return componentLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ComponentLocalization> ComponentLocalizations
        {
            get
            {
                if (ValidComponentLocalizationsCache)
                {
                    var componentLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ComponentLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ComponentLocalizations;
                    if (componentLocalizationsCache != null)
                    {
                        return componentLocalizationsCache.ComponentLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Convenience Center Category Localization Cache

        /// <summary>
        /// Validity of the convenience center category localizations group.
        /// </summary>
        public bool ValidConvenienceCenterCategoryLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var convenienceCenterCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ConvenienceCenterCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ConvenienceCenterCategoryLocalizations;
                    if (convenienceCenterCategoryLocalizationsCache != null)
                    {
                        return convenienceCenterCategoryLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations
        {
            get
            {
                if (ValidConvenienceCenterCategoryLocalizationsCache)
                {
                    var convenienceCenterCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ConvenienceCenterCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ConvenienceCenterCategoryLocalizations;
                    if (convenienceCenterCategoryLocalizationsCache != null)
                    {
                        return convenienceCenterCategoryLocalizationsCache.ConvenienceCenterCategoryLocalizationList;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Course Localization Cache

        /// <summary>
        /// Validity of the course localizations group.
        /// </summary>
        public bool ValidCourseLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var courseLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CourseLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.CourseLocalizations;
                    if (courseLocalizationsCache != null)
                    {
                        return courseLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.CourseLocalization> CourseLocalizations
        {
            get
            {
                if (ValidCourseLocalizationsCache)
                {
                    var courseLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.CourseLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.CourseLocalizations;
                    if (courseLocalizationsCache != null)
                    {
                        return courseLocalizationsCache.CourseLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Gratuity Localization Cache

        /// <summary>
        /// Validity of the gratuity localizations group.
        /// </summary>
        public bool ValidGratuityLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var gratuityLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.GratuityLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.GratuityLocalizations;
                    if (gratuityLocalizationsCache != null)
                    {
                        return gratuityLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.GratuityLocalization> GratuityLocalizations
        {
            get
            {
                if (ValidGratuityLocalizationsCache)
                {
                    var gratuityLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.GratuityLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.GratuityLocalizations;
                    if (gratuityLocalizationsCache != null)
                    {
                        return gratuityLocalizationsCache.GratuityLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Menu Item Category Localization Cache

        /// <summary>
        /// Validity of the menu item category localizations group.
        /// </summary>
        public bool ValidMenuItemCategoryLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var menuItemCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuItemCategoryLocalizations;
                    if (menuItemCategoryLocalizationsCache != null)
                    {
                        return menuItemCategoryLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.MenuItemCategoryLocalization> MenuItemCategoryLocalizations
        {
            get
            {
                if (ValidMenuItemCategoryLocalizationsCache)
                {
                    var menuItemCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuItemCategoryLocalizations;
                    if (menuItemCategoryLocalizationsCache != null)
                    {
                        return menuItemCategoryLocalizationsCache.MenuItemCategoryLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Menu Item Localization Cache

        /// <summary>
        /// Validity of the menu item localizations group.
        /// </summary>
        public bool ValidMenuItemLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var menuItemLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuItemLocalizations;
                    if (menuItemLocalizationsCache != null)
                    {
                        return menuItemLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.MenuItemLocalization> MenuItemLocalizations
        {
            get
            {
                if (ValidMenuItemLocalizationsCache)
                {
                    var menuItemLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuItemLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuItemLocalizations;
                    if (menuItemLocalizationsCache != null)
                    {
                        return menuItemLocalizationsCache.MenuItemLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Menu Localization Cache

        /// <summary>
        /// Validity of the menu localizations group.
        /// </summary>
        public bool ValidMenuLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var menuLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuLocalizations;
                    if (menuLocalizationsCache != null)
                    {
                        return menuLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.MenuLocalization> MenuLocalizations
        {
            get
            {
                if (ValidMenuLocalizationsCache)
                {
                    var menuLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.MenuLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.MenuLocalizations;
                    if (menuLocalizationsCache != null)
                    {
                        return menuLocalizationsCache.MenuLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Payment Option Localization Cache

        /// <summary>
        /// Validity of the payment option localizations group.
        /// </summary>
        public bool ValidPaymentOptionLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var paymentOptionLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PaymentOptionLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.PaymentOptionLocalizations;
                    if (paymentOptionLocalizationsCache != null)
                    {
                        return paymentOptionLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.PaymentOptionLocalization> PaymentOptionLocalizations
        {
            get
            {
                if (ValidPaymentOptionLocalizationsCache)
                {
                    var paymentOptionLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PaymentOptionLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.PaymentOptionLocalizations;
                    if (paymentOptionLocalizationsCache != null)
                    {
                        return paymentOptionLocalizationsCache.PaymentOptionLocalizationList;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Promo Item Localization Cache

        /// <summary>
        /// Validity of the promo item localizations group.
        /// </summary>
        public bool ValidPromoItemLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var promoItemLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PromoItemLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.PromoItemLocalizations;
                    if (promoItemLocalizationsCache != null)
                    {
                        return promoItemLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.PromoItemLocalization> PromoItemLocalizations
        {
            get
            {
                if (ValidPromoItemLocalizationsCache)
                {
                    var promoItemLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.PromoItemLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.PromoItemLocalizations;
                    if (promoItemLocalizationsCache != null)
                    {
                        return promoItemLocalizationsCache.PromoItemLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Receipt Account Settings Localization Cache

        /// <summary>
        /// Validity of the receipt account setting localizations group.
        /// </summary>
        public bool ValidReceiptAccountSettingLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var receiptAccountSettingLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptAccountSettingLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptAccountSettingLocalizations;
                    if (receiptAccountSettingLocalizationsCache != null)
                    {
                        return receiptAccountSettingLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ReceiptAccountSettingLocalization> ReceiptAccountSettingLocalizations
        {
            get
            {
                if (ValidReceiptAccountSettingLocalizationsCache)
                {
                    var receiptAccountSettingLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptAccountSettingLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptAccountSettingLocalizations;
                    if (receiptAccountSettingLocalizationsCache != null)
                    {
                        return receiptAccountSettingLocalizationsCache.ReceiptAccountSettingLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Receipt Label Localization Cache

        /// <summary>
        /// Validity of the receipt label localizations group.
        /// </summary>
        public bool ValidReceiptLabelLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var receiptLabelLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptLabelLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptLabelLocalizations;
                    if (receiptLabelLocalizationsCache != null)
                    {
                        return receiptLabelLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ReceiptLabelLocalization> ReceiptLabelLocalizations
        {
            get
            {
                if (ValidReceiptLabelLocalizationsCache)
                {
                    var receiptLabelLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptLabelLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptLabelLocalizations;
                    if (receiptLabelLocalizationsCache != null)
                    {
                        return receiptLabelLocalizationsCache.ReceiptLabelLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Receipt Site Setting Localization Cache

        /// <summary>
        /// Validity of the receipt site setting localizations group.
        /// </summary>
        public bool ValidReceiptSiteSettingLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var receiptSiteSettingLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptSiteSettingLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptSiteSettingLocalizations;
                    if (receiptSiteSettingLocalizationsCache != null)
                    {
                        return receiptSiteSettingLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ReceiptSiteSettingLocalization> ReceiptSiteSettingLocalizations
        {
            get
            {
                if (ValidReceiptSiteSettingLocalizationsCache)
                {
                    var receiptSiteSettingLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ReceiptSiteSettingLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ReceiptSiteSettingLocalizations;
                    if (receiptSiteSettingLocalizationsCache != null)
                    {
                        return receiptSiteSettingLocalizationsCache.ReceiptSiteSettingLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Serving Option Category Localization Cache

        /// <summary>
        /// Validity of the serving option category localizations group.
        /// </summary>
        public bool ValidServingOptionCategoryLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var servingOptionCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ServingOptionCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ServingOptionCategoryLocalizations;
                    if (servingOptionCategoryLocalizationsCache != null)
                    {
                        return servingOptionCategoryLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations
        {
            get
            {
                if (ValidServingOptionCategoryLocalizationsCache)
                {
                    var servingOptionCategoryLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ServingOptionCategoryLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ServingOptionCategoryLocalizations;
                    if (servingOptionCategoryLocalizationsCache != null)
                    {
                        return servingOptionCategoryLocalizationsCache.ServingOptionCategoryLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Serving Option Localization Cache

        /// <summary>
        /// Validity of the serving option localizations group.
        /// </summary>
        public bool ValidServingOptionLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var servingOptionLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ServingOptionLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ServingOptionLocalizations;
                    if (servingOptionLocalizationsCache != null)
                    {
                        return servingOptionLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.ServingOptionLocalization> ServingOptionLocalizations
        {
            get
            {
                if (ValidServingOptionLocalizationsCache)
                {
                    var servingOptionLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.ServingOptionLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.ServingOptionLocalizations;
                    if (servingOptionLocalizationsCache != null)
                    {
                        return servingOptionLocalizationsCache.ServingOptionLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #region Site Localization Cache

        /// <summary>
        /// Validity of the site localizations group.
        /// </summary>
        public bool ValidSiteLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var siteLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.SiteLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.SiteLocalizations;
                    if (siteLocalizationsCache != null)
                    {
                        return siteLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.SiteLocalization> SiteLocalizations
        {
            get
            {
                if (ValidSiteLocalizationsCache)
                {
                    var siteLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.SiteLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.SiteLocalizations;
                    if (siteLocalizationsCache != null)
                    {
                        return siteLocalizationsCache.SiteLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion


        #region Tax Localization Cache

        /// <summary>
        /// Validity of the tax localizations group.
        /// </summary>
        public bool ValidTaxLocalizationsCache
        {
            get
            {
                if (CacheReadableState)
                {
                    var taxLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.TaxLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.TaxLocalizations;
                    if (taxLocalizationsCache != null)
                    {
                        return taxLocalizationsCache.IsValidCache;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The entry's list, or null when the group is not valid.
        /// </summary>
        public List<Renrotec.DAL.Localization.TaxLocalization> TaxLocalizations
        {
            get
            {
                if (ValidTaxLocalizationsCache)
                {
                    var taxLocalizationsCache = cacheManager.CachedData[cacheManager.ClonedDataKeys[CacheMemberType.TaxLocalizationsCache.ToString()]] as Renrotec.CacheManagement.Localization.TaxLocalizations;
                    if (taxLocalizationsCache != null)
                    {
                        return taxLocalizationsCache.TaxLocalizationList;
                    }
                }
                return null;
            }
        }
        #endregion

        #endregion Localization Cache

        #region User Lockout

        /// <summary>
        /// Created on first read as a ConcurrentDictionary. UpdateLockout relies on this first read
        /// to create the field it then uses directly.
        /// </summary>
        public IDictionary<Guid, DAL.DTO.Roles.UserLockout> UserLockoutByDeviceId
        {
            get { return _userLockoutByDeviceId ?? (_userLockoutByDeviceId = new ConcurrentDictionary<Guid, DAL.DTO.Roles.UserLockout>()); }
        }

        /// <summary>
        /// Replaces a device's lockout. An absent device gets the new lockout; a present one is
        /// removed and then added again. If another thread removes the entry first, TryRemove fails
        /// and nothing is added. The property call must stay first in the condition, because it
        /// creates _userLockoutByDeviceId, which the rest of the method uses directly.
        /// </summary>
        public void UpdateUserLockout(Guid deviceId, DAL.DTO.Roles.UserLockout newUserLockout)
        {
            DAL.DTO.Roles.UserLockout existingLockout;

            if (!UserLockoutByDeviceId.ContainsKey(deviceId) || _userLockoutByDeviceId.TryRemove(deviceId, out existingLockout))
            {
                _userLockoutByDeviceId.TryAdd(deviceId, newUserLockout);
            }
        }

        #endregion User Lockout

        #region Renrotec.CacheManagement Backward Porting
        /// <summary>
        /// This backward porting memeber evaluates whether an item is in the cached data.
        /// </summary>
        /// <param name="cacheType">Unique name for cacheable item.</param>
        /// <returns>True if the item is in cache.</returns>
        private bool IsValidCache(CacheMemberType cacheType)
        {
            // True when the group's name maps to a stored, non-null object. Unlike the ValidXxx
            // properties, it checks neither CurrentState nor the entry's own IsValidCache.
            return SpecificCacheReadableState(cacheType.ToString());
        }

        /// <summary>
        /// This backward porting memeber returns the generic form of the requested cacheable item.
        /// </summary>
        /// <typeparam name="T">C# known type that corresponds with the requested cacheable items type member.</typeparam>
        /// <param name="memberType">Unique name for cacheable item type.</param>
        /// <returns>The generic form of the requested cacheable item.</returns>
        private ICacheEntry<T> GetICacheEntry<T>(CacheMemberType memberType)
        {
            // Direct cast: a missing name throws KeyNotFoundException, and an entry of another
            // type throws InvalidCastException. Every caller shown checks IsValidCache first.
            return (ICacheEntry<T>)cacheManager.CachedData[cacheManager.ClonedDataKeys[memberType.ToString()]];
        }

        /// <summary>
        /// This backward porting memeber returns the generic form of the requested cacheable item.
        /// </summary>
        /// <typeparam name="T">C# known type that corresponds with the requested cacheable items type member.</typeparam>
        /// <param name="memberType">Unique name for cacheable item type.</param>
        /// <returns>The value on an updatable cache entry at the specified key.</returns>
        private IUpdatableCacheEntry<T> GetIUpdatableCacheEntry<T>(CacheMemberType memberType)
        {
            // Same lookup and cast as GetICacheEntry, for entries that accept whole-value updates.
            return (IUpdatableCacheEntry<T>)cacheManager.CachedData[cacheManager.ClonedDataKeys[memberType.ToString()]];
        }

        /// <summary>
        /// This backward porting memeber returns the generic form of the requested cacheable item.
        /// </summary>
        /// <typeparam name="T">C# known type that corresponds with the requested cacheable items type member.</typeparam>
        /// <param name="memberType">Unique name for cacheable item type.</param>
        /// <returns>The value on a collection cache entry at the specified key.</returns>
        private ICollectionCacheEntry<T> GetICollectionCacheEntry<T>(CacheMemberType memberType)
        {

            // Same lookup and cast, for entries whose items are added and removed one at a time.
            return (ICollectionCacheEntry<T>)cacheManager.CachedData[cacheManager.ClonedDataKeys[memberType.ToString()]];
        }
        #endregion

        /// <summary>
        /// A plain holder; nothing in this class reads or sets it apart from this property.
        /// </summary>
        public BackupServer BackupServer
        {
            get { return _backupServer; }
            set { _backupServer = value; }
        }

        #endregion Public Methods
    }
}
