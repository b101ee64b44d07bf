/*
 * Serves reporting queries from in-memory configuration and sales data by forwarding almost every
 * call to one ReportAggregate built in the constructor. The class itself keeps only two readonly
 * aggregates that are created once per instance. Its cache-expiry and database-pointer hooks do
 * nothing, and its database path is null. Lookups that take a nullable user id return null
 * themselves when no id is given. One name lookup chains two aggregate calls. The charged-tips
 * setting is read from the static ServerSystemSetting instead of from the aggregate.
 */
using System;
using System.Collections.Generic;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utils;
using Renrotec.Reporting.Application.Interface;
using Renrotec.Reporting.Domain.DTO.Entities;
using Renrotec.Reporting.Domain.Model;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using CyvoFen.Toolbox;
using Location = Renrotec.Reporting.Domain.DTO.Entities.Location;

namespace Renrotec.WebServices.ReportingService
{
    /// <summary>
    /// Implements IReportHandlerService over data already held in memory, so there is no database
    /// connection or session cache to manage here.
    /// </summary>
    internal class InMemoryReportingService : IReportHandlerService
    {
        /// <summary>
        /// Answers the report, lookup and name queries of this class, so every call goes through
        /// the same configuration and sales data objects given to the constructor.
        /// </summary>
        private readonly ReportAggregate _reportAggregate;
        private readonly DataAggregate _dataAggregate;

        /// <summary>
        /// Both aggregates receive the same salesData instance, so they read from one shared sales
        /// source.
        /// </summary>
        public InMemoryReportingService(InMemoryConfigurationData config, InMemorySalesData salesData)
        {
            _reportAggregate = new ReportAggregate(config, salesData);
            _dataAggregate = new DataAggregate(salesData);
        }

        /// <summary>
        /// There is no database pointer to refresh for in-memory data, so calling this any number
        /// of times has no effect.
        /// </summary>
        public void RefreshRenrotecDatabasePointer()
        {
            // Nothing to do
        }

        /// <summary>
        /// There is no session cache to expire here, and businessDate is ignored.
        /// </summary>
        public void ExpireUserSessionCache(DateTime businessDate)
        {
            // Nothing to do
        }

        /// <summary>
        /// No reporting database file backs this service, so callers that use the path must handle
        /// null.
        /// </summary>
        public string GetReportingDatabasePath() => null;

        #region Dsr

        /// <summary>
        /// Returns the DSR for the date range; how the range bounds are treated is decided by the
        /// aggregate.
        /// </summary>
        public DsrData GetDsr(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetDsr(startDate, endDate);
        }

        /// <summary>
        /// Same range query as GetDsr, with labor figures included by the aggregate.
        /// </summary>
        public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetDsrAndLabor(startDate, endDate);
        }

