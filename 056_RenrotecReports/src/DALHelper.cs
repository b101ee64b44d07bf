/*
 * Gives report code one shared gateway to a WCF reporting service: a lazily built singleton holds
 * a long-lived service channel, and most lookups forward straight to it. Name lookups for several
 * kinds of entity go through per-kind dictionaries that keep the first answer for each id until
 * RefreshDatabasePointer swaps in empty ones. Each read of Instance checks whether the shared
 * channel has faulted and, if so, builds a new one from the same client's factory, leaving the
 * caches as they are. A few list lookups instead open and dispose a separate client per call, and
 * adjustment reasons by type are read through DataAccessor.Reporting rather than the channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renrotec.Reports.DataAccessor;
using System.ServiceModel;
using Renrotec.Reporting.Domain.DTO.Entities;
using Renrotec.Reporting.Application.Interface;

namespace Renrotec.Reports
{
	/// <summary>
	/// Use a this class to get simplified access to Reporting's DataAccessor namespace.
	/// </summary>
	public class DALHelper
	{
		#region Member Variables

        // Singleton pattern
		private static volatile DALHelper _instance;
        /// <summary>
        /// Guards creation of the singleton and channel replacement in Instance; it is static
        /// because it has to exist before any instance does.
        /// </summary>
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Kept for the instance's lifetime as the source of ChannelFactory; the first channel and
        /// every replacement channel are created from it.
        /// </summary>
        private ReportingServiceClient _reportingServiceClient;
        /// <summary>
        /// Long-lived channel shared by most lookups. Instance replaces it when it has faulted.
        /// </summary>
        private IReportHandlerService _reportingService;
        /// <summary>
        /// Taken by the constructor around its first call to RefreshDatabasePointer.
        /// </summary>
        private readonly object SyncRefresh = new object();

        /// <summary>
        /// Member variables are used to cache named objects so that
        /// there is a better performance.
        /// </summary>
        private Dictionary<Guid, string> Menus = new Dictionary<Guid, string>();
        /// <summary>
        /// Each dictionary is also its own lock object; lookups copy the field to a local before
        /// locking, so a swap by RefreshDatabasePointer cannot change which object a running lookup
        /// locks and writes.
        /// </summary>
        private Dictionary<Guid, string> MenuItems = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> UserNames = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> AreaNames = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> LocationNames = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> ComponentNames = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> ComponentCategoryDescriptions = new Dictionary<Guid, string>();
        private Dictionary<Guid, string> ServingOptions = new Dictionary<Guid, string>();

        #endregion

        #region Constructors & Initialization

        /// <summary>
        /// Private so that Instance is the only way to get an object. The channel is opened first
        /// because RefreshDatabasePointer calls the service through it at once. If that call
        /// throws, Instance never assigns _instance, so the next read of Instance tries
        /// construction again.
        /// </summary>
        private DALHelper()
        {
            _reportingServiceClient = new ReportingServiceClient();
            _reportingService = _reportingServiceClient.ChannelFactory.CreateChannel();

            lock (SyncRefresh)
            {
                RefreshDatabasePointer();
            }
        }

        /// <summary>
        /// Empties the name caches by assigning new dictionaries rather than clearing the old ones,
        /// then asks the service to refresh its own database pointer. Writes made by lookups still
        /// holding an old dictionary are lost with it. The caches are emptied before the remote
        /// call, so if that call throws they are still empty and refill on demand.
        /// </summary>
        public void RefreshDatabasePointer()
        {
            Menus = new Dictionary<Guid, string>();
            MenuItems = new Dictionary<Guid, string>();
            UserNames = new Dictionary<Guid, string>();
            AreaNames = new Dictionary<Guid, string>();
            LocationNames = new Dictionary<Guid, string>();
            ComponentNames = new Dictionary<Guid, string>();
            ComponentCategoryDescriptions = new Dictionary<Guid, string>();
            ServingOptions = new Dictionary<Guid, string>();

            _reportingService.RefreshRenrotecDatabasePointer();
        }
        
        /// <summary>
        /// See static <value>_instance</value>.
        /// </summary>
        internal static DALHelper Instance
        {
            get {

                // Double-checked locking: the unlocked null test keeps the common path lock-free,
                // the repeated test under SyncRoot stops two threads that both saw null from
                // building two instances, and the volatile field makes the finished object visible
                // to other threads.
                if (_instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (_instance == null)
                            _instance = new DALHelper();
                    }
                }
                else if (IsFaulted(_instance._reportingService))
                {
                    // The fault test is repeated inside the lock so that when several threads see
                    // the same faulted channel only the first aborts and replaces it; the others
                    // find the new channel and skip.
                    lock (SyncRoot)
                    {
                        if (IsFaulted(_instance._reportingService))
                        {
                            ((ICommunicationObject)_instance._reportingService).Abort();
                            // No new client is built and the name caches survive the replacement.
                            // Only the Faulted state triggers this; other channel states leave the
                            // channel as it is.
                            _instance._reportingService = _instance._reportingServiceClient.ChannelFactory.CreateChannel();
                        }
                    }
                }

                return _instance;
            }
        }

        /// <summary>
        /// Builds a client for lookups that use it for one call; the caller owns it and disposes
        /// it.
        /// </summary>
        private ReportingServiceClient CreateClient()
        {
            return new ReportingServiceClient();
        }

        /// <summary>
        /// A service object that is not an ICommunicationObject gives null from the as cast and
        /// counts as not faulted, so Instance never aborts it.
        /// </summary>
        private static bool IsFaulted(IReportHandlerService service)
        {
            ICommunicationObject channel = service as ICommunicationObject;
            return channel != null && channel.State == CommunicationState.Faulted;
        }

        #endregion

        #region Menus, MenuItems, Sales Categories

        internal Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            return _reportingService.GetMenuItemIdsByMenuItemCategoryId();
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            return _reportingService.GetMenuItemIdsBySalesCategoryId();
        }

        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            return _reportingService.GetMenuItemMenuItemCategoryId(menuItemId);
        }

        /// <summary>
        /// The name is cached on first use, so later changes on the server stay hidden until
        /// RefreshDatabasePointer runs. If the service returns null, that null is cached too.
        /// Access to the cache is locked, and a refresh swapping the cache does not affect a running lookup.
        /// </summary>
        internal string GetMenuItemName(Guid id)
        {
            Dictionary<Guid, string> menuItems = MenuItems;
            string name;
            lock (menuItems)
            {
                if (menuItems.TryGetValue(id, out name))
                    return name;
            }

            // The remote call runs outside the lock, so two threads asking for the same uncached
            // id may both call the service; the indexer assignment lets the second write overwrite
            // the first where Add would throw.
            name = _reportingService.GetMenuItemName(id);
            lock (menuItems)
            {
                menuItems[id] = name;
            }

            return name;
        }

        internal string GetMenuItemItemCategoryName(Guid id)
        {
            return _reportingService.GetMenuItemItemCategoryName(id);
        }

        internal int GetMenuItemDisplayOrder(Guid id)
        {
            return _reportingService.GetMenuItemDisplayOrder(id);
        }

        internal int GetMenuItemMenuItemCategoryDisplayOrder(Guid id)
        {
            return _reportingService.GetMenuItemMenuItemCategoryDisplayOrder(id);
        }

        /// <summary>
        /// ToList copies the service result into a new List, so callers can change it freely.
        /// </summary>
        internal List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            return _reportingService.GetListOfMenuItemsOrderByName().ToList();
        }

        internal string GetMenuItemCategoryNameById(Guid id)
        {
            return _reportingService.GetMenuItemCategoryNameById(id);
        }

        #endregion

        #region Users

        /// <summary>
        /// Only a present id is cached; a null id skips the cache and goes to the service on every
        /// call.
        /// </summary>
        internal string GetUserNameById(Guid? id)
        {
            if (id.HasValue)
            {
                var userNames = UserNames;
                lock (userNames)
                {
                    // Here the service call runs inside the lock, so other callers of this cache
                    // wait while one fetches; testing ContainsKey before Add keeps a second caller
                    // from adding the same key. If the service throws, nothing is stored and the
                    // next call retries.
                    if (!userNames.ContainsKey(id.Value))
                        userNames.Add(id.Value, _reportingService.GetUserNameById(id));

                    return userNames[id.Value];
                }
            }
            else
                return _reportingService.GetUserNameById(id);
        }

        internal string GetUserKeyCodeById(Guid? Id)
        {
            return _reportingService.GetUserKeyCodeById(Id);
        }

        internal List<User> GetUsersOrderByName()
        {
            return _reportingService.GetUsersOrderByName().ToList();
        }

        #endregion

        #region DayParts

        /// <summary>
        /// Uses its own short-lived client instead of the shared channel, so a faulted shared
        /// channel does not affect it; the using block disposes the client after the list is
        /// returned.
        /// </summary>
        internal List<DayPart> GetListOfDayPartsOrderByName()
        {
            using (ReportingServiceClient client = this.CreateClient())
            {
                IReportHandlerService service =
                    client.ChannelFactory.CreateChannel();

                return service.GetListOfDayPartsOrderByName();
            }
        }

        #endregion

        #region PricingOverrides

        /// <summary>
        /// Same per-call client pattern as GetListOfDayPartsOrderByName.
        /// </summary>
        internal List<PricingOverride> GetListOfPricingOverridesByName()
        {
            using (ReportingServiceClient client = this.CreateClient())
            {
                IReportHandlerService service =
                    client.ChannelFactory.CreateChannel();

                return service.GetListOfPricingOverridesByName();
            }
        }

        #endregion

        #region Area and Location

        internal IEnumerable<Area> GetListOfAreasOrderByName()
        {
            return _reportingService.GetListOfAreasOrderByName();
        }

        internal Guid GetAreaIdByLocationId(Guid Id)
        {
            return _reportingService.GetAreaIdByLocationId(Id);
        }

        /// <summary>
        /// Keyed by location id, so locations in the same area each hold their own copy of the area
        /// name.
        /// </summary>
        internal string GetAreaNameByLocationId(Guid Id)
        {
            var areaNames = AreaNames;
            lock (areaNames)
            {
                if (!areaNames.ContainsKey(Id))
                    areaNames.Add(Id, _reportingService.GetAreaNameByLocationId(Id));

                return areaNames[Id];
            }
        }

        internal List<Location> GetListOfLocationsOrderByName()
        {
            return _reportingService.GetListOfLocationsOrderByName();
        }

        /// <summary>
        /// Same lock-held fetch as GetUserNameById.
        /// </summary>
        internal string GetLocationNameById(Guid id)
        {
            var locationNames = LocationNames;
            lock (locationNames)
            {
                if (!locationNames.ContainsKey(id))
                    locationNames.Add(id, _reportingService.GetLocationNameById(id));

                return locationNames[id];
            }
        }

        #endregion

        #region Components

        internal string GetComponentNameById(Guid id)
        {
            var componentNames = ComponentNames;
            lock (componentNames)
            {
                if (!componentNames.ContainsKey(id))
                    componentNames.Add(id, _reportingService.GetComponentNameById(id));

                return componentNames[id];
            }
        }

        internal int GetComponentDisplayOrder(Guid id)
        {
            return _reportingService.GetComponentDisplayOrder(id);
        }

        internal int GetComponentComponentCategoryDisplayOrderById(Guid id)
        {
            return _reportingService.GetComponentComponentCategoryDisplayOrderById(id);
        }

        /// <summary>
        /// Return a component's category name.
        /// </summary>
        /// <param name="id">A component's id.</param>
        /// <returns>The component's category name.</returns>
        internal string GetComponentComponentCategoryDescriptionById(Guid id)
        {
            // Keyed by component id, so components in one category each hold a copy of the
            // description.
            var componentCategoryDescriptions = ComponentCategoryDescriptions;
            lock (componentCategoryDescriptions)
            {
                if (!componentCategoryDescriptions.ContainsKey(id))
                    componentCategoryDescriptions.Add(id, _reportingService.GetComponentComponentCategoryDescriptionById(id));

                return componentCategoryDescriptions[id];
            }
        }

        #endregion

        #region Adjustments

        internal string GetAdjustmentTypeNameByAdjustmentReasonId(Guid id)
        {
            return _reportingService.GetAdjustmentTypeNameByAdjustmentReasonId(id);
        }

        internal string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid id)
        {
            return _reportingService.GetAdjustmentReasonDescriptionByAdjustmentReasonId(id);
        }

        #endregion

        #region Serving Options

        /// <summary>
        /// Return a serving option's name.
        /// </summary>
        /// <param name="id">A serving option's id.</param>
        /// <returns>Then serving option's name.</returns>
        internal string GetServingOptionName(Guid id)
        {
            // Cached per serving option id; GetServingOptionCategoryName below is not cached and
            // calls the service every time.
            var servingOptions = ServingOptions;
            lock (servingOptions)
            {
                if (!servingOptions.ContainsKey(id))
                    servingOptions.Add(id, _reportingService.GetServingOptionName(id));

                return servingOptions[id];
            }
        }

        /// <summary>
        /// Return a serving option's category name.
        /// </summary>
        /// <param name="id">A serving option's id.</param>
        /// <returns>Then serving option's category name.</returns>
        internal string GetServingOptionCategoryName(Guid id)
        {
            return _reportingService.GetServingOptionCategoryName(id);
        }

        #endregion

        #region Jobs

        internal string GetJobNameById(Guid id)
        {
            return _reportingService.GetJobNameById(id);
        }

        /// <summary>
        /// Get rate for the job and user specified by their ids.
        /// </summary>
        /// <param name="userId">The user's id.</param>
        /// <param name="jobId">The job's id.</param>
        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            // Rate without a date; the overload taking businessDate calls a different service
            // operation, GetUserJobRateByBusinessDate.
            return _reportingService.GetUserJobRate(userId, jobId);
        }

        /// <summary>
        /// Get the rate for the job and user specified by the user, job and business date.
        /// </summary>
        /// <param name="userId">The user's id.</param>
        /// <param name="jobId">The job's id.</param>
        /// <param name="businessDate">The business date.</param>
        public decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate)
        {
            return _reportingService.GetUserJobRateByBusinessDate(userId, jobId, businessDate);
        }

        #endregion

		#region Payment Options

		internal string GetPaymentOptionName(Guid id)
		{
            return _reportingService.GetPaymentOptionName(id);
		}

		#endregion

		#region Sales Category

		internal string GetSalesCategoryNameById(Guid id)
		{
            return _reportingService.GetSalesCategoryNameById(id);
		}

        internal string GetSalesCategoryNameByMenuItemId(Guid guid)
        {
            return _reportingService.GetSalesCategoryNameByMenuItemId(guid);
        }

        internal List<Guid> GetSalesCategoryIdsExcludedForTipShare()
        {
            return _reportingService.GetSalesCategoryIdsExcludedForTipShare();
        }

		#endregion

        #region Location

        internal string GetSiteName()
        {
            return _reportingService.GetSiteName();
        }

        #endregion

        #region Adjustment Management

        internal List<AdjustmentType> GetAdjutmentTypes()
        {
            return _reportingService.GetAdjutmentTypes();
        }    

        /// <summary>
        /// Reads through DataAccessor.Reporting, not the shared channel, so the fault recovery in
        /// Instance does not apply here, and the result uses a different DTO namespace from the
        /// other lists in this class.
        /// </summary>
        public List<CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            return DataAccessor.Reporting.GetAdjustmentReasonsByType(adjustmentTypeId);
        }

        public string GetMenuName(Guid menuId)
        {
            // Cleared by RefreshDatabasePointer like the other name caches.
            var menus = Menus;
            lock (menus)
            {
                if (!menus.ContainsKey(menuId))
                    menus.Add(menuId, _reportingService.GetMenuName(menuId));

                return menus[menuId];
            }
        }

        #endregion

        /// <summary>
        /// Not cached, so a change to this setting on the server shows on the next call.
        /// </summary>
        internal bool IncludeChargedTipsInCashOwed()
        {
            return _reportingService.IncludeChargedTipsInCashOwed();
        }
    }
}
