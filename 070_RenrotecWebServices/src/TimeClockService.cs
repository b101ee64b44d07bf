using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Exceptions.Resources;
using Renrotec.Common.Utils;
using Renrotec.ConfigurationManagement;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Configuration;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DailyManagement;
using Renrotec.DrawerManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.TeamManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TransactionManagement;
using Renrotec.WebServices.Data;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using CyvoFen.Core.DTO.Reporting;
using SortOption = CyvoFen.Core.DTO.Reporting.SortOption;
using ReportType = CyvoFen.Core.DTO.Reporting.ReportType;
using Metrics;
using PrintRequest = Renrotec.WebServices.Data.PrintRequest;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF creates one instance for every call (InstanceContextMode.Single), so the injected fields
    /// are shared by all requests. Per-user ordering comes from LockObjectId blocks, not from the
    /// instance.
    /// </summary>
    [PerformanceCounters("Renrotec.WebServices.TimeClockService", "RENROTEC Time Clock web service API")]
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    public class TimeClockService : ITimeClockService
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ITimeClockFactory _timeClockFactory;
        private readonly IReportService _reportService;
        private readonly IConfigurationManager _configurationManager;
        private readonly IPrintEngineManager _printEngineManager;
        private readonly ITeamManager _teamManager;
        private readonly IDrawerManager _drawerManager;

        public TimeClockService(ITimeClockFactory timeClockFactory,
                                IReportService reportService,
                                IConfigurationManager configurationManager,
                                IPrintEngineManager printEngineManager,
                                ITeamManager teamManager,
                                IDrawerManager drawerManager)
        {
            _timeClockFactory = timeClockFactory;
            _reportService = reportService;
            _configurationManager = configurationManager;
            _printEngineManager = printEngineManager;
            _teamManager = teamManager;
            _drawerManager = drawerManager;
        }

        /// <summary>
        /// The error response is turned into a plain Exception. Schedule override is never applied
        /// through this entry point; ClockIn2 returns the response instead.
        /// </summary>
        public Punch ClockIn(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, int breakId = 0)
        {
            var result = ClockInShared(userId, jobId, requestedByUserId, deviceId, false, Guid.Empty, breakId);
            if (result.Error)
                throw new Exception(result.ErrorMessage);

            return result.Punch;
        }

        public TimeClockResponse ClockIn2(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            return ClockInShared(userId, jobId, requestedByUserId, deviceId, overrideSchedule, overrideScheduleByUserId, breakId);
        }

        /// <summary>
        /// All ids are validated before the lock is taken, so invalid input fails without
        /// contending for the user lock.
        /// </summary>
        private TimeClockResponse ClockInShared(Guid userId, Guid jobId, Guid requestedByUserId, Guid deviceId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            Log.DebugFormat("ClockInShared called, jobId:{0} requestedByUserId:{1} deviceId:{2}", jobId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateJobWithThrowExceptionOption(jobId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            var result = new TimeClockResponse();

            // The lock on userId stays held through voucher printing, so the time card read for
            // the voucher already includes the punch just created and no other punch for this user
            // can interleave.
            using (timeClockManager.LockObjectId(userId))
            {
                result = timeClockManager.ClockIn(userId, jobId, requestedByUserId, deviceId, overrideSchedule, overrideScheduleByUserId, breakId);

                if (!result.Error)
                {
                    // Voucher printing is best effort. Any exception is logged and swallowed so a
                    // successful clock-in is still returned.
                    try
                    {
                        bool isMealVoucherEnabled;
                        // A missing or unparsable setting leaves isMealVoucherEnabled false, which
                        // turns vouchers off.
                        bool.TryParse(SystemSettings.Instance.GetSettingValue("TimeClock", "IsMealVoucherEnabled"), out isMealVoucherEnabled);
                        if (isMealVoucherEnabled)
                        {
                            //Try to print using the local printer of the active device specified in web client configuration
                            var configurationManager = new ConfigurationManager();
                            // A device with its own printer gets the voucher there. Passing null
                            // lets the print engine fall back to the time clock printer.
                            if (configurationManager.GetDevicePrinter(deviceId) != null)
                            {
                                TryPrintVoucher(timeClockManager, userId, requestedByUserId, result.Punch, deviceId);
                            }
                            else
                            {
                                //Use the specified Time Clock Printer if no printer was specified from the active device selection.
                                TryPrintVoucher(timeClockManager, userId, requestedByUserId, result.Punch, null);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e);
                    }
                }
            }
            return result;
        }

        public BreakStatus GetBreakStatus(Guid userId, Guid deviceId)
        {
            Log.DebugFormat("Get user break status called, userId:{0} deviceId:{1}", userId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            var result = timeClockManager.GetBreakStatus(userId, deviceId);
            Log.DebugFormat("Get user break status returning, userId:{0} deviceId:{1}", userId, deviceId);

            return result;
        }

        /// <summary>
        /// Only the caller and device are validated. Null dates are passed through unchanged, and
        /// the list is not filtered by user.
        /// </summary>
        public List<BreakStatus> GetBreakList(Guid requestedById, Guid deviceId, DateTime? startDate, DateTime? endDate)
        {
            Log.DebugFormat("Get user break list, requestedById:{0} deviceId:{1}", requestedById, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedById, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            return timeClockManager.GetBreakList(startDate, endDate);
        }

        /// <summary>
        /// All acknowledgements run under the requester's lock, not each notification user's lock,
        /// and skipBreak is always false. breakList must not be null.
        /// </summary>
        public void UpdateBreakList(Guid requestedById, Guid deviceId, List<BreakNotification> breakList)
        {
            Log.DebugFormat("Acknowledge message list, requestedById:{0} deviceId:{1}", requestedById, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedById, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(requestedById))
            {
                foreach (var breakNotification in breakList)
                {
                    timeClockManager.AcknowledgeBreakAlert(
                        breakNotification.PunchId,
                        breakNotification.UserId,
                        deviceId,
                        breakNotification.NotificationType,
                        requestedById,
                        breakNotification.BreakId,
                        breakNotification.TimeStamp,
                        false);
                }
            }
        }

        public void AcknowledgeBreakMessage(Guid punchId, Guid userId, Guid deviceId, NotificationType alertType,
                                            Guid requestedByUserId, int breakId, DateTime messageTimestamp, bool skipBreak)
        {
            Log.DebugFormat("Acknowledge message, userId:{0} alertType:{1} requestedByUserId:{2} deviceId:{3}",
                userId, alertType, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(userId))
            {
                timeClockManager.AcknowledgeBreakAlert(punchId, userId, deviceId, alertType, requestedByUserId, breakId, messageTimestamp, skipBreak);
            }
        }

        public AdjustmentAcknowledgementsResponse GetAdjustmentExceptions(Guid deviceId, Guid requestedByUserId)
        {
            Log.DebugFormat("GetAdjustmentExceptions , requestedByUserId:{0} deviceId:{1}", requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(requestedByUserId))
            {
                return timeClockManager.GetAdjustmentDeclines(deviceId, requestedByUserId);
            }
        }

        public AdjustmentAcknowledgementsResponse GetUnacknowledgedAdjustments(Guid userId, Guid deviceId, Guid requestedByUserId)
        {
            Log.DebugFormat("GetUnacknowledgedAdjustments , userId:{0} requestedByUserId:{1} deviceId:{2}", userId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.GetUnacknowledgedAdjustments(userId, deviceId, requestedByUserId);
            }
        }

        public AcknowledgeAdjustmentsResponse AcknowledgeAdjustments(Guid deviceId, Guid requestedByUserId, AdjustmentAcknowledgementsRequests adjustmentAcknowledgementsRequests)
        {
            Log.DebugFormat("AcknowledgeAdjustments , requestedByUserId:{0} deviceId:{1}", requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(requestedByUserId))
            {
                return timeClockManager.AcknowledgeAdjustments(deviceId, requestedByUserId, adjustmentAcknowledgementsRequests);
            }
        }

        /// <summary>
        /// GetAdjustmentExceptions validates again and takes and releases its lock before printing.
        /// Only headers whose UserId is in userIds are printed; userIds must not be null.
        /// </summary>
        public void PrintAdjustmentExceptions(Guid deviceId, Guid requestedByUserId, List<Guid> userIds)
        {
            Log.DebugFormat("PrintAdjustmentExceptions , requestedByUserId:{0} deviceId:{1}", requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var result = GetAdjustmentExceptions(deviceId, requestedByUserId);
            var filteredList = result.AdjustmentAcknowledgementHeaderResponse.Where(a => userIds.Contains(a.UserId)).ToList();
            _printEngineManager.PrintAdjustmentExceptions(filteredList);
        }

        public void OverrideAdjustmentAcknowledgements(Guid deviceId, Guid requestedByUserId, Guid userId)
        {
            Log.DebugFormat("OverrideAdjustmentAcknowledgements , requestedByUserId:{0} deviceId:{1} userId:{2}", requestedByUserId, deviceId, userId);

            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(requestedByUserId))
            {
                timeClockManager.OverrideAdjustmentAcknowledgements(userId);
            }
        }

        /// <summary>
        /// A meal voucher prints only when this punch is the single ClockIn on the current business
        /// date. A second ClockIn on the same date makes the count 2 and suppresses it. A user
        /// missing from the user cache also gets no voucher.
        /// </summary>
        private void TryPrintVoucher(ITimeClockManager timeClockManager, Guid userId, Guid requestedByUserId, Punch clockIn, Guid? deviceId = null)
        {
            // The time card is read for the device in the current operation context, which need
            // not equal the deviceId argument passed in for printing.
            TimeCard timeCard = timeClockManager.GetTimeCard(userId, requestedByUserId, OrderEntryInstanceContext.DeviceId);
            //Get today's punches where this was just the first one.
            var todaysFirstPunch = timeCard.Punches.Where(p => p.PunchType == PunchType.ClockIn
                                                               && p.PunchBusinessDate == ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis());
            var user = CacheManager.Instance.Users.FirstOrDefault(u => u.UserId == userId);
            //Does user exists in the cache
            if (user != null && todaysFirstPunch.Count() == 1 && todaysFirstPunch.First().PunchId == clockIn.PunchId)
            {
                // The transaction number only appears in the log line; the ticket text does not
                // include it.
                var transactionNumber = new TransactionManager().GenerateTransactionNumber();
                Log.DebugFormat("Meal voucher created: TransactionId {0}, User Id {1}", transactionNumber, userId);

                // {0} is the user's full name, {1} the short date, {2} the weekday name and {3}
                // the configured message. Line breaks are CRLF mixed with HTML markup, so the
                // print engine must accept both.
                var ticketTemplate = "VALID FOR EMPLOYEE AND DATE BELOW\r\n\r\n<div class='font32px'><strong>{0}</strong>\r\n\r\n{1}\r\n{2}</div>\r\n\r\n{3}\r\n";
                // A missing setting becomes an empty string so string.Format and CleanHTML receive
                // a value and the ticket ends after the date block.
                var message = SystemSettings.Instance.GetSettingValue("TimeClock", "MealVoucherMessage") ?? "";
                // The printed date comes from the server clock, while the eligibility filter above
                // uses the business date. Near the business-day boundary the two can name
                // different days.
                string ticketData = string.Format(ticketTemplate, user.FullName, DateTime.Now.Date.ToShortDateString(),
                    DateTime.Now.DayOfWeek, PrintEngine.HTMLReport.DataFormatter.HTML.CleanHTML(message));
                _printEngineManager.PrintMealVoucherTicket(ticketData, deviceId);
            }
        }

        /// <summary>
        /// Throws on an error response. ClockOut2 returns the response instead.
        /// </summary>
        public Punch ClockOut(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId = 0)
        {
            var result = ClockOutShared(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
            if (result.Error)
                throw new Exception(result.ErrorMessage);

            return result.Punch;
        }

        public TimeClockResponse ClockOut2(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId = 0)
        {
            return ClockOutShared(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, breakId);
        }

        /// <summary>
        /// jobId is not validated here, unlike in ClockInShared. The call clocks out without a
        /// cashout and without a schedule override.
        /// </summary>
        private TimeClockResponse ClockOutShared(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId, decimal declaredTip, Guid jobId, int breakId = 0)
        {
            Log.DebugFormat("ClockoutShared called, userId:{0} breakType:{1} requestedByUserId:{2} deviceId:{3}", userId, breakType, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(userId))
            {
                // The manager takes jobId before declaredTip, unlike this method's signature. The
                // cashout flag is false and no schedule override is applied.
                var result = timeClockManager.ClockOut(userId, breakType, requestedByUserId, deviceId, jobId, declaredTip, false, false, Guid.Empty, breakId);
                return result;
            }
        }

        /// <summary>
        /// Throws on an error response and never applies a schedule override.
        /// </summary>
        public Punch ClockOutWithCashout(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId,
                                         decimal declaredTip, Guid jobId, int breakId = 0)
        {
            var result = ClockOutWithCashoutShared(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, false, Guid.Empty, breakId);
            if (result.Error)
                throw new Exception(result.ErrorMessage);

            return result.Punch;
        }

        public TimeClockResponse ClockOutWithCashout2(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId,
            decimal declaredTip, Guid jobId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            return ClockOutWithCashoutShared(userId, breakType, requestedByUserId, deviceId, declaredTip, jobId, overrideSchedule,
                overrideScheduleByUserId, breakId);
        }

        private TimeClockResponse ClockOutWithCashoutShared(Guid userId, BreakType breakType, Guid requestedByUserId, Guid deviceId,
                                                            decimal declaredTip, Guid jobId, bool overrideSchedule, Guid overrideScheduleByUserId, int breakId = 0)
        {
            Log.DebugFormat("ClockOutWithCashoutShared called, userId:{0} breakType:{1} requestedByUserId:{2} deviceId:{3}", userId, breakType, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            // breakId 0 means a full clock-out. Only then are open checks and location assignments
            // validated; a break clock-out skips both checks.
            if (breakId == 0)
            {
                // Open checks are only checked for users who cannot clock out without a cashout.
                // Location assignments are checked for everyone.
                if (!timeClockManager.UserCanClockOutWithoutCashout(userId, jobId))
                    Validators.ValidateUserHasNoOpenChecks(userId, _teamManager.GetTeamNumbersForUserId(userId));

                Validators.ValidateUserHasNoLocationAssignments(userId);
            }

            // The validations above run before the lock is taken, so checks or assignments can
            // change between validation and ClockOut.
            using (timeClockManager.LockObjectId(userId))
            {
                var result = timeClockManager.ClockOut(userId, breakType, requestedByUserId, deviceId, jobId, declaredTip, true, overrideSchedule, overrideScheduleByUserId, breakId);
                // On error nothing is printed and the drawer stays assigned.
                if (result.Error)
                {
                    return result;
                }
                // An empty CashoutId means the clock-out produced no cashout, so there is nothing
                // to print.
                if (result.Punch.CashoutId != Guid.Empty)
                {
                    PrintCashout(result.Punch.CashoutId, deviceId, Guid.Empty);
                }

                // The drawer is unassigned whenever ClockOut succeeds, including break clock-outs.
                // An exception thrown by the report service while printing skips this step.
                _drawerManager.UnassignUserDrawerByUserId(deviceId, userId);

                return result;
            }
        }

         /// <summary>
         /// Validation failures come back in the response rather than as exceptions.
         /// skipOpenCashoutValidation only bypasses the cashed-out-sessions check; open checks are
         /// always validated.
         /// </summary>
         public ValidateUserHasNoOpenChecksResponse CashoutEntireHouse(DateTime businessDate, Guid requestedByUserId, Guid deviceId, bool skipOpenCashoutValidation)
        {
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (!skipOpenCashoutValidation)
            {
                var entireHouseValidateResponse = Validators.ValidateEntireHouseHasAllCashedOutSessions();
                if (!entireHouseValidateResponse.IsUserChecksAndOrdersClear)
                {
                    return entireHouseValidateResponse;
                }
            }

            var validateResponse = Validators.ValidateUsersHaveNoOpenChecks();
            if (!validateResponse.IsUserChecksAndOrdersClear)
            {
                return validateResponse;
            }

            // Printing happens before drawers are unassigned. If nothing was cashed out this
            // throws, and all drawers stay assigned.
            ProcessEntireHouseCashout(businessDate, requestedByUserId, deviceId);
                                      
            _drawerManager.UnassignAllUserDrawers(deviceId);

            return new ValidateUserHasNoOpenChecksResponse();
        }

        //This is only meant to be invoked by the scheduled job, it doesn't require any request properties.
        public string ProcessCashoutEntireHouse(DateTime businessDate)
        {
            try
            {
                var timeClockManager = GetTimeClockManager();
                timeClockManager.CashoutEntireHouse(businessDate, SystemSettings.RenrotecSystemUserId, false);
                return "success";
            }
            catch(Exception ex)
            {
                return ex.Message;
            }            
        }

        /// <summary>
        /// This variant throws on open checks, while CashoutUser2 returns them in the response. The
        /// two also check open checks and location assignments in opposite order.
        /// </summary>
        public void CashoutUser(DateTime businessDate, Guid userId, Guid requestedByUserId, Guid deviceId)
        {
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
            Validators.ValidateUserHasNoOpenChecks(userId, _teamManager.GetTeamNumbersForUserId(userId));
            Validators.ValidateUserHasNoLocationAssignments(userId);
            ProcessUserCashout(businessDate, userId, deviceId);
            _drawerManager.UnassignUserDrawerByUserId(deviceId, userId);
        }

        /// <summary>
        /// Location assignments still throw; only open checks are reported through the returned
        /// response.
        /// </summary>
        public ValidateUserHasNoOpenChecksResponse CashoutUser2(DateTime businessDate, Guid userId, Guid requestedByUserId, Guid deviceId)
        {
            try
            {
                Validators.ValidateUserWithThrowExceptionOption(userId, true);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                Validators.ValidateUserHasNoLocationAssignments(userId);
                var result = Validators.ValidateUserHasNoOpenChecks2(userId, _teamManager.GetTeamNumbersForUserId(userId));
                if (!result.IsUserChecksAndOrdersClear)
                {
                    return result;
                }
                ProcessUserCashout(businessDate, userId, deviceId);
                _drawerManager.UnassignUserDrawerByUserId(deviceId, userId);
                return new ValidateUserHasNoOpenChecksResponse();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// A cashout id of Guid.Empty throws "Nothing to cashout." Otherwise the drawer is
        /// unassigned in the finally block even when printing fails, and the print error is then
        /// rethrown to the caller.
        /// </summary>
        public ValidateUserHasNoOpenChecksResponse CashoutDrawer(DateTime businessDate, Guid requestedByUserId, Guid drawerId, Guid deviceId)
        {
            try
            {
                Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                var timeClockManager = GetTimeClockManager();
                var result = timeClockManager.CashoutDrawer(businessDate, requestedByUserId, drawerId,
                    ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                if (result != Guid.Empty)
                {
                    try
                    {
                        PrintCashout(result, deviceId, drawerId);
                    }
                    catch (Exception ex)
                    {
                        // The print error is logged here and again by the outer handler.
                        Log.Error(ex);
                        throw ex;
                    }
                    finally
                    {
                        _drawerManager.UnassignUserDrawerByDrawerId(deviceId, drawerId);
                    }
                }
                else
                {
                    throw new Exception("Nothing to cashout.");
                }

                return new ValidateUserHasNoOpenChecksResponse();
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// This mirrors the checks in ClockOutWithCashoutShared so clients can validate before
        /// clocking out. Keep the two in step. The eligibility test here uses the job of the
        /// current open punch.
        /// </summary>
        public ValidateUserHasNoOpenChecksResponse ValidateClockOutWithCashout(Guid userId, Guid requestedByUserId, Guid deviceId, int breakId = 0)
        {
            Log.DebugFormat("ValidateClockOutWithCashout called, userId:{0} requestedByUserId:{1} deviceId:{2}", userId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            if (breakId == 0)
            {
                Validators.ValidateUserHasNoLocationAssignments(userId);
                var timeClockManager = GetTimeClockManager();
                var openPunch = timeClockManager.GetCurrentPunch(userId);  
                if(timeClockManager.UserCanClockOutWithoutCashout(userId, openPunch.JobId))
                    return new ValidateUserHasNoOpenChecksResponse();

                var result = Validators.ValidateUserHasNoOpenChecks2(userId, _teamManager.GetTeamNumbersForUserId(userId));
                if (!result.IsUserChecksAndOrdersClear)
                {
                    return result;
                }
            }
            return new ValidateUserHasNoOpenChecksResponse();
        }

        /// <summary>
        /// Users who may clock out without a cashout get an empty declaration. Nothing is validated
        /// or locked here.
        /// </summary>
        public GetTipDeclarationForClockOut GetTipDeclarationForClockOut(Guid userId, Guid deviceId)
        {
            Log.DebugFormat("ValidateUserHasOpenCashout called, userId:{0} deviceId:{1}", userId, deviceId);
            var timeClockManager = GetTimeClockManager();
            var openPunch = timeClockManager.GetCurrentPunch(userId);
            if (timeClockManager.UserCanClockOutWithoutCashout(userId, openPunch.JobId))
                return new GetTipDeclarationForClockOut();

            var result = Validators.GetTipDeclarationForClockOut(timeClockManager, userId);
            return result;
        }

        /// <summary>
        /// Printer choice: the device printer first, then the configured time clock printer. A
        /// missing time clock printer is only logged, so a completed cashout is never failed for
        /// lack of a printer. Errors from the report service itself do propagate.
        /// </summary>
        private void PrintCashout(Guid cashoutId, Guid deviceId, Guid drawerId)
        {
            Guid printerId = Guid.Empty;

            var printer = _configurationManager.GetDevicePrinter(deviceId);
            if (printer != null)
            {
                printerId = printer.PrinterId;
            }
            else
            {
                try
                {
                    printerId = GetTimeClockPrinterId();
                }
                catch (Exception ex)
                {
                    Log.Error(ex);
                }
            }

            if (printerId != Guid.Empty)
            {
                var printRequest = GenerateCashoutByCashoutIdPrintRequest(cashoutId, drawerId);
                _reportService.PrintReport(deviceId, printerId, printRequest);
            }
            else
            {
                Log.Error("Cashout could not be printed automatically. The device you are printing from does not have a device printer and no time clock printer is configured.");
            }
        }

        /// <summary>
        /// An unset or unparsable PrinterId setting becomes Guid.Empty and raises a typed
        /// FaultException, so WCF clients receive a declared fault instead of a generic one. A
        /// configured id must also exist as a location printer.
        /// </summary>
        private Guid GetTimeClockPrinterId()
        {
            Guid printerId = Guid.Empty;
            Guid.TryParse(SystemSettings.Instance.GetSettingValue("TimeClock", "PrinterId"), out printerId);
            if (printerId == Guid.Empty)
            {
                Log.DebugFormat("timecard printer not defined.");
                throw new FaultException<RenrotecPrintException>(
                    new RenrotecPrintException(CommonResource.faultreason_timeclock_printer_not_configured),
                    CommonResource.faultreason_timeclock_printer_not_configured);
            }

            var locationPrinterDal = new LocationPrinterDal();
            var printer = locationPrinterDal.SelectPrinterById(printerId);

            if (printer == null)
                throw new FaultException<RenrotecMissingPrinterConfigurationException>(
                    new RenrotecMissingPrinterConfigurationException(String.Format(
                        CommonResource.location_missing_printer, "printer is null")),
                    CommonResource.faultreason_MissingLocationPrinter);

            return printerId;
        }

        /// <summary>
        /// Category sales print sorted by title, ascending. drawerId is Guid.Empty for user and
        /// whole-house cashouts.
        /// </summary>
        private static PrintRequest GenerateCashoutByCashoutIdPrintRequest(Guid cashoutId, Guid drawerId)
        {
            var request = new PrintRequest
            {
                CashoutId = cashoutId,
                ReportType = ReportType.CashoutTicket,
                SortOptions = new List<SortOption>
                                                {
                                                    new SortOption
                                                        {
                                                            ContainerName = "CategorySales",
                                                            PropertyName = "Title",
                                                            SortDirection = CyvoFen.Core.DTO.Reporting.SortDirection.Ascending,
                                                            SortOrder = 0,
                                                        },
                                                },
                DrawerId = drawerId
            };
            return request;
        }

        /// <summary>
        /// Users allowed to use the POS without clocking in are cashed out with empty punch and job
        /// ids. Anyone else must be clocked in, or the cashout is refused.
        /// </summary>
        private void ProcessUserCashout(DateTime businessDate, Guid userId, Guid deviceId)
        {
            try
            {
                var punchId = Guid.Empty;
                var jobId = Guid.Empty;

                var timeClockManager = GetTimeClockManager();
                // The user lock covers the punch lookup, the cashout and the printing, so a
                // concurrent clock-out for the same user cannot change the punch between them.
                using (timeClockManager.LockObjectId(userId))
                {
                    if (timeClockManager.UserCanUsePosWithoutClockIn(userId))
                    {
                        punchId = Guid.Empty;
                        jobId = Guid.Empty;
                    }
                    else if (IsUserClockedIn(timeClockManager, userId))
                    {
                        // The last non-break punch is used so the cashout is tied to the shift
                        // punch, never to a break punch.
                        var punch = timeClockManager.GetLastNonBreakPunch(userId);
                        punchId = punch.PunchId;
                        jobId = punch.JobId;
                    }
                    else
                    {
                        throw new Exception("Cannot cashout, user is not clocked in.");
                    }

                    var cashoutId = timeClockManager.CashoutUser(businessDate, userId, jobId, punchId, Guid.Empty,
                        ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                    // An empty cashout id means nothing was recorded. It throws so callers do not
                    // unassign the drawer.
                    if (cashoutId != Guid.Empty)
                    {
                        PrintCashout(cashoutId, deviceId, Guid.Empty);
                    }
                    else
                    {
                        throw new Exception("Nothing to cashout.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// An empty cashout id throws, so the caller skips unassigning drawers.
        /// </summary>
        private void ProcessEntireHouseCashout(DateTime businessDate, Guid requestedByUserId, Guid deviceId)
        {
            try
            {
                var timeClockManager = GetTimeClockManager();
                var cashoutId = timeClockManager.CashoutEntireHouse(businessDate, requestedByUserId,
                    ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                if (cashoutId != Guid.Empty)
                {
                    PrintCashout(cashoutId, deviceId, Guid.Empty);
                }
                else
                {
                    throw new Exception("Nothing to cashout.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// This method never returns false. Both "not clocked in" and any failure of the lookup
        /// surface as the same message, and the lookup's own exception is not kept.
        /// </summary>
        private bool IsUserClockedIn(ITimeClockManager timeClockManager, Guid userId)
        {
            const string errorMessage = "Cannot cash out. User is not clocked in.";

            try
            {
                if (!timeClockManager.IsUserClockedIn(userId))
                    throw new Exception(errorMessage);

                return true;
            }
            catch (Exception)
            {
                throw new Exception(errorMessage);
            }
        }

        public IEnumerable<Punch> CreateClockInAndClockOutAdjustment(Guid userId,
                                            Guid jobId, DateTime punchInTime, BreakType breakType,
                                            DateTime punchOutTime, decimal declaredTip, Guid adjustmentReasonId,
                                            Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("CreateClockInAndClockOutAdjustment called, userId:{0} jobId:{1} punchInTime:{2} breakType:{3} punchOutTime:{4} declaredTip:{5} adjustmentReasonId:{6} requestedByUserId:{7} deviceId:{8}", userId, jobId, punchInTime, breakType, punchOutTime, declaredTip, adjustmentReasonId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateJobWithThrowExceptionOption(jobId, true);
            Validators.ValidateAdjustmentReasonWithThrowExceptionOption(adjustmentReasonId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.CreateClockInAndClockOut(userId, jobId, punchInTime, breakType, punchOutTime, declaredTip, adjustmentReasonId, requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// The device id comes from the operation context; no device id is accepted or validated
        /// here.
        /// </summary>
        public TimeCard GetTimeCard(Guid userId, Guid requestedByUserId)
        {
            Log.DebugFormat("GetTimeCard called, userId:{0} requestedByUserId:{1} deviceId:{2}", userId, requestedByUserId, OrderEntryInstanceContext.DeviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);

            var timeClockManager = GetTimeClockManager();
            var result = timeClockManager.GetTimeCard(userId, requestedByUserId, OrderEntryInstanceContext.DeviceId);
            Log.DebugFormat("GetTimeCard returning, userId:{0} requestedByUserId:{1} deviceId{2}", userId, requestedByUserId, OrderEntryInstanceContext.DeviceId);

            return result;
        }

        public TimeCard GetTimeCardByUserByPeriodEndDateTime(Guid userId, DateTime periodEndDateTime, Guid requestedByUserId)
        {
            Log.DebugFormat("GetTimeCardByUserByPeriodEndDate called, userId:{0} periodEndDateTime:{1} requestedByUserId:{2}", userId, periodEndDateTime, requestedByUserId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);

            var timeClockManager = GetTimeClockManager();

            return timeClockManager.GetTimeCardByUserByPeriodEndDateTime(userId, periodEndDateTime);
        }

        /// <summary>
        /// The current pay period is taken from the server's local clock.
        /// </summary>
        public DateTime GetCurrentPayPeriodEndDateTime()
        {
            return ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
        }

        public DateTime GetPayPeriodEndDateTime(DateTime businessDateTime)
        {
            return ApplicationSettings.GetPayPeriodEndDateTime(businessDateTime);
        }

        public Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime,
                                                                          bool includeDeleted = false)
        {
            var timeClockManager = GetTimeClockManager();
            var result = timeClockManager.GetTimeCardsByPeriodEndDateTime(periodEndDateTime, includeDeleted);

            return result;
        }

        public bool DeletePunch(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("DeletePunch called userId:{0} punchId:{1} adjustmentReasonId:{2} requestedByUserId:{3} deviceId:{4}", userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateAdjustmentReasonWithThrowExceptionOption(adjustmentReasonId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.DeletePunch(userId, punchId, adjustmentReasonId, requestedByUserId, deviceId);
            }
        }

        public bool DeletePunchInAndOut(Guid userId, Guid punchInId, Guid punchOutId, Guid adjustmentReasonId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("DeletePunchInAndOut called, userId:{0}, punchInId:{1}, punchOutId:{2}, adjustmenReasonId:{3}, requestedByUserId:{4}, deviceId:{5}", userId, punchInId, punchOutId, adjustmentReasonId, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateAdjustmentReasonWithThrowExceptionOption(adjustmentReasonId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            // At least one punch id is required. With one of them empty, the other is deleted
            // alone or with its group; with both set, the pair is deleted together.
            if (punchInId == Guid.Empty && punchOutId == Guid.Empty)
            {
                throw new FaultException<RenrotecInvalidPunchException>(
                    new RenrotecInvalidPunchException(CommonResource.faultreason_MissingPunchId),
                    CommonResource.faultreason_MissingPunchId);
            }

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(userId))
            {

                if (punchInId == Guid.Empty || punchOutId == Guid.Empty)
                {
                    Log.Debug("Calling DeletePunch");
                    return timeClockManager.DeletePunchSingleOrGroup(userId, ((punchInId == Guid.Empty) ? punchOutId : punchInId), adjustmentReasonId,
                                                         requestedByUserId, deviceId);
                }
                else
                {
                    Log.Debug("Calling DeletePunchInAndOut");
                    return timeClockManager.DeletePunchInAndOut(userId, punchInId, punchOutId, adjustmentReasonId,
                                                                requestedByUserId, deviceId);
                }
            }
        }

        public Punch AdjustPunchTime(Guid userId, Guid punchId, Guid adjustmentReasonId, DateTime punchTime,
                                     Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchTime called userId:{0} punchId:{1} adjustmentReasonId:{2} punchTime:{3} requestedByUserId:{4} deviceId:{5}", userId, punchId, adjustmentReasonId, punchTime, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateAdjustmentReasonWithThrowExceptionOption(adjustmentReasonId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.AdjustPunchTime(userId, punchId, adjustmentReasonId, punchTime,
                                                        requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// The error flag only blocks direct compile-time calls; WCF dispatch through the service
        /// contract still reaches this method.
        /// </summary>
        [Obsolete("Method is no longer supported, use AdjustPunchTip instead", true)]
        public Tip AdjustTip(Guid userId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId)
        {
            Log.Warn("Obsolete method called. Method is no longer supported.");
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.AdjustTip(userId, tipId, tipAmount, requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// This locks on punchId, not userId, so it does not serialize with the other operations
        /// for the same user that lock on the user id.
        /// </summary>
        public Tip AdjustPunchTip(Guid punchId, Guid tipId, decimal tipAmount, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("AdjustPunchTip called punchId:{0} tipId:{1} tipAmount:{2} requestedByUserId:{3} deviceId:{4}", punchId, tipId, tipAmount, requestedByUserId, deviceId);

            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            using (timeClockManager.LockObjectId(punchId))
            {
                return timeClockManager.AdjustPunchTip(punchId, tipId, tipAmount, requestedByUserId, deviceId);
            }
        }

        public Punch AdjustPunchJob(Guid userId, Guid punchId, Guid adjustmentReasonId, Guid jobId,
                                      Guid requestedByUserId, Guid deviceId)
        {
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateJobWithThrowExceptionOption(jobId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.AdjustPunchJob(userId, punchId, adjustmentReasonId, jobId, requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// Still reachable through WCF dispatch despite the error flag; it logs a warning and then
        /// forwards to the manager.
        /// </summary>
        [Obsolete("removed", true)]
        public Punch ChangePunchJob(Guid userId, Guid punchId, Guid jobId,
                                      Guid requestedByUserId, Guid deviceId)
        {
            Log.Warn("Obsolete method called, method has been removed");
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateJobWithThrowExceptionOption(jobId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.ChangePunchJob(userId, punchId, jobId, requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// Same as ChangePunchJob: the error flag does not stop calls dispatched through the
        /// contract.
        /// </summary>
        [Obsolete("removed", true)]
        public Punch ChangePunchBreakType(Guid userId, Guid punchId, BreakType breakType,
                                           Guid requestedByUserId, Guid deviceId)
        {
            Log.Warn("Obsolete method called, method has been removed");
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();

            using (timeClockManager.LockObjectId(userId))
            {
                return timeClockManager.ChangePunchBreakType(userId, punchId, breakType, requestedByUserId, deviceId);
            }
        }

        /// <summary>
        /// The pay period bounds come from the punch's own time, not from now. A break punch is
        /// paired with the previous break; any other punch is paired with the previous shift punch.
        /// </summary>
        public bool PrintPunchReceipt(Guid userId, Guid punchId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("PrintPunchReceipt called, userId:{0} punchId:{1} requestedByUserId:{2} deviceId:{3}", userId, punchId, requestedByUserId, deviceId);
            try
            {
                Validators.ValidateUserWithThrowExceptionOption(userId, true);
                Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                var timeClockManager = GetTimeClockManager();

                var punch = timeClockManager.GetPunch(punchId, requestedByUserId);
                Punch previousPunch = null;
                var endOfPayPeriod = ApplicationSettings.GetPayPeriodEndDateTime(punch.PunchDateTime);
                var startOfPayPeriod = ApplicationSettings.GetPayPeriodStartDateTime(punch.PunchDateTime);
                double breakHours = 0;

                if (punch.BreakType != 0) // if its a break get the previous break
                {
                    previousPunch = TimeCardManager.Instance.GetPreviousBreakPunch(userId, punch.PunchDateTime);
                }
                else // Else get the previous clock in / clock out
                {
                    previousPunch = TimeCardManager.Instance.GetPreviousShiftPunch(userId, punch.PunchDateTime);

                    // if its a clock out, calculate the break hours between the two clock ins/out
                    if (punch.PunchType == PunchType.ClockOut)
                    {
                        // Calculate the break hours for this shift only
                        breakHours = TimeCardManager.Instance.GetBreakHoursBetweenShiftPunches(userId, previousPunch.PunchDateTime, punch.PunchDateTime);
                    }
                }

                var configurationManager = new ConfigurationManager();
                if (configurationManager.GetDevicePrinter(deviceId) != null)
                {
                    return _printEngineManager.PrintTimeClockPunchChit(punch, previousPunch, startOfPayPeriod, endOfPayPeriod, deviceId, breakHours);
                }
                return _printEngineManager.PrintTimeClockPunchChit(punch, previousPunch, startOfPayPeriod, endOfPayPeriod, null, breakHours);
            }
            catch (Exception ex)
            {
                // The message, inner exception and stack trace are logged before the exception is
                // rethrown unchanged.
                Log.ErrorFormat("Error Message = {0}, Inner Exception: {1}, Stack Trace = {2}", ex.Message, ex.InnerException, ex.StackTrace);
                throw;
            }
        }

        public bool PrintTimeCard(Guid userId, Guid requestedByUserId, Guid deviceId)
        {
            Log.DebugFormat("PrintTimeCard called, userId:{0} requestedByUserId:{1} deviceId:{2}", userId, requestedByUserId, deviceId);
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            var timeCard = timeClockManager.GetTimeCard(userId, requestedByUserId, deviceId);

            var configurationManager = new ConfigurationManager();
            if (configurationManager.GetDevicePrinter(deviceId) != null)
            {
                return _printEngineManager.PrintTimeCard(timeCard, deviceId);
            }
            return _printEngineManager.PrintTimeCard(timeCard, null);
        }

        /// <summary>
        /// Nothing is validated or locked here.
        /// </summary>
        public void SendPunchesToDataServiceForUserByPayPeriod(Guid userId, DateTime periodEndDateTime)
        {
            Log.DebugFormat("method called for userId:{0} periodEndDateTime:{1}", userId, periodEndDateTime);
            var timeClockManager = GetTimeClockManager();
            timeClockManager.SendPunchesToDataServiceForUserByPayPeriod(userId, periodEndDateTime);
            return;
        }

        /// <summary>
        /// A manager is requested from the factory on every call; none is cached on this shared
        /// instance.
        /// </summary>
        private ITimeClockManager GetTimeClockManager()
        {
            ITimeClockManager manager;

            _timeClockFactory.TryGetTimeClockManager(out manager);

            return manager;
        }

        /// <summary>
        /// Both dates must have values. GetBreakList accepts nulls, but .Value throws
        /// InvalidOperationException for a null date after the list has been fetched.
        /// </summary>
        public bool PrintBreakNotifications(Guid requestedByUserId, Guid deviceId, DateTime? startDate, DateTime? endDate)
        {
            Log.DebugFormat("PrintBreakNotifications called, requestedByUserId:{0} deviceId:{1}", requestedByUserId, deviceId);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            var breakNotifications = timeClockManager.GetBreakList(startDate, endDate);
            return _printEngineManager.PrintBreakNotifications(breakNotifications, startDate.Value, endDate.Value);
        }

        public List<ShiftSchedule> GetUserScheduleByPeriodEndDateTime(Guid userId, Guid requestedByUserId,
            DateTime periodEndDateTime)
        {
            Log.DebugFormat("GetUserScheduleByPeriodEndDateTime called, userId:{0} requestedByUserId:{1} periodEndDateTime:{2}", userId, requestedByUserId, periodEndDateTime);
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);

            var timeClockManager = GetTimeClockManager();
            return timeClockManager.GetUserScheduleByPeriodEndDateTime(userId, periodEndDateTime);
        }

        public List<ShiftSchedule> GetAllUsersScheduleByPeriodEndDateTime(Guid requestedByUserId,
            DateTime periodEndDateTime)
        {
            Log.DebugFormat("GetAllUsersScheduleByPeriodEndDateTime called, requestedByUserId:{0} periodEndDateTime:{1}", requestedByUserId, periodEndDateTime);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);

            var timeClockManager = GetTimeClockManager();
            return timeClockManager.GetAllUsersScheduleByPeriodEndDateTime(periodEndDateTime);
        }

        public bool PrintUserScheduleByPeriodEndDateTime(Guid userId, Guid requestedByUserId, Guid deviceId,
            DateTime periodEndDateTime)
        {
            Log.DebugFormat("PrintUserScheduleByPeriodEndDateTime called, userId:{0} requestedByUserId:{1} deviceId:{2} periodEndDateTime:{3}", userId, requestedByUserId, deviceId, periodEndDateTime);
            Validators.ValidateUserWithThrowExceptionOption(userId, true);
            Validators.ValidateUserWithThrowExceptionOption(requestedByUserId, true);
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

            var timeClockManager = GetTimeClockManager();
            var schedules = timeClockManager.GetUserScheduleByPeriodEndDateTime(userId, periodEndDateTime);
            return _printEngineManager.PrintUserScheduleByPayPeriod(schedules, periodEndDateTime);
        }

        /// <summary>
        /// Nothing is validated or locked here.
        /// </summary>
        public void HealDeletedPunchesV1()
        {
            Log.Debug("HealDeletedPunchesV1 called");
            var timeClockManager = GetTimeClockManager();
            timeClockManager.HealDeletedPunchesV1();
            return;
        }
    }
}
