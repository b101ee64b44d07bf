/*
 * Answers reporting reference-data queries by handing each call to the data access layer, with no
 * logic of its own. Methods that take an id or return a list go through DALHelper.Instance on
 * every call. Most dictionary and collection properties return maps held on the static DALCache.
 * No member reads instance state, so results reflect whatever DALHelper and DALCache hold when
 * called, and no call order is required. A few properties differ: three invoke DALCache methods
 * instead of reading its members, and the two labour-category properties go through DALHelper.
 */
using System;
using System.Collections.Generic;
using Renrotec.Reporting.Domain.Model;
using AutoMapper;

using Renrotec.DAL;

namespace Renrotec.Reporting.DistributedServices.ServiceHost.Configuration
{
    /// <summary>
    /// Every member is a one-line pass-through, so caching, sorting and null or missing-id handling
    /// are decided by DALHelper or DALCache, not here; change behaviour there or wrap it here
    /// deliberately.
    /// </summary>
    public class DALConfigurationData : IConfigurationData
    {
        private readonly IMapper _mapper;

        public DALConfigurationData(IMapper mapper)
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Per-id lookups like this one call the helper each time; nothing here checks the result,
        /// so an unknown id yields whatever the helper returns.
        /// </summary>
        public string GetMenuItemName(Guid Id)
        {
            return DALHelper.Instance.GetMenuItemName(Id);
        }

        public string GetMenuItemItemCategoryName(Guid Id)
        {
            return DALHelper.Instance.GetMenuItemItemCategoryName(Id);
        }

        /// <summary>
        /// Item display order and category display order are separate calls (this one and the
        /// next), so sorting by category then by item costs two helper lookups per id.
        /// </summary>
        public int GetMenuItemDisplayOrder(Guid Id)
        {
            return DALHelper.Instance.GetMenuItemDisplayOrder(Id);
        }

        public int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id)
        {
            return DALHelper.Instance.GetMenuItemMenuItemCategoryDisplayOrder(Id);
        }

