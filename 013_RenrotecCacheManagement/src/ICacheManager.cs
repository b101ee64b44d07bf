using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Renrotec.Common;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Customer;
using Renrotec.DAL.DTO.Drawer;
using Renrotec.DAL.DTO.LaborSchedules;
using Renrotec.DAL.DTO.MenuItems;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.Sites;
using Renrotec.DAL.DTO.Teams;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.DAL.Localization;
using Renrotec.ServiceAgent.RenrotecReporting;
using Renrotec.ServiceAgent.TorveTec;
using System.Linq;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using Renrotec.CacheManagement.DTO;
using Newtonsoft.Json;
using MELVAVEL.DTOAdapter.CALSAVOModels;
using Menu = Renrotec.DAL.DTO.MenuItems.Menu;
using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
using User = Renrotec.DAL.DTO.Roles.User;
using Job = Renrotec.DAL.DTO.Roles.Job;
using Location = Renrotec.DAL.DTO.Configuration.Location;
using Site = Renrotec.DAL.DTO.Sites.Site;
using AdjustmentReason = Renrotec.DAL.DTO.AdjustmentReason;
using AdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using Combo = Renrotec.DAL.DTO.Combo;
using Program = Renrotec.DAL.DTO.Configuration.Program;
using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
using Gratuity = Renrotec.DAL.DTO.Configuration.Gratuity;
using LaborCategory = Renrotec.DAL.DTO.Configuration.LaborCategory;
using Printer = Renrotec.DAL.DTO.Configuration.Printer;
using Drawer = Renrotec.DAL.DTO.Configuration.Drawer;
using BreakSettings = Renrotec.DAL.DTO.TimeClock.BreakSettings;

namespace Renrotec.CacheManagement
{
    /// <summary>
    /// 
    /// Contract for the CacheManager, which will be responsible for:
    /// 1) Fetching data from RDBMS for a specified time period and caching it in memory or on disk,
    ///         and publishing a message notifying other processes that caches are built/updated.
    /// 2) Responding to requests from standalone processes for cache data. 
    ///         This will require a local service and client to the CacheManager within every process.
    ///         The alternative is to duplicate all caches across all local best performing/cache processes.
    ///         However, that defeats a purpose of having a single built cache,
    ///         since gucachemngr is local to all processes anyway, and queries will need to be run
    ///         thus, defeating the purpose of caching at all.  Only way to do it without client
    ///         communications is to run a web service that any order entry can call.....
    /// 
    /// Caching Policy (in priority order):  Could we write a framework for this that handles all the
    /// issues common to each cache once?
    /// 1) Read request from another process => return currently cached data, if any.
    ///         If none, still need queries below that do the full read so that the process that requested is
    ///         not looking for a notification for a cache that isn't being built.
    /// 2) gucachemngr startup => load all caches (must complete before going to "Running" phase and publishing "caches built" notification.
    /// 3) Expiration of time window (cache is older than its valid interval).
    /// 4) Receipt of changed setting notifications => refresh the cache with changed data
    /// 5) Direct action (e.g., Re-Read configuration table).
    /// 
    /// 
    /// </summary>
    public interface ICacheManager
    {
        /// <summary>
        /// Interface for subscribing to RENROTEC topics
        /// </summary>
        IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; }

        /// <summary>
        /// Returns true if cacheType is not static and is in valid state for its type
        /// or is of other types, which are static and can be read. 
        /// </summary>
        /// <param name="cacheType"></param>
        /// <returns></returns>
        bool SpecificCacheReadableState(string cacheType);

        /// <summary>
        /// Causes the cache to perform its initial build, return when complete.
        /// </summary>
        void Startup();

        /// <summary>
        /// Returns timestamp for the specified cache
        /// </summary>
        DateTime GetTimeStamp(CacheMemberType cacheMember);

        /// <summary>
        /// This is a method to refresh the cache which is public, 
        /// to know in added context whether the caller is an external process(e.g. CacheRefresh) or clients within the cachemanagement
        /// component iteslf, so that they can dispose to the right at ownership those should legally have.
        /// </summary>
        /// <param name="cache"></param>
        void RefreshSingleCache(CacheMemberType cache);

        /// <summary>
        /// Updates the JSON menu cache from notification data.
        /// </summary>
        void UpdateJSONMenuCache(Guid notificationPayloadId, string data);

