/*
 * Answers reporting lookups from one OrderEntryConfiguration object held in memory, turning its
 * restaurant, labor, menu and definitions collections into read-only views keyed by id. Most views
 * are expression-bodied properties that wrap a configuration dictionary with a selector for one
 * field, so each access builds a new wrapper over the live collections. Properties marked [Lazy]
 * build a grouped or filtered result once and keep it. The Get methods answer single-id questions
 * by indexing these views, and the labor methods derive per-job pay rates from a user's rate
 * history. Nothing here writes back to the configuration.
 */
using AutoLazy;
using Renrotec.Common;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.Reporting.Domain.Model;
using CyvoFen.Reporting.BI.DTO.Labor;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using System;
using System.Collections.Generic;
using System.Linq;
using AdjustmentType = CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType;
using DomainAdjustmentType = Renrotec.DAL.DTO.AdjustmentType;
using Component = Renrotec.DAL.DTO.MenuItems.Component;
using Job = Renrotec.DAL.DTO.Roles.Job;
using LaborCategory = Renrotec.DAL.DTO.Configuration.LaborCategory;
using ReportingCategoryItem = Renrotec.DAL.DTO.MenuItems.ReportingCategoryItem;
using SalesCategory = Renrotec.DAL.DTO.MenuItems.SalesCategory;
using User = Renrotec.DAL.DTO.Roles.User;

namespace Renrotec.WebServices.ReportingService
{
    public class InMemoryConfigurationData : IConfigurationData
    {
        /// <summary>
        /// The one source for every lookup. Properties without [Lazy] read it on each access and so
        /// reflect its current contents, while [Lazy] properties capture what it held at their
        /// first access.
        /// </summary>
        private readonly OrderEntryConfiguration _config;

        /// <summary>
        /// Nothing is copied or validated here, so a null config only surfaces when a member first
        /// reads it.
        /// </summary>
        public InMemoryConfigurationData(OrderEntryConfiguration config)
        {
            _config = config;
        }

        public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id)
        {
            // A missing id returns null through TryGetValue, unlike the component, job, location,
            // user and key-code getters below, which index their wrapper directly.
            return AdjustmentReasonDescriptionsByAdjustmentReasonId.TryGetValue(Id, out var name)
                ? name
                : null;
        }

