/*
 * Declares the HTTP contract for time-clock work: breaks, clocking in and out with or without
 * cashout, cashouts by user, drawer or whole house, punch and tip adjustments, time cards, pay
 * periods, schedules, printing and adjustment acknowledgements. Each operation is a WCF POST with
 * wrapped bodies and JSON responses, so a request body is a JSON object whose members are named
 * after the parameters, and a result comes back under a member named after the operation plus
 * "Result". Many calls pass requestedByUserId and deviceId beside the subject ids. Four operations
 * have a later "2" form that returns a response object where the first returns a bare Punch or
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.WebServices.Data;

namespace Renrotec.WebServices
{
    /// <summary>
    /// The contract sets no Name, so it takes the interface name; operation names must be unique
    /// within it, so a changed signature has to be added under a new method name rather than as a
    /// C# overload, or the host cannot build the contract.
    /// </summary>
    [ServiceContract]
    public interface ITimeClockService
    {
        /// <summary>
        /// With no UriTemplate, WCF serves this at the endpoint address plus the method name, and
        /// the wrapped body binds by member name, so renaming a parameter breaks existing clients.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        BreakStatus GetBreakStatus(Guid userId, Guid deviceId);

        /// <summary>
        /// startDate and endDate are nullable, so a client may send null for either end; the
        /// contract sets no rule for an open range.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        List<BreakStatus> GetBreakList(Guid requestedById, Guid deviceId, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// A void operation returns no result body, so a client learns of failure only through an
        /// HTTP fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        void UpdateBreakList(Guid requestedById, Guid deviceId, List<BreakNotification> breakList);

        /// <summary>
        /// alertType is an enum, which the JSON serializer sends as its numeric value, and
        /// messageTimestamp travels in the \/Date(milliseconds)\/ form WCF JSON uses for DateTime.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        void AcknowledgeBreakMessage(Guid punchId, Guid userId, Guid deviceId, NotificationType alertType,
                                     Guid requestedByUserId, int breakId, DateTime messageTimestamp, bool skipBreak);


        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        Punch ClockIn(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, int breakId);

        /// <summary>
        /// Takes ClockIn's ids plus overrideSchedule and overrideScheduleByUserId, and returns a
        /// TimeClockResponse instead of a Punch.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        TimeClockResponse ClockIn2(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId);
        
        /// <summary>
        /// declaredTip is a decimal sent as a JSON number; breakType, like the other enums here, is
        /// sent as a number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        Punch ClockOut(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId);

        /// <summary>
        /// Same parameters as ClockOut; only the return type differs, TimeClockResponse rather than
        /// Punch.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        TimeClockResponse ClockOut2(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId);
        
        /// <summary>
        /// The breakId default of 0 applies only to .NET callers that omit it through this
        /// interface; it is not part of the published contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        Punch ClockOutWithCashout(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId = 0);

        /// <summary>
        /// Adds ClockIn2's schedule override pair to ClockOutWithCashout's parameters and returns
        /// TimeClockResponse.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        TimeClockResponse ClockOutWithCashout2(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0);

        /// <summary>
        /// ValidateUserHasNoOpenChecksResponse is also returned by CashoutUser2, CashoutDrawer and
        /// ValidateClockOutWithCashout, so changing that type changes all four operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        ValidateUserHasNoOpenChecksResponse CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, Guid deviceId, bool skipOpenCashoutValidation);

        /// <summary>
        /// Takes only businessDate, with no requester or device id, and returns a plain string
        /// wrapped as ProcessCashoutEntireHouseResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        string ProcessCashoutEntireHouse(DateTime businessDate);

        /// <summary>
        /// Returns nothing; CashoutUser2 takes the same four parameters and returns a validation
        /// response instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        void CashoutUser(DateTime businessDate, Guid userId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Takes both ends of one shift, punchInTime and punchOutTime, and returns the Punch
        /// sequence serialized as a JSON array.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        IEnumerable<Punch> CreateClockInAndClockOutAdjustment(Guid userId, Guid jobId, DateTime punchInTime, BreakType breakType, DateTime punchOutTime, decimal declaredTip, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        TimeCard GetTimeCard(Guid userId, Guid requestedByUserId);

        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        TimeCard GetTimeCardByUserByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime, Guid requestedByUserId);


        /// <summary>
        /// Has no parameters; its DateTime result comes back as
        /// GetCurrentPayPeriodEndDateTimeResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        DateTime GetCurrentPayPeriodEndDateTime();


        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        DateTime GetPayPeriodEndDateTime(DateTime businessDateTime);

        /// <summary>
        /// The Guid-keyed dictionary reaches JSON clients as an array of Key/Value objects, not as
        /// a JSON object keyed by Guid; includeDeleted defaults to false only for callers through
        /// this interface.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime, bool includeDeleted = false);


        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        bool DeletePunch(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Like DeletePunch, but takes the in and out punch ids together under one adjustment
        /// reason.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        bool DeletePunchInAndOut(Guid userId, Guid punchInId, Guid punchOutId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        Punch AdjustPunchTime(Guid userId, Guid punchId, Guid adjustmentReasonId, DateTime punchTime, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// error=true makes any compiled call through this interface a build error, but the member
        /// keeps OperationContract, so the operation stays published over HTTP and implementers
        /// must still provide it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
           BodyStyle = WebMessageBodyStyle.Wrapped,
           ResponseFormat = WebMessageFormat.Json)]
        [Obsolete("Method is no longer supported, use AdjustPunchTip instead", true)]
        Tip AdjustTip(Guid userId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// The replacement named by AdjustTip's attribute: it takes punchId where AdjustTip takes
        /// userId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        Tip AdjustPunchTip(Guid punchId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        Punch ChangePunchJob(Guid userId, Guid punchId, Guid jobId, Guid requestedByUserId, Guid deviceId);


        /// <summary>
        /// Unlike ChangePunchJob, which takes the same punch and job ids, this carries an
        /// adjustmentReasonId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        Punch AdjustPunchJob(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid jobId, Guid requestedByUserId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        Punch ChangePunchBreakType(Guid userId, Guid punchId, BreakType breakType, Guid requestedByUserId, Guid deviceId);


        /// <summary>
        /// The print operations return a bool and not the printed content.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        bool PrintPunchReceipt(Guid userId, Guid punchId, Guid requestedByUserId, Guid deviceId);

        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        bool PrintTimeCard(Guid userId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Takes no requester or device id and returns nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        void SendPunchesToDataServiceForUserByPayPeriod(Guid userId, DateTime periodEndDateTime);
        

        /// <summary>
        /// The nullable range follows the same rule as GetBreakList.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        bool PrintBreakNotifications(Guid requestedByUserId, Guid deviceId, DateTime? startDate, DateTime? endDate);

        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        ValidateUserHasNoOpenChecksResponse CashoutUser2(DateTime businessDate, Guid userId, Guid requestedByUserId, Guid deviceId);

        /// <summary>
        /// Identifies the cashout by drawerId rather than by userId.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        ValidateUserHasNoOpenChecksResponse CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, Guid deviceId);


        /// <summary>
        /// Its parameters are a subset of ClockOutWithCashout's, with the same breakId default of
        /// 0.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        BodyStyle = WebMessageBodyStyle.Wrapped,
        ResponseFormat = WebMessageFormat.Json)]
        ValidateUserHasNoOpenChecksResponse ValidateClockOutWithCashout(Guid userId, Guid requestedByUserId, Guid deviceId, int breakId =0);


        /// <summary>
        /// The return type shares the operation's name; the wrapped result member is
        /// GetTipDeclarationForClockOutResult.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        GetTipDeclarationForClockOut GetTipDeclarationForClockOut(Guid userId, Guid deviceId);




        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, Guid requestedByUserId, DateTime periodEndDateTime);


        /// <summary>
        /// Drops userId from the single-user variant and returns the same ShiftSchedule list type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(Guid requestedByUserId, DateTime periodEndDateTime);





        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        bool PrintUserScheduleByPeriodEndDateTime(Guid userId, Guid requestedByUserId, Guid deviceId,
                                                  DateTime periodEndDateTime);



        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        AdjustmentAcknowledgementsResponse GetAdjustmentExceptions(Guid deviceId, Guid requestedByUserId);


        /// <summary>
        /// Adds userId to GetAdjustmentExceptions' parameters and returns the same response type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(Guid userId, Guid deviceId, Guid requestedByUserId);


        /// <summary>
        /// Takes a request object, so its members, not parameter names, shape the JSON nested under
        /// adjustmentAcknowledgementsRequests.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(Guid deviceId, Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests);

        /// <summary>
        /// userIds arrives as a JSON array of Guid strings.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method="POST",
            BodyStyle=WebMessageBodyStyle.Wrapped,
            ResponseFormat=WebMessageFormat.Json)]
        void PrintAdjustmentExceptions(Guid deviceId, Guid requestedByUserId, List<Guid> userIds);

        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        void OverrideAdjustmentAcknowledgements(Guid deviceId, Guid requestedByUserId, Guid userId);


        /// <summary>
        /// Takes no arguments and returns nothing, so callers see only success or an HTTP fault.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
            BodyStyle = WebMessageBodyStyle.Wrapped,
            ResponseFormat = WebMessageFormat.Json)]
        void HealDeletedPunchesV1();
    }
}