        /// <summary>
        /// Updates the JSON labor schedule cache from notification data.
        /// </summary>
        void UpdateJSONLaborScheduleCache(Guid notificationPayloadId, string data);

        /// <summary>
        /// Updates the CALSAVO Json cache from notification data.
        /// </summary>
        void UpdateCALSAVOJsonCache(Guid notificationPayloadId, string data);

        /// <summary>
        /// Replaces the set of unavailable menu items, components and serving options reported by a
        /// device for a user. The return value tells whether the update was taken; the flag
        /// controls whether unavailable entries are hidden in the order-entry screens rather than
        /// only marked.
        /// </summary>
        bool SetUnavailableItems(Guid deviceId, Guid userId, List<Guid> menuItems, List<Guid> components, List<Guid> servingOptions, bool hideUnavailableInUI);

        /// <summary>
        /// Updates the teams cache on behalf of a device and user. When isBatch is true the teams
        /// arrive as part of a batch of changes rather than as a single edit.
        /// </summary>
        bool UpdateTeamCache(Guid deviceId, Guid userId, DAL.DTO.Teams.Teams teams, bool isBatch = false);

        /// <summary>
        /// Updates the drawer assignments cache with the assignments sent by a device, returning
        /// whether the update was taken.
        /// </summary>
        bool UpdateDrawerAssignmentCache(Guid deviceId, DAL.DTO.Drawer.DrawerAssignments drawerAssignments);

        /// <summary>
        /// Device, user and the hide flag are nullable, so a caller may send stock levels without
        /// naming a source. The immediateUpdate flag and the optional full StockLevels object let a
        /// caller choose how the change is applied.
        /// </summary>
        bool SetStockLevels(Guid? deviceId, Guid? userId, bool? hideUnavailableInUI, List<StockLevel> menuItems, List<StockLevel> components, bool immediateUpdate, DAL.DTO.UnavailableItems.StockLevels stockLevels = null);

        /// <summary>
        /// Replaces the labor schedules cache with the given schedules, returning whether the
        /// update was taken.
        /// </summary>
        bool UpdateLaborScheduleCache(DAL.DTO.LaborSchedules.LaborSchedules laborschedules);

        /// <summary>
        /// Overload of the notification-based UpdateCALSAVOJsonCache that takes an already parsed CALSAVO
        /// object instead of a payload id and text.
        /// </summary>
        bool UpdateCALSAVOJsonCache(CALSAVO CALSAVOJson);

        /// <summary>
        /// Returns the user sessions for the specified business date.
        /// </summary>
        List<UserSession> GetSessionsByBusinessDate(DateTime businessDate);

        /// <summary>
        /// Returns true if sessions are cached for the specified business date.
        /// </summary>
        bool ContainsDailySessions(DateTime businessDate);

        /// <summary>
        /// Returns the identifiers of adjustment reasons of the specified types.
        /// </summary>
        List<Guid> GetAdjustmentReasonsByType(params AdjustmentType[] types);

        /// <summary>
        /// Current caching state.
        /// </summary>
        CachingStatusType CurrentState { get; }

        #region Get cache data methods
        /// <summary>
        /// Determines whether menu cache has been built.
        /// </summary>
        bool CacheReadableState { get; }

        /// <summary>
        /// Returns true if "Menu" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidMenusCache { get; }
        /// <summary>
        /// Menu data; read it only while ValidMenusCache is true.
        /// </summary>
        List<Menu> Menus { get; }
        /// <summary>
        /// Returns true if "MenuItems" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidMenuItemCache { get; }
        /// <summary>
        /// Menu item data; read it only while ValidMenuItemCache is true.
        /// </summary>
        List<MenuItem> MenuItems { get; }

        /// <summary>
        /// Returns true if "user" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidUserCache { get; }
        /// <summary>
        /// User data; read it only while ValidUserCache is true.
        /// </summary>
        List<User> Users { get; }
        /// <summary>
        /// Time the user cache was last built, which lets callers tell whether their own copy is
        /// stale.
        /// </summary>
        DateTime UserCacheTimestamp { get; }

        /// <summary>
        /// Returns true if "job" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidJobCache { get; }
        /// <summary>
        /// Job data; read it only while ValidJobCache is true.
        /// </summary>
        List<Job> Jobs { get; }
        /// <summary>
        /// Time the job cache was last built.
        /// </summary>
        DateTime JobCacheTimestamp { get; }
        #endregion