        /// <summary>
        /// Narrows the DSR to the given owner ids; the list is passed through unchanged.
        /// </summary>
        public DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return _reportAggregate.GetDsrByOwnerIds(startDate, endDate, ownerIds);
        }

        /// <summary>
        /// Owner-filtered DSR that also carries labor data.
        /// </summary>
        public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return _reportAggregate.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds);
        }

        /// <summary>
        /// Applies the owner filter and the location filter together in the aggregate.
        /// </summary>
        public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return _reportAggregate.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
        }

        /// <summary>
        /// Combined owner and location filter, with labor included.
        /// </summary>
        public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return _reportAggregate.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
        }

        /// <summary>
        /// Narrows the DSR to the listed locations only.
        /// </summary>
        public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return _reportAggregate.GetDsrByLocationIds(startDate, endDate, locationIds);
        }

        /// <summary>
        /// Location-filtered DSR with labor data.
        /// </summary>
        public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return _reportAggregate.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds);
        }

        public DsrData GetDsrByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            return _reportAggregate.GetDsrAndLaborByTeamNumbers(startDate, endDate, teamNumbers);
        }

        /// <summary>
        /// Team numbers are ints, not Guids, and are combined with the location filter.
        /// </summary>
        public DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            return _reportAggregate.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds);
        }

        /// <summary>
        /// The drawers map is keyed by a pair of Guids with a string value and is handed over as
        /// is. The argument order, with drawers first, is kept in the aggregate call.
        /// </summary>
        public DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetDsrByDrawers(drawers, startDate, endDate);
        }

        #endregion

        /// <summary>
        /// Lists the Guid owners of user sessions in the range, which can feed the owner-filtered
        /// DSR queries.
        /// </summary>
        public List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate) => _reportAggregate.GetUserSessionOwners(startDate, endDate);

        public List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetCategorySales(startDate, endDate);
        }

        /// <summary>
        /// Category sales broken down by component categories instead of menu item categories.
        /// </summary>
        public List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetComponentCategorySales(startDate, endDate);
        }

        /// <summary>
        /// Per-item sales for the range, taken directly from the aggregate.
        /// </summary>
        public List<ItemSale> GetItemSales(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetItemSales(startDate, endDate);
        }

        #region Payment

        /// <summary>
        /// Payment totals for the range, computed by the aggregate.
        /// </summary>
        public PaymentData GetPaymentData(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetPaymentData(startDate, endDate);
        }

        #endregion

        public PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetPaidoutData(startDate, endDate);
        }

        #region Adjustments

        /// <summary>
        /// Adjustment summaries; GetAdjustmentDetails returns the per-line breakdown for the same
        /// range.
        /// </summary>
        public List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetAdjustments(startDate, endDate);
        }

        public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetAdjustmentDetails(startDate, endDate);
        }

        #endregion

        #region Labor

        /// <summary>
        /// The pay period is identified by its end date, and oneWeekPayPeriod is forwarded so the
        /// aggregate can choose the period length.
        /// </summary>
        public List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod)
        {
            return _reportAggregate.GetPayroll(payPeriodEndDate, oneWeekPayPeriod);
        }

        /// <summary>
        /// Time records for the pay period that ends on payPeriodEndDate.
        /// </summary>
        public List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate)
        {
            return _reportAggregate.GetTimeKeeping(payPeriodEndDate);
        }

        /// <summary>
        /// Hourly sales and labor for one business date, restricted to the given job ids.
        /// </summary>
        public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds)
        {
            return _reportAggregate.GetHourlySalesAndLabor(businessDate, jobIds);
        }

        /// <summary>
        /// Comes from the static ServerSystemSetting, not from the configuration passed to the
        /// constructor.
        /// </summary>
        public bool IncludeChargedTipsInCashOwed()
        {
            return ServerSystemSetting.IncludeChargedTipsInCashOwed;
        }

        #endregion

        #region Sales

        public string GetMenuItemName(Guid id) => _reportAggregate.GetMenuItemName(id);

        /// <inheritdoc />
        public string GetMenuItemItemCategoryName(Guid id)
        {
            // Works in two steps: it first looks up the menu item's category id, then the name of
            // that category. For example, an item in category C yields C's name. What happens for
            // an unknown item is decided by the aggregate.
            return _reportAggregate.GetMenuItemCategoryNameById(_reportAggregate.GetMenuItemMenuItemCategoryId(id));
        }

        /// <inheritdoc />
        public int GetMenuItemDisplayOrder(Guid id)
        {
            return _reportAggregate.GetMenuItemDisplayOrder(id);
        }

        /// <inheritdoc />
        public int GetMenuItemMenuItemCategoryDisplayOrder(Guid id)
        {
            return _reportAggregate.GetMenuItemMenuItemCategoryDisplayOrder(id);
        }

        /// <inheritdoc />
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            // Maps each menu item category id to the ids of the menu items in it.
            return _reportAggregate.GetMenuItemIdsByMenuItemCategoryId();
        }

        /// <inheritdoc />
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            // The same grouping as above, but keyed by sales category id.
            return _reportAggregate.GetMenuItemIdsBySalesCategoryId();
        }

        /// <inheritdoc />
        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            return _reportAggregate.GetMenuItemMenuItemCategoryId(menuItemId);
        }

        /// <summary>
        /// Menu items sorted by name; the sorting is done in the aggregate.
        /// </summary>
        public List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            return _reportAggregate.GetListOfMenuItemsOrderByName();
        }

        public string GetMenuItemCategoryNameById(Guid id)
        {
            return _reportAggregate.GetMenuItemCategoryNameById(id);
        }

        #endregion Sales

        #region User

        public string GetMenuName(Guid id) => _reportAggregate.GetMenuName(id);

        /// <summary>
        /// A null id returns null without querying the aggregate. Otherwise the unwrapped Guid is
        /// looked up.
        /// </summary>
        public string GetUserNameById(Guid? id)
        {
            return id.HasValue
                ? _reportAggregate.GetUserNameById(id.Value)
                : null;
        }

        /// <summary>
        /// Follows the same null short-circuit as GetUserNameById, for the user's key code.
        /// </summary>
        public string GetUserKeyCodeById(Guid? id)
        {
            return id.HasValue
                ? _reportAggregate.GetUserKeyCodeById(id.Value)
                : null;
        }

        public List<User> GetUsersOrderByName()
        {
            return _reportAggregate.GetUsersOrderByName();
        }

        #endregion User

        #region DayParts

        /// <summary>
        /// Day parts sorted by name; PricingOverrides below come from the same aggregate.
        /// </summary>
        public List<DayPart> GetListOfDayPartsOrderByName()
        {
            return _reportAggregate.GetListOfDayPartsOrderByName();
        }

        /// <inheritdoc />
        public List<PricingOverride> GetListOfPricingOverridesByName()
        {
            return _reportAggregate.GetListOfPricingOverridesByName();
        }

        #endregion DayParts

        #region Locations

        /// <summary>
        /// Areas sorted by name, returned as an IEnumerable rather than a List.
        /// </summary>
        public IEnumerable<Area> GetListOfAreasOrderByName()
        {
            return _reportAggregate.GetListOfAreasOrderByName();
        }

        /// <summary>
        /// Resolves a location to the id of its area; GetAreaNameByLocationId returns that area's
        /// name.
        /// </summary>
        public Guid GetAreaIdByLocationId(Guid id)
        {
            return _reportAggregate.GetAreaIdByLocationId(id);
        }

        public string GetAreaNameByLocationId(Guid id)
        {
            return _reportAggregate.GetAreaNameByLocationId(id);
        }

        public List<Location> GetListOfLocationsOrderByName()
        {
            return _reportAggregate.GetListOfLocationsOrderByName();
        }

        public string GetLocationNameById(Guid id)
        {
            return _reportAggregate.GetLocationNameById(id);
        }

        #endregion Locations

        #region Components

        public string GetComponentNameById(Guid id) => _reportAggregate.GetComponentNameById(id);

        /// <inheritdoc />
        public int GetComponentDisplayOrder(Guid id)
        {
            return _reportAggregate.GetComponentDisplayOrder(id);
        }

        /// <inheritdoc />
        public int GetComponentComponentCategoryDisplayOrderById(Guid id)
        {
            return _reportAggregate.GetComponentComponentCategoryDisplayOrderById(id);
        }

        /// <inheritdoc />
        public string GetComponentComponentCategoryDescriptionById(Guid id)
        {
            return _reportAggregate.GetComponentComponentCategoryDescriptionById(id);
        }

        #endregion Components

        #region Adjustment Types and Reasons

        /// <summary>
        /// Goes from an adjustment reason id to the name of the type that reason belongs to.
        /// </summary>
        public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid id)
        {
            return _reportAggregate.GetAdjustmentTypeNameByAdjustmentReasonId(id);
        }

        public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid id)
        {
            return _reportAggregate.GetAdjustmentReasonDescriptionByAdjustmentReasonId(id);
        }

        /// <summary>
        /// Forwards to the aggregate's GetAdjustmentTypes.
        /// </summary>
        public List<AdjustmentType> GetAdjutmentTypes()
        {
            return _reportAggregate.GetAdjustmentTypes();
        }

        /// <summary>
        /// Returns only the reasons under the given adjustment type id.
        /// </summary>
        public List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            return _reportAggregate.GetAdjustmentReasonsByType(adjustmentTypeId);
        }

        #endregion

        #region ServingOption

        public string GetServingOptionName(Guid id) => _reportAggregate.GetServingOptionName(id);

        /// <summary>
        /// Looks up the category name of a serving option by the option's id.
        /// </summary>
        public string GetServingOptionCategoryName(Guid id) => _reportAggregate.GetServingOptionCategoryName(id);

        #endregion ServingOption

        #region Job

        public string GetJobNameById(Guid id)
        {
            return _reportAggregate.GetJobNameById(id);
        }

        /// <summary>
        /// Rate with no date given; the overload below passes a business date to the same aggregate
        /// method.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            return _reportAggregate.GetUserJobRate(userId, jobId);
        }

        /// <summary>
        /// The extra businessDate argument selects the date-aware GetUserJobRate overload in the
        /// aggregate.
        /// </summary>
        public decimal GetUserJobRateByBusinessDate(Guid userId, Guid jobId, DateTime businessDate)
        {
            return _reportAggregate.GetUserJobRate(userId, jobId, businessDate);
        }

        #endregion

        #region Payments

        public string GetPaymentOptionName(Guid id)
        {
            return _reportAggregate.GetPaymentOptionName(id);
        }

        #endregion

        #region SalesCategory

        public string GetSalesCategoryNameById(Guid id)
        {
            return _reportAggregate.GetSalesCategoryNameById(id);
        }

        /// <summary>
        /// Resolves the sales category name starting from a menu item id instead of a category id.
        /// </summary>
        public string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            return _reportAggregate.GetSalesCategoryNameByMenuItemId(id);
        }

        /// <inheritdoc />
        public List<Guid> GetSalesCategoryIdsExcludedForTipShare()
        {
            throw new System.NotImplementedException();
        }

        #endregion

        /// <summary>
        /// The site name comes from the configuration data held by the aggregate.
        /// </summary>
        public string GetSiteName()
        {
            return _reportAggregate.GetSiteName();
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.UserSessions.UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashsoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public Dictionary<Guid, CyvoFen.Reporting.BI.DTO.TimeClock.TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public DateTime GetBusinessDayByDateTime(DateTime dateTime)
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public CyvoFen.Reporting.BI.DTO.TimeClock.OvertimeRulesType GetOvertimeRulesType()
        {
            throw new NotImplementedException();
        }

        /// <inheritdoc />
        public CyvoFen.Reporting.BI.DTO.TimeClock.OvertimeRules GetOvertimeRules()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Forwards to the aggregate's GetTipShareSales, passing the range, the check ids and the
        /// user id unchanged.
        /// </summary>
        public TipShareSales GetTipShareQualifyingSales(DateTime startDate, DateTime endDate, List<Guid> checkIds, Guid userId)
        {
            return _reportAggregate.GetTipShareSales(startDate, endDate, checkIds, userId);
        }

        /// <summary>
        /// At-a-glance summary built entirely by the aggregate.
        /// </summary>
        public Glance GetGlance()
        {
            return _reportAggregate.GetGlance();
        }

        /// <summary>
        /// Team session owners are team numbers (ints), which can feed
        /// GetDsrAndLaborByTeamNumbersAndLocationIds.
        /// </summary>
        public List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate) => _reportAggregate.GetTeamSessionOwners(startDate, endDate);

        /// <summary>
        /// Per-team recap rows for the date range.
        /// </summary>
        public List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate)
        {
            return _reportAggregate.GetTeamsRecap(startDate, endDate);
        }
    }
}
