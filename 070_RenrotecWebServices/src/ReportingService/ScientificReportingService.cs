/*
 * Wraps two IReportHandlerService instances and routes each member through one of two patterns.
 * Report methods build a Science.Experiment named after the method: Use registers the control's
 * call, Try registers the candidate's call with the same captured arguments, and Compare hands
 * both to the shared ReportComparer. Lookup, configuration and cache members call only the
 * control, as do a few date-range reports such as GetTeamsRecap and GetUserSessionOwners, so the
 * candidate is never asked for them. Beyond the two service references and the comparer, no state
 * is kept.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Renrotec.Reporting.Domain.DTO.Entities;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using Entities = CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using Labor = CyvoFen.Reporting.BI.DTO.TimeClock;
using System.Reflection;
using CyvoFen.Toolbox.Scientist;
using Renrotec.Reporting.Application.Interface;
using log4net;

namespace Renrotec.WebServices.ReportingService
{
    /// <summary>
    /// Serves every report from the reporting service (the control) and, for the reports
    /// ReportComparer knows, also computes them in memory (the candidate) and logs where the two
    /// differ; callers always get the control's answer.
    /// </summary>
    internal class ScientificReportingService : IReportHandlerService
    {
        /// <summary>
        /// One comparer instance serves every experiment in every instance of this class, so
        /// concurrent calls share it. It is passed to Compare for every result type used here, from
        /// DsrData to TipShareSales.
        /// </summary>
        private static readonly ReportComparer Comparer = new ReportComparer();

        /// <summary>
        /// Every member of the interface reaches this reference, either inside experiment.Use or as
        /// a direct pass-through.
        /// </summary>
        private readonly IReportHandlerService _control;
        /// <summary>
        /// Reached only inside experiment.Try lambdas. Since RefreshRenrotecDatabasePointer and
        /// ExpireUserSessionCache go only to the control, nothing in this class refreshes or
        /// expires anything on the candidate.
        /// </summary>
        private readonly IReportHandlerService _candidate;

        /// <summary>
        /// Both services are stored as given, without null checks. A null control fails on the
        /// first call of any member; a null candidate fails only when an experiment invokes its Try
        /// lambda.
        /// </summary>
        public ScientificReportingService(IReportHandlerService control, IReportHandlerService candidate)
        {
            _control = control;
            _candidate = candidate;
        }

        /// <summary>
        /// Both lambdas capture startDate and endDate, so the control and the candidate are asked
        /// for the same range. As in every experiment below, the experiment name is the method's
        /// own name.
        /// </summary>
        public DsrData GetDsr(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<DsrData>("GetDsr", experiment =>
            {
                // Each lambda only wraps the call. When the two lambdas run, and in what order, is
                // up to Science.Experiment.
                experiment.Use(() => _control.GetDsr(startDate, endDate));
                experiment.Try(() => _candidate.GetDsr(startDate, endDate));
                // The comparer receives the two DsrData results and decides whether they count as
                // equal.
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Same shape as GetDsr; only the called member and the experiment name differ, so the two
        /// reports are compared as separate experiments.
        /// </summary>
        public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<DsrData>("GetDsrAndLabor", experiment =>
            {
                experiment.Use(() => _control.GetDsrAndLabor(startDate, endDate));
                experiment.Try(() => _candidate.GetDsrAndLabor(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// ownerIds is captured by reference, so the control and the candidate receive the very
        /// same List&lt;Guid&gt; instance.
        /// </summary>
        public DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return Science.Experiment<DsrData>("GetDsrByOwnerIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrByOwnerIds(startDate, endDate, ownerIds));
                experiment.Try(() => _candidate.GetDsrByOwnerIds(startDate, endDate, ownerIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Combines the labor variant with the owner filter; the one ownerIds list instance again
        /// goes to both services.
        /// </summary>
        public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds)
        {
            return Science.Experiment<DsrData>("GetDsrAndLaborByOwnerIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds));
                experiment.Try(() => _candidate.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Both ownerIds and locationIds are shared as single instances between the two calls, and
        /// their order is passed through unchanged.
        /// </summary>
        public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return Science.Experiment<DsrData>("GetDsrByOwnerIdsAndLocationIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds));
                experiment.Try(() => _candidate.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Same as the method above, with labor included; all four arguments are captured once and
        /// used for both calls.
        /// </summary>
        public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds)
        {
            return Science.Experiment<DsrData>("GetDsrAndLaborByOwnerIdsAndLocationIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds));
                experiment.Try(() => _candidate.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// The drawers dictionary, keyed by a pair of Guids, comes first here, unlike the
        /// date-first order of the other DSR methods; the same dictionary instance goes to both
        /// services.
        /// </summary>
        public DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<DsrData>("GetDsrByDrawers", experiment =>
            {
                experiment.Use(() => _control.GetDsrByDrawers(drawers, startDate, endDate));
                experiment.Try(() => _candidate.GetDsrByDrawers(drawers, startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Location-only filter; one locationIds list instance goes to both the control and the
        /// candidate.
        /// </summary>
        public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return Science.Experiment<DsrData>("GetDsrByLocationIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrByLocationIds(startDate, endDate, locationIds));
                experiment.Try(() => _candidate.GetDsrByLocationIds(startDate, endDate, locationIds));
                experiment.Compare(Comparer);
            });
        }

        public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds)
        {
            return Science.Experiment<DsrData>("GetDsrAndLaborByLocationIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds));
                experiment.Try(() => _candidate.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Team numbers are ints rather than Guids; as elsewhere, the one list instance goes to
        /// both services.
        /// </summary>
        public DsrData GetDsrByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers)
        {
            return Science.Experiment<DsrData>("GetDsrByTeamNumbers", experiment =>
            {
                experiment.Use(() => _control.GetDsrByTeamNumbers(startDate, endDate, teamNumbers));
                experiment.Try(() => _candidate.GetDsrByTeamNumbers(startDate, endDate, teamNumbers));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// The only DSR experiment that mixes team numbers with location ids; both lists are
        /// captured and passed unchanged to each side.
        /// </summary>
        public DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds)
        {
            return Science.Experiment<DsrData>("GetDsrAndLaborByTeamNumbersAndLocationIds", experiment =>
            {
                experiment.Use(() => _control.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds));
                experiment.Try(() => _candidate.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Takes a date range like the reports but goes to the control only, so no candidate call
        /// or comparison happens.
        /// </summary>
        public List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate)
        {
            return _control.GetUserSessionOwners(startDate, endDate);
        }

        /// <summary>
        /// List results go to the same Comparer instance as single-object results, so the comparer
        /// also decides how two lists of category rows are matched.
        /// </summary>
        public List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<List<CategorySalesData>>("GetCategorySales", experiment =>
            {
                experiment.Use(() => _control.GetCategorySales(startDate, endDate));
                experiment.Try(() => _candidate.GetCategorySales(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Same pattern as GetCategorySales, for the component categories, under its own experiment
        /// name.
        /// </summary>
        public List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<List<CategorySalesData>>("GetComponentCategorySales", experiment =>
            {
                experiment.Use(() => _control.GetComponentCategorySales(startDate, endDate));
                experiment.Try(() => _candidate.GetComponentCategorySales(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// The item type is written with its full namespace in both the return type and the
        /// experiment's type argument, so both name the same ItemSale type.
        /// </summary>
        public List<CyvoFen.Core.DTO.Reporting.Sales.ItemSale> GetItemSales(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<List<CyvoFen.Core.DTO.Reporting.Sales.ItemSale>>("GetItemSales", experiment =>
            {
                experiment.Use(() => _control.GetItemSales(startDate, endDate));
                experiment.Try(() => _candidate.GetItemSales(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Payment totals for the range are compared as one PaymentData object per side.
        /// </summary>
        public PaymentData GetPaymentData(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<PaymentData>("GetPaymentData", experiment =>
            {
                experiment.Use(() => _control.GetPaymentData(startDate, endDate));
                experiment.Try(() => _candidate.GetPaymentData(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Paid-out data for the same range; the two PaidoutData results go to the shared comparer.
        /// </summary>
        public PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<PaidoutData>("GetPaidoutData", experiment =>
            {
                experiment.Use(() => _control.GetPaidoutData(startDate, endDate));
                experiment.Try(() => _candidate.GetPaidoutData(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Adjustments and the adjustment details below run as two separate experiments, so a
        /// difference in one does not show up under the other's name.
        /// </summary>
        public List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<List<Adjustment>>("GetAdjustments", experiment =>
            {
                experiment.Use(() => _control.GetAdjustments(startDate, endDate));
                experiment.Try(() => _candidate.GetAdjustments(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate)
        {
            return Science.Experiment<List<AdjustmentDetail>>("GetAdjustmentDetails", experiment =>
            {
                experiment.Use(() => _control.GetAdjustmentDetails(startDate, endDate));
                experiment.Try(() => _candidate.GetAdjustmentDetails(startDate, endDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// The pay period is identified by its end date and the oneWeekPayPeriod flag rather than
        /// by a start and end; both values go unchanged to each side.
        /// </summary>
        public List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod)
        {
            return Science.Experiment<List<PayRecordSummary>>("GetPayroll", experiment =>
            {
                experiment.Use(() => _control.GetPayroll(payPeriodEndDate, oneWeekPayPeriod));
                experiment.Try(() => _candidate.GetPayroll(payPeriodEndDate, oneWeekPayPeriod));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// Time keeping takes only the pay period end date, with no length flag, unlike GetPayroll
        /// above.
        /// </summary>
        public List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate)
        {
            return Science.Experiment<List<TimeRecordSummary>>("GetTimeKeeping", experiment =>
            {
                experiment.Use(() => _control.GetTimeKeeping(payPeriodEndDate));
                experiment.Try(() => _candidate.GetTimeKeeping(payPeriodEndDate));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// One business date plus a list of job ids; the same jobIds instance is passed to both
        /// services.
        /// </summary>
        public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds)
        {
            return Science.Experiment<HourlySummary>("GetHourlySalesAndLabor", experiment =>
            {
                experiment.Use(() => _control.GetHourlySalesAndLabor(businessDate, jobIds));
                experiment.Try(() => _candidate.GetHourlySalesAndLabor(businessDate, jobIds));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// From here down to the overtime rules, each member returns the control's value unchanged,
        /// with no candidate call or comparison.
        /// </summary>
        public string GetMenuItemName(Guid Id)
        {
            return _control.GetMenuItemName(Id);
        }

        public string GetMenuItemItemCategoryName(Guid Id)
        {
            return _control.GetMenuItemItemCategoryName(Id);
        }

        public int GetMenuItemDisplayOrder(Guid Id)
        {
            return _control.GetMenuItemDisplayOrder(Id);
        }

        public int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id)
        {
            return _control.GetMenuItemMenuItemCategoryDisplayOrder(Id);
        }

        /// <summary>
        /// The dictionary comes straight from the control; this class makes no copy of it.
        /// </summary>
        public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId()
        {
            return _control.GetMenuItemIdsByMenuItemCategoryId();
        }

        public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId()
        {
            return _control.GetMenuItemIdsBySalesCategoryId();
        }

        public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId)
        {
            return _control.GetMenuItemMenuItemCategoryId(menuItemId);
        }

        public List<MenuItem> GetListOfMenuItemsOrderByName()
        {
            return _control.GetListOfMenuItemsOrderByName();
        }

        public string GetMenuItemCategoryNameById(Guid Id)
        {
            return _control.GetMenuItemCategoryNameById(Id);
        }

        public string GetMenuName(Guid Id)
        {
            return _control.GetMenuName(Id);
        }

        /// <summary>
        /// The nullable id is passed through as is, so how a null id is answered is up to the
        /// control.
        /// </summary>
        public string GetUserNameById(Guid? id)
        {
            return _control.GetUserNameById(id);
        }

        public string GetUserKeyCodeById(Guid? Id)
        {
            return _control.GetUserKeyCodeById(Id);
        }

        public List<User> GetUsersOrderByName()
        {
            return _control.GetUsersOrderByName();
        }

        public List<DayPart> GetListOfDayPartsOrderByName()
        {
            return _control.GetListOfDayPartsOrderByName();
        }

        public List<PricingOverride> GetListOfPricingOverridesByName()
        {
            return _control.GetListOfPricingOverridesByName();
        }

        public IEnumerable<Area> GetListOfAreasOrderByName()
        {
            return _control.GetListOfAreasOrderByName();
        }

        public Guid GetAreaIdByLocationId(Guid Id)
        {
            return _control.GetAreaIdByLocationId(Id);
        }

        public string GetAreaNameByLocationId(Guid Id)
        {
            return _control.GetAreaNameByLocationId(Id);
        }

        public List<Location> GetListOfLocationsOrderByName()
        {
            return _control.GetListOfLocationsOrderByName();
        }

        public string GetLocationNameById(Guid guid)
        {
            return _control.GetLocationNameById(guid);
        }

        public string GetComponentNameById(Guid Id)
        {
            return _control.GetComponentNameById(Id);
        }

        public int GetComponentDisplayOrder(Guid Id)
        {
            return _control.GetComponentDisplayOrder(Id);
        }

        public int GetComponentComponentCategoryDisplayOrderById(Guid Id)
        {
            return _control.GetComponentComponentCategoryDisplayOrderById(Id);
        }

        public string GetComponentComponentCategoryDescriptionById(Guid Id)
        {
            return _control.GetComponentComponentCategoryDescriptionById(Id);
        }

        public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id)
        {
            return _control.GetAdjustmentTypeNameByAdjustmentReasonId(Id);
        }

        public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id)
        {
            return _control.GetAdjustmentReasonDescriptionByAdjustmentReasonId(Id);
        }

        /// <summary>
        /// The member name is kept exactly as the interface spells it, since this method implements
        /// that interface member.
        /// </summary>
        public List<AdjustmentType> GetAdjutmentTypes()
        {
            return _control.GetAdjutmentTypes();
        }

        public List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId)
        {
            return _control.GetAdjustmentReasonsByType(adjustmentTypeId);
        }

        public string GetServingOptionName(Guid Id)
        {
            return _control.GetServingOptionName(Id);
        }

        public string GetServingOptionCategoryName(Guid Id)
        {
            return _control.GetServingOptionCategoryName(Id);
        }

        public string GetJobNameById(Guid Id)
        {
            return _control.GetJobNameById(Id);
        }

        public decimal GetUserJobRate(Guid userId, Guid jobId)
        {
            return _control.GetUserJobRate(userId, jobId);
        }

        public decimal GetUserJobRateByBusinessDate(Guid userId, Guid jobId, DateTime businessDate)
        {
            return _control.GetUserJobRateByBusinessDate(userId, jobId, businessDate);
        }

        public string GetPaymentOptionName(Guid Id)
        {
            return _control.GetPaymentOptionName(Id);
        }

        public string GetSalesCategoryNameById(Guid Id)
        {
            return _control.GetSalesCategoryNameById(Id);
        }

        public string GetSalesCategoryNameByMenuItemId(Guid id)
        {
            return _control.GetSalesCategoryNameByMenuItemId(id);
        }

        public List<Guid> GetSalesCategoryIdsExcludedForTipShare()
        {
            return _control.GetSalesCategoryIdsExcludedForTipShare();
        }

        public string GetSiteName()
        {
            return _control.GetSiteName();
        }

        /// <summary>
        /// Only the control is refreshed; this class does not forward the refresh to the candidate.
        /// </summary>
        public void RefreshRenrotecDatabasePointer()
        {
            _control.RefreshRenrotecDatabasePointer();
        }

        /// <summary>
        /// Expires the control's user-session cache for that one business date; the candidate is
        /// not called.
        /// </summary>
        public void ExpireUserSessionCache(DateTime businessDate)
        {
            _control.ExpireUserSessionCache(businessDate);
        }

        public string GetReportingDatabasePath()
        {
            return _control.GetReportingDatabasePath();
        }

        /// <summary>
        /// The sequence is returned as the control gives it; this class neither enumerates nor
        /// copies it.
        /// </summary>
        public IEnumerable<Entities.UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            return _control.GetUserSessionsByBusinessDates(startDate, endDate);
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashsoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            return _control.GetCashsoutsByBusinessDates(startDate, endDate);
        }

        public IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate)
        {
            return _control.GetPaidoutsByBusinessDates(startDate, endDate);
        }

        public Dictionary<Guid, Labor.TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate)
        {
            return _control.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate);
        }

        /// <summary>
        /// Date helpers such as this one and GetBusinessDayByDateTime come from the control alone,
        /// so both sides of an experiment are never asked to agree on them here.
        /// </summary>
        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            return _control.GetCurrentPayPeriodEndDateTime();
        }

        public DateTime GetBusinessDayByDateTime(DateTime dateTime)
        {
            return _control.GetBusinessDayByDateTime(dateTime);
        }

        public OvertimeRulesType GetOvertimeRulesType()
        {
            return _control.GetOvertimeRulesType();
        }

        public OvertimeRules GetOvertimeRules()
        {
            return _control.GetOvertimeRules();
        }

        /// <summary>
        /// The last experiment in the class: all four arguments, including the shared checkIds list
        /// and the userId, go unchanged to both services.
        /// </summary>
        public TipShareSales GetTipShareQualifyingSales(DateTime startDate, DateTime endDate, List<Guid> checkIds, Guid userId)
        {
            return Science.Experiment<TipShareSales>("GetTipShareQualifyingSales", experiment =>
            {
                experiment.Use(() => _control.GetTipShareQualifyingSales(startDate, endDate, checkIds, userId));
                experiment.Try(() => _candidate.GetTipShareQualifyingSales(startDate, endDate, checkIds, userId));
                experiment.Compare(Comparer);
            });
        }

        /// <summary>
        /// The glance summary comes from the control alone, with no experiment.
        /// </summary>
        public Glance GetGlance()
        {
            return _control.GetGlance();
        }

        public List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate)
        {
            return _control.GetTeamSessionOwners(startDate, endDate);
        }

        /// <summary>
        /// The teams recap returns report rows for a date range but is not compared; only the
        /// control is called.
        /// </summary>
        public List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate)
        {
            return _control.GetTeamsRecap(startDate, endDate);
        }

        /// <summary>
        /// A configuration flag, read from the control only.
        /// </summary>
        public bool IncludeChargedTipsInCashOwed()
        {
            return _control.IncludeChargedTipsInCashOwed();
        }
    }
}
