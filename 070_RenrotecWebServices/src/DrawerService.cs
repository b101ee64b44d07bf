using Renrotec.CacheManagement;
using Renrotec.CacheManagement.CALSAVOJsonDAL;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Drawer;
using Renrotec.DrawerManagement;
using Renrotec.FileUpdateQueue;
using Renrotec.MoneyManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PrintEngine.PrintManagement.PrinterAPIs;
using Renrotec.SessionManagement;
using log4net;
using NodaTime;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Renrotec.DAL.DTO.Audit;

namespace Renrotec.WebServices
{
    /// <summary>
    /// WCF service for drawer assignment and drawer cash status. Every method except
    /// GetCashDrawerStatus catches its exceptions and reports them through Succeeded and
    /// ErrorMessage.
    /// </summary>
    public class DrawerService : IDrawerService
    {
        private readonly IDrawerManager _drawerManager;
        private readonly ICacheManager _cacheManager;
        private readonly IPrintEngineManager _printEngineManager;
        private readonly ICashoutManager _cashoutManager;
        private readonly ISessionManager _sessionManager;
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public DrawerService(IDrawerManager drawerManager, ICacheManager cacheManager,
            IPrintEngineManager printEngineManager, ICashoutManager cashoutManager, ISessionManager sessionManager)
        {
            // Dependencies are checked at construction so a missing one fails here and not on the
            // first request.
            if (drawerManager == null) { throw new ArgumentNullException("drawerManager"); }
            if (cacheManager == null) { throw new ArgumentNullException("cacheManager"); }
            if (printEngineManager == null) { throw new ArgumentNullException("printEngineManager"); }
            if (cashoutManager == null) { throw new ArgumentNullException("cashoutManager"); }
            if (sessionManager == null) { throw new ArgumentNullException("sessionManager"); }
            _drawerManager = drawerManager;
            _cacheManager = cacheManager;
            _printEngineManager = printEngineManager;
            _cashoutManager = cashoutManager;
            _sessionManager = sessionManager;
        }

        /// <summary>
        /// Get all users
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public DrawerAssignmentResponse GetUsersForDrawerAssignment(Guid deviceId)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();

            try
            {
                Log.DebugFormat("GetUsersForDrawerAssignment called. deviceId: {0}", deviceId);

                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                response.Data = _drawerManager.GetUsersForDrawerAssignment();

                response.Succeeded = true;
            }
            catch (Exception x)
            {
                Log.ErrorFormat("GetUsersForDrawerAssignment error: {0}", x);
                response.Succeeded = false;
                response.ErrorMessage = x.Message;
            }

            return response;
        }

        /// <summary>
        /// Get devices and their assigned drawers, register and drop count
        /// </summary>
        public DrawerAssignmentResponse GetDevicesWithDrawer(Guid deviceId)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();

