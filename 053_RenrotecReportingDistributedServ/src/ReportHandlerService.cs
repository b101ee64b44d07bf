/*
 * Serves the reporting queries over WCF; most operations build a fresh aggregate on every call,
 * pass their arguments on unchanged and return its result as is. Report, lookup and tip-share
 * calls use a ReportAggregate, which gets configuration data built around ReportAggregate.Mapper
 * plus a WCF sales data accessor. Raw session, cashout, paid-out, time-card, pay-period and
 * overtime calls, and cache expiry, use a DataAggregate that holds only the sales accessor. The
 * logger is the class's only static field, so nothing in this class carries over between requests.
 * A few operations skip aggregates and read static settings or the DALHelper singleton.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Reporting.Application.Interface;
using Renrotec.Reporting.Domain.Model;
using Renrotec.Reporting.DistributedServices.ServiceHost.Configuration;
using Renrotec.Reporting.DistributedServices.ServiceHost.DataAccessor;
using Renrotec.Reporting.Domain.DTO.Entities;
using log4net;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.MoneyManagement;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using CyvoFen.Reporting.BI.DTO.TimeClock;
using Renrotec.Common.Utils;
using Entities = CyvoFen.Reporting.BI.DTO.Sales.UserSessions;
using Labor = CyvoFen.Reporting.BI.DTO.TimeClock;

namespace Renrotec.Reporting.DistributedServices.ServiceHost {
	/// <summary>
	/// PerCall makes WCF construct a new ReportHandlerService for each operation call, which is why
	/// no aggregate is kept in a field; Namespace sets the namespace used in the service's WSDL
	/// metadata.
	/// </summary>
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall,
		Namespace = "http://www.vendor.example/2011/12/Renrotec.Reporting")]
	public class ReportHandlerService : IReportHandlerService {
		/// <summary>
		/// Logger named after the declaring type, found by reflection; being static, it is shared
		/// by every per-call instance, and only GetAdjutmentTypes and
		/// RefreshRenrotecDatabasePointer use it.
		/// </summary>
		static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Builds the aggregate behind the report and lookup methods: configuration data is created
		/// around ReportAggregate.Mapper and paired with a new WcfSalesDataAccessor, so each call
		/// gets its own accessor.
		/// </summary>
		private ReportAggregate CreateReportAggregate() {
			var mapper = ReportAggregate.Mapper;
			var configurationData = new DALConfigurationData(mapper);
			var salesDataAccessor = new WcfSalesDataAccessor();

			return new ReportAggregate(configurationData,
				salesDataAccessor);
		}

		/// <summary>
		/// Builds the lighter aggregate for raw data and cache expiry; unlike CreateReportAggregate
		/// it takes no configuration data, only a new WcfSalesDataAccessor.
		/// </summary>
		private DataAggregate CreateDataAggregate() {
			var salesDataAccessor = new WcfSalesDataAccessor();

			return new DataAggregate(salesDataAccessor);
		}

		#region Report Methods

		/// <summary>
		/// The dates go through unchanged; how the range bounds are treated is decided inside
		/// ReportAggregate.GetDsr, not here.
		/// </summary>
		public DsrData GetDsr(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsr(startDate, endDate);
		}

		public DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLabor(startDate, endDate);
		}

		/// <summary>
		/// The ownerIds list is handed on as is, with no null or empty check here, so what an empty
		/// list means is decided by the aggregate.
		/// </summary>
		public DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrByOwnerIds(startDate, endDate, ownerIds);
		}

		public DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLaborByOwnerIds(startDate, endDate, ownerIds);
		}

		/// <summary>
		/// Both id lists are passed on unchanged and unchecked, as in GetDsrByOwnerIds.
		/// </summary>
		public DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
		}

		public DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLaborByOwnerIdsAndLocationIds(startDate, endDate, ownerIds, locationIds);
		}

		/// <summary>
		/// The drawers map, keyed by a pair of Guids with a string value, is forwarded unchanged;
		/// here the dates come after it, unlike in the other DSR methods.
		/// </summary>
		public DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrByDrawers(drawers, startDate, endDate);
		}

		/// <summary>
		/// Location-only filter; locationIds is forwarded without checks.
		/// </summary>
		public DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrByLocationIds(startDate, endDate, locationIds);
		}

		public DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLaborByLocationIds(startDate, endDate, locationIds);
		}

		/// <summary>
		/// Forwards to the aggregate's GetDsrAndLaborByTeamNumbers rather than a DSR-only method,
		/// so the returned DsrData comes from that query.
		/// </summary>
		public DsrData GetDsrByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLaborByTeamNumbers(startDate, endDate, teamNumbers);
		}

		/// <summary>
		/// Team numbers are ints, not Guids; both lists are passed on unchanged.
		/// </summary>
		public DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetDsrAndLaborByTeamNumbersAndLocationIds(startDate, endDate, teamNumbers, locationIds);
		}

		/// <summary>
		/// Owner Guids come back exactly as the aggregate computes them for the date range.
		/// </summary>
		public List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetUserSessionOwners(startDate, endDate);
		}

		public List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetCategorySales(startDate, endDate);
		}

		public List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetComponentCategorySales(startDate, endDate);
		}

		/// <summary>
		/// The fully qualified return type fixes which ItemSale is meant, whatever the other
		/// imported namespaces contain.
		/// </summary>
		public List<CyvoFen.Core.DTO.Reporting.Sales.ItemSale> GetItemSales(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetItemSales(startDate, endDate);
		}

		public PaymentData GetPaymentData(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetPaymentData(startDate, endDate);
		}

		public PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetPaidoutData(startDate, endDate);
		}

		public List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAdjustments(startDate, endDate);
		}

		public List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAdjustmentDetails(startDate, endDate);
		}

		/// <summary>
		/// oneWeekPayPeriod is passed through unchanged, leaving the handling of period length to
		/// the aggregate.
		/// </summary>
		public List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetPayroll(payPeriodEndDate, oneWeekPayPeriod);
		}

		/// <summary>
		/// Unlike GetPayroll, this takes only the period end date and no period-length flag.
		/// </summary>
		public List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetTimeKeeping(payPeriodEndDate);

		}

		/// <summary>
		/// jobIds is forwarded as is, together with the single business date.
		/// </summary>
		public HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetHourlySalesAndLabor(businessDate, jobIds);
		}

		/// <summary>
		/// Each name or display-order lookup from here on builds its own aggregate, so a client
		/// that resolves many ids causes one aggregate and one new accessor per call.
		/// </summary>
		public string GetMenuItemName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemName(Id);
		}

		public string GetMenuItemItemCategoryName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemItemCategoryName(Id);
		}

		public int GetMenuItemDisplayOrder(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemDisplayOrder(Id);
		}

		public int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemMenuItemCategoryDisplayOrder(Id);
		}

		public Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemIdsByMenuItemCategoryId();
		}

		public Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemIdsBySalesCategoryId();
		}

		public Guid GetMenuItemMenuItemCategoryId(Guid menuItemId) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemMenuItemCategoryId(menuItemId);
		}

		public List<MenuItem> GetListOfMenuItemsOrderByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetListOfMenuItemsOrderByName();
		}

		public string GetMenuItemCategoryNameById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuItemCategoryNameById(Id);
		}

		public string GetMenuName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetMenuName(Id);
		}

		/// <summary>
		/// A null id returns null without creating an aggregate; only an id with a value reaches
		/// the data layer.
		/// </summary>
		public string GetUserNameById(Guid? id) {
			if (id.HasValue) {
				var reportAggregate = CreateReportAggregate();

				return reportAggregate.GetUserNameById(id.Value);
			}

			return null;
		}

		/// <summary>
		/// Same null short-circuit as GetUserNameById.
		/// </summary>
		public string GetUserKeyCodeById(Guid? Id) {
			if (Id.HasValue) {
				var reportAggregate = CreateReportAggregate();

				return reportAggregate.GetUserKeyCodeById(Id.Value);
			}

			return null;
		}

		public List<User> GetUsersOrderByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetUsersOrderByName();
		}

		public List<DayPart> GetListOfDayPartsOrderByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetListOfDayPartsOrderByName();
		}

		public List<PricingOverride> GetListOfPricingOverridesByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetListOfPricingOverridesByName();
		}

		/// <summary>
		/// Returns IEnumerable rather than List, exactly as the aggregate hands it back.
		/// </summary>
		public IEnumerable<Area> GetListOfAreasOrderByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetListOfAreasOrderByName();
		}

		public Guid GetAreaIdByLocationId(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAreaIdByLocationId(Id);
		}

		public string GetAreaNameByLocationId(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAreaNameByLocationId(Id);
		}

		public List<Location> GetListOfLocationsOrderByName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetListOfLocationsOrderByName();
		}

		public string GetLocationNameById(Guid guid) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetLocationNameById(guid);
		}

		public string GetComponentNameById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetComponentNameById(Id);
		}

		public int GetComponentDisplayOrder(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetComponentDisplayOrder(Id);
		}

		public int GetComponentComponentCategoryDisplayOrderById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetComponentComponentCategoryDisplayOrderById(Id);
		}

		public string GetComponentComponentCategoryDescriptionById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetComponentComponentCategoryDescriptionById(Id);
		}

		public string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAdjustmentTypeNameByAdjustmentReasonId(Id);
		}

		public string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAdjustmentReasonDescriptionByAdjustmentReasonId(Id);
		}

		/// <summary>
		/// The only operation with its own error handling: any exception, including one thrown
		/// while the aggregate is built, is logged at Fatal and rethrown by a bare throw, which
		/// keeps the original stack trace.
		/// </summary>
		public List<AdjustmentType> GetAdjutmentTypes() {
			try {
				var reportAggregate = CreateReportAggregate();

				return reportAggregate.GetAdjustmentTypes();
			} catch (Exception ex) {
				Log.Fatal(ex);
				throw;
			}
		}

		public List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetAdjustmentReasonsByType(adjustmentTypeId);
		}

		public string GetServingOptionName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetServingOptionName(Id);
		}

		public string GetServingOptionCategoryName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetServingOptionCategoryName(Id);
		}

		public string GetJobNameById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetJobNameById(Id);
		}

		public decimal GetUserJobRate(Guid userId, Guid jobId) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetUserJobRate(userId, jobId);
		}

		/// <summary>
		/// Calls the three-argument GetUserJobRate overload, which adds businessDate to the user
		/// and job ids used by GetUserJobRate above.
		/// </summary>
		public decimal GetUserJobRateByBusinessDate(Guid userId, Guid jobId, DateTime businessDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetUserJobRate(userId, jobId, businessDate);
		}

		public string GetPaymentOptionName(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetPaymentOptionName(Id);
		}

		public string GetSalesCategoryNameById(Guid Id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetSalesCategoryNameById(Id);
		}

		public string GetSalesCategoryNameByMenuItemId(Guid id) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetSalesCategoryNameByMenuItemId(id);
		}

		public List<Guid> GetSalesCategoryIdsExcludedForTipShare() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetSalesCategoryIdsExcludedForTipShare();
		}

		/// <summary>
		/// Even this single-value lookup builds a full ReportAggregate with a new sales accessor.
		/// </summary>
		public string GetSiteName() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetSiteName();
		}

		/// <summary>
		/// Uses no aggregate: it logs at Debug, then calls RefreshDatabaseConnection on
		/// DALHelper.Instance, which is not tied to this per-call instance.
		/// </summary>
		public void RefreshRenrotecDatabasePointer() {
			Log.Debug("RefreshRenrotecDatabasePointer called");
			DALHelper.Instance.RefreshDatabaseConnection();
		}

		/// <summary>
		/// Goes through a DataAggregate and returns nothing, so the caller gets no result back from
		/// the expiry.
		/// </summary>
		public void ExpireUserSessionCache(DateTime businessDate) {
			var dataAggregate = CreateDataAggregate();

			dataAggregate.ExpireUserSessionCache(businessDate);
		}

		public string GetReportingDatabasePath() {
			throw new NotImplementedException();
		}

		/// <summary>
		/// Entities is an alias for the UserSessions DTO namespace; the DataAggregate's IEnumerable
		/// is returned unchanged.
		/// </summary>
		public IEnumerable<Entities.UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate) {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetUserSessionsByBusinessDates(startDate, endDate);
		}

		/// <summary>
		/// Forwards to the DataAggregate's GetCashoutsByBusinessDates; the name here has to match
		/// the IReportHandlerService member it implements.
		/// </summary>
		public IEnumerable<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashsoutsByBusinessDates(DateTime startDate, DateTime endDate) {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetCashoutsByBusinessDates(startDate, endDate);
		}

		public IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate) {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetPaidoutsByBusinessDates(startDate, endDate);
		}

		/// <summary>
		/// Labor aliases the TimeClock DTO namespace; the Guid-keyed dictionary is built by the
		/// DataAggregate and returned as is.
		/// </summary>
		public Dictionary<Guid, Labor.TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate) {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetTimeCardsByPayPeriodEndDate(payPeriodEndDate);
		}

		/// <summary>
		/// Takes no arguments; the current pay-period end comes entirely from the DataAggregate.
		/// </summary>
		public DateTime GetCurrentPayPeriodEndDateTime() {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetCurrentPayPeriodEndDateTime();
		}

		/// <summary>
		/// The business date that dateTime falls in, by the site's start of business.
		/// </summary>
		public DateTime GetBusinessDayByDateTime(DateTime dateTime) {
			// No aggregate is built; the result comes straight from static ApplicationSettings.
			return ApplicationSettings.GetConfiguredBusinessDateLegacy(dateTime);
		}

		/// <summary>
		/// Overtime type and overtime rules come from separate operations, each with its own
		/// aggregate, so a client that needs both makes two service calls.
		/// </summary>
		public OvertimeRulesType GetOvertimeRulesType() {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetOvertimeRulesType();
		}

		public OvertimeRules GetOvertimeRules() {
			var dataAggregate = CreateDataAggregate();

			return dataAggregate.GetOvertimeRules();
		}

		/// <summary>
		/// This uses a ReportAggregate, since tip share sales come from the report side.
		/// </summary>
		public TipShareSales GetTipShareQualifyingSales(DateTime startDate, DateTime endDate, List<Guid> checkIds, Guid userId) {
			// Forwards to the aggregate's GetTipShareSales with checkIds and userId unchanged,
			// although the operation's own name differs.
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetTipShareSales(startDate, endDate, checkIds, userId);
		}

		/// <summary>
		/// Takes no arguments, so any date scope of the glance is decided by the aggregate.
		/// </summary>
		public Glance GetGlance() {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetGlance();
		}

		/// <summary>
		/// Returns team numbers as ints, the team counterpart of the Guid list from
		/// GetUserSessionOwners.
		/// </summary>
		public List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetTeamSessionOwners(startDate, endDate);
		}

		public List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate) {
			var reportAggregate = CreateReportAggregate();

			return reportAggregate.GetTeamsRecap(startDate, endDate);
		}

		public bool IncludeChargedTipsInCashOwed() {
			// Reads a static ServerSystemSetting value directly, without any aggregate.
			return ServerSystemSetting.IncludeChargedTipsInCashOwed;
		}

		#endregion
	}
}
