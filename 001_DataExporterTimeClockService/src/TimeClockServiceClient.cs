namespace DataExporter.TimeClockService {
    using Renrotec.DAL.DTO.TimeClock;
    using Renrotec.WebServices.Data;
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TimeClockServiceClient : System.ServiceModel.ClientBase<ITimeClockService>, ITimeClockService {
        
        public TimeClockServiceClient() {
        }
        
        public TimeClockServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TimeClockServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeClockServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TimeClockServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public BreakStatus GetBreakStatus(System.Guid userId, System.Guid deviceId) {
            return base.Channel.GetBreakStatus(userId, deviceId);
        }
        
        public System.Threading.Tasks.Task<BreakStatus> GetBreakStatusAsync(System.Guid userId, System.Guid deviceId) {
            return base.Channel.GetBreakStatusAsync(userId, deviceId);
        }
        
        public BreakStatus[] GetBreakList(System.Guid requestedById, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate) {
            return base.Channel.GetBreakList(requestedById, deviceId, startDate, endDate);
        }
        
        public System.Threading.Tasks.Task<BreakStatus[]> GetBreakListAsync(System.Guid requestedById, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate) {
            return base.Channel.GetBreakListAsync(requestedById, deviceId, startDate, endDate);
        }
        
        public void UpdateBreakList(System.Guid requestedById, System.Guid deviceId, BreakNotification[] breakList) {
            base.Channel.UpdateBreakList(requestedById, deviceId, breakList);
        }
        
        public System.Threading.Tasks.Task UpdateBreakListAsync(System.Guid requestedById, System.Guid deviceId, BreakNotification[] breakList) {
            return base.Channel.UpdateBreakListAsync(requestedById, deviceId, breakList);
        }
        
        public void AcknowledgeBreakMessage(System.Guid punchId, System.Guid userId, System.Guid deviceId, NotificationType alertType, System.Guid requestedByUserId, int breakId, System.DateTime messageTimestamp, bool skipBreak) {
            base.Channel.AcknowledgeBreakMessage(punchId, userId, deviceId, alertType, requestedByUserId, breakId, messageTimestamp, skipBreak);
        }
        
        public System.Threading.Tasks.Task AcknowledgeBreakMessageAsync(System.Guid punchId, System.Guid userId, System.Guid deviceId, NotificationType alertType, System.Guid requestedByUserId, int breakId, System.DateTime messageTimestamp, bool skipBreak) {
            return base.Channel.AcknowledgeBreakMessageAsync(punchId, userId, deviceId, alertType, requestedByUserId, breakId, messageTimestamp, skipBreak);
        }
        
        public Punch ClockIn(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, int breakId) {
            return base.Channel.ClockIn(userId, jobId, requestedByUserId, deviceId, breakId);
        }
        
        public System.Threading.Tasks.Task<Punch> ClockInAsync(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, int breakId) {
            return base.Channel.ClockInAsync(userId, jobId, requestedByUserId, deviceId, breakId);
        }
        
        public TimeClockResponse ClockIn2(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId) {
            return base.Channel.ClockIn2(userId, jobId, requestedByUserId, deviceId, overrideSchedule, overrideScheduleByUserId, breakId);
        }
        
        public System.Threading.Tasks.Task<TimeClockResponse> ClockIn2Async(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId) {
            return base.Channel.ClockIn2Async(userId, jobId, requestedByUserId, deviceId, overrideSchedule, overrideScheduleByUserId, breakId);
        }
        
        public Punch ClockOut(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOut(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public System.Threading.Tasks.Task<Punch> ClockOutAsync(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOutAsync(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public TimeClockResponse ClockOut2(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOut2(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public System.Threading.Tasks.Task<TimeClockResponse> ClockOut2Async(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOut2Async(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public Punch ClockOutWithCashout(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOutWithCashout(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public System.Threading.Tasks.Task<Punch> ClockOutWithCashoutAsync(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId) {
            return base.Channel.ClockOutWithCashoutAsync(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }
        
        public TimeClockResponse ClockOutWithCashout2(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId) {
            return base.Channel.ClockOutWithCashout2(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, overrideSchedule, overrideScheduleByUserId, breakId);
        }
        
        public System.Threading.Tasks.Task<TimeClockResponse> ClockOutWithCashout2Async(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId) {
            return base.Channel.ClockOutWithCashout2Async(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, overrideSchedule, overrideScheduleByUserId, breakId);
        }
        
        public ValidateUserHasNoOpenChecksResponse CashoutEntireHouse(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid deviceId, bool skipOpenCashoutValidation) {
            return base.Channel.CashoutEntireHouse(businessDate, requestedByUserId, deviceId, skipOpenCashoutValidation);
        }
        
        public System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutEntireHouseAsync(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid deviceId, bool skipOpenCashoutValidation) {
            return base.Channel.CashoutEntireHouseAsync(businessDate, requestedByUserId, deviceId, skipOpenCashoutValidation);
        }
        
        public string ProcessCashoutEntireHouse(System.DateTime businessDate) {
            return base.Channel.ProcessCashoutEntireHouse(businessDate);
        }
        
        public System.Threading.Tasks.Task<string> ProcessCashoutEntireHouseAsync(System.DateTime businessDate) {
            return base.Channel.ProcessCashoutEntireHouseAsync(businessDate);
        }
        
        public void CashoutUser(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            base.Channel.CashoutUser(businessDate, userId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task CashoutUserAsync(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.CashoutUserAsync(businessDate, userId, requestedByUserId, deviceId);
        }
        
        public Punch[] CreateClockInAndClockOutAdjustment(System.Guid userId, System.Guid jobId, System.DateTime punchInTime, BreakType breakType, System.DateTime punchOutTime, decimal declaredTip, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.CreateClockInAndClockOutAdjustment(userId, jobId, punchInTime, breakType, punchOutTime, declaredTip, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Punch[]> CreateClockInAndClockOutAdjustmentAsync(System.Guid userId, System.Guid jobId, System.DateTime punchInTime, BreakType breakType, System.DateTime punchOutTime, decimal declaredTip, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.CreateClockInAndClockOutAdjustmentAsync(userId, jobId, punchInTime, breakType, punchOutTime, declaredTip, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public TimeCard GetTimeCard(System.Guid userId, System.Guid requestedByUserId) {
            return base.Channel.GetTimeCard(userId, requestedByUserId);
        }
        
        public System.Threading.Tasks.Task<TimeCard> GetTimeCardAsync(System.Guid userId, System.Guid requestedByUserId) {
            return base.Channel.GetTimeCardAsync(userId, requestedByUserId);
        }
        
        public TimeCard GetTimeCardByUserByPeriodEndDateTime(System.Guid userId, System.DateTime periodEndDateTime, System.Guid requestedByUserId) {
            return base.Channel.GetTimeCardByUserByPeriodEndDateTime(userId, periodEndDateTime, requestedByUserId);
        }
        
        public System.Threading.Tasks.Task<TimeCard> GetTimeCardByUserByPeriodEndDateTimeAsync(System.Guid userId, System.DateTime periodEndDateTime, System.Guid requestedByUserId) {
            return base.Channel.GetTimeCardByUserByPeriodEndDateTimeAsync(userId, periodEndDateTime, requestedByUserId);
        }
        
        public System.DateTime GetCurrentPayPeriodEndDateTime() {
            return base.Channel.GetCurrentPayPeriodEndDateTime();
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetCurrentPayPeriodEndDateTimeAsync() {
            return base.Channel.GetCurrentPayPeriodEndDateTimeAsync();
        }
        
        public System.DateTime GetPayPeriodEndDateTime(System.DateTime businessDateTime) {
            return base.Channel.GetPayPeriodEndDateTime(businessDateTime);
        }
        
        public System.Threading.Tasks.Task<System.DateTime> GetPayPeriodEndDateTimeAsync(System.DateTime businessDateTime) {
            return base.Channel.GetPayPeriodEndDateTimeAsync(businessDateTime);
        }
        
        public System.Collections.Generic.Dictionary<System.Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(System.DateTime periodEndDateTime, bool includeDeleted) {
            return base.Channel.GetTimeCardsByPeriodEndDateTime(periodEndDateTime, includeDeleted);
        }
        
        public System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Guid, TimeCard>> GetTimeCardsByPeriodEndDateTimeAsync(System.DateTime periodEndDateTime, bool includeDeleted) {
            return base.Channel.GetTimeCardsByPeriodEndDateTimeAsync(periodEndDateTime, includeDeleted);
        }
        
        public bool DeletePunch(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.DeletePunch(userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<bool> DeletePunchAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.DeletePunchAsync(userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public bool DeletePunchInAndOut(System.Guid userId, System.Guid punchInId, System.Guid punchOutId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.DeletePunchInAndOut(userId, punchInId, punchOutId, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<bool> DeletePunchInAndOutAsync(System.Guid userId, System.Guid punchInId, System.Guid punchOutId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.DeletePunchInAndOutAsync(userId, punchInId, punchOutId, adjustmentReasonId, requestedByUserId, deviceId);
        }
        
        public Punch AdjustPunchTime(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.DateTime punchTime, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchTime(userId, punchId, adjustmentReasonId, punchTime, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Punch> AdjustPunchTimeAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.DateTime punchTime, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchTimeAsync(userId, punchId, adjustmentReasonId, punchTime, requestedByUserId, deviceId);
        }
        
        public Tip AdjustTip(System.Guid userId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustTip(userId, tipId, tipAmount, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Tip> AdjustTipAsync(System.Guid userId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustTipAsync(userId, tipId, tipAmount, requestedByUserId, deviceId);
        }
        
        public Tip AdjustPunchTip(System.Guid punchId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchTip(punchId, tipId, tipAmount, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Tip> AdjustPunchTipAsync(System.Guid punchId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchTipAsync(punchId, tipId, tipAmount, requestedByUserId, deviceId);
        }
        
        public Punch ChangePunchJob(System.Guid userId, System.Guid punchId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.ChangePunchJob(userId, punchId, jobId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Punch> ChangePunchJobAsync(System.Guid userId, System.Guid punchId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.ChangePunchJobAsync(userId, punchId, jobId, requestedByUserId, deviceId);
        }
        
        public Punch AdjustPunchJob(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchJob(userId, punchId, adjustmentReasonId, jobId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Punch> AdjustPunchJobAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.AdjustPunchJobAsync(userId, punchId, adjustmentReasonId, jobId, requestedByUserId, deviceId);
        }
        
        public Punch ChangePunchBreakType(System.Guid userId, System.Guid punchId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.ChangePunchBreakType(userId, punchId, breakType, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<Punch> ChangePunchBreakTypeAsync(System.Guid userId, System.Guid punchId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.ChangePunchBreakTypeAsync(userId, punchId, breakType, requestedByUserId, deviceId);
        }
        
        public bool PrintPunchReceipt(System.Guid userId, System.Guid punchId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.PrintPunchReceipt(userId, punchId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<bool> PrintPunchReceiptAsync(System.Guid userId, System.Guid punchId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.PrintPunchReceiptAsync(userId, punchId, requestedByUserId, deviceId);
        }
        
        public bool PrintTimeCard(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.PrintTimeCard(userId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<bool> PrintTimeCardAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.PrintTimeCardAsync(userId, requestedByUserId, deviceId);
        }
        
        public void SendPunchesToDataServiceForUserByPayPeriod(System.Guid userId, System.DateTime periodEndDateTime) {
            base.Channel.SendPunchesToDataServiceForUserByPayPeriod(userId, periodEndDateTime);
        }
        
        public System.Threading.Tasks.Task SendPunchesToDataServiceForUserByPayPeriodAsync(System.Guid userId, System.DateTime periodEndDateTime) {
            return base.Channel.SendPunchesToDataServiceForUserByPayPeriodAsync(userId, periodEndDateTime);
        }
        
        public bool PrintBreakNotifications(System.Guid requestedByUserId, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate) {
            return base.Channel.PrintBreakNotifications(requestedByUserId, deviceId, startDate, endDate);
        }
        
        public System.Threading.Tasks.Task<bool> PrintBreakNotificationsAsync(System.Guid requestedByUserId, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate) {
            return base.Channel.PrintBreakNotificationsAsync(requestedByUserId, deviceId, startDate, endDate);
        }
        
        public ValidateUserHasNoOpenChecksResponse CashoutUser2(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.CashoutUser2(businessDate, userId, requestedByUserId, deviceId);
        }
        
        public System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutUser2Async(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId) {
            return base.Channel.CashoutUser2Async(businessDate, userId, requestedByUserId, deviceId);
        }
        
        public ValidateUserHasNoOpenChecksResponse CashoutDrawer(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid drawerId, System.Guid deviceId) {
            return base.Channel.CashoutDrawer(businessDate, requestedByUserId, drawerId, deviceId);
        }
        
        public System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutDrawerAsync(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid drawerId, System.Guid deviceId) {
            return base.Channel.CashoutDrawerAsync(businessDate, requestedByUserId, drawerId, deviceId);
        }
        
        public ValidateUserHasNoOpenChecksResponse ValidateClockOutWithCashout(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, int breakId) {
            return base.Channel.ValidateClockOutWithCashout(userId, requestedByUserId, deviceId, breakId);
        }
        
        public System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> ValidateClockOutWithCashoutAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, int breakId) {
            return base.Channel.ValidateClockOutWithCashoutAsync(userId, requestedByUserId, deviceId, breakId);
        }
        
        public GetTipDeclarationForClockOut GetTipDeclarationForClockOut(System.Guid userId, System.Guid deviceId) {
            return base.Channel.GetTipDeclarationForClockOut(userId, deviceId);
        }
        
        public System.Threading.Tasks.Task<GetTipDeclarationForClockOut> GetTipDeclarationForClockOutAsync(System.Guid userId, System.Guid deviceId) {
            return base.Channel.GetTipDeclarationForClockOutAsync(userId, deviceId);
        }
        
        public ShiftSchedule[] GetUserScheduleByPeriodEndDateTime(System.Guid userId, System.Guid requestedByUserId, System.DateTime periodEndDateTime) {
            return base.Channel.GetUserScheduleByPeriodEndDateTime(userId, requestedByUserId, periodEndDateTime);
        }
        
        public System.Threading.Tasks.Task<ShiftSchedule[]> GetUserScheduleByPeriodEndDateTimeAsync(System.Guid userId, System.Guid requestedByUserId, System.DateTime periodEndDateTime) {
            return base.Channel.GetUserScheduleByPeriodEndDateTimeAsync(userId, requestedByUserId, periodEndDateTime);
        }
        
        public ShiftSchedule[] GetAllUsersScheduleByPeriodEndDateTime(System.Guid requestedByUserId, System.DateTime periodEndDateTime) {
            return base.Channel.GetAllUsersScheduleByPeriodEndDateTime(requestedByUserId, periodEndDateTime);
        }
        
        public System.Threading.Tasks.Task<ShiftSchedule[]> GetAllUsersScheduleByPeriodEndDateTimeAsync(System.Guid requestedByUserId, System.DateTime periodEndDateTime) {
            return base.Channel.GetAllUsersScheduleByPeriodEndDateTimeAsync(requestedByUserId, periodEndDateTime);
        }
        
        public bool PrintUserScheduleByPeriodEndDateTime(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, System.DateTime periodEndDateTime) {
            return base.Channel.PrintUserScheduleByPeriodEndDateTime(userId, requestedByUserId, deviceId, periodEndDateTime);
        }
        
        public System.Threading.Tasks.Task<bool> PrintUserScheduleByPeriodEndDateTimeAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, System.DateTime periodEndDateTime) {
            return base.Channel.PrintUserScheduleByPeriodEndDateTimeAsync(userId, requestedByUserId, deviceId, periodEndDateTime);
        }
        
        public AdjustmentAcknowledgementsResponse GetAdjustmentExceptions(System.Guid deviceId, System.Guid requestedByUserId) {
            return base.Channel.GetAdjustmentExceptions(deviceId, requestedByUserId);
        }
        
        public System.Threading.Tasks.Task<AdjustmentAcknowledgementsResponse> GetAdjustmentExceptionsAsync(System.Guid deviceId, System.Guid requestedByUserId) {
            return base.Channel.GetAdjustmentExceptionsAsync(deviceId, requestedByUserId);
        }
        
        public AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(System.Guid userId, System.Guid deviceId, System.Guid requestedByUserId) {
            return base.Channel.GetUnacknowledgedAdjustments(userId, deviceId, requestedByUserId);
        }
        
        public System.Threading.Tasks.Task<AdjustmentAcknowledgementsResponse> GetUnacknowledgedAdjustmentsAsync(System.Guid userId, System.Guid deviceId, System.Guid requestedByUserId) {
            return base.Channel.GetUnacknowledgedAdjustmentsAsync(userId, deviceId, requestedByUserId);
        }
        
        public AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(System.Guid deviceId, System.Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests) {
            return base.Channel.AcknowledgeAdjustments(deviceId, requestedByUserId, adjustmentAcknowledgementsRequests);
        }
        
        public System.Threading.Tasks.Task<AcknowledgeAdjustmentsResponse> AcknowledgeAdjustmentsAsync(System.Guid deviceId, System.Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests) {
            return base.Channel.AcknowledgeAdjustmentsAsync(deviceId, requestedByUserId, adjustmentAcknowledgementsRequests);
        }
        
        public void PrintAdjustmentExceptions(System.Guid deviceId, System.Guid requestedByUserId, System.Guid[] userIds) {
            base.Channel.PrintAdjustmentExceptions(deviceId, requestedByUserId, userIds);
        }
        
        public System.Threading.Tasks.Task PrintAdjustmentExceptionsAsync(System.Guid deviceId, System.Guid requestedByUserId, System.Guid[] userIds) {
            return base.Channel.PrintAdjustmentExceptionsAsync(deviceId, requestedByUserId, userIds);
        }
        
        public void OverrideAdjustmentAcknowledgements(System.Guid deviceId, System.Guid requestedByUserId, System.Guid userId) {
            base.Channel.OverrideAdjustmentAcknowledgements(deviceId, requestedByUserId, userId);
        }
        
        public System.Threading.Tasks.Task OverrideAdjustmentAcknowledgementsAsync(System.Guid deviceId, System.Guid requestedByUserId, System.Guid userId) {
            return base.Channel.OverrideAdjustmentAcknowledgementsAsync(deviceId, requestedByUserId, userId);
        }
        
        public void HealDeletedPunchesV1() {
            base.Channel.HealDeletedPunchesV1();
        }
        
        public System.Threading.Tasks.Task HealDeletedPunchesV1Async() {
            return base.Channel.HealDeletedPunchesV1Async();
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AdjustmentType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DAL.DTO")]
    public enum AdjustmentType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Void = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Comp = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Discount = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TimeClock = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Refund = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TaxExempt = 5,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BreakType", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DAL.DTO.TimeClock")]
    public enum BreakType : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="0")]
        _0 = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="1")]
        _1 = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="2")]
        _2 = 2,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="AcknowledgementState", Namespace="http://schemas.datacontract.org/2004/07/Renrotec.DAL.DTO.TimeClock")]
    public enum AcknowledgementState : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="0")]
        _0 = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="1")]
        _1 = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute(Value="2")]
        _2 = 2,
    }
}
