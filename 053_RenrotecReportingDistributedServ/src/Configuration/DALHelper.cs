/*
 * Answers reporting lookups such as names, display orders, pay rates and id groupings through one
 * process-wide instance, reading mostly from an in-memory DataCache instead of querying per call.
 * RefreshDatabaseConnection first syncs the database through CalsavoManager, then builds and
 * initializes a new DataCache and swaps it into the public CacheDictionary field. Single-id
 * lookups usually return UNKNOWN_FORMAT text or a placeholder object when an id is missing,
 * instead of throwing. Bulk properties build a new dictionary on every access. A few members read
 * outside the cache: PaidoutReasonNamesById and GetLocationIdsByAreaId create a
 * DataAccessor.Configuration, and GetMenuItemIdsByMenuItemCategoryId asks _dataManager directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.DAL;
using Renrotec.Common.Utils;
using Renrotec.Reporting.DistributedServices.ServiceHost.DataAccessor;
using CyvoFen.Reporting.BI.DTO.Labor;
using CalsavoManager = Renrotec.Reporting.DistributedServices.ServiceHost.Configuration.CalsavoManager;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.Configuration
{
    public class DALHelper
    {
        #region Constants
        /// <summary>
        /// One logger for the class, named after the declaring type found through reflection.
        /// </summary>
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The {0} slot receives the id that was not found, so the output is the fixed prefix
        /// followed by the Guid text; a null Guid? argument formats as an empty slot.
        /// </summary>
        public const string UNKNOWN_FORMAT = "UNKNOWN. ID:{0}";
        #endregion

        #region Fields
        /// <summary>
        /// Volatile so that a thread reading a non-null value in Instance outside the lock sees a
        /// fully constructed object.
        /// </summary>
        private static volatile DALHelper instance;
        /// <summary>
        /// Read once when the singleton is built; the sync in RefreshDatabaseConnection and the
        /// direct read in GetMenuItemIdsByMenuItemCategoryId both go through this reference.
        /// </summary>
        private CalsavoManager _dataManager = CalsavoManager.Instance;


        #region Singleton Getter
        /// <summary>
        /// Guards creation of the singleton only; RefreshDatabaseConnection does not take this
        /// lock.
        /// </summary>
        private static object syncRoot = new object();

        /// <summary>
        /// The sync runs before Init so the new cache loads the synced data. The new cache is fully
        /// initialized before it is assigned, so lookups keep using the old cache until the single
        /// reference swap. If the sync or Init throws, the error is logged and rethrown, and
        /// CacheDictionary keeps its previous value.
        /// </summary>
        internal void RefreshDatabaseConnection()
        {
            try
            {
                Log.Debug("Synchronizing NSOE database.");
                _dataManager.SyncRenrotecDatabase();
                DataCache newCache = new DataCache();
                newCache.Init();
                CacheDictionary = newCache;
            }
            catch (Exception e)
            { 
                Log.Error(e); 
                throw; 
            }
        }
        #endregion

        /// <summary>
        /// Sentinel user id; GetUserNameById compares against it to return "Guest(s)" instead of
        /// searching the user cache. A new Guid is built on each read, but Guid comparison is by
        /// value.
        /// </summary>
        protected Guid SYSTEM_ID
        {
            get
            {
                return new Guid("99999999-9999-9999-9999-999999999999");
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Starts as a DataCache on which Init is not called here; RefreshDatabaseConnection
        /// replaces it with an initialized one. Every lookup below reads this field at call time,
        /// so a refresh takes effect on the next call.
        /// </summary>
        public DataCache CacheDictionary = new DataCache();

        /// <summary>
        /// Private so that the only way to obtain an instance is through Instance.
        /// </summary>
        private DALHelper()
        {
        }
        /// <summary>
        /// Double-checked locking: the first null test avoids the lock once the instance exists,
        /// and the second test, inside the lock, stops two racing threads from each creating one.
        /// </summary>
        internal static DALHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                            instance = new DALHelper();
                    }
                }
                return instance;
            }
        }

        #region SalesCategory Methods
        /// <summary>
        /// Builds a new dictionary on every read, so callers should keep the result rather than
        /// read the property in a loop; ToDictionary throws ArgumentException if two categories
        /// share an id.
        /// </summary>
        public Dictionary<Guid, string> SalesCategoryNamesById
        {
            get
            {
                return CacheDictionary.SalesCategory.Cache.ToDictionary(salesCategory => salesCategory.SalesCategoryId, salesCategory => salesCategory.Name);
            }
        }

        /// <summary>
        /// Each reporting category item id maps to the sales category ids in its
        /// ReportGroupSalesCategories, in collection order; an item with no links maps to an empty
        /// list.
        /// </summary>
        public Dictionary<Guid, List<Guid>> SalesCategoryIdsByReportingGroupId
        {
            get
            {
                return CacheDictionary.ReportingCategoryItem.Cache.ToDictionary(reportCategory => reportCategory.ReportingCategoryItemId,
                    reportCategory => reportCategory.ReportGroupSalesCategories.Select(r => r.SalesCategoryId).ToList());
            }
        }

        public Dictionary<Guid, string> ReportingGroupNamesById
        {
            get
            {
                return CacheDictionary.ReportingCategoryItem.Cache.ToDictionary(r => r.ReportingCategoryItemId, r => r.Name);
            }
        }

        /// <summary>
        /// Ids of sales categories whose TipShareCalcExcluded flag is set; an empty list when none
        /// are excluded.
        /// </summary>
        public List<Guid> SalesCategoryIdsExcludedForTipShare
        {
            get
            {
                return CacheDictionary.SalesCategory.Cache.Where(s => s.TipShareCalcExcluded).Select(s => s.SalesCategoryId).ToList();
            }
        }
        #endregion

        #region MenuItem Methods
        /// <summary>
        /// Unlike most lookups here, the menu item cache is keyed, so this is a direct TryGetValue
        /// rather than a scan. On a miss it returns a new MenuItem with only Name set to the
        /// unknown text, so it never returns null.
        /// </summary>
        private MenuItem GetMenuItemById(Guid Id)
        {
            Log.DebugFormat("GetMenuItemById called id={0}", Id);

            MenuItem cacheValue;
            if (CacheDictionary.MenuItem.Cache.TryGetValue(Id, out cacheValue))
            {
                return cacheValue;
            }
            else
            {
                cacheValue = new MenuItem();
                cacheValue.Name = String.Format(UNKNOWN_FORMAT, Id);
                return cacheValue; 
            }
        }
        /// <summary>
        /// Any exception while reading the name is swallowed, and the unknown text is returned in
        /// its place.
        /// </summary>
        internal string GetMenuItemName(Guid Id)
        {
            Log.DebugFormat("GetMenuItemName called id={0}", Id);
            try
            {
                return GetMenuItemById(Id).Name;
            }
            catch
            {
                return String.Format(UNKNOWN_FORMAT, Id);
            }
        }
        /// <summary>
        /// Only the first category link is used, so an item linked to several categories reports
        /// whichever comes first in MenuItemCategoryItems.
        /// </summary>
        internal string GetMenuItemItemCategoryName(Guid Id)
        {
            Log.DebugFormat("GetMenuItemItemCategoryName called id={0}", Id);

            MenuItemCategoryItem menuItemCategoryItem = GetMenuItemById(Id).MenuItemCategoryItems.FirstOrDefault();
            if (menuItemCategoryItem != null)
                return menuItemCategoryItem.MenuItemCategory.Name;
            else
                return String.Format(UNKNOWN_FORMAT, Id);
        }
        /// <summary>
        /// For an unknown id this returns the DisplayOrder of the placeholder item from
        /// GetMenuItemById.
        /// </summary>
        internal int GetMenuItemDisplayOrder(Guid Id)
        {
            Log.DebugFormat("GetMenuItemDisplayOrder called id={0}", Id);
            return GetMenuItemById(Id).DisplayOrder;
        }
        internal int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id)
        {
            Log.DebugFormat("GetMenuItemMenuItemCategoryDisplayOrder called id={0}", Id);

            // The loop returns on its first pass, so this yields the first link's category display
            // order, or 0 when the item has no links; DisplayOrder.Value throws if that order is
            // null.
            foreach(MenuItemCategoryItem menuItemCategoryItem in GetMenuItemById(Id).MenuItemCategoryItems)
            {
                return menuItemCategoryItem.MenuItemCategory.DisplayOrder.Value;
            }
            return 0;
        }
        /// <summary>
        /// Sorting is by Name with the default comparer; failures are logged and rethrown to the
        /// caller.
        /// </summary>
        internal List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            try
            {
                Log.DebugFormat("GetListOfMenuItemsOrderByName called");
                IEnumerable<MenuItem> results = CacheDictionary.MenuItem.Cache.Values;
                List<MenuItem> returnResults = results.OrderBy(o => o.Name).ToList();
                return returnResults;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        internal string GetMenuItemCategoryNameById(Guid Id)
        {
            Log.DebugFormat("GetMenuItemCategoryNameById called id={0}", Id);
            // Linear scan of the category cache; the first match wins if ids repeat.
            MenuItemCategory result = CacheDictionary.MenuItemCategory.Cache.FirstOrDefault(o => o.MenuItemCategoryId == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Name;
        }
        /// <summary>
        /// Hands out the cache's own dictionary with no copy; a caller that keeps this reference
        /// goes on seeing the old cache after a refresh.
        /// </summary>
        public IReadOnlyDictionary<Guid, MenuItem> MenuItemsById
        {
            get
            {
                return CacheDictionary.MenuItem.Cache;
            }
        }
        public IReadOnlyDictionary<Guid, string> MenuItemNamesById
        {
            get
            {
                // Passes the cache dictionary and a Name selector to PropertyDictionaryWrapper
                // instead of building a new dictionary with ToDictionary.
                return new PropertyDictionaryWrapper<Guid, MenuItem, string>(CacheDictionary.MenuItem.Cache, m => m.Name); 
            }
        }
        #endregion

        #region Component Methods
        public Dictionary<Guid, string> ComponentNamesById
        {
            get
            {
                return CacheDictionary.Component.Cache.ToDictionary(component => component.ComponentId, component => component.Name);
            }
        }

        /// <summary>
        /// Each component id maps to its ComponentCategoryId; pair with ComponentCategoryNamesById
        /// to reach the category name.
        /// </summary>
        public Dictionary<Guid, Guid> ComponentCategoryIdByComponentId
        {
            get
            {
                return CacheDictionary.Component.Cache.ToDictionary(component => component.ComponentId, component => component.ComponentCategoryId);
            }
        }

        public Dictionary<Guid, string> ComponentCategoryNamesById
        {
            get
            {
                return CacheDictionary.ComponentCategory.Cache.ToDictionary(category => category.ComponentCategoryId, category => category.Name);
            }
        }
        #endregion

        #region User Methods
        /// <summary>
        /// Linear scan; returns null when no user has this id, which each caller checks or catches.
        /// </summary>
        private User GetUserById(Guid Id)
        {
            Log.DebugFormat("GetUserById called id={0}", Id);
            return CacheDictionary.User.Cache.Where(o => o.UserId == Id).FirstOrDefault();
        }

        /// <summary>
        /// The unknown text is prepared first and only replaced on a successful match. A null id
        /// gives the prefix with an empty id, SYSTEM_ID gives "Guest(s)", and a found user gives
        /// FullName. Exceptions are logged, and the unknown text is returned.
        /// </summary>
        internal string GetUserNameById(Guid? id)
        {
            Log.DebugFormat("GetUserNameById called id={0}", id);
            string returnValue = String.Format(UNKNOWN_FORMAT, id);
            try
            {
                if (id != null)
                {
                    if (id == SYSTEM_ID)
                    {
                        return "Guest(s)";
                    }
                    User result = GetUserById((Guid)id);
                    if (result != null)
                        returnValue = result.FullName;
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
            return returnValue;
        }
        /// <summary>
        /// A null Id makes the cast throw, and an unknown user makes the KeyCode access throw; both
        /// are caught and turned into an empty string.
        /// </summary>
        internal string GetUserKeyCodeById(Guid? Id)
        {
            Log.DebugFormat("GetUserKeyCodeById called id={0}", Id);
            try
            {
                return GetUserById((Guid)Id).KeyCode;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Ordered by FullName, the same field GetUserNameById returns.
        /// </summary>
        internal List<User> GetUsersOrderByName()
        {
            Log.DebugFormat("GetUsersOrderByName called");
            return CacheDictionary.User.Cache.OrderBy(o => o.FullName).ToList();
        }

        public Dictionary<Guid, string> UserNamesById
        {
            get
            {
                // Values are UserName, not the FullName returned by GetUserNameById, so the two
                // can differ for the same id.
                return CacheDictionary.User.Cache.ToDictionary(user => user.UserId, user => user.UserName);
            }
        }

        public Dictionary<Guid, string> UserKeyCodesByUserId
        {
            get
            {
                return CacheDictionary.User.Cache.ToDictionary(keycode => keycode.UserId, keycode => keycode.KeyCode);
            }
        }
        #endregion

        #region DayPart Methods
        internal List<DayPart> GetListOfDayPartsOrderByName()
        {
            Log.DebugFormat("GetListOfDayPartsOrderByName called");
            return CacheDictionary.DayPart.Cache.OrderBy(o => o.Name).ToList();
        }
        /// <summary>
        /// Sits with the day part methods but reads the PricingOverride cache, ordered by Name.
        /// </summary>
        internal List<PricingOverride> GetListOfPricingOverridesByName()
        {
            Log.DebugFormat("GetListOfPricingOverridesByName called");
            return CacheDictionary.PricingOverride.Cache.OrderBy(o => o.Name).ToList();
        }
        #endregion

        #region Area Methods
        internal IEnumerable<Area> GetListOfAreasOrderByName()
        {
            Log.DebugFormat("GetListOfAreasOrderByName called");
            return CacheDictionary.Area.Cache.OrderBy(o => o.Name).ToList();
        }
        /// <summary>
        /// Returns Guid.Empty when the location is not cached, so callers cannot tell a missing
        /// location from one whose AreaId is empty.
        /// </summary>
        internal Guid GetAreaIdByLocationId(Guid Id)
        {
            Log.DebugFormat("GetAreaIdByLocationId called id={0}", Id);
            Renrotec.DAL.Location location = CacheDictionary.Location.Cache.FirstOrDefault(o => o.LocationId == Id);
            return (location == null) ? Guid.Empty : location.AreaId;
        }
        /// <summary>
        /// Checks for both a missing location and a location with no Area before reading the name;
        /// either case leaves the unknown text.
        /// </summary>
        internal string GetAreaNameByLocationId(Guid Id)
        {
            Log.DebugFormat("GetAreaNameByLocationId called id={0}", Id);
            String returnValue = String.Format(UNKNOWN_FORMAT, Id);
            Renrotec.DAL.Location result = CacheDictionary.Location.Cache.FirstOrDefault(o => o.LocationId == Id);
            if (result != null && result.Area != null)
                returnValue = result.Area.Name;

            return returnValue;
        }

        public Dictionary<Guid, string> AreaNamesByLocationId
        {
            get
            {
                // Reads location.Area.Name with no null check, so a location without an Area
                // raises NullReferenceException for the whole dictionary; GetAreaNameByLocationId
                // handles the same case per id.
                return CacheDictionary.Location.Cache.ToDictionary(location => location.LocationId, location => location.Area.Name);
            }
        }

        public Dictionary<Guid, string> AreaNamesByAreaId
        {
            get
            {
                return CacheDictionary.Area.Cache.ToDictionary(o => o.AreaId, o => o.Name);
            } 
        }
        #endregion

        #region Location Methods
        /// <summary>
        /// Linear scan; returns null for an unknown id, which GetLocationNameById turns into the
        /// unknown text.
        /// </summary>
        private Location GetLocationById(Guid Id)
        {
            Log.DebugFormat("GetLocationById called id={0}", Id);
            return CacheDictionary.Location.Cache.FirstOrDefault(o => o.LocationId == Id);
        }
        internal List<Location> GetListOfLocationsOrderByName()
        {
            Log.DebugFormat("GetListOfLocationsOrderByName");
            return CacheDictionary.Location.Cache.OrderBy(o => o.Name).ToList();
        }
        internal string GetLocationNameById(Guid guid)
        {
            Log.DebugFormat("GetLocationNameById called id={0}", guid);
            String returnValue = String.Format(UNKNOWN_FORMAT, guid);
            Location result = GetLocationById(guid);
            if (result != null)
                returnValue = result.Name;
            return returnValue;
        }

        public Dictionary<Guid, string> LocationNamesById
        {
            get
            {
                return CacheDictionary.Location.Cache.ToDictionary(location => location.LocationId, location => location.Name);
            }
        }
        #endregion

        #region Component Methods
        /// <summary>
        /// A missing component is logged as a warning and replaced by a placeholder that keeps the
        /// requested Id, has an empty category id and order 0, and carries its own
        /// ComponentCategory. That lets chained reads such as ComponentCategory.DisplayOrder in the
        /// methods below run without a null check.
        /// </summary>
        internal Component GetComponentById(Guid Id)
        {
            Component component = CacheDictionary.Component.Cache.FirstOrDefault(o => o.ComponentId == Id);
            if(component == null)
            {
                Log.WarnFormat("UNKNOWN Component Id {0}", Id);
                return new Component()
                    {
                        ComponentId = Id,
                        Name = String.Format(UNKNOWN_FORMAT, Id),
                        ComponentCategoryId = Guid.Empty,
                        DisplayOrder = 0,
                        ComponentCategory = new ComponentCategory()
                        {
                            Name = String.Format(UNKNOWN_FORMAT, Id),
                            DisplayOrder = 0
                        }
                    };
            }
            return component;
        }
        /// <summary>
        /// GetComponentById does not return null, so the catch only covers exceptions raised while
        /// reading the cache itself.
        /// </summary>
        internal string GetComponentNameById(Guid Id)
        {
            Log.DebugFormat("GetComponentNameById called id={0}", Id);
            try
            {
                return GetComponentById(Id).Name;
            }
            catch (Exception)
            {
                return String.Format(UNKNOWN_FORMAT, Id);
            }
        }
        internal Guid GetComponentCategoryIdByComponentId(Guid Id)
        {
            Log.DebugFormat("GetComponentCategoryIdByComponentId called id={0}", Id);
            return GetComponentById(Id).ComponentCategoryId;
        }
        internal int GetComponentDisplayOrder(Guid Id)
        {
            Log.DebugFormat("GetComponentDisplayOrder called id={0}", Id);
            return GetComponentById(Id).DisplayOrder;
        }
        internal int GetComponentComponentCategoryDisplayOrderById(Guid Id)
        {
            Log.DebugFormat("GetComponentComponentCategoryDisplayOrderById called id={0}", Id);
            return GetComponentById(Id).ComponentCategory.DisplayOrder;
        }
        internal string GetComponentCategoryNameById(Guid Id)
        {
            string returnValue;
            try
            {
                Log.DebugFormat("GetComponentCategoryNameById called id={0}", Id);
                // First, unlike the FirstOrDefault used elsewhere, throws
                // InvalidOperationException when no category matches; that case is logged as an
                // error and mapped to the unknown text.
                returnValue = CacheDictionary.ComponentCategory.Cache.First(o => o.ComponentCategoryId == Id).Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                returnValue = String.Format(UNKNOWN_FORMAT, Id);
            }
            return returnValue;
            
        }
        /// <summary>
        /// For an unknown component this reads Description from the placeholder category, which
        /// sets only Name and DisplayOrder.
        /// </summary>
        internal string GetComponentComponentCategoryDescriptionById(Guid Id)
        {
            Log.DebugFormat("GetComponentComponentCategoryDescriptionById called id={0}", Id);
            return GetComponentById(Id).ComponentCategory.Description;
        }
        #endregion
        #region Adjustment Methods
        internal string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id)
        {
            Log.DebugFormat("GetAdjustmentTypeNameByAdjustmentReasonId called id={0}", Id);
            // A missing reason gives the unknown text, but a found reason is assumed to have a
            // loaded AdjustmentType.
            AdjustmentReason result = CacheDictionary.AdjustmentReason.Cache.FirstOrDefault(o => o.AdjustmentReasonID == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.AdjustmentType.Name;
        }

        internal string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id)
        {
            Log.DebugFormat("GetAdjustmentReasonDescriptionByAdjustmentReasonId called id={0}", Id);
            AdjustmentReason result = CacheDictionary.AdjustmentReason.Cache.FirstOrDefault(o => o.AdjustmentReasonID == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Description; 
        }

        internal List<AdjustmentType> GetAdjustmentTypes()
        {
            Log.DebugFormat("GetAdjustmentTypes");
            // Returns the List held by the cache itself, not a copy, so changes to it show up for
            // every later caller until the next refresh.
            return CacheDictionary.AdjustmentType.Cache;
        }

        internal List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            Log.DebugFormat("GetAdjustmentReasonsByType called id={0}", adjustmentTypeId);
            // Filters on AdjustmentTypeID and returns a new list, empty when the type has no
            // reasons.
            return CacheDictionary.AdjustmentReason.Cache.Where(ar => ar.AdjustmentTypeID == adjustmentTypeId).ToList();
        }

        public Dictionary<Guid, string> AdjustmentReasonDescriptionsByAdjustmentReasonId
        {
            get
            {
                return CacheDictionary.AdjustmentReason.Cache.ToDictionary(adjustment => adjustment.AdjustmentReasonID, adjustment => adjustment.Description);
            }
        }

        public Dictionary<Guid, string> AdjustmentTypeNameByAdjustmentReasonId
        {
            get
            {
                // Like the per-id method, this reads AdjustmentType.Name for every reason, so a
                // reason without a type throws while the dictionary is built.
                return CacheDictionary.AdjustmentReason.Cache.ToDictionary(adjustment => adjustment.AdjustmentReasonID, adjustment => adjustment.AdjustmentType.Name);
            }
        }
        #endregion
        #region ServingOption Methods
        private ServingOption GetServingOptionById(Guid Id)
        {
            Log.DebugFormat("GetServingOptionById called id={0}", Id);
            ServingOption result = CacheDictionary.ServingOption.Cache.FirstOrDefault(o => o.ServingOptionId == Id);
            // The placeholder sets only Name, so its ServingOptionCategory keeps its default;
            // GetServingOptionCategoryName checks for null before reading it.
            if (result == null) //To handle deleted data ( if data is not available in the database)
                return new ServingOption() { Name = String.Format(UNKNOWN_FORMAT, Id) };
            else
                return result;
        }

        internal string GetServingOptionName(Guid Id)
        {
            Log.DebugFormat("GetServingOptionName called id={0}", Id);
            return GetServingOptionById(Id).Name;
        }

        internal string GetServingOptionCategoryName(Guid Id)
        {
            Log.DebugFormat("GetServingOptionCategoryName called id={0}", Id);
            ServingOption option = GetServingOptionById(Id);
            if (option.ServingOptionCategory != null)
                return option.ServingOptionCategory.Name;
            else
                return String.Format(UNKNOWN_FORMAT, Id);
        }
        #endregion
        #region Job Methods
        internal string GetJobNameById(Guid Id)
        {
            Log.DebugFormat("GetJobNameById called id={0}", Id);
            Job result = CacheDictionary.Job.Cache.FirstOrDefault(o => o.JobId == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Name;
        }

        /// <summary>
        /// Jobs with no labor category are skipped, and the rest are grouped by category. For
        /// example, jobs A and B in category X plus job C with no category give a single entry, X
        /// to [A, B], in cache order.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetJobsByLaborCategory()
        {
            Log.Debug("GetJobsByLaborCategory called");
            return CacheDictionary.Job.Cache
                .Where(j => j.LaborCategoryId != null)
                .GroupBy(j => j.LaborCategoryId, j => j.JobId)
                .Select(g => new KeyValuePair<Guid, List<Guid>>(g.Key.Value, g.ToList()))
                .ToDictionary(lcj => lcj.Key, lcj => lcj.Value);
        }

        /// <summary>
        /// A method rather than a property like the other name lookups; a linear scan that falls
        /// back to the unknown text.
        /// </summary>
        public string LaborCategoryNameById(Guid id)
        {
            string name = String.Format(UNKNOWN_FORMAT, id);
            LaborCategory labCat = CacheDictionary.LaborCategory.Cache.FirstOrDefault(lc => lc.LaborCategoryId == id);
            if (labCat != null)
                name = labCat.Name;

            return name;
        }

        /// <summary>
        /// Builds a new dictionary per call; duplicate labor category ids make ToDictionary throw.
        /// </summary>
        public Dictionary<Guid, string> LaborCategoryNamesById()
        {
            return CacheDictionary.LaborCategory.Cache.ToDictionary(l => l.LaborCategoryId, l => l.Name);
        }

        public Dictionary<Guid, string> JobNamesById
        {
            get
            {
                return CacheDictionary.Job.Cache.ToDictionary(job => job.JobId, job => job.Name);
            }
        }
        private Job GetJobById(Guid Id)
        {
            Log.DebugFormat("GetJobById called id={0}", Id);
            return CacheDictionary.Job.Cache.FirstOrDefault(o => o.JobId == Id);
        }
        internal List<Job> GetListOfJobsOrderByName()
        {
            Log.DebugFormat("GetListOfJobsOrderByName");
            return CacheDictionary.Job.Cache.OrderBy(o => o.Name).ToList();
        }

        public Dictionary<Guid, decimal> TipSharePctByJobId
        {
            get
            {
                // Each job id maps to its TipSharePct; a new dictionary is built on each read.
                return CacheDictionary.Job.Cache.ToDictionary(job => job.JobId, job => job.TipSharePct);
            }
        }

        #endregion

        #region User Rate
        /// <summary>
        /// Sorts all of the user's rates newest first, then takes the first one for this job, so
        /// the latest activation wins even if it is later than the business date being reported.
        /// For example, with rates of 10 from day 10 and 12 from day 40 for the job, the result is
        /// 12. An unknown user, no rates, or no rate for the job all give 0.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            Log.DebugFormat("GetUserJobRate called userId={0} jobId={1}", userId, jobId);
            User result = GetUserById(userId);

            // If we don't find the user, we will not know the rate.
            if (result == null)
                return 0;

            // If there are no user job rates, there is nothing to return.
            if (!result.UserJobRates.Any())
                return 0;

            List<UserJobRate> userRates = result.UserJobRates.ToList();
            UserJobRate mostRecentRate = userRates.OrderByDescending(o => o.ActivationDate).FirstOrDefault(o => o.JobId == jobId);

            return ((mostRecentRate == null) ? 0 : mostRecentRate.Rate);
        }

        /// <summary>
        /// Same search as the overload above, but only rates already active on businessDate count,
        /// so the result is the rate in effect that day. With rates of 10 from day 10 and 12 from
        /// day 40, a business date of day 25 gives 10, day 40 gives 12, and day 5 gives 0.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate)
        {
            Log.DebugFormat("GetUserJobRate with business date called userId={0} jobId={1} businessDate={2}", userId, jobId, businessDate);
            User result = GetUserById(userId);

            // If we don't find the user, we will not know the rate.
            if (result == null)
                return 0;

            // If there are no user job rates, there is nothing to return.
            if (!result.UserJobRates.Any())
                return 0;

            List<UserJobRate> userRates = result.UserJobRates.ToList();
            UserJobRate mostRecentRate = userRates.OrderByDescending(o => o.ActivationDate).FirstOrDefault(o => o.ActivationDate <= businessDate && o.JobId == jobId);

            return ((mostRecentRate == null) ? 0 : mostRecentRate.Rate);
        }
        #endregion

        #region Payment Options
        internal string GetPaymentOptionName(Guid Id)
        {
            Log.DebugFormat("GetPaymentOptionName called id={0}", Id);
            // Linear scan of the payment option cache; an unknown id gives the unknown text.
            PaymentOption result = CacheDictionary.PaymentOption.Cache.FirstOrDefault(o => o.PaymentOptionId == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Name;
        }

        public Dictionary<Guid, string> PaymentOptionNamesById
        {
            get
            {
                return CacheDictionary.PaymentOption.Cache.ToDictionary(option => option.PaymentOptionId, option => option.Name);
            }
        }
        #endregion

        #region PaidOut Methods

        /// <summary>
        /// Does not read the cache: each access creates a DataAccessor.Configuration and queries
        /// paid-out reasons, so every read does that work again.
        /// </summary>
        public Dictionary<Guid, string> PaidoutReasonNamesById
        {
            get
            {
                var configuration = new DataAccessor.Configuration();
                return configuration.PaidoutReasons().ToDictionary(reason => reason.PaidOutReasonId, reason => reason.Name);
            }
        }

        #endregion

        #region Tax Options

        public Dictionary<Guid, string> TaxNamesById
        {
            get
            {
                // Sorts by DisplayOrder before building the dictionary; lookups by key do not
                // depend on that order.
                return CacheDictionary.Tax.Cache.OrderBy(o => o.DisplayOrder).ToDictionary(source => source.TaxId, source => source.Name);
            }
        }

        #endregion

        #region Report Category Methods
        internal string GetSalesCategoryNameById(Guid Id)
        {
            Log.DebugFormat("GetSalesCategoryNameById called id={0}", Id);
            SalesCategory result = CacheDictionary.SalesCategory.Cache.FirstOrDefault(o => o.SalesCategoryId == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Name;
        }
        /// <summary>
        /// GetMenuItemById returns a placeholder rather than null, so an unknown menu item reaches
        /// the sales category search with the placeholder's default SalesCategoryId. It ends with
        /// the unknown text unless some category has that id.
        /// </summary>
        internal string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            Log.DebugFormat("GetSalesCategoryNameByMenuItemId called id={0}", id);
            MenuItem menuItem = GetMenuItemById(id);
            if (menuItem == null)
                return String.Format(UNKNOWN_FORMAT, id);

            SalesCategory result = CacheDictionary.SalesCategory.Cache.FirstOrDefault(o => o.SalesCategoryId == menuItem.SalesCategoryId);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, id);
            else
                return result.Name;
        }
        #endregion

        #region Site Methods
        internal string GetSiteName()
        {
            Log.DebugFormat("GetSiteName");
            // Matches the site whose id equals ApplicationSettings.SiteServerId; with no match the
            // text "NO SITE FOUND" appears where an id would.
            Site result = CacheDictionary.Site.Cache.FirstOrDefault(o => o.SiteId == ApplicationSettings.SiteServerId);
            if (result != null)
                return result.Name;
            else
                return String.Format(UNKNOWN_FORMAT, "NO SITE FOUND");
        }
        #endregion

        #region Menu Methods
        internal string GetMenuName(Guid Id)
        {
            Log.DebugFormat("GetMenuName called id={0}", Id);
            Menu result = CacheDictionary.Menu.Cache.FirstOrDefault(o => o.MenuId == Id);
            if (result == null)
                return String.Format(UNKNOWN_FORMAT, Id);
            else
                return result.Name;
        }

        /// <summary>
        /// Reads the category links from _dataManager rather than from CacheDictionary, so the
        /// result reflects what that manager returns at call time. Links are grouped by category,
        /// so two links into category K give K to [item1, item2]. A link with a null
        /// MenuItemCategoryId or MenuItemId throws on .Value.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            var dict = new Dictionary<Guid, List<Guid>>();
            IEnumerable<MenuItemCategoryItem> links = _dataManager.GetAllContextValues<MenuItemCategoryItem>();
            foreach(MenuItemCategoryItem row in links)
            {
                if (!dict.ContainsKey(row.MenuItemCategoryId.Value))
                {
                    dict.Add(row.MenuItemCategoryId.Value, new List<Guid>());
                }
                dict[row.MenuItemCategoryId.Value].Add(row.MenuItemId.Value);
            }
            return dict;
        }

        /// <summary>
        /// Built from the keyed menu item cache; each menu item appears once, under its own
        /// SalesCategoryId.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            var dict = new Dictionary<Guid, List<Guid>>();
            IEnumerable<MenuItem> menuItemRows = CacheDictionary.MenuItem.Cache.Values;
            foreach (MenuItem row in menuItemRows)
            {
                if (!dict.ContainsKey(row.SalesCategoryId))
                {
                    dict.Add(row.SalesCategoryId, new List<Guid>());
                }
                dict[row.SalesCategoryId].Add(row.MenuItemId);
            }
            return dict;
        }

        /// <summary>
        /// Uses the first link found for the item. The result is Guid.Empty when there is no link,
        /// or when the link's category id is null: .Value then throws, and the catch maps that to
        /// Guid.Empty.
        /// </summary>
        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId) 
        {
            Guid menuItemCategoryId = Guid.Empty;
            MenuItemCategoryItem result = CacheDictionary.MenuItemCategoryItem.Cache.FirstOrDefault(mi => mi.MenuItemId == menuItemId);
            try
            {
                if (result != null)
                    menuItemCategoryId = result.MenuItemCategoryId.Value;
            }
            catch
            {
                menuItemCategoryId = Guid.Empty;
            }
            return menuItemCategoryId;   
        }
        #endregion

        #region PayRate methods
        /// <summary>
        /// Maps each of the user's jobs to its newest rate, with no business date filter. An
        /// unknown user or a null rate collection gives an empty dictionary, and other failures are
        /// logged and rethrown.
        /// </summary>
        public Dictionary<Guid, PayRate> GetUserJobsAndRates(Guid userId)
        {
            Dictionary<Guid, PayRate> jobRates = new Dictionary<Guid, PayRate>();
            try
            {
                User user = GetUserById(userId);
                if (user == null || user.UserJobRates == null)
                    return jobRates;

                // Order by Activation Date so that if multiple rates exists for a Job, the latest one will be added
                foreach (UserJobRate ujr in user.UserJobRates.OrderByDescending(j => j.ActivationDate))
                {
                    // Add the most recent rate for this job (if one doesn't already exist)
                    if (ujr != null && !jobRates.ContainsKey(ujr.JobId))
                        jobRates.Add(ujr.JobId, new PayRate { ActivationDate = ujr.ActivationDate, Rate = ujr.Rate });
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return jobRates;
        }

        /// <summary>
        /// Keeps every rate per job instead of only the newest. For example, rates of 10 from day
        /// 10 and 12 from day 40 for job J give J to [12 (day 40), 10 (day 10)]. An unknown user
        /// gives an empty dictionary.
        /// </summary>
        public Dictionary<Guid, List<PayRate>> GetUserJobsWithMultipleRates(Guid userId)
        {
            Dictionary<Guid, List<PayRate>> jobRates = new Dictionary<Guid, List<PayRate>>();
            try
            {
                User user = GetUserById(userId);
                if (user == null || user.UserJobRates == null)
                    return jobRates;

                // Order by JobId then Activation Date so that the jobRates list is ordered by Activation Date from most recent to least recent
                var userJobRates = user.UserJobRates.OrderBy(ujr => ujr.JobId).ThenByDescending(ujr => ujr.ActivationDate);
                foreach (UserJobRate ujr in userJobRates)
                {
                    if (ujr != null)
                    {
                        if (!jobRates.ContainsKey(ujr.JobId))
                            jobRates.Add(ujr.JobId, new List<PayRate>());

                        jobRates[ujr.JobId].Add(new PayRate { ActivationDate = ujr.ActivationDate, Rate = ujr.Rate });
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }

            return jobRates;
        }
        #endregion
        #region LocationArea Methods
        /// <summary>
        /// Delegates to a new DataAccessor.Configuration instead of the cache, so each call queries
        /// again.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetLocationIdsByAreaId()
        {
            var config = new DataAccessor.Configuration();
            return config.GetLocationIdsByAreaId();
        }
        #endregion
        #endregion
    }
}
