/*
 * Declares the read-only lookups the reporting model uses to turn Guid ids into names, display
 * orders, groupings and pay rates. Some values come from single-id getter methods and others from
 * dictionary or collection properties. Callers can therefore resolve one id at a time or hold a
 * whole map while they process many rows.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL;
using CyvoFen.Reporting.BI.DTO.Labor;

namespace Renrotec.Reporting.Domain.Model
{
    public interface IConfigurationData
    {
        string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id);
        List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId);
        string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id);
        List<AdjustmentType> GetAdjustmentTypes();
        Guid GetAreaIdByLocationId(Guid Id);
        string GetAreaNameByLocationId(Guid Id);
        string GetComponentComponentCategoryDescriptionById(Guid Id);
        /// <summary>
        /// The display-order getters return int, which gives callers a numeric sort key for
        /// components, categories and menu items to use next to their names.
        /// </summary>
        int GetComponentComponentCategoryDisplayOrderById(Guid Id);
        int GetComponentDisplayOrder(Guid Id);
        string GetComponentNameById(Guid Id);
        string GetJobNameById(Guid Id);
        IEnumerable<Area> GetListOfAreasOrderByName();
        List<DayPart> GetListOfDayPartsOrderByName();
        List<Location> GetListOfLocationsOrderByName();
        List<MenuItem> GetListOfMenuItemsOrderByName();
        List<PricingOverride> GetListOfPricingOverridesByName();
        string GetLocationNameById(Guid Id);
        string GetMenuItemCategoryNameById(Guid Id);
        int GetMenuItemDisplayOrder(Guid Id);
        /// <summary>
        /// These return mutable Dictionary values, while MenuItemIdsByMenuItemCategoryId and
        /// MenuItemIdsBySalesCategoryId below expose the same key and value types as read-only
        /// views. Each key maps to a list of ids.
        /// </summary>
        Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId();
        Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId();
        string GetMenuItemItemCategoryName(Guid Id);
        int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id);
        Guid GetMenuItemMenuItemCategoryId(Guid menuItemId);
        string GetMenuItemName(Guid Id);
        string GetMenuName(Guid id);
        string GetPaymentOptionName(Guid Id);
        string GetSalesCategoryNameById(Guid Id);
        string GetSalesCategoryNameByMenuItemId(Guid id);
        string GetServingOptionCategoryName(Guid Id);
        string GetServingOptionName(Guid Id);
        string GetSiteName();
        /// <summary>
        /// This overload takes only a user and a job. The overload below adds a business date, so a
        /// caller can ask for the rate that applies on a given day.
        /// </summary>
        decimal GetUserJobRate(Guid userId, Guid jobId);
        decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate);
        string GetUserKeyCodeById(Guid Id);
        string GetUserNameById(Guid id);
        List<User> GetUsersOrderByName();
        /// <summary>
        /// This method yields one PayRate per job key. GetUserJobsWithMultipleRates yields a list
        /// of PayRate values per key, so a job with several rates is fully represented only by the
        /// second.
        /// </summary>
        Dictionary<Guid, PayRate> GetUserJobsAndRates(Guid userId);
        Dictionary<Guid, List<PayRate>> GetUserJobsWithMultipleRates(Guid userId);
        /// <summary>
        /// From here on, the lookups are properties typed as IReadOnlyDictionary or
        /// IReadOnlyCollection, so this interface gives callers no mutating methods.
        /// </summary>
        IReadOnlyDictionary<Guid, List<Guid>> JobsByLaborCategory { get; }
        IReadOnlyDictionary<Guid, string> LaborCategoryNamesById { get; }
        IReadOnlyDictionary<Guid, string> UserNamesById { get; }
        IReadOnlyDictionary<Guid, string> LocationNamesById { get; }
        IReadOnlyDictionary<Guid, string> SalesCategoryNamesById { get; }
        IReadOnlyDictionary<Guid, List<Guid>> SalesCategoryIdsByReportingCategoryId { get; }
        IReadOnlyDictionary<Guid, string> ReportingGroupNamesById { get; }
        /// <summary>
        /// This is a collection with no value per id, so it serves only to test whether a sales
        /// category id is included.
        /// </summary>
        IReadOnlyCollection<Guid> SalesCategoryIdsExcludedForTipShare { get; }
        IReadOnlyDictionary<Guid, string> AdjustmentReasonDescriptionsByAdjustmentReasonId { get; }
        IReadOnlyDictionary<Guid, string> PaidoutReasonNamesById { get; }
        IReadOnlyDictionary<Guid, string> TaxNamesById { get; }
        IReadOnlyDictionary<Guid, string> JobNamesById { get; }
        IReadOnlyDictionary<Guid, decimal> TipSharePctByJobId { get; }
        IReadOnlyDictionary<Guid, string> AdjustmentTypeNameByAdjustmentReasonId { get; }
        IReadOnlyDictionary<Guid, string> AreaNamesByLocationId { get; }
        IReadOnlyDictionary<Guid, string> AreaNamesByAreaId { get; }
        IReadOnlyDictionary<Guid, string> MenuItemNamesById { get; }
        IReadOnlyDictionary<Guid, string> UserKeyCodesByUserId { get; }
        /// <summary>
        /// Keyed by the fully qualified Sales.Adjustments AdjustmentType, which is a different type
        /// from the AdjustmentType list that GetAdjustmentTypes returns. Each key maps to a list of
        /// reason ids.
        /// </summary>
        IReadOnlyDictionary<CyvoFen.Reporting.BI.DTO.Sales.Adjustments.AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType { get; }
        IReadOnlyCollection<Guid> VoidAdjustmentReasonIds { get; }
        IReadOnlyCollection<Guid> TaxExemptAdjustmentReasonIds { get; }
        IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsByMenuItemCategoryId { get; }
        IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsBySalesCategoryId { get; }
        IReadOnlyDictionary<Guid, string> ComponentNamesById { get; }
        /// <summary>
        /// Maps a component id to a single category id, which can then be looked up in
        /// ComponentCategoryNamesById to get its name.
        /// </summary>
        IReadOnlyDictionary<Guid, Guid> ComponentCategoryIdByComponentId { get; }
        IReadOnlyDictionary<Guid, string> ComponentCategoryNamesById { get; }
        IReadOnlyDictionary<Guid, string> PaymentOptionNamesById { get; }
        /// <summary>
        /// Runs the opposite way from AreaNamesByLocationId: the key is an area id and the value is
        /// the list of location ids for that area.
        /// </summary>
        IReadOnlyDictionary<Guid, List<Guid>> LocationIdsByAreaId { get; }
    }
}
