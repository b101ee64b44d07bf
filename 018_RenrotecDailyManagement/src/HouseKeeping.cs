using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading;
using Renrotec.Common;
using Renrotec.Common.Events;
using Renrotec.Common.Messages;
using Renrotec.Common.Session;
using Renrotec.Common.Topic;
using Renrotec.Common.Infrastructure;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.DTO.Audit;
using Renrotec.DAL.DTO.Composite;
using Renrotec.DAL.DTO.MoneyManagement;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Renrotec.DataService.Agent;
using Renrotec.DataService.Bridge.CommandWebBridge.Services;
using Renrotec.DataService.Bridge.GuestSession;
using Renrotec.DataService.Bridge.CashoutSession;
using Renrotec.DataService.Bridge.PaidoutSession;
using Renrotec.DataService.Bridge.TimecardSession;
using Renrotec.DataService.ServiceBus.Data;
using Renrotec.DrawerManagement;
using Renrotec.MoneyManagement;
using Renrotec.ServiceAgent.TorveTec;
using Renrotec.SessionManagement;
using Renrotec.TimeClockManagement;
using Renrotec.TimeClockManagement.Overrides;
using Renrotec.OrderManagement;
using log4net;
using NodaTime;
using Renrotec.NotificationManagement.OfflineQueue;
using Punch = Renrotec.DAL.DTO.TimeClock.Punch;
using EntityPunch = Renrotec.DAL.EntityFramework.Punch;
using DailySession = Renrotec.DAL.EntityFramework.DailySession;
using DailyPaidOut = Renrotec.DAL.EntityFramework.DailyPaidOut;
using System.Data.Entity;
using Renrotec.FileUpdateQueue;

namespace Renrotec.DailyManagement
{
    public class HouseKeeping
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static readonly Mutex SessionFolderMutex = new Mutex(false, Resource.SessionFolderMutexName);
        private static readonly Mutex EodMutex = new Mutex();

        private readonly IDataStoreUnitOfWork _dataStore;
        private readonly ISessionManager _sessionManager;
        private readonly IDrawerManager _drawerManager;
        private readonly ICashoutManager _cashoutManager;
        private readonly ITimeClockFactory _timeClockFactory;
        private readonly IOrderManager _orderManager;

        private static readonly Subject<Tuple<RenrotecTopic, RenrotecMessage>> _publishedMessages = new Subject<Tuple<RenrotecTopic, RenrotecMessage>>();
        public static IObservable<Tuple<RenrotecTopic, RenrotecMessage>> PublishedMessages { get; } = _publishedMessages.Synchronize();

        public HouseKeeping(IDataStoreUnitOfWork dataStore, ISessionManager sessionManager, IDrawerManager drawerManager, ICashoutManager cashoutManager, ITimeClockFactory timeClockFactory, IOrderManager orderManager)
        {
            _dataStore = dataStore;
            _sessionManager = sessionManager;
            _drawerManager = drawerManager;
            _cashoutManager = cashoutManager;
            _timeClockFactory = timeClockFactory;
            _orderManager = orderManager;
        }

        #region Publish RenrotecMessage

