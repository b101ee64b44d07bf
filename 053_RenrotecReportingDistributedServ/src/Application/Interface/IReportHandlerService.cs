/*
 * Declares the WCF operations the reporting host exposes; each is marked OperationContract, so
 * each is callable remotely. Most take a date range and return report data: the Dsr report, sales
 * by category and by item, payments, paid-outs, adjustments, payroll and time keeping. Several
 * variants narrow the Dsr report by owner, location, team or drawer. The rest are lookups that
 * turn an id into a name, display order or list, plus a few settings reads and operations that
 * return nothing. Every parameter and result must be serializable by the WCF data contract
 * serializer, so changing a signature changes the wire contract for every caller.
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

namespace Renrotec.Reporting.Application.Interface {
	/// <summary>
	/// The reporting service contract: served by ReportHandlerService, called by the order-entry
	/// server and the report program.
	/// </summary>
	[ServiceContract(Namespace = "http://www.vendor.example/2011/12/Renrotec.Reporting")]
	public interface IReportHandlerService {
		/// <summary>
		/// WCF does not allow two operations of one contract to share a name, so each Dsr variant
		/// carries its filters in its name instead of overloading GetDsr. The variants differ only
		/// in which id lists they take.
		/// </summary>
		[OperationContract]
		DsrData GetDsr(DateTime startDate, DateTime endDate);

		[OperationContract]
		DsrData GetDsrAndLabor(DateTime startDate, DateTime endDate);

		[OperationContract]
		DsrData GetDsrByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds);

		[OperationContract]
		DsrData GetDsrAndLaborByOwnerIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds);

		[OperationContract]
		DsrData GetDsrByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds);

		[OperationContract]
		DsrData GetDsrAndLaborByOwnerIdsAndLocationIds(DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds);

		/// <summary>
		/// Drawers are passed as a dictionary keyed by a pair of Guids with a string value, unlike
		/// the other variants, which take plain id lists.
		/// </summary>
		[OperationContract]
		DsrData GetDsrByDrawers(Dictionary<Tuple<Guid, Guid>, string> drawers, DateTime startDate, DateTime endDate);

		[OperationContract]
		DsrData GetDsrByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds);

		[OperationContract]
		DsrData GetDsrAndLaborByLocationIds(DateTime startDate, DateTime endDate, List<Guid> locationIds);

		/// <summary>
		/// Teams are chosen by int number, not by Guid. This matches GetTeamSessionOwners, which
		/// returns those numbers for a date range.
		/// </summary>
		[OperationContract]
		DsrData GetDsrByTeamNumbers(DateTime startDate, DateTime endDate, List<int> teamNumbers);

		[OperationContract]
		DsrData GetDsrAndLaborByTeamNumbersAndLocationIds(DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds);

		/// <summary>
		/// Returns Guids, the same id type that the ByOwnerIds variants take, so its result can be
		/// passed straight to them.
		/// </summary>
		[OperationContract]
		List<Guid> GetUserSessionOwners(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<CategorySalesData> GetCategorySales(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<CategorySalesData> GetComponentCategorySales(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<CyvoFen.Core.DTO.Reporting.Sales.ItemSale> GetItemSales(DateTime startDate, DateTime endDate);

		[OperationContract]
		PaymentData GetPaymentData(DateTime startDate, DateTime endDate);

		[OperationContract]
		PaidoutData GetPaidoutData(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<Adjustment> GetAdjustments(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<AdjustmentDetail> GetAdjustmentDetails(DateTime startDate, DateTime endDate);

		/// <summary>
		/// The pay period is named by its end date, as in GetTimeKeeping and
		/// GetTimeCardsByPayPeriodEndDate. oneWeekPayPeriod is a flag, so only the one-week case
		/// and the other case can be expressed.
		/// </summary>
		[OperationContract]
		List<PayRecordSummary> GetPayroll(DateTime payPeriodEndDate, bool oneWeekPayPeriod);

		[OperationContract]
		List<TimeRecordSummary> GetTimeKeeping(DateTime payPeriodEndDate);

		/// <summary>
		/// Takes one business date and a list of job ids, unlike the range-based reports.
		/// </summary>
		[OperationContract]
		HourlySummary GetHourlySalesAndLabor(DateTime businessDate, List<Guid> jobIds);

		[OperationContract]
		string GetMenuItemName(Guid Id);

		[OperationContract]
		string GetMenuItemItemCategoryName(Guid Id);

		[OperationContract]
		int GetMenuItemDisplayOrder(Guid Id);

		[OperationContract]
		int GetMenuItemMenuItemCategoryDisplayOrder(Guid Id);

		[OperationContract]
		Dictionary<Guid, List<Guid>> GetMenuItemIdsByMenuItemCategoryId();

		[OperationContract]
		Dictionary<Guid, List<Guid>> GetMenuItemIdsBySalesCategoryId();

		[OperationContract]
		Guid GetMenuItemMenuItemCategoryId(Guid menuItemId);

		[OperationContract]
		List<MenuItem> GetListOfMenuItemsOrderByName();

		[OperationContract]
		string GetMenuItemCategoryNameById(Guid Id);

		[OperationContract]
		string GetMenuName(Guid Id);

		/// <summary>
		/// The user id is nullable here and in GetUserKeyCodeById, so callers may pass no id. The
		/// other lookups take a plain Guid.
		/// </summary>
		[OperationContract]
		string GetUserNameById(Guid? id);

		[OperationContract]
		string GetUserKeyCodeById(Guid? Id);

		[OperationContract]
		List<User> GetUsersOrderByName();

		[OperationContract]
		List<DayPart> GetListOfDayPartsOrderByName();

		[OperationContract]
		List<PricingOverride> GetListOfPricingOverridesByName();

		/// <summary>
		/// Declared as IEnumerable rather than List. The data contract serializer writes the
		/// sequence out as a collection, so a lazily built sequence is enumerated only while the
		/// reply is serialized, and any error in it surfaces then.
		/// </summary>
		[OperationContract]
		IEnumerable<Area> GetListOfAreasOrderByName();

		[OperationContract]
		Guid GetAreaIdByLocationId(Guid Id);

		[OperationContract]
		string GetAreaNameByLocationId(Guid Id);

		[OperationContract]
		List<Location> GetListOfLocationsOrderByName();

		[OperationContract]
		string GetLocationNameById(Guid guid);

		[OperationContract]
		string GetComponentNameById(Guid Id);

		[OperationContract]
		int GetComponentDisplayOrder(Guid Id);

		[OperationContract]
		int GetComponentComponentCategoryDisplayOrderById(Guid Id);

		[OperationContract]
		string GetComponentComponentCategoryDescriptionById(Guid Id);

		[OperationContract]
		string GetAdjustmentTypeNameByAdjustmentReasonId(Guid Id);

		[OperationContract]
		string GetAdjustmentReasonDescriptionByAdjustmentReasonId(Guid Id);

		[OperationContract]
		List<AdjustmentType> GetAdjutmentTypes();

		[OperationContract]
		List<AdjustmentReason> GetAdjustmentReasonsByType(Guid adjustmentTypeId);

		[OperationContract]
		string GetServingOptionName(Guid Id);

		[OperationContract]
		string GetServingOptionCategoryName(Guid Id);

		[OperationContract]
		string GetJobNameById(Guid Id);

		[OperationContract]
		decimal GetUserJobRate(Guid userId, Guid jobId);

		/// <summary>
		/// Same lookup as GetUserJobRate with a business date added. It is a separate operation
		/// because WCF operation names must differ.
		/// </summary>
		[OperationContract]
		decimal GetUserJobRateByBusinessDate(Guid userId, Guid jobId, DateTime businessDate);

		[OperationContract]
		string GetPaymentOptionName(Guid Id);

		[OperationContract]
		string GetSalesCategoryNameById(Guid Id);

		[OperationContract]
		string GetSalesCategoryNameByMenuItemId(Guid id);

		[OperationContract]
		List<Guid> GetSalesCategoryIdsExcludedForTipShare();

		[OperationContract]
		string GetSiteName();

		/// <summary>
		/// The void operations here are not one-way, so the caller still waits for a reply and
		/// learns of a failure through a fault.
		/// </summary>
		[OperationContract]
		void RefreshRenrotecDatabasePointer();

		/// <summary>
		/// WcfSalesDataAccessor.ExpireUserSessionCache, which has the same name and parameter,
		/// drops its cache entry by the date part only, so any time on that day names the same
		/// entry.
		/// </summary>
		[OperationContract]
		void ExpireUserSessionCache(DateTime businessDate);

		[OperationContract]
		string GetReportingDatabasePath();

		[OperationContract]
		IEnumerable<Entities.UserSession> GetUserSessionsByBusinessDates(DateTime startDate, DateTime endDate);

		/// <summary>
		/// Returns the Cashout of the BI DTO namespace, not the Core reporting DTOs that most other
		/// operations use.
		/// </summary>
		[OperationContract]
		IEnumerable<CyvoFen.Reporting.BI.DTO.TimeClock.Cashout.Cashout> GetCashsoutsByBusinessDates(DateTime startDate, DateTime endDate);

		[OperationContract]
		IEnumerable<CyvoFen.Reporting.BI.DTO.Sales.Payments.PaidOut> GetPaidoutsByBusinessDates(DateTime startDate, DateTime endDate);

		[OperationContract]
		Dictionary<Guid, Labor.TimeCard> GetTimeCardsByPayPeriodEndDate(DateTime payPeriodEndDate);

		[OperationContract]
		DateTime GetCurrentPayPeriodEndDateTime();

		[OperationContract]
		DateTime GetBusinessDayByDateTime(DateTime dateTime);

		[OperationContract]
		OvertimeRulesType GetOvertimeRulesType();

		[OperationContract]
		OvertimeRules GetOvertimeRules();

		/// <summary>
		/// checkIds and userId narrow the qualifying sales to the given checks of one user within
		/// the range.
		/// </summary>
		[OperationContract]
		TipShareSales GetTipShareQualifyingSales(DateTime startDate, DateTime endDate, List<Guid> checkIds, Guid userId);

		[OperationContract]
		Glance GetGlance();

		[OperationContract]
		List<int> GetTeamSessionOwners(DateTime startDate, DateTime endDate);

		[OperationContract]
		List<TeamRecapData> GetTeamsRecap(DateTime startDate, DateTime endDate);

		[OperationContract]
		bool IncludeChargedTipsInCashOwed();
	}
}