        public List<Renrotec.DAL.AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            throw new NotImplementedException();
        }

        public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id)
        {
            throw new NotImplementedException();
        }

        public List<Renrotec.DAL.AdjustmentType> GetAdjustmentTypes()
        {
            throw new NotImplementedException();
        }

        public Guid GetAreaIdByLocationId(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetAreaNameByLocationId(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetComponentComponentCategoryDescriptionById(Guid Id)
        {
            throw new NotImplementedException();
        }

        public int GetComponentComponentCategoryDisplayOrderById(Guid Id)
        {
            throw new NotImplementedException();
        }

        public int GetComponentDisplayOrder(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetComponentNameById(Guid Id)
        {
            // A missing id behaves however the wrapper's indexer does, so callers that expect
            // unknown ids should use ComponentNamesById.TryGetValue instead.
            return ComponentNamesById[Id];
        }

        public string GetJobNameById(Guid Id)
        {
            return JobNamesById[Id];
        }

        public IEnumerable<Renrotec.DAL.Area> GetListOfAreasOrderByName()
        {
            throw new NotImplementedException();
        }

        public List<Renrotec.DAL.DayPart> GetListOfDayPartsOrderByName()
        {
            throw new NotImplementedException();
        }

        public List<Renrotec.DAL.Location> GetListOfLocationsOrderByName()
        {
            throw new NotImplementedException();
        }

        public List<Renrotec.DAL.MenuItem> GetListOfMenuItemsOrderByName()
        {
            throw new NotImplementedException();
        }

        public List<Renrotec.DAL.PricingOverride> GetListOfPricingOverridesByName()
        {
            throw new NotImplementedException();
        }

        public string GetLocationNameById(Guid Id)
        {
            // Reads Name from the configuration's Locations through a freshly built wrapper on
            // every call.
            return LocationNamesById[Id];
        }

        public string GetMenuItemCategoryNameById(Guid Id)
        {
            throw new NotImplementedException();
        }

        public int GetMenuItemDisplayOrder(Guid Id)
        {
            throw new NotImplementedException();
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            throw new NotImplementedException();
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            throw new NotImplementedException();
        }

        public string GetMenuItemItemCategoryName(Guid Id)
        {
            throw new NotImplementedException();
        }

        public int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id)
        {
            throw new NotImplementedException();
        }

        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            throw new NotImplementedException();
        }

        public string GetMenuItemName(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetMenuName(Guid id)
        {
            throw new NotImplementedException();
        }

        public string GetPaymentOptionName(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetSalesCategoryNameById(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            throw new NotImplementedException();
        }

        public string GetServingOptionCategoryName(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetServingOptionName(Guid Id)
        {
            throw new NotImplementedException();
        }

        public string GetSiteName()
        {
            throw new NotImplementedException();
        }

        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            throw new NotImplementedException();
        }

        public decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate)
        {
            throw new NotImplementedException();
        }

        public string GetUserKeyCodeById(Guid Id)
        {
            // Resolves through UserKeyCodesByUserId, which exposes each user's KeyCode rather than
            // the name.
            return UserKeyCodesByUserId[Id];
        }

        public string GetUserNameById(Guid id)
        {
            return UserNamesById[id];
        }

        public List<Renrotec.DAL.User> GetUsersOrderByName()
        {
            throw new NotImplementedException();
        }

	    /// <summary>
	    /// Returns true only when the location's AreaId is a key in the restaurant's Areas, the
	    /// same test AreaNamesByLocationId applies before it indexes Areas.
	    /// </summary>
	    private bool IsLocationWithValidArea(Renrotec.DAL.DTO.Configuration.Location l)
	    {
		    return _config.Restaurant.Areas.ContainsKey(l.AreaId);
	    }

	    /// <summary>
	    /// Indexes Areas without checking, so it should only be called for a location that passes
	    /// IsLocationWithValidArea.
	    /// </summary>
	    private string GetAreaNameFromArea(Renrotec.DAL.DTO.Configuration.Location l)
	    {
		    return _config.Restaurant.Areas[l.AreaId].Name;
	    }

		public Dictionary<Guid, PayRate> GetUserJobsAndRates(Guid userId)
        {
            var user = _config.Labor.Users[userId];            
            var jobRates = new Dictionary<Guid, PayRate>();

            // A null user or a null rate list gives back an empty dictionary instead of throwing.
            if (user == null || user.UserJobRates == null)
                return jobRates;

            // Rates are visited in descending activation date and only the first one seen for each
            // job is kept, so each job maps to its latest activated rate.
            // Example: a job with rates 12.00 from March and 14.00 from June yields 14.00.
            foreach (var jobRate in user.UserJobRates.OrderByDescending(j => j.ActivationDate))
            {
                // Because the sort is newest first, any later rate with the same JobId is older
                // and is skipped. OrderByDescending is a stable sort, so two rates with the same
                // activation date keep their original order, and the earlier one in the user's
                // list wins.
                if (!jobRates.ContainsKey(jobRate.JobId))
                    jobRates.Add(jobRate.JobId, new PayRate { ActivationDate = jobRate.ActivationDate, Rate = jobRate.Rate });
            }

            return jobRates;
        }

        /// <summary>
        /// Returns every job the user has a rate for, each paired with its full rate history,
        /// including jobs that have only one rate.
        /// </summary>
        public Dictionary<Guid, List<PayRate>> GetUserJobsWithMultipleRates(Guid userId)
        {
            var user = _config.Labor.Users[userId];
            var userJobsWithMultipleRates = new Dictionary<Guid, List<PayRate>>();
            if (user == null || user.UserJobRates == null)
                return userJobsWithMultipleRates;

            // A key is seeded for each distinct JobId first, so the loop below can add without
            // checking keys. Example: rates A 12.00, B 10.00, A 14.00 give A with [12.00, 14.00]
            // and B with [10.00], kept in list order and not sorted by date.
            userJobsWithMultipleRates = user.UserJobRates
                .Select(ujr => ujr.JobId)
                .Distinct()
                .ToDictionary(jobId => jobId, jobId => new List<PayRate>());

            foreach (var jobRate in user.UserJobRates)
            {
                userJobsWithMultipleRates[jobRate.JobId].Add(new PayRate { ActivationDate = jobRate.ActivationDate, Rate = jobRate.Rate });
            }

            return userJobsWithMultipleRates;
        }

        /// <summary>
        /// Jobs without a LaborCategoryId are left out, so a category that has no jobs has no key.
        /// The grouping is built once.
        /// </summary>
        [Lazy] public IReadOnlyDictionary<Guid, List<Guid>> JobsByLaborCategory =>
            new LookupWrapper<Guid, Guid>(_config.Labor.Jobs.Values
                .Where(j => j.LaborCategoryId.HasValue)
                .ToLookup(j => j.LaborCategoryId.Value, j => j.JobId));

        /// <summary>
        /// Each access builds a new wrapper over LaborCategories that exposes only each entry's
        /// Name. The wrapper properties below follow the same pattern with other collections and
        /// fields.
        /// </summary>
        public IReadOnlyDictionary<Guid, string> LaborCategoryNamesById =>
            new PropertyDictionaryWrapper<Guid, LaborCategory, string>(_config.Labor.LaborCategories,
                l => l.Name);

        public IReadOnlyDictionary<Guid, string> UserNamesById =>
            new PropertyDictionaryWrapper<Guid, User, string>(_config.Labor.Users,
                u => u.UserName);

        public IReadOnlyDictionary<Guid, string> LocationNamesById =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.Configuration.Location, string>(_config.Restaurant.Locations,
                l => l.Name);

		public IReadOnlyDictionary<Guid, string> SalesCategoryNamesById =>
            new PropertyDictionaryWrapper<Guid, SalesCategory, string>(_config.Definitions.SalesCategories,
                sc => sc.Name);

        /// <summary>
        /// Groups the link records between reporting groups and sales categories, so each reporting
        /// category id maps to every sales category id linked to it. Without [Lazy], the grouping
        /// reruns on every access.
        /// </summary>
        public IReadOnlyDictionary<Guid, List<Guid>> SalesCategoryIdsByReportingCategoryId =>
            new LookupWrapper<Guid, Guid>(_config.Definitions.ReportingGroupSalesCategories.Values
                .ToLookup(r => r.ReportingCategoryItemId, r => r.SalesCategoryId));

        public IReadOnlyDictionary<Guid, string> ReportingGroupNamesById =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.ReportingCategoryItem, string>(_config.Definitions.ReportingCategoryItems,
                sc => sc.Name);

        /// <summary>
        /// Holds the ids of sales categories flagged TipShareCalcExcluded, in the order
        /// SalesCategories.Values enumerates them.
        /// </summary>
        [Lazy] public IReadOnlyCollection<Guid> SalesCategoryIdsExcludedForTipShare =>
            _config.Definitions.SalesCategories.Values
                .Where(s => s.TipShareCalcExcluded)
                .Select(s => s.SalesCategoryId)
                .ToList();

        public IReadOnlyDictionary<Guid, string> AdjustmentReasonDescriptionsByAdjustmentReasonId =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.AdjustmentReason, string>(_config.Definitions.AdjustmentReasons,
                a => a.Description);

        public IReadOnlyDictionary<Guid, string> PaidoutReasonNamesById =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.Payments.PaidOutReason, string>(_config.Definitions.PaidOutReasons,
                p => p.Name);

        public IReadOnlyDictionary<Guid, string> TaxNamesById =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.MenuItems.Tax, string>(_config.Definitions.Taxes,
                t => t.Name);

        public IReadOnlyDictionary<Guid, string> JobNamesById =>
            new PropertyDictionaryWrapper<Guid, Job, string>(_config.Labor.Jobs,
                j => j.Name);

        public IReadOnlyDictionary<Guid, decimal> TipSharePctByJobId =>
            new PropertyDictionaryWrapper<Guid, Job, decimal>(_config.Labor.Jobs,
                j => j.TipSharePct);

        /// <summary>
        /// Enum ToString gives the member name, or the number as text when the value matches no
        /// named member.
        /// </summary>
        public IReadOnlyDictionary<Guid, string> AdjustmentTypeNameByAdjustmentReasonId =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.AdjustmentReason, string>(_config.Definitions.AdjustmentReasons,
                a => a.AdjustmentType.ToString());

        /// <summary>
        /// The where clause drops locations whose AreaId is not among the restaurant's Areas, so
        /// the Areas indexer in the selector cannot miss, and such locations get no entry.
        /// ToDictionary throws if two locations share a LocationId.
        /// </summary>
        [Lazy] public IReadOnlyDictionary<Guid, string> AreaNamesByLocationId =>
	        (from l in _config.Restaurant.Locations.Values 
				where _config.Restaurant.Areas.ContainsKey(l.AreaId) 
		        select l)
		        .ToDictionary(l => l.LocationId, l => _config.Restaurant.Areas[l.AreaId].Name);

        public IReadOnlyDictionary<Guid, string>AreaNamesByAreaId => new Dictionary<Guid, string>();

        public IReadOnlyDictionary<Guid, List<Guid>> LocationIdsByAreaId => new Dictionary<Guid, List<Guid>>();

        public IReadOnlyDictionary<Guid, string> MenuItemNamesById =>
            new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.MenuItems.MenuItem, string>(_config.Menu.MenuItems,
                m => m.Name);

        public IReadOnlyDictionary<Guid, string> UserKeyCodesByUserId =>
            new PropertyDictionaryWrapper<Guid, User, string>(_config.Labor.Users,
                u => u.KeyCode);

        /// <summary>
        /// The cast turns each domain adjustment type into the reporting AdjustmentType by its
        /// underlying numeric value, so the two enums have to keep matching values for the keys to
        /// mean the same type.
        /// </summary>
        [Lazy] public IReadOnlyDictionary<AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType =>
            LookupWrapper<AdjustmentType, Guid>
                .Create(_config.Definitions.AdjustmentReasonsByType, a => (AdjustmentType)a, a => a.AdjustmentReasonId);

        /// <summary>
        /// Takes the AdjustmentsVoid group from AdjustmentReasonsByType once and keeps only the
        /// reason ids. The tax-exempt list below does the same with the TaxExempt group.
        /// </summary>
        [Lazy] public IReadOnlyCollection<Guid> VoidAdjustmentReasonIds =>
            _config.Definitions.AdjustmentReasonsByType[DomainAdjustmentType.AdjustmentsVoid]
                  .Select(a => a.AdjustmentReasonId)
                  .ToList();

        [Lazy] public IReadOnlyCollection<Guid> TaxExemptAdjustmentReasonIds =>
            _config.Definitions.AdjustmentReasonsByType[DomainAdjustmentType.TaxExempt]
                .Select(a => a.AdjustmentReasonId)
                .ToList();

        /// <summary>
        /// Category ids pass through unchanged as keys, and only the menu items in each group are
        /// reduced to their MenuItemId.
        /// </summary>
        [Lazy] public IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsByMenuItemCategoryId =>
            LookupWrapper<Guid, Guid>.Create(
                _config.Menu.MenuItemsByMenuItemCategoryId,
                micId => micId,
                mi => mi.MenuItemId);

        /// <summary>
        /// Built once: menu items are grouped by SalesCategoryId and each group becomes its own
        /// list, so only sales categories that have at least one menu item get a key.
        /// </summary>
        [Lazy] public IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsBySalesCategoryId =>
            _config.Menu.MenuItems.Values
                .ToLookup(mi => mi.SalesCategoryId, mi => mi.MenuItemId)
                .ToDictionary(g => g.Key, g => g.ToList());

        public IReadOnlyDictionary<Guid, string> ComponentNamesById =>
			new PropertyDictionaryWrapper<Guid, Component, string>(_config.Menu.Components, c => c.Name);

		/// <summary>
		/// Maps a component id to its category id, which can then be resolved through
		/// ComponentCategoryNamesById.
		/// </summary>
		public IReadOnlyDictionary<Guid, Guid> ComponentCategoryIdByComponentId =>
			new PropertyDictionaryWrapper<Guid, Component, Guid>(_config.Menu.Components, c => c.ComponentCategoryId);

		public IReadOnlyDictionary<Guid, string> ComponentCategoryNamesById =>
			new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.MenuItems.ComponentCategory, string>(_config.Menu.ComponentCategories, cc => cc.Name);

		public IReadOnlyDictionary<Guid, string> PaymentOptionNamesById =>
			new PropertyDictionaryWrapper<Guid, Renrotec.DAL.DTO.Payments.PaymentOption, string>(_config.Definitions.PaymentOptions, p => p.Name);
	}
}