        private void PublishMessage(RenrotecTopic renrotecTopic, RenrotecMessage renrotecMsg)
        {
            try
            {
                _publishedMessages.OnNext(Tuple.Create(renrotecTopic, renrotecMsg));
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void CreateEndOfDayMessage(SystemEventArgs e)
        {
            Log.DebugFormat("System Event:  UserId = {0}; ActionPerformed = {1}; ServerId = {2}", e.UserId, e.ActionPerformed, e.ServerId);
            RenrotecMessage renrotecMsgPw = new RenrotecMessage
            {
                MessageScope = MessageScopeType.ExcludeSender,
                SourceId = e.DeviceId,
                LocationId = Guid.Empty,
                Event = RenrotecEvent.SystemEvent,
                Priority = MessagePriorityType.High
            };

            MessageInfo ownerMInfo = new MessageInfo
            {
                Name = "Source",
                Value = ""
            };
            var messageInfoAttrib = new MessageInfoAttrib
            {
                Name = "DeviceId",
                Value = e.DeviceId.ToString()
            };
            ownerMInfo.MessageAttrbutes.Add(messageInfoAttrib);
            MessageContainer messageContainer = new MessageContainer
            {
                Name = e.ActionPerformed.ToString()
            };

            ownerMInfo.Containers.Add(messageContainer);
            string payload = RenrotecMessage.PrepareRenrotecMessageTree(RenrotecTopic.System, RenrotecEvent.SystemEvent, MessagePriorityType.High, ownerMInfo, true);
            renrotecMsgPw.Payload = payload;
            PublishMessage(RenrotecTopic.System, renrotecMsgPw);
        }
        #endregion

        /// <summary>
        /// Punch out any clocked-in users at End of Day so that no user is clocked-in when the next pay period starts.
        /// </summary>
        /// <param name="timeClockManager"></param>
        /// <param name="autoClockOut"></param>
        public void PunchOutAnyUsersWhoArePunchedInAtPayrollDayEndTime(ITimeClockManager timeClockManager, bool autoClockOut = true)
        {
            if (!autoClockOut)
            {
                return;
            }
            
            var currentPayPeriodEndDateTime = ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
            var currentPayrollDayEndDateTime = ApplicationSettings.GetPayrollDayEndDateTime(DateTime.Now).AddDays(-1);

            var userId = SystemSettings.RenrotecSystemUserId;

            var sysUserId = userId;
            var businessDate = ApplicationSettings.GetCurrentBusinessDate();
            var zonedDateTime = ApplicationSettings.GetCurrentZonedDateTime();
            var localDate = ConvertEx.ToDateTimeLocal(zonedDateTime.ToOffsetDateTime());
            var previousBusinessDate = ConvertEx.ToDateTimeLocal(businessDate.AtMidnight());

            // prevent mult-threads from calling EOD together
            EodMutex.WaitOne();

            try
            {
                // let's wait 1 second so the other eod code does a bit of processing
                Thread.Sleep(1000);

                //fence at 4 weeks which is twice the longest pay period to avoid scanning the entire table
                foreach (var currentPunch in 
                    timeClockManager.GetCurrentPunches(currentPayPeriodEndDateTime.AddDays(-28), currentPayPeriodEndDateTime)
                    .Where(o => o.PunchType == PunchType.In && o.BreakType != BreakType.Work))
                {
                    if (currentPunch.PunchDateTime < currentPayrollDayEndDateTime)
                    {
                        //set punch datetime to 2 seconds before the end of the payroll day to avoid conflicts at payrollday end
                        //this allows auto clock in to be the last possible punch of the prior day and ensure no premature date assignment
                        var punchDateTime = ApplicationSettings.GetPayrollDayEndDateTime(currentPunch.PunchDateTime).AddSeconds(-2);
                        try
                        {
                            timeClockManager.ClockInBreakAtTime(currentPunch.UserId, currentPunch.BreakType, userId, sysUserId, punchDateTime, currentPunch.JobId, currentPunch.BreakId);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e);
                        }
                    }
                }

                var openSessions = _sessionManager.GetAllSessionsThatShouldBeClosedDuringEndOfDay(localDate);
                var userIds = GetUsersOfChecksThatHaveEmptyCashoutId(openSessions);

                Log.InfoFormat("Force to cashout users. Previous Business Date= {0}", previousBusinessDate.ToString());
                CashoutUsers(previousBusinessDate, userIds);

                //fence at 4 weeks which is twice the longest pay period to avoid scanning the entire table
                //use clock-outs, because we self-correct all open breaks when clock-out is made
                foreach (var currentPunch in
                    timeClockManager.GetCurrentPunches(currentPayPeriodEndDateTime.AddDays(-28), currentPayPeriodEndDateTime)
                    .Where(o => o.PunchType == PunchType.Out))
                {
                    if (currentPunch.PunchDateTime < currentPayrollDayEndDateTime)
                    {
                        //set punch datetime to 1 seconds before the end of the payroll day to avoid conflicts at payrollday end
                        //this allows auto clock out to be the last possible punch of the prior day and ensure no premature date assignment
                        var punchDateTime = ApplicationSettings.GetPayrollDayEndDateTime(currentPunch.PunchDateTime).AddSeconds(-1);
                        try
                        {
                            timeClockManager.ClockOutAtTime(currentPunch.UserId, BreakType.Work, userId, sysUserId, punchDateTime, currentPunch.JobId, true, SystemSettings.RenrotecSystemUserId, decimal.Zero, true, 0);
                        }
                        catch (Exception e)
                        {
                            Log.Error(e);
                        }
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            finally
            {
                EodMutex.ReleaseMutex();
            }
        }

        #region Sync to cloud

        private void SendMissingPunches(IEnumerable<Punch> punches, DateTime businessDate)
        {
            // seek missing punches
            if (MsmqRepository.GetRetryPunchCount() > UNSYNCED_DATA_LIMIT)
            {
                Log.Debug("Skipping punches sync to cloud.");
                return;
            }

            IEnumerable<ResendDataResponse> cloudPunches = ChecksCloudRepository.GetPunches(businessDate);
            var missingPunches = punches.Where(p => !cloudPunches.Any(cp => cp.Id == p.PunchId)).ToList();
            var updatedPunches = punches.Where(p => cloudPunches.Any(cp => cp.Id == p.PunchId && p.ModifiedCount > cp.ModifiedCount)).ToList();
            missingPunches.AddRange(updatedPunches);
            Log.Debug($"Found {missingPunches.Count} missing punches for business date {businessDate}.");

            foreach (var missingPunch in missingPunches)
            {
                var punchCommand = new PunchCommand
                {
                    CommandId = missingPunch.PunchId,
                    Data = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(missingPunch)),
                    DataSchemaVersion = 2,
                    SiteId = ApplicationSettings.SiteServerId
                };

                try
                {
                    TimecardSender.Instance.Send(punchCommand);
                }
                catch
                {
                    Log.DebugFormat("Error while sending punch {0} during EOD", missingPunch.PunchId);
                }
            }
        }

        private void RetrieveAndSendMissingPunches()
        {
            var currentPayPeriodEndDateTime = ApplicationSettings.GetPayPeriodEndDateTime(DateTime.Now);
            var previousPayPeriodStartDateTime = ApplicationSettings.ServerSite.OneWeekPayPeriod
                ? currentPayPeriodEndDateTime.AddDays(-14)
                : currentPayPeriodEndDateTime.AddDays(-28);
            var adjustedCurrentPayPeriodEndDateTime = currentPayPeriodEndDateTime.AddDays(1);

            var punches = _dataStore.GetAll<EntityPunch>()
                .Where(p => DbFunctions.TruncateTime(p.PunchDateTime) >= DbFunctions.TruncateTime(previousPayPeriodStartDateTime) &&
                            DbFunctions.TruncateTime(p.PunchDateTime) <= DbFunctions.TruncateTime(adjustedCurrentPayPeriodEndDateTime)).ToList();
            var dailyPunches = punches.Select(p => GetPunch(p)).Where(p => p != null).ToList();

            for (DateTime businessDate = previousPayPeriodStartDateTime.Date; businessDate <= adjustedCurrentPayPeriodEndDateTime.Date; businessDate = businessDate.AddDays(1))
            {
               var punchesForBusinessDate = dailyPunches.Where(p => p.PunchBusinessDate == businessDate).ToList();

               if(punchesForBusinessDate != null && punchesForBusinessDate.Any())
               {
                   SendMissingPunches(punchesForBusinessDate, businessDate);
               }
            }
        }

        private static Punch GetPunch(EntityPunch dailyPunch)
        {
            var punchData = ObjUtils.Deserialize(dailyPunch.PunchData, FormatterType.Xml) as PunchData;

            if (punchData != null)
            {
                punchData.Punch.PunchDateTime = dailyPunch.PunchDateTime;
                punchData.Punch.PunchBusinessDate = ApplicationSettings.GetConfiguredBusinessDateLegacy(dailyPunch.PunchDateTime);
            }

            return punchData?.Punch;
        }

        private void SendMissingCashouts(IEnumerable<Renrotec.DAL.DTO.MoneyManagement.Cashout> cashouts, DateTime businessDate)
        {
            if (MsmqRepository.GetRetryCashoutCount() > UNSYNCED_DATA_LIMIT)
            {
                Log.Debug("Skipping cashouts sync to cloud.");
                return;
            }

            // seek missing cashouts
            var cloudCashouts = ChecksCloudRepository.GetCashouts(businessDate);
            var missingCashouts = cashouts.Where(c => !cloudCashouts.Any(cc => cc.CashoutId == c.CashoutId)).ToArray();
            Log.Debug($"Found {missingCashouts.Length} missing cashouts for business date {businessDate}.");

            foreach (var missingCashout in missingCashouts)
            {
                var cashoutCommand = new CashoutCommand
                {
                    CommandId = missingCashout.CashoutId,
                    BusinessDate = missingCashout.BusinessDate,
                    Data = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(missingCashout)),
                    DataSchemaVersion = 1,
                    SiteId = ApplicationSettings.SiteServerId,
                    UserId = missingCashout.UserId
                };

                try
                {
                    CashoutSender.Instance.Send(cashoutCommand);
                }
                catch
                {
                    Log.DebugFormat("Error while sending cashout {0} during EOD", missingCashout.CashoutId);
                }
            }
        }

        private void RetrieveAndSendMissingCashouts(DateTime businessDate)
        {
            var cashouts = _cashoutManager.GetCashOuts(businessDate);
            if (cashouts.Any())
            {
                SendMissingCashouts(cashouts, businessDate);
            }
        }
        
        private void SendMissingSessions(IEnumerable<UserSession> sessions, DateTime businessDate)
        {
            Log.DebugFormat("method called businessDate={0}", businessDate);
            var cloudRetrySessionCount = MsmqRepository.GetRetrySessionCount();
            if (cloudRetrySessionCount > UNSYNCED_DATA_LIMIT)
            {
                Log.DebugFormat("Skipping sessions sync to cloud because MSMQ retry session count:{0} is greater than the unsynced data limit:{1}.", cloudRetrySessionCount, UNSYNCED_DATA_LIMIT);
                return;
            }

            // seek missing sessions
            IEnumerable<ResendDataResponse> cloudSessions = ChecksCloudRepository.GetSessions(businessDate.Date);
            var missingSessions = sessions.Where(s => !cloudSessions.Any(cs => cs.Id == s.SessionId)).ToList();
            var updatedSessions = sessions.Where(s =>cloudSessions.Any(cs => cs.Id == s.SessionId && s.SessionModifiedCount > cs.ModifiedCount)).ToList();
            missingSessions.AddRange(updatedSessions);
            Log.Debug($"Found {missingSessions.Count} missing sessions for business date {businessDate}.");
            Log.Debug($"Sessions count: {sessions.ToList().Count}.");
            Log.Debug($"Cloud Sessions count: {cloudSessions.ToList().Count}.");
            Log.Debug($"Updated Sessions count: {updatedSessions.Count}.");

            foreach (var missingSession in missingSessions)
            {
                var sessionCommand = new SaveUserSessionSnapshot
                {
                    BusinessDate = missingSession.MasterCheck.BusinessDate ?? businessDate.Date,
                    SessionData = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(missingSession)),
                    UserSessionId = missingSession.SessionId,
                    SiteId = missingSession.SiteId,
                    State = SessionStateCode.Unknown,
                    SchemaVersion = 0
                };

                try
                {
                    GuestSessionSender.Instance.Send(sessionCommand);
                }
                catch
                {
                    Log.DebugFormat("Error while sending user session {0} during EOD", missingSession.SessionId);
                }
            }
        }

        private void RetrieveAndSendMissingSessions(DateTime from, DateTime to, bool useSessionStore)
        {
            Log.Debug("SendMissingSessions called");
            List<DailySession> sessions = new List<DailySession>();            
            List<UserSession> realSessions = new List<UserSession>();

            if (useSessionStore)
            {
                realSessions = _sessionManager.GetAllSessions(true);
            }
            else
            {
                sessions = _dataStore.GetAll<DailySession>().Where(s => s.BusinessDate >= from && s.BusinessDate <= to).ToList();
            }

            var businessDates = GetBusinessDates(from, to);
            Log.DebugFormat("business dates count: {0}", businessDates.Count());

            // seek missing sessions
            if (useSessionStore)
            {
                Log.Debug("Use session store is true, we will send missing sessions from the session store not the daily session record from the SQL DB.");
                var incompleteSessions = realSessions.ToList();
                Log.DebugFormat("sessions count: {0}", incompleteSessions.Count);
                if (incompleteSessions != null && incompleteSessions.Any())
                {
                    SendMissingSessions(incompleteSessions, to);
                }
            }
            else
            {
                foreach (var businessDate in businessDates)
                {
                    Log.DebugFormat("Business date: {0}", businessDate);
                    var incompleteSessions = sessions.Where(s => s.BusinessDate == businessDate).SelectMany(s => GetSessions(s)).Where(s => s != null).ToList();
                    Log.DebugFormat("sessions count: {0}", incompleteSessions.Count);
                    if (incompleteSessions != null && incompleteSessions.Any())
                    {
                        SendMissingSessions(incompleteSessions, businessDate);
                    }
                }
            }
        }

        private List<UserSession> GetSessions(DailySession dailySession)
        {
            var sessionHashTable = ObjUtils.Deserialize(dailySession.SessionData) as Hashtable;
            return sessionHashTable?.Values.OfType<UserSession>().ToList();
        }

        private DateTime[] GetBusinessDates(DateTime from, DateTime to)
        {
            return Enumerable.Range(0, 1 + to.Subtract(from).Days).Select(offset => from.AddDays(offset)).ToArray();
        }

        private void SendMissingPaidouts(IEnumerable<PaidOut> paidouts, DateTime businessDate)
        {
            if (MsmqRepository.GetRetryPaidoutCount() > UNSYNCED_DATA_LIMIT)
            {
                Log.Debug("Skipping paidouts sync to cloud.");
                return;
            }

            // seek missing paidouts
            var cloudPaidouts = ChecksCloudRepository.GetPaidouts(businessDate);
            var missingPaidouts = paidouts.Where(p => !cloudPaidouts.Any(cp => cp.PaymentId == p.PaymentId)).ToArray();
            Log.Debug($"Found {missingPaidouts.Length} missing paidouts for business date {businessDate}.");

            foreach (var missingPaidout in missingPaidouts)
            {
                var paidoutCommand = new PaidoutCommand
                {
                    CommandId = missingPaidout.PaymentId,
                    BusinessDate = missingPaidout.BusinessDate,
                    Data = Convert.ToBase64String(ObjUtils.ConvertToXmlAndCompress(missingPaidout)),
                    DataSchemaVersion = 1,
                    SiteId = ApplicationSettings.SiteServerId
                };

                try
                {
                    PaidoutSender.Instance.Send(paidoutCommand);
                }
                catch
                {
                    Log.DebugFormat("Error while sending paidout {0} during EOD", missingPaidout.PaymentId);
                }
            }
        }

        private void RetrieveAndSendMissingPaidouts(DateTime businessDate, DateTime syncProcessTime)
        {
            var paidOuts = _sessionManager.GetPaidOutsPriorToBusinessDayStartTime(syncProcessTime);

            if (paidOuts.Any())
            {
                SendMissingPaidouts(paidOuts, businessDate);
            }
        }

        public void SyncToCloud()
        {
            try
            {
                var businessDate = ConvertEx.ToDateTimeLocal(ApplicationSettings.GetCurrentBusinessDate().AtMidnight());
                var extractDateTime = ApplicationSettings.GetCurrentZonedDateTime();
                var syncProcessTime = ConvertEx.ToDateTimeLocal(extractDateTime.ToOffsetDateTime());
                SyncToCloud(businessDate, syncProcessTime, true);
            }
            catch (Exception ex)
            {
                Log.Error("Error while syncing to cloud", ex);
            }
        }

        private void SyncToCloud(DateTime businessDate, DateTime syncProcessTime, bool useSessionStore)
        {
            if (!ApplicationSettings.SyncToCloudEnabled)
            {
                Log.Debug("Sync To Cloud is disabled in application settings, we will not try and heal our data in the cloud by syncing.");
                return;
            }

            try
            {
                Log.Debug("Sync To Cloud is enabled, we will attempt to run");
                RetrieveAndSendMissingSessions(businessDate, businessDate, useSessionStore);
                RetrieveAndSendMissingCashouts(businessDate);
                RetrieveAndSendMissingPunches();
                RetrieveAndSendMissingPaidouts(businessDate, syncProcessTime);
            }
            catch (Exception ex)
            {
                Log.Error("Error while syncing to cloud", ex);
            }
        }
        #endregion

        #region EOD

        public void RetrieveAdvanceOrdersForCurrentBusinessDate()
        {
            _orderManager.RetrieveAndRescheduleVaultSessions(ApplicationSettings.ServerSite.SiteId, SystemSettings.RenrotecSystemUserId);
        }

        public void AdvanceToScheduledCurrentBusinessDate()
        {
            var zonedDateTime = ApplicationSettings.Clock.GetCurrentInstant().InZone(ApplicationSettings.GetSystemDateTimeZone());
            var localDateTime = zonedDateTime.LocalDateTime;
            var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDate();
            var actualBusinessDate = ApplicationSettings.GetConfiguredBusinessDate(localDateTime);

            if (currentBusinessDate < actualBusinessDate)
            {
                Log.InfoFormat("Advancing the business date. Current = {0}, Scheduled = {1}", currentBusinessDate, actualBusinessDate);
                this.AdvanceToBusinessDate(actualBusinessDate);
            }
        }

        public void AdvanceToBusinessDate(LocalDate businessDate, Guid? myDeviceId = null)
        {
            var userId = SystemSettings.RenrotecSystemUserId;
            var deviceId = myDeviceId.GetValueOrDefault(userId);
            var systemId = userId;
            
            // prevent mult-threads from calling EOD together
            EodMutex.WaitOne();

            try
            {
                var currentBusinessDate = ApplicationSettings.GetCurrentBusinessDate();
                if (currentBusinessDate >= businessDate)
                {
                    Log.WarnFormat("Requested advancing to prior business date. Current = {0}, Requested = {1}", currentBusinessDate, businessDate);
                    return;
                }

                var zonedDateTime = ApplicationSettings.GetCurrentZonedDateTime();
                var offsetDateTime = zonedDateTime.ToOffsetDateTime();
                var localDateTime = ConvertEx.ToDateTimeLocal(offsetDateTime);
                var previousBusinessDate = ConvertEx.ToDateTimeLocal(currentBusinessDate.AtMidnight());

                CreateEndOfDayMessage(new SystemEventArgs(deviceId, userId, systemId, ApplicationSettings.SiteServerId, SystemEventType.SystemAlert));

                // let's wait 1 second so the other eod code does a bit of processing
                Thread.Sleep(1000);
                Log.DebugFormat("Process started for BusinessDate:{0}", businessDate);

                _sessionManager.LogSessionStoreStatistics("Session store statistics pre-process");
                _sessionManager.UnparkSessionsPriorToBusinessDayStartTime(localDateTime);
                
                try
                {
                    _sessionManager.ClosePaidSessionsPriorToBusinessDayStartTime(localDateTime, true);
                }
                catch (Exception e)
                {
                    Log.Warn("Close paid sessions has failed but EOD will continue. Error will be logged below this warning.");
                    Log.Error(e);
                }

                try
                {
                    CloseUnpaidSessionsPriorToProcessTime(localDateTime);
                }
                catch (Exception e)
                {
                    Log.Warn("Close unpaid sessions has failed but EOD will continue. Error will be logged below this warning.");
                    Log.Error(e);
                }

                _sessionManager.LogSessionStoreStatistics("Session store statistics mid-process");
                var sessions = _sessionManager.GetAllSessionsThatShouldBeClosedDuringEndOfDay(localDateTime);

                // 0 - Get users of checks that have empty cashout id
                var userIds = GetUsersOfChecksThatHaveEmptyCashoutId(sessions);

                // 1 - Cashout users
                try 
                {
                    CashoutUsers(previousBusinessDate, userIds);
                }
                catch (Exception e)
                {
                    Log.Warn("Cashout users has failed but EOD will continue. Error will be logged below this warning.");
                    Log.Error(e);
                }

                try
                {
                    CashoutEntireHouse(previousBusinessDate, SystemSettings.RenrotecSystemUserId);
                }
                catch (Exception e)
                {
                    Log.Warn("Cashout entire house has failed but EOD will continue. Error will be logged below this warning.");
                    Log.Error(e);
                }


                // Getting PaidOuts for save process to session store
                var paidOuts = _sessionManager.GetPaidOutsPriorToBusinessDayStartTime(localDateTime);

                // 4 - Delete the offline queue for notification
                OfflineQueueRepository.Instance.PurgeNotification();

                // 5 - Clear TimeCard Override
                OverrideRepository.Instance.UserIds.Clear();
                OverrideRepository.Instance.Save();

                // 6 - Save sessions to repository and clear from session store
                if (sessions.Any())
                {
                    GzipMostRecentSessionFile();
                    SaveSessionsToRepositoryAndClearFromSessionStore(sessions, previousBusinessDate, userId);
                }

                // let's wait 1 second so the other eod code does a bit of processing
                Thread.Sleep(1000);

                // 7 - Sync to cloud
                SyncToCloud(previousBusinessDate, localDateTime, false);

                // 8 - Save paidouts to repository and clear from session store
                if (paidOuts.Any())
                {
                    SavePaidOutsToRepositoryAndClearFromSessionStore(paidOuts, previousBusinessDate, userId);
                }

                // 9 - Set current business date
                ApplicationSettings.SetCurrentBusinessDate(businessDate, offsetDateTime);
                
                // 10 - Clear the ServerTeams
                ClearServerTeams(deviceId, userId);

                CreateEndOfDayMessage(new SystemEventArgs(deviceId, userId, systemId, ApplicationSettings.SiteServerId, SystemEventType.SystemAlertNormal));

                _sessionManager.LogSessionStoreStatistics("Session store statistics post-process");

                // 11 - Remove expired locks
                TimedLock.PurgeExpiredLocks();

                //Fire Event that will tell the UI to manually fetch the data.
                ClientProxy.SendEndOfDayCompletedEvent();
            }
            finally
            {
                EodMutex.ReleaseMutex();
            }
        }

        private static void ClearServerTeams(Guid deviceId, Guid userId)
        {
            try
            {
                var emptyTeams = new DAL.DTO.Teams.Teams();
                CacheManagement.CacheManager.Instance.UpdateTeamCache(deviceId, userId, emptyTeams, false);
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }

        private void CashoutUsers(DateTime businessDate, List<Guid> userIds)
        {
            // prevent mult-threads from calling EOD together
            EodMutex.WaitOne();

            try
            {
                ITimeClockManager timeClockManager;
                _timeClockFactory.TryGetTimeClockManager(out timeClockManager);
                if (timeClockManager != null)
                {
                    foreach (var userId in userIds)
                    {
                        if (userId != new Guid("99999999-9999-9999-9999-999999999999"))
                        {
                            Log.DebugFormat("User : {0} did not cashout, housekeeping will cashout the user now.", userId);
                            using (timeClockManager.LockObjectId(userId))
                            {
                                var punchId = Guid.Empty;
                                var jobId = Guid.Empty;

                                try
                                {
                                    if (!timeClockManager.UserCanUsePosWithoutClockIn(userId) && timeClockManager.IsUserClockedIn(userId))
                                    {
                                        var currentPunch = timeClockManager.GetCurrentPunch(userId);
                                        punchId = currentPunch.PunchId;
                                        jobId = currentPunch.JobId;
                                    }
                                }
                                catch (Exception)
                                {
                                    //ignore any exceptions that get thrown when getting the current punch
                                    //because it just means we should close up any sessions/cashouts with a null punch id.
                                }

                                timeClockManager.CashoutUser(businessDate, userId, jobId, punchId, Guid.Empty, ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                            }
                        }
                    }
                }
                else
                {
                    Log.Error("Skipping auto cashout of user because no time clock engine is defined.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
            finally
            {
                // release mutex
                EodMutex.ReleaseMutex();
            }
        }

        private void CashoutEntireHouse(DateTime previousBusinessDate, Guid requestedByUserId)
        {
            try
            {
                ITimeClockManager timeClockManager;
                _timeClockFactory.TryGetTimeClockManager(out timeClockManager);
                if (timeClockManager != null)
                {
                    timeClockManager.CashoutEntireHouse(previousBusinessDate, requestedByUserId, ServerSystemSetting.ResetTotalsOnFinalizeCashout);
                    _drawerManager.UnassignAllUserDrawers(SystemSettings.RenrotecSystemUserId);
                }
                else
                {
                    Log.Error("Skipping auto entire house cashout because no time clock engine is defined.");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private List<Guid> GetUsersOfChecksThatHaveEmptyCashoutId(List<UserSession> sessions) 
        {
            var userIds = new List<Guid>();
            foreach (var session in sessions)
            {
                if (session.Checks != null)
                {
                    foreach (var check in session.Checks)
                    {
                        if (!check.CashoutId.HasValue || (check.CashoutId.HasValue && check.CashoutId == Guid.Empty))
                        {
                            if (session.OwnerId != Guid.Empty && !userIds.Contains(session.OwnerId))
                            {
                                userIds.Add(session.OwnerId);
                            }
                        }
                    }
                }
            }
            return userIds;
        }

        private void CloseUnpaidSessionsPriorToProcessTime(DateTime endOfDayProcessTime)
        {
            var sessionsToClose = GetSessionsWithOpenChecksThatShouldBeClosedForEndOfDay(endOfDayProcessTime);

            foreach (var session in sessionsToClose)
            {
                _sessionManager.CloseSession(session.SessionId, false, true);
                SessionCloseAuditLog(session);
            }
        }

        private static void SessionCloseAuditLog(UserSession session)
        {
            var auditLogSessionHeaders = new List<AuditLogSessionHeader>();

            var auditLogSessionHeader = new AuditLogSessionHeader();
            auditLogSessionHeader.AuditLogSessionDetails = new List<AuditLogSessionDetail>();
            var eventId = Guid.NewGuid();
            auditLogSessionHeader.SiteId = session.SiteId;
            auditLogSessionHeader.SessionId = session.SessionId;
            if (session.MasterCheck.BusinessDate == null)
                auditLogSessionHeader.BusinessDate = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis();
            else
            {
                DateTime businessDate;
                DateTime.TryParse(session.MasterCheck.BusinessDate + "", out businessDate);
                auditLogSessionHeader.BusinessDate = businessDate;
            }

            auditLogSessionHeader.AuditLogSessionDetails.Add(new AuditLogSessionDetail
            {
                UserId = ApplicationSettings.SystemId,
                UserName = "System",
                Action = "EOD Finalized",
                DateTimeStamp = DateTime.Now.ToString("o"),
                Information = "Unfinished Transaction",
                Amount = session.BalanceDue()
            });
            auditLogSessionHeaders.Add(auditLogSessionHeader);

            AuditLogSessionQueue.Instance.AddItem(eventId, new AuditLogSession
            {
                EventId = eventId,
                AuditLogSessionHeaders = auditLogSessionHeaders
            });
        }

        private void GzipMostRecentSessionFile()
        {
            if (SessionFolderMutex.WaitOne(TimeSpan.FromMinutes(10)))
            {
                try
                {
                    var zonedDateTime = ApplicationSettings.Clock.GetCurrentInstant();
                    _sessionManager.CreateEodSnapshotFile(zonedDateTime);
                }
                finally
                {
                    // release mutex
                    SessionFolderMutex.ReleaseMutex();
                }
            }
            else
            {
                Log.Error("GZipCurrentSessionFile(), Not able to obtain lock for the session folder.");
            }
        }

        private const int UNSYNCED_DATA_LIMIT = 100;

        private static AdjustmentReason GetHouseKeepingAutoCompAdjustmentReason()
        {
            var setting = SystemSettings.Instance.GetSetting("", "EODAutoComp");
            return new AdjustmentReasonDal().SelectRecordById(new Guid(setting.Value));
        }

        private List<UserSession> GetSessionsWithOpenChecksThatShouldBeClosedForEndOfDay(DateTime endOfDayProcessTime)
        {
            var sessions = _sessionManager.GetAllSessionsThatShouldBeClosedDuringEndOfDay(endOfDayProcessTime);
            return sessions.Where(us => us.HasOpenChecks).ToList();
        }

        private void SaveSessionsToRepositoryAndClearFromSessionStore(IEnumerable<UserSession> sessions, DateTime businessDate, Guid userId)
        {
            var sessionCollections = new Dictionary<LocalDate, Hashtable>();
            try
            {
                //Group the sessions by business date
                foreach (var session in sessions)
                {
                    var sessionBusinessDate = _sessionManager.GetBusinessDate(session);
                    if (!sessionCollections.ContainsKey((sessionBusinessDate)))
                    {
                        sessionCollections.Add(sessionBusinessDate, new Hashtable());
                    }
                    sessionCollections[sessionBusinessDate].Add(session.SessionId, session);
                }

                foreach (var sessionCollectionItem in sessionCollections)
                {
                    var dailySession = new DailySession
                                            {
                                                BusinessDate = ConvertEx.ToDateTimeLocal(sessionCollectionItem.Key.AtMidnight()),
                                                DailySessionId = Guid.NewGuid(),
                                                SiteId = ApplicationSettings.ServerSite.SiteId,
                                                SiteServerId = ApplicationSettings.SiteServerId,
                                                SessionData = ObjUtils.Serialize(sessionCollectionItem.Value)
                                            };

                    //Save the offline session records in our local repository
                    new DailySessionDal().InsertRecord(dailySession, userId);

                    Log.DebugFormat("DailySession record saved for {0}", sessionCollectionItem.Key);

                    _sessionManager.ClearArchiveSessions(sessionCollectionItem.Value.Keys, true);

                    Log.DebugFormat("Archive Cleared (UserSessions) for {0}", sessionCollectionItem.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        private void SavePaidOutsToRepositoryAndClearFromSessionStore(IEnumerable<PaidOut> paidOuts, DateTime businessDate, Guid userId)
        {
            var paidOutCollections = new Dictionary<DateTime, Hashtable>();
            try
            {
                foreach (var paidOut in paidOuts)
                {
                    if (!paidOutCollections.ContainsKey((businessDate)))
                    {
                        paidOutCollections.Add(businessDate, new Hashtable());
                    }
                    paidOutCollections[businessDate].Add(paidOut.PaymentId, paidOut);
                }

                foreach (var paidOutCollectionItem in paidOutCollections)
                {
                    var dailyPaidOut = new DailyPaidOut
                    {
                        BusinessDate = paidOutCollectionItem.Key,
                        DailyPaidOutId = Guid.NewGuid(),
                        SiteId = ApplicationSettings.ServerSite.SiteId,
                        SiteServerId = ApplicationSettings.SiteServerId,
                        PaidOutData = ObjUtils.Serialize(paidOutCollectionItem.Value)
                    };

                    //Save the offline paidout records in our local repository
                    new DailyPaidOutDal().InsertRecord(dailyPaidOut, userId);

                    Log.DebugFormat("PaidOutSession record saved for {0}", paidOutCollectionItem.Key);

                    _sessionManager.ClearPaidOuts(paidOutCollectionItem.Value.Keys);

                    Log.DebugFormat("Archive Cleared (PaidOuts) for {0}", paidOutCollectionItem.Key);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }
        #endregion
    }
}