        #region Updatable Cacheable Objects
        /// <summary>
        /// Provides access to the UnavailableItems cache.
        /// </summary>
        IUpdatableCacheEntry<DAL.DTO.UnavailableItems.UnavailableItems> UnavailableItems { get; }

        /// <summary>
        /// Provides access to the StockLevels cache.
        /// </summary>
        IUpdatableCacheEntry<DAL.DTO.UnavailableItems.StockLevels> StockLevels { get; }

        /// <summary>
        /// Provides access to the Teams cache.
        /// </summary>
        IUpdatableCacheEntry<DAL.DTO.Teams.Teams> Teams { get; }

        /// <summary>
        /// Provides access to the DrawerAssignments cache.
        /// </summary>
        IUpdatableCacheEntry<DAL.DTO.Drawer.DrawerAssignments> DrawerAssignments { get; }

        /// <summary>
        /// Provides access to the LaborSchedules cache.
        /// </summary>
        IUpdatableCacheEntry<DAL.DTO.LaborSchedules.LaborSchedules> LaborSchedules { get; }

        /// <summary>
        /// Provides access to the CALSAVO Lookup Table Json.
        /// </summary>
        IUpdatableCacheEntry<CALSAVO> CALSAVOJson { get; }

        #endregion

        #region Training Cache State

        /// <summary>
        /// Gets a flag that indicates whether a specified user is currently participating in transaction training.
        /// </summary>
        /// <param name="userId">The user identifier.</param>
        /// <returns>True if the user is currently a training participant (i.e., training user cache contains the user's ID).</returns>
        bool IsTrainingUser(Guid userId);

        /// <summary>
        /// Adds a user to the transaction training cache.
        /// </summary>
        /// <param name="deviceId">Device that will be participating in transaction training.</param>
        /// <param name="userId">User that will be participating in transaction training.</param>
        /// <returns>True if the update was successful.</returns>
        bool EnlistTrainingUser(Guid deviceId, Guid userId);

        /// <summary>
        /// Removes a user from the transaction training cache.
        /// </summary>
        /// <param name="deviceId">Device that will no longer be participating in transaction training.</param>
        /// <param name="userId">User that will be participating in transaction training.</param>
        /// <returns>True if the update was successful.</returns>
        bool DismissTrainingUser(Guid deviceId, Guid userId);

        /// <summary>
        /// Gets a flag that indicates whether a specified location is currently performing transaction training.
        /// </summary>
        /// <param name="locationId">The location identifier.</param>
        /// <returns>True if the location is currently performing transaction training (i.e., training users cache contains one or more users for the location).</returns>
        bool IsTrainingLocation(Guid locationId);

        #endregion

        /// <summary>
        /// Customers
        /// </summary>
        IList<Customer> Customers { get; }
        /// <summary>
        /// Adds or replaces the given customer in the Customers cache.
        /// </summary>
        void UpdateCustomer(Customer customer);
        /// <summary>
        /// Generic lookup by key. The caller's T must match the type stored under that key.
        /// </summary>
        T GetCachedObject<T>(string key);

        #region Location Caching
        /// <summary>
        /// Returns true if "Location" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidLocationCache { get; }
        /// <summary>
        /// Location data, including printers reached through print routes; read it only while
        /// ValidLocationCache is true.
        /// </summary>
        List<Location> Locations { get; }
        /// <summary>
        /// Fully qualified to keep this Area type apart from any other Area type brought in by the
        /// using directives.
        /// </summary>
        List<Renrotec.DAL.DTO.Configuration.Area> Areas { get; }
        #endregion
    
        /// <summary>
        /// Returns true if the site cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidSiteCache { get; }
        /// <summary>
        /// The site record for this venue; read it only while ValidSiteCache is true.
        /// </summary>
        Site CurrentSite { get; }     
        /// <summary>
        /// Flattened menu data, already compressed and held as text so it can be served without
        /// rebuilding.
        /// </summary>
        string CompressedFlatMenuDataJson { get; }

