using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AutoMapper;
using Renrotec.Reporting.Domain.DTO.Entities;
using Renrotec.Reporting.Domain.Model.Aggregates;
using log4net;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using Dsr = Renrotec.Reporting.Domain.Model.Aggregates.Dsr;

namespace Renrotec.Reporting.Domain.Model
{
    /// <summary>
    /// Entry point for reports. Configuration lookups are passed straight to the configuration
    /// data, list lookups are mapped from DAL types to report entities, and each report call builds
    /// a fresh Dsr, Sales, Payments, Paidouts, Adjustments, Labor, Cashout or Teams aggregate from
    /// the same two dependencies. Because no aggregate instance is reused, nothing is carried over
    /// between report calls.
    /// </summary>
    public class ReportAggregate
    {
        static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        readonly IConfigurationData _configuration;
        readonly ISalesDataAccessor _salesData;

        /// <summary>
        /// Built once per AppDomain in the static constructor and shared by every instance. The
        /// setter is private so callers cannot swap in a mapper lacking these profiles.
        /// </summary>
        public static IMapper Mapper { get; private set; }

        /// <summary>
        /// Both profiles must be registered here. A Map call whose type pair neither profile
        /// defines fails when it runs, not when it compiles.
        /// </summary>
        static ReportAggregate()
        {
            Mapper = new MapperConfiguration(
                config =>
                {
                    config.AddProfile<ReportAggregateProfile>();
                    config.AddProfile<BIEntitiesMappingProfile>();
                })
                .CreateMapper();
        }

        public ReportAggregate(IConfigurationData configuration, ISalesDataAccessor salesData)
        {
            _configuration = configuration;
            _salesData = salesData;
        }

        public string GetMenuItemName(Guid Id)
        {
            return _configuration.GetMenuItemName(Id);
        }

        public string GetMenuItemItemCategoryName(Guid Id)
        {
            return _configuration.GetMenuItemItemCategoryName(Id);
        }

        public int GetMenuItemDisplayOrder(Guid Id)
        {
            return _configuration.GetMenuItemDisplayOrder(Id);
        }

        public int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id)
        {
            return _configuration.GetMenuItemMenuItemCategoryDisplayOrder(Id);
        }

