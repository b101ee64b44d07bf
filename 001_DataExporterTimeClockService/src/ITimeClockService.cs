namespace DataExporter.TimeClockService {
    using Renrotec.DAL.DTO.TimeClock;
    using Renrotec.WebServices.Data;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TimeClockService.ITimeClockService")]
    public interface ITimeClockService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetBreakStatus", ReplyAction="http://tempuri.org/ITimeClockService/GetBreakStatusResponse")]
        BreakStatus GetBreakStatus(System.Guid userId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetBreakStatus", ReplyAction="http://tempuri.org/ITimeClockService/GetBreakStatusResponse")]
        System.Threading.Tasks.Task<BreakStatus> GetBreakStatusAsync(System.Guid userId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetBreakList", ReplyAction="http://tempuri.org/ITimeClockService/GetBreakListResponse")]
        BreakStatus[] GetBreakList(System.Guid requestedById, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetBreakList", ReplyAction="http://tempuri.org/ITimeClockService/GetBreakListResponse")]
        System.Threading.Tasks.Task<BreakStatus[]> GetBreakListAsync(System.Guid requestedById, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/UpdateBreakList", ReplyAction="http://tempuri.org/ITimeClockService/UpdateBreakListResponse")]
        void UpdateBreakList(System.Guid requestedById, System.Guid deviceId, BreakNotification[] breakList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/UpdateBreakList", ReplyAction="http://tempuri.org/ITimeClockService/UpdateBreakListResponse")]
        System.Threading.Tasks.Task UpdateBreakListAsync(System.Guid requestedById, System.Guid deviceId, BreakNotification[] breakList);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AcknowledgeBreakMessage", ReplyAction="http://tempuri.org/ITimeClockService/AcknowledgeBreakMessageResponse")]
        void AcknowledgeBreakMessage(System.Guid punchId, System.Guid userId, System.Guid deviceId, NotificationType alertType, System.Guid requestedByUserId, int breakId, System.DateTime messageTimestamp, bool skipBreak);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AcknowledgeBreakMessage", ReplyAction="http://tempuri.org/ITimeClockService/AcknowledgeBreakMessageResponse")]
        System.Threading.Tasks.Task AcknowledgeBreakMessageAsync(System.Guid punchId, System.Guid userId, System.Guid deviceId, NotificationType alertType, System.Guid requestedByUserId, int breakId, System.DateTime messageTimestamp, bool skipBreak);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockIn", ReplyAction="http://tempuri.org/ITimeClockService/ClockInResponse")]
        Punch ClockIn(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockIn", ReplyAction="http://tempuri.org/ITimeClockService/ClockInResponse")]
        System.Threading.Tasks.Task<Punch> ClockInAsync(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockIn2", ReplyAction="http://tempuri.org/ITimeClockService/ClockIn2Response")]
        TimeClockResponse ClockIn2(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockIn2", ReplyAction="http://tempuri.org/ITimeClockService/ClockIn2Response")]
        System.Threading.Tasks.Task<TimeClockResponse> ClockIn2Async(System.Guid userId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOut", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutResponse")]
        Punch ClockOut(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOut", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutResponse")]
        System.Threading.Tasks.Task<Punch> ClockOutAsync(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOut2", ReplyAction="http://tempuri.org/ITimeClockService/ClockOut2Response")]
        TimeClockResponse ClockOut2(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOut2", ReplyAction="http://tempuri.org/ITimeClockService/ClockOut2Response")]
        System.Threading.Tasks.Task<TimeClockResponse> ClockOut2Async(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOutWithCashout", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutWithCashoutResponse")]
        Punch ClockOutWithCashout(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOutWithCashout", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutWithCashoutResponse")]
        System.Threading.Tasks.Task<Punch> ClockOutWithCashoutAsync(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOutWithCashout2", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutWithCashout2Response")]
        TimeClockResponse ClockOutWithCashout2(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ClockOutWithCashout2", ReplyAction="http://tempuri.org/ITimeClockService/ClockOutWithCashout2Response")]
        System.Threading.Tasks.Task<TimeClockResponse> ClockOutWithCashout2Async(System.Guid userId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId, decimal declaredTip, System.Guid jobId, bool overrideSchedule, System.Guid overrideScheduleByUserId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutEntireHouse", ReplyAction="http://tempuri.org/ITimeClockService/CashoutEntireHouseResponse")]
        ValidateUserHasNoOpenChecksResponse CashoutEntireHouse(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid deviceId, bool skipOpenCashoutValidation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutEntireHouse", ReplyAction="http://tempuri.org/ITimeClockService/CashoutEntireHouseResponse")]
        System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutEntireHouseAsync(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid deviceId, bool skipOpenCashoutValidation);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ProcessCashoutEntireHouse", ReplyAction="http://tempuri.org/ITimeClockService/ProcessCashoutEntireHouseResponse")]
        string ProcessCashoutEntireHouse(System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ProcessCashoutEntireHouse", ReplyAction="http://tempuri.org/ITimeClockService/ProcessCashoutEntireHouseResponse")]
        System.Threading.Tasks.Task<string> ProcessCashoutEntireHouseAsync(System.DateTime businessDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutUser", ReplyAction="http://tempuri.org/ITimeClockService/CashoutUserResponse")]
        void CashoutUser(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutUser", ReplyAction="http://tempuri.org/ITimeClockService/CashoutUserResponse")]
        System.Threading.Tasks.Task CashoutUserAsync(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CreateClockInAndClockOutAdjustment", ReplyAction="http://tempuri.org/ITimeClockService/CreateClockInAndClockOutAdjustmentResponse")]
        Punch[] CreateClockInAndClockOutAdjustment(System.Guid userId, System.Guid jobId, System.DateTime punchInTime, BreakType breakType, System.DateTime punchOutTime, decimal declaredTip, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CreateClockInAndClockOutAdjustment", ReplyAction="http://tempuri.org/ITimeClockService/CreateClockInAndClockOutAdjustmentResponse")]
        System.Threading.Tasks.Task<Punch[]> CreateClockInAndClockOutAdjustmentAsync(System.Guid userId, System.Guid jobId, System.DateTime punchInTime, BreakType breakType, System.DateTime punchOutTime, decimal declaredTip, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCard", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardResponse")]
        TimeCard GetTimeCard(System.Guid userId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCard", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardResponse")]
        System.Threading.Tasks.Task<TimeCard> GetTimeCardAsync(System.Guid userId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCardByUserByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardByUserByPeriodEndDateTimeResponse")]
        TimeCard GetTimeCardByUserByPeriodEndDateTime(System.Guid userId, System.DateTime periodEndDateTime, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCardByUserByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardByUserByPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<TimeCard> GetTimeCardByUserByPeriodEndDateTimeAsync(System.Guid userId, System.DateTime periodEndDateTime, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetCurrentPayPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetCurrentPayPeriodEndDateTimeResponse")]
        System.DateTime GetCurrentPayPeriodEndDateTime();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetCurrentPayPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetCurrentPayPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetCurrentPayPeriodEndDateTimeAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetPayPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetPayPeriodEndDateTimeResponse")]
        System.DateTime GetPayPeriodEndDateTime(System.DateTime businessDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetPayPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetPayPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<System.DateTime> GetPayPeriodEndDateTimeAsync(System.DateTime businessDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCardsByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardsByPeriodEndDateTimeResponse")]
        System.Collections.Generic.Dictionary<System.Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(System.DateTime periodEndDateTime, bool includeDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTimeCardsByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetTimeCardsByPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<System.Collections.Generic.Dictionary<System.Guid, TimeCard>> GetTimeCardsByPeriodEndDateTimeAsync(System.DateTime periodEndDateTime, bool includeDeleted);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/DeletePunch", ReplyAction="http://tempuri.org/ITimeClockService/DeletePunchResponse")]
        bool DeletePunch(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/DeletePunch", ReplyAction="http://tempuri.org/ITimeClockService/DeletePunchResponse")]
        System.Threading.Tasks.Task<bool> DeletePunchAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/DeletePunchInAndOut", ReplyAction="http://tempuri.org/ITimeClockService/DeletePunchInAndOutResponse")]
        bool DeletePunchInAndOut(System.Guid userId, System.Guid punchInId, System.Guid punchOutId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/DeletePunchInAndOut", ReplyAction="http://tempuri.org/ITimeClockService/DeletePunchInAndOutResponse")]
        System.Threading.Tasks.Task<bool> DeletePunchInAndOutAsync(System.Guid userId, System.Guid punchInId, System.Guid punchOutId, System.Guid adjustmentReasonId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchTime", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchTimeResponse")]
        Punch AdjustPunchTime(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.DateTime punchTime, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchTime", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchTimeResponse")]
        System.Threading.Tasks.Task<Punch> AdjustPunchTimeAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.DateTime punchTime, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustTip", ReplyAction="http://tempuri.org/ITimeClockService/AdjustTipResponse")]
        Tip AdjustTip(System.Guid userId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustTip", ReplyAction="http://tempuri.org/ITimeClockService/AdjustTipResponse")]
        System.Threading.Tasks.Task<Tip> AdjustTipAsync(System.Guid userId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchTip", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchTipResponse")]
        Tip AdjustPunchTip(System.Guid punchId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchTip", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchTipResponse")]
        System.Threading.Tasks.Task<Tip> AdjustPunchTipAsync(System.Guid punchId, System.Guid tipId, decimal tipAmount, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ChangePunchJob", ReplyAction="http://tempuri.org/ITimeClockService/ChangePunchJobResponse")]
        Punch ChangePunchJob(System.Guid userId, System.Guid punchId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ChangePunchJob", ReplyAction="http://tempuri.org/ITimeClockService/ChangePunchJobResponse")]
        System.Threading.Tasks.Task<Punch> ChangePunchJobAsync(System.Guid userId, System.Guid punchId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchJob", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchJobResponse")]
        Punch AdjustPunchJob(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AdjustPunchJob", ReplyAction="http://tempuri.org/ITimeClockService/AdjustPunchJobResponse")]
        System.Threading.Tasks.Task<Punch> AdjustPunchJobAsync(System.Guid userId, System.Guid punchId, System.Guid adjustmentReasonId, System.Guid jobId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ChangePunchBreakType", ReplyAction="http://tempuri.org/ITimeClockService/ChangePunchBreakTypeResponse")]
        Punch ChangePunchBreakType(System.Guid userId, System.Guid punchId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ChangePunchBreakType", ReplyAction="http://tempuri.org/ITimeClockService/ChangePunchBreakTypeResponse")]
        System.Threading.Tasks.Task<Punch> ChangePunchBreakTypeAsync(System.Guid userId, System.Guid punchId, BreakType breakType, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintPunchReceipt", ReplyAction="http://tempuri.org/ITimeClockService/PrintPunchReceiptResponse")]
        bool PrintPunchReceipt(System.Guid userId, System.Guid punchId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintPunchReceipt", ReplyAction="http://tempuri.org/ITimeClockService/PrintPunchReceiptResponse")]
        System.Threading.Tasks.Task<bool> PrintPunchReceiptAsync(System.Guid userId, System.Guid punchId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintTimeCard", ReplyAction="http://tempuri.org/ITimeClockService/PrintTimeCardResponse")]
        bool PrintTimeCard(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintTimeCard", ReplyAction="http://tempuri.org/ITimeClockService/PrintTimeCardResponse")]
        System.Threading.Tasks.Task<bool> PrintTimeCardAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/SendPunchesToDataServiceForUserByPayPeriod", ReplyAction="http://tempuri.org/ITimeClockService/SendPunchesToDataServiceForUserByPayPeriodResponse")]
        void SendPunchesToDataServiceForUserByPayPeriod(System.Guid userId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/SendPunchesToDataServiceForUserByPayPeriod", ReplyAction="http://tempuri.org/ITimeClockService/SendPunchesToDataServiceForUserByPayPeriodResponse")]
        System.Threading.Tasks.Task SendPunchesToDataServiceForUserByPayPeriodAsync(System.Guid userId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintBreakNotifications", ReplyAction="http://tempuri.org/ITimeClockService/PrintBreakNotificationsResponse")]
        bool PrintBreakNotifications(System.Guid requestedByUserId, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintBreakNotifications", ReplyAction="http://tempuri.org/ITimeClockService/PrintBreakNotificationsResponse")]
        System.Threading.Tasks.Task<bool> PrintBreakNotificationsAsync(System.Guid requestedByUserId, System.Guid deviceId, System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutUser2", ReplyAction="http://tempuri.org/ITimeClockService/CashoutUser2Response")]
        ValidateUserHasNoOpenChecksResponse CashoutUser2(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutUser2", ReplyAction="http://tempuri.org/ITimeClockService/CashoutUser2Response")]
        System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutUser2Async(System.DateTime businessDate, System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutDrawer", ReplyAction="http://tempuri.org/ITimeClockService/CashoutDrawerResponse")]
        ValidateUserHasNoOpenChecksResponse CashoutDrawer(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid drawerId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/CashoutDrawer", ReplyAction="http://tempuri.org/ITimeClockService/CashoutDrawerResponse")]
        System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> CashoutDrawerAsync(System.DateTime businessDate, System.Guid requestedByUserId, System.Guid drawerId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ValidateClockOutWithCashout", ReplyAction="http://tempuri.org/ITimeClockService/ValidateClockOutWithCashoutResponse")]
        ValidateUserHasNoOpenChecksResponse ValidateClockOutWithCashout(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/ValidateClockOutWithCashout", ReplyAction="http://tempuri.org/ITimeClockService/ValidateClockOutWithCashoutResponse")]
        System.Threading.Tasks.Task<ValidateUserHasNoOpenChecksResponse> ValidateClockOutWithCashoutAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, int breakId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTipDeclarationForClockOut", ReplyAction="http://tempuri.org/ITimeClockService/GetTipDeclarationForClockOutResponse")]
        GetTipDeclarationForClockOut GetTipDeclarationForClockOut(System.Guid userId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetTipDeclarationForClockOut", ReplyAction="http://tempuri.org/ITimeClockService/GetTipDeclarationForClockOutResponse")]
        System.Threading.Tasks.Task<GetTipDeclarationForClockOut> GetTipDeclarationForClockOutAsync(System.Guid userId, System.Guid deviceId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetUserScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetUserScheduleByPeriodEndDateTimeResponse")]
        ShiftSchedule[] GetUserScheduleByPeriodEndDateTime(System.Guid userId, System.Guid requestedByUserId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetUserScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetUserScheduleByPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<ShiftSchedule[]> GetUserScheduleByPeriodEndDateTimeAsync(System.Guid userId, System.Guid requestedByUserId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetAllUsersScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetAllUsersScheduleByPeriodEndDateTimeResponse")]
        ShiftSchedule[] GetAllUsersScheduleByPeriodEndDateTime(System.Guid requestedByUserId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetAllUsersScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/GetAllUsersScheduleByPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<ShiftSchedule[]> GetAllUsersScheduleByPeriodEndDateTimeAsync(System.Guid requestedByUserId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintUserScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/PrintUserScheduleByPeriodEndDateTimeResponse")]
        bool PrintUserScheduleByPeriodEndDateTime(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintUserScheduleByPeriodEndDateTime", ReplyAction="http://tempuri.org/ITimeClockService/PrintUserScheduleByPeriodEndDateTimeResponse")]
        System.Threading.Tasks.Task<bool> PrintUserScheduleByPeriodEndDateTimeAsync(System.Guid userId, System.Guid requestedByUserId, System.Guid deviceId, System.DateTime periodEndDateTime);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetAdjustmentExceptions", ReplyAction="http://tempuri.org/ITimeClockService/GetAdjustmentExceptionsResponse")]
        AdjustmentAcknowledgementsResponse GetAdjustmentExceptions(System.Guid deviceId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetAdjustmentExceptions", ReplyAction="http://tempuri.org/ITimeClockService/GetAdjustmentExceptionsResponse")]
        System.Threading.Tasks.Task<AdjustmentAcknowledgementsResponse> GetAdjustmentExceptionsAsync(System.Guid deviceId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetUnacknowledgedAdjustments", ReplyAction="http://tempuri.org/ITimeClockService/GetUnacknowledgedAdjustmentsResponse")]
        AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(System.Guid userId, System.Guid deviceId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/GetUnacknowledgedAdjustments", ReplyAction="http://tempuri.org/ITimeClockService/GetUnacknowledgedAdjustmentsResponse")]
        System.Threading.Tasks.Task<AdjustmentAcknowledgementsResponse> GetUnacknowledgedAdjustmentsAsync(System.Guid userId, System.Guid deviceId, System.Guid requestedByUserId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AcknowledgeAdjustments", ReplyAction="http://tempuri.org/ITimeClockService/AcknowledgeAdjustmentsResponse")]
        AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(System.Guid deviceId, System.Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/AcknowledgeAdjustments", ReplyAction="http://tempuri.org/ITimeClockService/AcknowledgeAdjustmentsResponse")]
        System.Threading.Tasks.Task<AcknowledgeAdjustmentsResponse> AcknowledgeAdjustmentsAsync(System.Guid deviceId, System.Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintAdjustmentExceptions", ReplyAction="http://tempuri.org/ITimeClockService/PrintAdjustmentExceptionsResponse")]
        void PrintAdjustmentExceptions(System.Guid deviceId, System.Guid requestedByUserId, System.Guid[] userIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/PrintAdjustmentExceptions", ReplyAction="http://tempuri.org/ITimeClockService/PrintAdjustmentExceptionsResponse")]
        System.Threading.Tasks.Task PrintAdjustmentExceptionsAsync(System.Guid deviceId, System.Guid requestedByUserId, System.Guid[] userIds);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/OverrideAdjustmentAcknowledgements", ReplyAction="http://tempuri.org/ITimeClockService/OverrideAdjustmentAcknowledgementsResponse")]
        void OverrideAdjustmentAcknowledgements(System.Guid deviceId, System.Guid requestedByUserId, System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/OverrideAdjustmentAcknowledgements", ReplyAction="http://tempuri.org/ITimeClockService/OverrideAdjustmentAcknowledgementsResponse")]
        System.Threading.Tasks.Task OverrideAdjustmentAcknowledgementsAsync(System.Guid deviceId, System.Guid requestedByUserId, System.Guid userId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/HealDeletedPunchesV1", ReplyAction="http://tempuri.org/ITimeClockService/HealDeletedPunchesV1Response")]
        void HealDeletedPunchesV1();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITimeClockService/HealDeletedPunchesV1", ReplyAction="http://tempuri.org/ITimeClockService/HealDeletedPunchesV1Response")]
        System.Threading.Tasks.Task HealDeletedPunchesV1Async();
    }
}