        /// <summary>
        /// Returns true when the session cache's daily business date list is loaded and ready.
        /// </summary>
        bool ValidSessionCache { get; } 
        /// <summary>
        /// Returns true if the adjustment reasons cache is in valid state; AdjustmentReasons and
        /// GetAdjustmentReasonsByType depend on it.
        /// </summary>
        bool ValidAdjustmentReasonsCache { get; }
        List<AdjustmentReason> AdjustmentReasons { get; }
        /// <summary>
        /// Returns true if the combos cache is in valid state; Combos below depends on it.
        /// </summary>
        bool ValidCombosCache { get; }
        IList<Combo> Combos { get; }

        /// <summary>
        /// Returns true if "Program" cache is in valid state (or is able to be read as is).
        /// </summary>
        bool ValidProgramsCache { get; }
        /// <summary>
        /// Program data; read it only while ValidProgramsCache is true.
        /// </summary>
        IList<Program> Programs { get; }        

        /// <summary>
        /// Specifies the fully qualified path of the media library
        /// where artwork assets employed by the web ordering application reside.
        /// </summary>
        string MediaLibraryRootDirectory { get; }

        /// <summary>
        /// Specifies the fully qualified path for the site logo used on receipts.
        /// </summary>
        string ReceiptLogoPath { get; }

        /// <summary>
        /// Returns list of all printers from all the areas linked with the menu item. Calls torvetec to get the relevant information.
        /// </summary>
        /// <param name="menuItemId"></param>
        List<Location> GetMenuItemPrintRoutes(Guid menuItemId, Guid fromAreaId);
        /// <summary>
        /// Returns list of all printers from all areas linked with the menu item's component. Calls torvetec to get the relevant information.
        /// </summary>
        /// <param name="menuItemComponentId"></param>
        List<Location> GetMenuItemComponentPrintRoutes(Guid menuItemComponentId);
        /// <summary>
        /// Returns true if the tax cache is in valid state; Taxes below depends on it.
        /// </summary>
        bool ValidTaxCache { get; }
        IList<Tax> Taxes { get; }
        /// <summary>
        /// Gratuity definitions; read them only while ValidGratuityDefinitionCache is true.
        /// </summary>
        IList<Gratuity> GratuityDefinitions { get; }
        bool ValidGratuityDefinitionCache { get; }

        /// <summary>
        /// Returns true if the labor category cache is in valid state; LaborCategories below
        /// depends on it.
        /// </summary>
        bool ValidLaborCategoryCache { get; }
        IList<LaborCategory> LaborCategories { get; }

        /// <summary>
        /// Provides the current set of payment options for the site's configuration state.
        /// </summary>
        Dictionary<Guid, string> PaymentOptions { get; }

        /// <summary>
        /// Provides access to the GuestFacingOverrideState.
        /// </summary>
        IUpdatableCacheEntry<OverrideState> GuestFacingOverrideState { get; }

        /// <summary>
        /// Provides access to the SiteOpenState.
        /// </summary>
        IUpdatableCacheEntry<OverrideState> SiteOpenState { get; }

        /// <summary>
        /// Unlike the other members this one has a setter, so callers can replace the backup server
        /// record directly.
        /// </summary>
        BackupServer BackupServer { get; set; }

        /// <summary>
        /// Printers known to the site.
        /// </summary>
        List<Printer> Printers { get; }

        /// <summary>
        /// Returns the list of drawers available for use.
        /// </summary>
        List<Drawer> Drawers { get; }

        /// <summary>
        /// Implements IObservable that is used for cache zero to publish notification that configuration has been updated.
        /// Any subscriber interested in this notification message for an OrderEntryConfiguration will be notified.
        /// </summary>
        IObservable<OrderEntryConfiguration> ConfigurationUpdated { get; }

        #region Breaks
        /// <summary>
        /// Gets a value indicating whether the cache is valid for the Break Configuration
        /// </summary>
        bool ValidBreakConfigurationCache { get; }

        /// <summary>
        /// Gets the break settings.
        /// </summary>
        BreakSettings BreakSettings { get; }
        #endregion Breaks