        /// <summary>
        /// Sort order is left to the configuration call; mapping a List to a List keeps the element
        /// order.
        /// </summary>
        public List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            var ret = _configuration.GetListOfMenuItemsOrderByName();
            return Mapper.Map<List<DAL.MenuItem>, List<MenuItem>>(ret);
        }

        public string GetMenuItemCategoryNameById(Guid Id)
        {
            return _configuration.GetMenuItemCategoryNameById(Id);
        }

        public string GetUserNameById(Guid id)
        {
            return _configuration.GetUserNameById(id);
        }

        public string GetUserKeyCodeById(Guid Id)
        {
            return _configuration.GetUserKeyCodeById(Id);
        }

        public List<User> GetUsersOrderByName()
        {
            return Mapper.Map<List<DAL.User>, List<User>>(_configuration.GetUsersOrderByName());
        }

        public List<DayPart> GetListOfDayPartsOrderByName()
        {
            return Mapper.Map<List<DAL.DayPart>, List<DayPart>>(_configuration.GetListOfDayPartsOrderByName());
        }

        public List<PricingOverride> GetListOfPricingOverridesByName()
        {
            return Mapper.Map<List<DAL.PricingOverride>, List<PricingOverride>>(_configuration.GetListOfPricingOverridesByName());
        }

        /// <summary>
        /// The source type is IEnumerable here, unlike the other list lookups, so this type pair
        /// has to be mapped from IEnumerable to List.
        /// </summary>
        public List<Area> GetListOfAreasOrderByName()
        {
            return Mapper.Map<IEnumerable<DAL.Area>, List<Area>>(_configuration.GetListOfAreasOrderByName());
        }

        public Guid GetAreaIdByLocationId(Guid Id)
        {
            return _configuration.GetAreaIdByLocationId(Id);
        }

        public string GetAreaNameByLocationId(Guid Id)
        {
            return _configuration.GetAreaNameByLocationId(Id);
        }

        public List<Location> GetListOfLocationsOrderByName()
        {
            return Mapper.Map<List<DAL.Location>, List<Location>>(_configuration.GetListOfLocationsOrderByName());
        }

        public string GetLocationNameById(Guid Id)
        {
            return _configuration.GetLocationNameById(Id);
        }

        public string GetComponentNameById(Guid Id)
        {
            return _configuration.GetComponentNameById(Id);
        }

        public int GetComponentDisplayOrder(Guid Id)
        {
            return _configuration.GetComponentDisplayOrder(Id);
        }

        public int GetComponentComponentCategoryDisplayOrderById(Guid Id)
        {
            return _configuration.GetComponentComponentCategoryDisplayOrderById(Id);
        }

        public string GetComponentComponentCategoryDescriptionById(Guid Id)
        {
            return _configuration.GetComponentComponentCategoryDescriptionById(Id);
        }

        public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id)
        {
            return _configuration.GetAdjustmentTypeNameByAdjustmentReasonId(Id);
        }

        public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id)
        {
            return _configuration.GetAdjustmentReasonDescriptionByAdjustmentReasonId(Id);
        }

        public string GetServingOptionName(Guid Id)
        {
            return _configuration.GetServingOptionName(Id);
        }

        public string GetServingOptionCategoryName(Guid Id)
        {
            return _configuration.GetServingOptionCategoryName(Id);
        }

        public string GetJobNameById(Guid Id)
        {
            return _configuration.GetJobNameById(Id);
        }

        /// <summary>
        /// Takes no date. The overload below also takes a business date, for rates that differ by
        /// day.
        /// </summary>
        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            return _configuration.GetUserJobRate(userId, jobId);
        }

        public decimal GetUserJobRate(Guid userId, Guid jobId, DateTime businessDate)
        {
            return _configuration.GetUserJobRate(userId, jobId, businessDate);
        }

        public string GetPaymentOptionName(Guid Id)
        {
            return _configuration.GetPaymentOptionName(Id);
        }

        public string GetSalesCategoryNameById(Guid Id)
        {
            return _configuration.GetSalesCategoryNameById(Id);
        }

        public string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            return _configuration.GetSalesCategoryNameByMenuItemId(id);
        }

        /// <summary>
        /// ToList makes a new list on each call, so a caller can change the result without touching
        /// the configured set.
        /// </summary>
        public List<Guid> GetSalesCategoryIdsExcludedForTipShare()
        {
            return _configuration.SalesCategoryIdsExcludedForTipShare.ToList();
        }

        public string GetSiteName()
        {
            return _configuration.GetSiteName();
        }

        public List<AdjustmentType> GetAdjustmentTypes()
        {
            return Mapper.Map<List<DAL.AdjustmentType>, List<AdjustmentType>>(_configuration.GetAdjustmentTypes());
        }

        public List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            return Mapper.Map<List<DAL.AdjustmentReason>, List<AdjustmentReason>>(_configuration.GetAdjustmentReasonsByType(adjustmentTypeId));
        }

        public string GetMenuName(Guid id)
        {
            return _configuration.GetMenuName(id);
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            return _configuration.GetMenuItemIdsByMenuItemCategoryId();
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            return _configuration.GetMenuItemIdsBySalesCategoryId();
        }

        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            return _configuration.GetMenuItemMenuItemCategoryId(menuItemId);
        }

        /// <summary>
        /// The Dsr methods differ only in filter: owner ids, location ids, team numbers, or drawers
        /// keyed by a pair of Guids. The AndLabor forms also build labor data in the same DsrData.
        /// </summary>
        public DsrData GetDsr(DateTime startDate, DateTime endDate)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsr(startDate, endDate);
        }

        public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLabor(startDate, endDate);
        }

        public DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrByOwnerIds(startDate, endDate, ownerIds);
        }

        public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds);
        }

        public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
        }

        public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
        }

        public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrByLocationIds(startDate, endDate, locationIds);
        }

        public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLaborByLocationIds(startDate, endDate, locationIds);
        }

        public DsrData GetDsrAndLaborByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLaborByTeamNumbers(startDate, endDate, teamNumbers);
        }

        public DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds);
        }

        public DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate)
        {
            return new Dsr(_configuration, _salesData)
                .GetDsrByDrawers(drawers, startDate, endDate);
        }

        /// <summary>
        /// Returns the owners that have user sessions in the range, as Guids. GetTeamSessionOwners
        /// below returns team numbers as ints instead.
        /// </summary>
        public List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate)
        {
            return new Dsr(_configuration, _salesData)
                .GetUserSessionOwners(startDate, endDate);
        }

        public List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate)
        {
            return new Sales(_configuration, _salesData)
                .GetCategorySales(startDate, endDate);
        }

        public List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate)
        {
            return new Sales(_configuration, _salesData)
                .GetComponentCategorySales(startDate, endDate);
        }

        public List<ItemSale> GetItemSales(DateTime startDate, DateTime endDate)
        {
            return new Sales(_configuration, _salesData)
                .GetItemSales(startDate, endDate);
        }

        public PaymentData GetPaymentData(DateTime startDate, DateTime endDate)
        {
            return new Aggregates.Payments(_configuration, _salesData)
                .GetPaymentData(startDate, endDate);
        }

        public PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate)
        {
            return new Paidouts(_configuration, _salesData)
                .GetPaidoutData(startDate, endDate);
        }

        public List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate)
        {
            return new Aggregates.Adjustments(_configuration, _salesData)
                .GetAdjustments(startDate, endDate);
        }

        public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate)
        {
            return new Aggregates.Adjustments(_configuration, _salesData)
                .GetAdjustmentDetails(startDate, endDate);
        }

        /// <summary>
        /// oneWeekPayPeriod is handed to Labor as is; how it shapes the period ending on
        /// payPeriodEndDate is decided there.
        /// </summary>
        public List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod)
        {
            return new Labor(_configuration, _salesData)
                .GetPayroll(payPeriodEndDate, oneWeekPayPeriod);
        }

        public List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate)
        {
            return new Labor(_configuration, _salesData)
                .GetTimeKeeping(payPeriodEndDate);
        }

        /// <summary>
        /// Takes a single business date, not a range. The jobIds are passed through to Labor.
        /// </summary>
        public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds)
        {
            return new Labor(_configuration, _salesData)
                .GetHourlySalesAndLabor(businessDate, jobIds);
        }

        /// <summary>
        /// The check ids and user id are passed to the Cashout aggregate together with the date
        /// range.
        /// </summary>
        public TipShareSales GetTipShareSales(DateTime startDate, DateTime endDate, IEnumerable<Guid> checkIds, Guid userId)
        {
            return new Cashout(_configuration, _salesData)
                .GetTipShareSales(startDate, endDate, checkIds, userId);
        }

        public List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate)
        {
            return new Dsr(_configuration, _salesData)
                .GetTeamSessionOwners(startDate, endDate);
        }

        /// <summary>
        /// Takes no dates. The Dsr aggregate alone decides the period it covers.
        /// </summary>
        public Glance GetGlance()
        {
            return new Dsr(_configuration, _salesData)
                .GetGlance();
        }

        public List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate)
        {
            return new Teams(_configuration, _salesData)
                .GetTeamsRecap(startDate, endDate);
        }
    }
}
