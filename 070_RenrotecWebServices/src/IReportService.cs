/*
 * Declares a WCF reporting contract whose methods mostly take a device id plus a date range or a
 * business date and return report data as JSON. Every method is an HTTP POST with a wrapped body,
 * so each parameter is read from a request member of the same name and the result comes back
 * inside a member named after the method. WCF exposes only methods that carry OperationContract as
 * operations, and several methods here carry only WebInvoke.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using CyvoFen.Core.DTO.Reporting.Adjustments;
using CyvoFen.Core.DTO.Reporting.Dsr;
using CyvoFen.Core.DTO.Reporting.Labor;
using CyvoFen.Core.DTO.Reporting.Payments;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Core.DTO.Reporting.Teams;
using Renrotec.WebServices.Data;
using Renrotec.DAL.DTO.Drawer;

namespace Renrotec.WebServices
{
    [ServiceContract]
    public interface IReportService
    {
        /// <summary>
        /// Has WebInvoke but no OperationContract, as do the other three methods through
        /// GetComponentCategorySales, so WCF does not list it among the contract's operations.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<Adjustment> GetAdjustments(Guid deviceId, DateTime startDate, DateTime endDate);

        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<AdjustmentDetail> GetAdjustmentDetails(Guid deviceId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Returns the same CategorySalesData type as GetComponentCategorySales, so a client can
        /// tell the two reports apart only by which operation it called.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<CategorySalesData> GetCategorySales(Guid deviceId, DateTime startDate, DateTime endDate);

        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<CategorySalesData> GetComponentCategorySales(Guid deviceId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// startDate and endDate travel as JSON dates, which the WCF JSON serializer reads and
        /// writes in the \/Date(milliseconds)\/ form rather than as ISO strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsr(Guid deviceId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Adds a list of owner ids to GetDsr's inputs; the Dsr methods below take other id lists,
        /// alone or in pairs, on top of the same device and range.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsrByOwnerIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> ownerIds);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsrByLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> locationIds);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsrByTeamNumbers(Guid deviceId, DateTime startDate, DateTime endDate, List<int> teamNumbers);

        /// <summary>
        /// Attribute order does not matter here: WebInvoke placed before OperationContract has the
        /// same effect as the reverse order used on the other methods.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        [OperationContract]
        DsrData GetDsrByTeamNumbersAndLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<int> teamNumbers, List<Guid> locationIds);
        
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsrByOwnerIdsAndLocationIds(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> ownerIds, List<Guid> locationIds);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetDsrByDrawers(Guid deviceId, DateTime startDate, DateTime endDate, List<Guid> drawerIds);

        /// <summary>
        /// Each KeyValuePair is serialized as a JSON object with key and value members, pairing a
        /// cashout Guid with a string.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<KeyValuePair<Guid, string>> GetCashoutIdsByBusinessDate(DateTime businessDate, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<KeyValuePair<Guid, string>> GetCashoutIdsForEntireHouseByBusinessDate(DateTime businessDate);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<KeyValuePair<Guid, string>> GetCashoutIdsForDrawerByBusinessDate(DateTime businessDate, Guid drawerId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetCashoutDsrDataById(Guid cashoutId);

        /// <summary>
        /// Takes a business date instead of a start and end range, like the other cashout lookups
        /// in this group.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetCashoutPendingDsrDataByUserId(DateTime businessDate, Guid userId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetCashoutPendingDsrDataByDrawerId(DateTime businessDate, Guid drawerId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        DsrData GetCashoutPendingDsrDataForEntireHouse(DateTime businessDate);

        /// <summary>
        /// The only method with no parameters, so its wrapped request body carries no members and
        /// it names no device or date.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        Glance GetGlance();

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<Guid> GetUserSessionOwners(Guid deviceId, DateTime startDate, DateTime endDate);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<ItemSale> GetItemSales(Guid deviceId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// Like the first four report methods, this one and the ones through
        /// GetFilteredHourlySalesAndLabor carry WebInvoke but no OperationContract.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        PaymentData GetPaymentData(Guid deviceId, DateTime startDate, DateTime endDate);

        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        PaidoutData GetPaidoutData(Guid deviceId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// payrollEndDate is a nullable DateTime, so a JSON null binds to it without a
        /// deserialization error.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<PayRecordSummary> GetPayroll(Guid deviceId, DateTime? payrollEndDate);

        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<TimeRecordSummary> GetTimeKeeping(Guid deviceId, DateTime? payrollEndDate);

        /// <summary>
        /// Takes one business date rather than a range; the attribute on the next line applies only
        /// to the method after it, not to this one.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        HourlySummary GetHourlySalesAndLabor(Guid deviceId, DateTime businessDate);
        /// <summary>
        /// Same inputs as GetHourlySalesAndLabor plus a list of labor category ids.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        HourlySummary GetFilteredHourlySalesAndLabor(Guid deviceId, DateTime businessDate, List<Guid> laborCategoryIds);

        /// <summary>
        /// Returns void, so a successful call answers with an empty response body instead of a
        /// wrapped result.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        void PrintReport(Guid deviceId, Guid printerId, PrintRequest printRequest);

        /// <summary>
        /// Returns team numbers as ints, the same element type that GetDsrByTeamNumbers accepts for
        /// its teamNumbers list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<int> GetTeamSessionOwners(Guid deviceId, DateTime startDate, DateTime endDate);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]
        List<TeamRecapData> GetTeamsRecap(Guid deviceId, DateTime startDate, DateTime endDate);
        /// <summary>
        /// Despite the blank line after it, this WebInvoke attribute attaches to
        /// GetUserSessionsDeviceDrawers together with the OperationContract below.
        /// </summary>
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json)]

        [OperationContract]
        List<DeviceDrawer> GetUserSessionsDeviceDrawers(Guid deviceId, DateTime startDate, DateTime endDate);
    }
}