        #region Localizations
        /// <summary>
        /// Each Valid...LocalizationsCache flag guards the localization list of the same name
        /// below. Read a list only while its own flag is true.
        /// </summary>
        bool ValidAccountLanguagesCache { get; }
        bool ValidAdjustmentReasonLocalizationsCache { get; }
        bool ValidComponentCategoryLocalizationsCache { get; }
        bool ValidComponentLocalizationsCache { get; }
        bool ValidConvenienceCenterCategoryLocalizationsCache { get; }
        bool ValidCourseLocalizationsCache { get; }
        bool ValidAreaLocalizationsCache { get; }
        bool ValidGratuityLocalizationsCache { get; }
        bool ValidMenuItemCategoryLocalizationsCache { get; }
        bool ValidMenuItemLocalizationsCache { get; }
        bool ValidMenuLocalizationsCache { get; }
        bool ValidPaymentOptionLocalizationsCache { get; }
        bool ValidPromoItemLocalizationsCache { get; }
        bool ValidReceiptAccountSettingLocalizationsCache { get; }
        bool ValidReceiptLabelLocalizationsCache { get; }
        bool ValidReceiptSiteSettingLocalizationsCache { get; }
        bool ValidServingOptionCategoryLocalizationsCache { get; }
        bool ValidServingOptionLocalizationsCache { get; }
        bool ValidSiteLocalizationsCache { get; }
        bool ValidTaxLocalizationsCache { get; }
        
        /// <summary>
        /// Localization lists; each is readable only while its matching Valid flag above is true.
        /// </summary>
        List<AccountLanguage> AccountLanguages { get; }
        List<AdjustmentReasonLocalization> AdjustmentReasonLocalizations { get; }
        List<ComponentCategoryLocalization> ComponentCategoryLocalizations { get; }
        List<ComponentLocalization> ComponentLocalizations { get; }
        List<ConvenienceCenterCategoryLocalization> ConvenienceCenterCategoryLocalizations { get; }
        List<CourseLocalization> CourseLocalizations { get; }
        List<AreaLocalization> AreaLocalizations { get; }
        List<GratuityLocalization> GratuityLocalizations { get; }
        List<MenuItemCategoryLocalization> MenuItemCategoryLocalizations { get; }
        List<MenuItemLocalization> MenuItemLocalizations { get; }
        List<MenuLocalization> MenuLocalizations { get; }
        List<PaymentOptionLocalization> PaymentOptionLocalizations { get; }
        List<PromoItemLocalization> PromoItemLocalizations { get; }
        List<ReceiptAccountSettingLocalization> ReceiptAccountSettingLocalizations { get; }
        List<ReceiptLabelLocalization> ReceiptLabelLocalizations { get; }
        List<ReceiptSiteSettingLocalization> ReceiptSiteSettingLocalizations { get; }
        List<ServingOptionCategoryLocalization> ServingOptionCategoryLocalizations { get; }
        List<ServingOptionLocalization> ServingOptionLocalizations { get; }
        List<SiteLocalization> SiteLocalizations { get; }
        List<TaxLocalization> TaxLocalizations { get; }
        #endregion Localizations

        #region UserLockout
            /// <summary>
            /// Lockout state keyed by device id, so each device holds at most one lockout entry.
            /// </summary>
            IDictionary<Guid, UserLockout> UserLockoutByDeviceId { get; }
            /// <summary>
            /// Sets the lockout entry for the device, replacing any entry already held for that id.
            /// </summary>
            void UpdateUserLockout(Guid deviceId, UserLockout userLockout);        
        #endregion UserLockout
    }

    /// <summary>
    /// Marks an object that can be served from the cache; callers clear CanGetFromCache to force a
    /// fresh read.
    /// </summary>
    public interface ICacheable
    {
        bool CanGetFromCache { get; set; }
    }

    /// <summary>
    /// Cache entry that is replaced as a whole through UpdateCacheValue rather than edited piece by
    /// piece.
    /// </summary>
    public interface IUpdatableCacheEntry<T>
    {
        /// <summary>
        /// Indicates whether the cache is in valid state (or is able to be read as is).
        /// </summary>
        bool IsValidCache { get; }

        /// <summary>
        /// Current value; read it only while IsValidCache is true.
        /// </summary>
        T CacheData { get; }

        /// <summary>
        /// Replaces full cache value of given Cache entry
        /// </summary>
        /// <param name="updateValue"></param>
        void UpdateCacheValue(T updateValue);
    }

    /// <summary>
    /// Cache entry of a collection whose items are added and removed one at a time. The bool
    /// results tell whether the collection changed.
    /// </summary>
    public interface ICollectionCacheEntry<U>
    {
        bool RemoveCacheItemValue(U removeItem);
        bool AddCacheItemValue(U addItem);      
    }
}