            try
            {
                Log.DebugFormat("GetDevicesWithDrawer called. deviceId: {0}", deviceId);

                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
                var data = _drawerManager.GetDevicesWithDrawer();
                response.Data = data;

                response.Succeeded = true;
            }
            catch (Exception x)
            {

                Log.ErrorFormat("GetDevicesWithDrawer error: {0}", x);
                response.Succeeded = false;
                response.ErrorMessage = x.Message;
            }
            return response;
        }

        /// <summary>
        /// Get the time stamp (Modified Date) of the drawer assignments
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public DrawerAssignmentResponse GetDrawerAssignmentsTimestamp(Guid deviceId)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();

            try
            {
                Log.DebugFormat("GetDrawerAssignmentsTimestamp called. deviceId: {0}", deviceId);

                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                response.Data = _drawerManager.GetDrawerAssignmentsTimestamp();

                response.Succeeded = true;
            }
            catch (Exception x)
            {
                Log.ErrorFormat("GetDrawerAssignmentsTimestamp error: {0}", x);
                response.Succeeded = false;
                response.ErrorMessage = x.Message;
            }

            return response;
        }

        /// <summary>
        /// Save device drawer, register and drop count
        /// </summary>
        public DrawerAssignmentResponse PublishDrawerAssignments(Guid deviceId, List<DeviceDrawer> deviceDrawers)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();


            try
            {
                Log.DebugFormat("PublishDrawerAssignments called. deviceId: {0}", deviceId);

                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                Log.DebugFormat("PublishDrawerAssignments: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(deviceDrawers));

                // Rejects the call only when no device drawer has any cash drawer at all; one
                // non-empty entry lets the whole list through. A null list or a null CashDrawers
                // throws here and comes back as a failed response.
                if (!deviceDrawers.Any(dd => dd.CashDrawers.Any()))
                {
                    Log.WarnFormat("Empty cash drawer detected, something really wrong occured: deviceId: {0}, deviceDrawers: {1}", deviceId, JsonConvert.SerializeObject(deviceDrawers));
                    throw new Exception("Device drawer's cash drawer cannot be empty.");
                }

                response.Data = _drawerManager.PublishDrawerAssignments(deviceId, deviceDrawers);

                response.Succeeded = true;

            }
            catch (Exception x)
            {
                Log.ErrorFormat("PublishDrawerAssignments error: {0}", x);
                response.Succeeded = false;
                response.ErrorMessage = x.Message;
            }


            return response;
        }


        /// <summary>
        /// Gets the cash drawer status
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="deviceId"></param>
        /// <param name="locationId"></param>
        /// <param name="forcePoll"></param>
        /// <returns></returns>
        public CashDrawerStatus GetCashDrawerStatus(Guid sessionId, Guid deviceId, Guid locationId, bool forcePoll)
        {
            Log.DebugFormat("GetCashDrawerStatus: sessionId = {0}, deviceId = {1}, locationId = {2}", sessionId, deviceId, locationId);
            Validators.ValidateSessionWithThrowExceptionOption(sessionId, false);
            // A training location or a user enlisted in training skips all drawer checks and ends
            // in NotApplicable.
            var trainingSession = _cacheManager.IsTrainingLocation(locationId) || OrderEntryInstanceContext.UserIsEnlistedInTraining;
            if (!trainingSession)
            {
                // This reads the session through RenrotecServices.SessionMgr, not the injected
                // session manager.
                var sessionManager = RenrotecServices.SessionMgr;
                var sessionUser = sessionManager.GetUserSession(sessionId);
                if (sessionUser != null)
                {
                    trainingSession = sessionUser.IsTraining;
                }

                if (!trainingSession)
                {
                    var configurationManager = new ConfigurationManagement.ConfigurationManager();
                    var printer = configurationManager.GetDevicePrinter(deviceId);
                    // With no printer on the device, the location drawer is used. An empty
                    // location id means there is nothing to poll.
                    if (printer == null)
                    {
                        if (locationId == Guid.Empty)
                            return CashDrawerStatus.NotApplicable;

                        return _printEngineManager.GetCashDrawerStatusAtLocation(locationId, forcePoll);
                    }
                    // A device printer replaces the location drawer only when polling is forced or
                    // the printer requires a drawer. Otherwise the result is NotApplicable.
                    if (forcePoll
                        || printer.CompulsoryCashDrawer)
                    {
                        Log.DebugFormat("Override location {0} drawer for device printer drawer, printer Id {1}", locationId, printer.PrinterId);
                        return PrintEngineManager.Instance.GetCashDrawerStatusForPrinterId(printer.PrinterId, forcePoll);
                    }
                }
            }

            if (trainingSession)
                Log.DebugFormat("Session {0} is a training session. Drawer will not be checked.", sessionId);

            return CashDrawerStatus.NotApplicable;
        }


        /// <summary>
        /// Get the cash limit status of the drawer assigned to a certain user id on a device
        /// </summary>
        public DrawerAssignmentResponse GetCashDrawerCashLimitStatus(Guid deviceId, Guid userId, Guid sessionId)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();

            try
            {
                Log.DebugFormat("GetCashDrawerCashLimitStatus called. deviceId: {0}, userId: {1}", deviceId, userId);
                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);
                var cashDrawerCashLimitStatus = new CashDrawerCashLimitStatus();


                try
                {
                    // Limits come from the first staff-facing site settings entry. A missing entry
                    // leaves a limit null, and a null limit skips its check.
                    var cashWarningLimit = _cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings?.FirstOrDefault()?.BanksDropsDrawerCashWarningLimit;
                    var cashMaxLimit = _cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings?.FirstOrDefault()?.BanksDropsDrawerMaxCashLimit;



                    var drawer = _drawerManager.GetDrawerByUserId(deviceId, userId);



                    // Having no drawer assigned counts as Ok, not as an error.
                    if (drawer == null)
                    {
                        cashDrawerCashLimitStatus.StatusType = CashDrawerCashLimitTypes.Ok;
                        cashDrawerCashLimitStatus.Message = "no drawer assigned";
                    }
                    else
                    {
                        // This must run before the limit checks, because it fills DrawerCashAmount
                        // from the pending cashout.
                        UpdateDrawerCashoutProperties(drawer);

                        cashDrawerCashLimitStatus.DrawerId = drawer.DrawerId;

                        // The maximum limit is checked first, so an amount above both limits
                        // reports MandatoryLimit only. The test is inclusive: with a max of 500,
                        // an amount of 500 triggers it.
                        if(cashMaxLimit != null && drawer?.DrawerCashAmount >= (decimal?) cashMaxLimit)
                        {
                            cashDrawerCashLimitStatus.StatusType = CashDrawerCashLimitTypes.MandatoryLimit;
                            cashDrawerCashLimitStatus.Message = "Cash drop required now. Cash exceeds maximum limit. Checks cannot be finalized until cash drop is made.";


                            AuditLog(userId, sessionId, "Exceeds maximum limit", drawer.DrawerCashAmount, cashMaxLimit ?? 0);
                        }
                        else if (cashWarningLimit != null && drawer?.DrawerCashAmount >= (decimal?)cashWarningLimit)
                        { 
                            cashDrawerCashLimitStatus.StatusType = CashDrawerCashLimitTypes.WarningLimit;
                            cashDrawerCashLimitStatus.Message = "Cash drop required soon. Cash exceeds warning limit.";


                            // The warning audit entry also records the maximum limit as its second
                            // amount, not the warning limit.
                            AuditLog(userId, sessionId, "Exceeds warning limit", drawer.DrawerCashAmount, cashMaxLimit ?? 0);
                        }
                        else
                        {
                            cashDrawerCashLimitStatus.StatusType = CashDrawerCashLimitTypes.Ok;
                            cashDrawerCashLimitStatus.Message = "no limit reached";
                        }

                    }
                }
                catch (Exception x)
                {
                    var errMessage = $"GetCashDrawerCashLimitStatus error: {x}";
                    Log.Error(errMessage);
                    cashDrawerCashLimitStatus.StatusType = CashDrawerCashLimitTypes.Error;
                    cashDrawerCashLimitStatus.Message = errMessage;
                }

                response.Data = cashDrawerCashLimitStatus;

                response.Succeeded = true;
            }
            catch (Exception x)
            {
                // ErrorMessage holds the whole exception text, not only its message.
                var errMessage = $"GetCashDrawerCashLimitStatus error: {x}";
                Log.Error(errMessage);
                response.Succeeded = false;
                response.ErrorMessage = errMessage;
            }

            return response;
        }

        /// <summary>
        /// Get a drawer with some cashout properties
        /// </summary>
        public DrawerAssignmentResponse GetDrawerWithCashoutInfo(Guid deviceId, Guid drawerId)
        {
            DrawerAssignmentResponse response = new DrawerAssignmentResponse();

            try
            {
                Log.DebugFormat("GetDrawer called. deviceId: {0}", deviceId);

                Validators.ValidateDeviceWithThrowExceptionOption(deviceId, true);

                var drawer = _drawerManager.GetDrawerByDrawerId(deviceId, drawerId);

                // A missing drawer is returned as null Data with Succeeded true.
                if (drawer != null) UpdateDrawerCashoutProperties(drawer);

                response.Data = drawer;

                response.Succeeded = true;
            }
            catch (Exception x)
            {
                var errMessage = $"GetDrawer error: {x}";
                Log.Error(errMessage);
                response.Succeeded = false;
                response.ErrorMessage = errMessage;
            }

            return response;
        }

        /// <summary>
        /// Overwrites the drawer's cash and starting bank amounts from the pending cashout for the
        /// current business date. A missing data point becomes 0.
        /// </summary>
        private void UpdateDrawerCashoutProperties(CashDrawer drawer)
        {
            var cashMaxLimit = _cacheManager.CALSAVOJson.CacheData.StaffFacingSiteSettings?.FirstOrDefault()?.BanksDropsDrawerMaxCashLimit;

            var cashoutDsr = _cashoutManager.GetPendingCashoutByDrawerId(ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(), drawer.DrawerId);
            drawer.DrawerCashAmount = cashoutDsr.Deposits.FirstOrDefault(d => d.DataPointType == CyvoFen.Core.DTO.Reporting.Dsr.DsrDataPointType.BlindCashoutTotal)?.Value ?? (new decimal());
            drawer.DrawerStartingBankAmount = cashoutDsr.Deposits.FirstOrDefault(d => d.DataPointType == CyvoFen.Core.DTO.Reporting.Dsr.DsrDataPointType.CheckoutDrawersStartingBankAmount)?.Value ?? (new decimal());


            // The comparison is strict, unlike the inclusive maximum check above. With no maximum
            // limit configured, the comparison with null is false, so the flag stays false.
            drawer.IsDrawerCashLimitReached = drawer.DrawerCashAmount > (decimal?)cashMaxLimit;
        }

        /// <summary>
        /// Queues one audit event for a drawer cash limit breach. Nothing is queued when the
        /// session cannot be found.
        /// </summary>
        private void AuditLog(Guid userId, Guid sessionId, string message, decimal drawerCashAmount, int cashMaxLimit)
        {
            var auditLogHeaders = new List<AuditLogSessionHeader>();
            var auditLogSessionHeader = new AuditLogSessionHeader
            {
                AuditLogSessionDetails = new List<AuditLogSessionDetail>()
            };
            var eventId = Guid.NewGuid();

            var sessionLight = @_sessionManager.GetUserSession(sessionId);
            if (sessionLight != null)
            {
                auditLogSessionHeader.SiteId = sessionLight.SiteId;
                // The session is cast to SessionObject to get its id. Any other session type
                // throws here.
                auditLogSessionHeader.SessionId = ((SessionObject)sessionLight).SessionId;
                if (sessionLight.MasterCheck.BusinessDate == null)
                {
                    auditLogSessionHeader.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
                }
                else
                {
                    DateTime businessDate;
                    // A business date that fails to parse is recorded as DateTime.MinValue.
                    DateTime.TryParse(sessionLight.MasterCheck.BusinessDate + "", out businessDate);
                    auditLogSessionHeader.BusinessDate = businessDate;
                }

                auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
                {
                    UserId = userId,
                    UserName = _cacheManager.CALSAVOJson.CacheData.Users.GetUserByUserId(userId)?.FullName,
                    Information = message,
                    Action = "Drawer Cash Amount",
                    Amount = drawerCashAmount,
                    Amount2 = cashMaxLimit,
                    DateTimeStamp = DateTime.Now.ToString("o")
                }
                    );

                auditLogHeaders.Add(auditLogSessionHeader);

                AuditLogSessionQueue.Instance.AddItem(eventId, new DAL.DTO.Audit.AuditLogSession {
                    EventId = eventId,
                    AuditLogSessionHeaders = auditLogHeaders
                });
            }
        }
    }
}