        /// <summary>
        /// The ordering by name is done by the helper; the list it builds is returned unchanged.
        /// </summary>
        public List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            return DALHelper.Instance.GetListOfMenuItemsOrderByName();
        }

        public string GetMenuItemCategoryNameById(Guid Id)
        {
            return DALHelper.Instance.GetMenuItemCategoryNameById(Id);
        }

        public string GetUserNameById(Guid id)
        {
            return DALHelper.Instance.GetUserNameById(id);
        }

        public string GetUserKeyCodeById(Guid Id)
        {
            return DALHelper.Instance.GetUserKeyCodeById(Id);
        }

        public List<User> GetUsersOrderByName()
        {
            return DALHelper.Instance.GetUsersOrderByName();
        }

        public List<DayPart> GetListOfDayPartsOrderByName()
        {
            return DALHelper.Instance.GetListOfDayPartsOrderByName();
        }

        /// <summary>
        /// This is fully qualified to the Renrotec.DAL type because the DAL and domain model
        /// namespaces are both imported here.
        /// </summary>
        public List<Renrotec.DAL.PricingOverride> GetListOfPricingOverridesByName()
        {
            return DALHelper.Instance.GetListOfPricingOverridesByName();
        }

        /// <summary>
        /// Unlike the neighbouring list getters this returns IEnumerable, so a caller needing Count
        /// or indexing must materialise it first, for example with ToList.
        /// </summary>
        public IEnumerable<Area> GetListOfAreasOrderByName()
        {
            return DALHelper.Instance.GetListOfAreasOrderByName();
        }

        /// <summary>
        /// The return type is a non-nullable Guid, so a location without an area cannot come back
        /// as null; the helper decides which Guid stands for that case.
        /// </summary>
        public Guid GetAreaIdByLocationId(Guid Id)
        {
            return DALHelper.Instance.GetAreaIdByLocationId(Id);
        }

        public string GetAreaNameByLocationId(Guid Id)
        {
            return DALHelper.Instance.GetAreaNameByLocationId(Id);
        }

        public List<Location> GetListOfLocationsOrderByName()
        {
            return DALHelper.Instance.GetListOfLocationsOrderByName();
        }

        public string GetLocationNameById(Guid Id)
        {
            return DALHelper.Instance.GetLocationNameById(Id);
        }

        public string GetComponentNameById(Guid Id)
        {
            return DALHelper.Instance.GetComponentNameById(Id);
        }

        public int GetComponentDisplayOrder(Guid Id)
        {
            return DALHelper.Instance.GetComponentDisplayOrder(Id);
        }

        public int GetComponentComponentCategoryDisplayOrderById(Guid Id)
        {
            return DALHelper.Instance.GetComponentComponentCategoryDisplayOrderById(Id);
        }

        public string GetComponentComponentCategoryDescriptionById(Guid Id)
        {
            return DALHelper.Instance.GetComponentComponentCategoryDescriptionById(Id);
        }

        public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id)
        {
            return DALHelper.Instance.GetAdjustmentTypeNameByAdjustmentReasonId(Id);
        }

        public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id)
        {
            return DALHelper.Instance.GetAdjustmentReasonDescriptionByAdjustmentReasonId(Id);
        }


        public string GetServingOptionName(Guid Id)
        {
            return DALHelper.Instance.GetServingOptionName(Id);
        }

        public string GetServingOptionCategoryName(Guid Id)
        {
            return DALHelper.Instance.GetServingOptionCategoryName(Id);
        }

        public string GetJobNameById(Guid Id)
        {
            return DALHelper.Instance.GetJobNameById(Id);
        }

        public List<Job> GetListOfJobsOrderByName()
        {
            return DALHelper.Instance.GetListOfJobsOrderByName();
        }


        /// <summary>
        /// This overload passes no date, so which rate applies when several exist is left entirely
        /// to the helper.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            return DALHelper.Instance.GetUserJobRate(userId, jobId);
        }

        /// <summary>
        /// businessDate is forwarded as given, time part and Kind included, so any trimming to a
        /// whole day must happen in the caller or the helper.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate)
        {
            return DALHelper.Instance.GetUserJobRate(userId, jobId, businessDate);
        }

        public string GetPaymentOptionName(Guid Id)
        {
            return DALHelper.Instance.GetPaymentOptionName(Id);
        }

        public string GetSalesCategoryNameById(Guid Id)
        {
            return DALHelper.Instance.GetSalesCategoryNameById(Id);
        }

        public string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            return DALHelper.Instance.GetSalesCategoryNameByMenuItemId(id);
        }

        /// <summary>
        /// Takes no id, so the helper alone decides which site's name comes back.
        /// </summary>
        public string GetSiteName()
        {
            return DALHelper.Instance.GetSiteName();
        }

        public List<AdjustmentType> GetAdjustmentTypes()
        {
            return DALHelper.Instance.GetAdjustmentTypes();
        }

        public List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            return DALHelper.Instance.GetAdjustmentReasonsByType(adjustmentTypeId);
        }

        public string GetMenuName(Guid id)
        {
            return DALHelper.Instance.GetMenuName(id);
        }


        /// <summary>
        /// This method builds or fetches the map through the helper on every call, while the
        /// MenuItemIdsByMenuItemCategoryId property further down reads DALCache; use the property
        /// to reuse the cached map.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            return DALHelper.Instance.GetMenuItemIdsByMenuItemCategoryId();
        }
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            return DALHelper.Instance.GetMenuItemIdsBySalesCategoryId();
        }

        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            return DALHelper.Instance.GetMenuItemMenuItemCategoryId(menuItemId);
        }

        /// <summary>
        /// Gives one PayRate per key; where a key can carry several rates,
        /// GetUserJobsWithMultipleRates returns a list per key instead.
        /// </summary>
        public Dictionary<Guid, CyvoFen.Reporting.BI.DTO.Labor.PayRate> GetUserJobsAndRates(Guid userId)
        {
            return DALHelper.Instance.GetUserJobsAndRates(userId);
        }

        public Dictionary<Guid,List<CyvoFen.Reporting.BI.DTO.Labor.PayRate>> GetUserJobsWithMultipleRates(Guid userId)
        {
            return DALHelper.Instance.GetUserJobsWithMultipleRates(userId);
        }

        /// <summary>
        /// DALCache is reached through its type name, so every instance of this class sees the same
        /// cached maps.
        /// </summary>
        public IReadOnlyDictionary<Guid, string> UserNamesById
        {
            get
            {
                return DALCache.UserNamesById;
            }
        }

        public IReadOnlyDictionary<Guid, string> LocationNamesById
        {
            get
            {
                return DALCache.LocationNamesById;
            }
        }

        /// <summary>
        /// The values are List&lt;Guid&gt;, and IReadOnlyDictionary only blocks changes to the
        /// dictionary itself; treat the lists as read-only too, since they are the objects DALCache
        /// returned.
        /// </summary>
        public IReadOnlyDictionary<Guid, List<Guid>> LocationIdsByAreaId
        {
            get
            {
                return DALCache.LocationIdsByAreaId;
            }
        }

        public IReadOnlyDictionary<Guid, string> SalesCategoryNamesById
        {
            get
            {
                return DALCache.SalesCategoryNamesById;
            }
        }

        /// <summary>
        /// Backed by DALCache.SalesCategoryIdsByReportingGroupId; ReportingGroupNamesById just
        /// below is read from the same cache.
        /// </summary>
        public IReadOnlyDictionary<Guid, List<Guid>> SalesCategoryIdsByReportingCategoryId
        {
            get
            {
                return DALCache.SalesCategoryIdsByReportingGroupId;
            }
        }

        public IReadOnlyDictionary<Guid, string> ReportingGroupNamesById
        {
            get
            {
                return DALCache.ReportingGroupNamesById;
            }
        }

        /// <summary>
        /// IReadOnlyCollection has no Contains member of its own, so a membership test needs the
        /// LINQ Contains extension (a linear scan) or a copy into a HashSet when checked many
        /// times.
        /// </summary>
        public IReadOnlyCollection<Guid> SalesCategoryIdsExcludedForTipShare
        {
            get
            {
                return DALCache.SalesCategoryIdsExcludedForTipShare;
            }
        }

        public IReadOnlyDictionary<Guid, string> AdjustmentReasonDescriptionsByAdjustmentReasonId
        {
            get
            {
                return DALCache.AdjustmentReasonDescriptionsByAdjustmentReasonId;
            }
        }

        public IReadOnlyDictionary<Guid, string> PaidoutReasonNamesById
        {
            get
            {
                return DALCache.PaidoutReasonNamesById;
            }
        }

        public IReadOnlyDictionary<Guid, string> TaxNamesById
        {
            get
            {
                return DALCache.TaxNamesById;
            }
        }

        public IReadOnlyDictionary<Guid, string> JobNamesById
        {
            get
            {
                return DALCache.JobNamesById;
            }
        }

        /// <summary>
        /// Each decimal is taken as stored in the cache; nothing here scales it, so whether 15
        /// percent appears as 0.15 or 15 depends on DALCache.
        /// </summary>
        public IReadOnlyDictionary<Guid, decimal> TipSharePctByJobId
        {
            get
            {
                return DALCache.TipSharePctByJobId;
            }
        }

        public IReadOnlyDictionary<Guid, string> AdjustmentTypeNameByAdjustmentReasonId
        {
            get
            {
                return DALCache.AdjustmentTypeNameByAdjustmentReasonId;
            }
        }

        public IReadOnlyDictionary<Guid, string> AreaNamesByLocationId
        {
            get
            {
                return DALCache.AreaNamesByLocationId;
            }
        }

        public IReadOnlyDictionary<Guid, string> AreaNamesByAreaId
        {
            get
            {
                return DALCache.AreaNamesByAreaId;
            }
        }

        public IReadOnlyDictionary<Guid, string> MenuItemNamesById
        {
            get
            {
                return DALCache.MenuItemNamesById;
            }
        }

        /// <summary>
        /// Cached map counterpart to GetUserKeyCodeById, which asks the helper once per id.
        /// </summary>
        public IReadOnlyDictionary<Guid, string> UserKeyCodesByUserId
        {
            get
            {
                return DALCache.UserKeyCodesByUserId;
            }
        }

        /// <summary>
        /// The key type here is the CyvoFen BI DTO AdjustmentType, not the AdjustmentType
        /// returned by GetAdjustmentTypes. Keep the full name so the two are not mixed up.
        /// </summary>
        public IReadOnlyDictionary<CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType
        {
            get
            {
                // This invokes a DALCache method on every read rather than returning a stored
                // member, so a loop that reads the property repeats that method's work; keep the
                // result in a local when it is used often.
                return DALCache.AdjustmentReasonIdsByAdjustmentType();
            }
        }

        public IReadOnlyCollection<Guid> VoidAdjustmentReasonIds
        {
            get
            {
                // Also a DALCache method call per read, like the property above.
                return DALCache.VoidAdjustmentReasonIds();
            }
        }

        public IReadOnlyCollection<Guid> TaxExemptAdjustmentReasonIds
        {
            get
            {
                // Same per-read DALCache method call as VoidAdjustmentReasonIds.
                return DALCache.TaxExemptAdjustmentReasonIds();
            }
        }

        public IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsByMenuItemCategoryId
        {
            get
            {
                return DALCache.MenuItemIdsByMenuItemCategoryId;
            }
        }

        public IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsBySalesCategoryId
        {
            get
            {
                return DALCache.MenuItemIdsBySalesCategoryId;
            }
        }

        public IReadOnlyDictionary<Guid, string> ComponentNamesById
        {
            get
            {
                return DALCache.ComponentNamesById;
            }
        }

        /// <summary>
        /// Each component id maps to one category id; chain it with ComponentCategoryNamesById for
        /// a name, e.g. component A gives category C, and ComponentCategoryNamesById[C] gives C's
        /// name.
        /// </summary>
        public IReadOnlyDictionary<Guid, Guid> ComponentCategoryIdByComponentId
        {
            get
            {
                return DALCache.ComponentCategoryIdByComponentId;
            }
        }

        public IReadOnlyDictionary<Guid, string> ComponentCategoryNamesById
        {
            get
            {
                return DALCache.ComponentCategoryNamesById;
            }
        }

        public IReadOnlyDictionary<Guid, List<Guid>> JobsByLaborCategory
        {
            get
            {
                // Goes to DALHelper.Instance on every read instead of DALCache, unlike most
                // properties here, so each access repeats the helper call.
                return DALHelper.Instance.GetJobsByLaborCategory();
            }
        }

        public IReadOnlyDictionary<Guid, string> LaborCategoryNamesById
        {
            get
            {
                // Same per-read helper call as JobsByLaborCategory, here through a helper method
                // rather than a cached member.
                return DALHelper.Instance.LaborCategoryNamesById();
            }
        }

        public IReadOnlyDictionary<Guid, string> PaymentOptionNamesById
        {
            get
            {
                // Cached map counterpart to GetPaymentOptionName, which asks the helper once per
                // id.
                return DALCache.PaymentOptionNamesById;
            }
        }
    }
}
