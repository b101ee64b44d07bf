/*
 * Exposes a service's administrative operations by passing each call to injected managers, static
 * helpers or singletons: training enlistment, user and job lookups, cashout printing, end-of-day
 * and site-open processing, and location locks. Every cashout print follows the same path. A
 * DailyManagement.Cashout is built with the daily, session and configuration collaborators and
 * filled by CreateCashout, then copied by MapCashout into the print engine's Cashout, then sent to
 * PrintEngineManager.Instance. End of day checks open checks unless forced, prints the house cash
 * summary, then advances the business date and marks the site closed only when a time clock
 * manager can be obtained. Static Metrics timers and a performance counter record how long these
 * steps take.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using Audit.WCF;
using Renrotec.AdminManagement;
using Renrotec.CacheManagement;
using Renrotec.CacheManagement.DTO;
using Renrotec.Common.Utils;
using Renrotec.DailyManagement;
using Renrotec.DAL;
using Renrotec.DAL.Configuration;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.Roles;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DrawerManagement;
using Renrotec.PrintEngine.PrintManagement;
using Renrotec.PrintEngine.PrintManagement.Data;
using Renrotec.SDSEngine.SDSManagement.InternalAdapter;
using Renrotec.SessionManagement;
using Renrotec.TableManagement;
using Renrotec.TimeClockManagement;
using Renrotec.WebServices.Performance;
using Renrotec.WebServices.WCF;
using log4net;
using Metrics;
using NodaTime;
using User = Renrotec.DAL.DTO.Roles.User;
using Job = Renrotec.DAL.DTO.Roles.Job;

namespace Renrotec.WebServices
{
    [PerformanceCounters("Renrotec.WebServices.AdminService", "RENROTEC Admin web service API")]
    [SaveOperationContextInSynchronizationContext]
    [LogUnhandledExceptions]
    public class AdminService : IAdminService
    {
        /// <summary>
        /// The logger is keyed by the declaring type found through reflection, so its name follows
        /// this class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static timers are shared by every instance. This one wraps the whole end-of-day call,
        /// and the next three time its print, housekeeping and status steps separately, so their
        /// durations add up to roughly the outer one.
        /// </summary>
        private static readonly Metrics.Timer _processEndOfDay = Metric.Timer("AdminService.ProcessEndOfDay", Unit.Calls);
        private static readonly Metrics.Timer _printCashoutTimer = Metric.Timer("AdminService.ProcessEndOfDay.PrintCashout", Unit.Calls);
        private static readonly Metrics.Timer _housekeepingTimer = Metric.Timer("AdminService.ProcessEndOfDay.HouseKeeping", Unit.Calls);
        private static readonly Metrics.Timer _updateStatusTimer = Metric.Timer("AdminService.ProcessEndOfDay.UpdateStatus", Unit.Calls);

        /// <summary>
        /// Wraps each ProcessOpenSite call.
        /// </summary>
        private static readonly Metrics.Timer _processOpenSite = Metric.Timer("AdminService.ProcessOpenSite", Unit.Calls);

        /// <summary>
        /// Collaborators come from the constructor and are kept for the instance's lifetime; none
        /// is reassigned after construction.
        /// </summary>
        private readonly IAdminManager _adminManager;
        private readonly DailyManager _dailyManager;
        private readonly ISessionManager _sessionManager;
        private readonly ITableManager _tableManager;
        private readonly OrderEntryConfiguration _configuration;
        private readonly ICacheManager _cacheManager;
        private readonly IDrawerManager _drawerManager;
        private readonly HouseKeeping _houseKeeping;

        public AdminService(
            IAdminManager adminManager,
            DailyManager dailyManager,
            ISessionManager sessionManager,
            ITableManager tableManager,
            OrderEntryConfiguration configuration,
            ICacheManager cacheManager,
            IDrawerManager drawerManager,
            HouseKeeping houseKeeping)
        {
            // Argument checks run before any field is assigned, so a failing call never leaves a
            // half-built service.
            if (adminManager == null) throw new ArgumentNullException("adminManager");
            if (dailyManager == null) throw new ArgumentNullException("dailyManager");
            if (sessionManager == null) throw new ArgumentNullException("sessionManager");
            if (tableManager == null) throw new ArgumentNullException("tableManager");
            if (configuration == null) throw new ArgumentNullException("configuration");
            if (cacheManager == null) throw new ArgumentNullException("cacheManager");
            if (houseKeeping == null) throw new ArgumentNullException("houseKeeping");

            _adminManager = adminManager;
            _dailyManager = dailyManager;
            _sessionManager = sessionManager;
            _tableManager = tableManager;
            _configuration = configuration;
            _cacheManager = cacheManager;
            _drawerManager = drawerManager;
            _houseKeeping = houseKeeping;
        }

        /// <summary>
        /// Associate a user in training with a device
        /// </summary>
        /// <param name="deviceId">DeviceId of the device user is associating with</param>
        /// <param name="userId">this is the user id that is training</param>
        /// <param name="requestedByUserId">this is the user id that requested that the other user be in training</param>
        /// <returns>User</returns>
        public User EnlistUserInTraining(Guid deviceId, Guid userId, Guid requestedByUserId)
        {
            // requestedByUserId only reaches the log; the manager receives just the device and the
            // trainee.
            Log.DebugFormat("UserId {0} enlisted into training from device {1} by user {2}", userId, deviceId, requestedByUserId);
            return _adminManager.EnlistUserInTraining(deviceId, userId);
        }

        /// <summary>
        /// Remove a user in training from a device
        /// </summary>
        /// <param name="deviceId">DeviceId of the device trainer is un-associating with</param>
        /// <param name="userId">this is the user id that is training</param>
        /// <param name="requestedByUserId">this is the user id that requested that the other user no longer has association with that device</param>
        /// <returns>User</returns>
        public User DismissUserFromTraining(Guid deviceId, Guid userId, Guid requestedByUserId)
        {
            Log.DebugFormat("UserId {0} dismissed from training from device {1} by user {2}", userId, deviceId, requestedByUserId);
            return _adminManager.DismissUserFromTraining(deviceId, userId);
        }

        public User AuthenticateUserWithKeyCode(string keycode)
        {
            // The device comes from OrderEntryInstanceContext for the current call, not from a
            // parameter.
            return _adminManager.AuthenticateUserWithKeyCode(keycode, OrderEntryInstanceContext.DeviceId);
        }

        #region Users/Jobs
        /// <summary>
        ///     Gets a complete list of users with their associated jobs.
        /// </summary>
        public List<TimeClockUser> GetTimeClockUsers(Guid deviceId)
        {
            Log.DebugFormat("GetUsers called, deviceId={0}", deviceId);

            // The device is validated before any user data is read.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var users = _adminManager.GetUsers(deviceId);

            var timeClockUsers = new List<TimeClockUser>();
            foreach (var user in users)
            {
                TimeClockUser timeClockUser = new TimeClockUser();
                timeClockUser.UserId = user.UserId;
                timeClockUser.FullName = user.FullName;
                timeClockUser.KeyCode = user.KeyCode;

                // Rates are sorted by JobId, then by newest ActivationDate first, so the first
                // rate met for each job is its latest one. For example, rates for job A activated
                // at times 1 and 2 and one rate for job B are visited as A(2), A(1), B.
                var orderedJobRates = user.UserJobRates.OrderBy(ujr => ujr.JobId).ThenByDescending(ujr => ujr.ActivationDate);
                foreach (var ujr in orderedJobRates)
                {
                    // Rates with no Job are skipped, and the Any check keeps one Job per JobId. In
                    // the example above, A(1) is dropped because A is already in the list.
                    if (ujr.Job != null && !timeClockUser.Jobs.Any(j => j.JobId == ujr.JobId))
                    {
                        // A new Job is built from selected fields instead of reusing the rate's
                        // Job object, so only these values reach the caller.
                        var job = new Job
                            {
                                JobId = ujr.Job.JobId,
                                Name = ujr.Job.Name,
                                Description = ujr.Job.Description,
                                JobPermissions = ujr.Job.JobPermissions,
                            };
                        // LaborCategoryId is set only when the source has one; otherwise the new
                        // Job keeps its default.
                        if (ujr.Job.LaborCategoryId.HasValue) job.LaborCategoryId = ujr.Job.LaborCategoryId.Value;
                        timeClockUser.Jobs.Add(job);
                    }
                }

                // A user with no usable rates is still added, with whatever Jobs list the new
                // TimeClockUser started with.
                timeClockUsers.Add(timeClockUser);
            }

            return timeClockUsers;
        }

        /// <summary>
        ///     Queries for all active users
        /// </summary>
        /// <param name="deviceId"></param>
        public List<Data.UserConfigurationData> GetActiveUsers(Guid deviceId)
        {
            var isValidDevice = Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            var users = new List<Data.UserConfigurationData>();

            // Select is lazy, so IsTraining queries the cache once per user only when ToList runs
            // below.
            var activeUsers = _adminManager.GetUsers(deviceId)
                .Select(u => new Data.UserConfigurationData
                {
                    UserId = u.UserId,
                    UserName = u.UserName,
                    IsTraining = _cacheManager.IsTrainingUser(u.UserId)
                });

            // Materializes the projection. The list returned is new and not tied to the manager's
            // collection.
            if (activeUsers != null) users = activeUsers.ToList();

            return users;
        }

        public DateTime GetActiveUsersTimestamp(Guid deviceId)
        {
            var result = DateTime.MinValue;

            // The timestamp comes only from the admin manager; deviceId is not passed on or
            // validated.
            result = _adminManager.GetUsersTimestamp();

            return result;
        }

        /// <summary>
        ///     Queries for all active jobs (could be none configured)
        /// </summary>
        /// <param name="deviceId">Device id</param>
        /// <returns></returns>
        public List<Job> GetJobs(Guid deviceId)
        {
            Log.DebugFormat("GetJobs called, deviceId={0}", deviceId);

            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            return _adminManager.GetJobs(deviceId);
        }
        #endregion

        #region Cashout

        /// <summary>
        ///     Print Current day cashout
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool PrintCurrentDayHouseCashout(Guid deviceId)
        {
            // The current business date comes from ApplicationSettings, and the rest of the work
            // follows the by-date house path.
            return PrintHouseCashoutByBusinessDate(deviceId, ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis());
        }

        /// <summary>
        ///     Print House Cashout Summary report
        /// </summary>
        /// <param name="deviceId">DeviceId thats requesting the cash out</param>
        /// <returns>true if successfull</returns>
        public bool PrintHouseCashoutByBusinessDate(Guid deviceId, DateTime businessDate)
        {
            // A house cashout here covers all shifts and, through PrintCashoutByWorkShift, also
            // prints one area cashout per area first.
            return PrintCashoutByWorkShift(deviceId, businessDate, CashoutType.House, WorkShift.All);
        }

        public bool PrintHouseCashSummaryByBusinessDate(DateTime businessDate, WorkShift workShift)
        {
            // This summary prints to the SDS printer, not a requesting device. If that printer id
            // is not among the cached printers, nothing is built and false is returned.
            var printerId = InternalServiceDisplaySystem.Instance.SDSPrinterId;
            var configPrinter = _cacheManager.Printers.FirstOrDefault(p => p.PrinterId == printerId);

            if (configPrinter != null)
            {
                var cashout = new DailyManagement.Cashout(_dailyManager, _sessionManager, _configuration);
                // Guid.Empty is passed as the id because a house summary is not tied to one user
                // or area.
                cashout.CreateCashout(businessDate, DailyManagement.Cashout.CashoutType.HouseCashSummary, Guid.Empty, workShift);

                var engine = PrintEngineManager.Instance;
                // Unlike the other prints, this overload receives the printer configuration found
                // above rather than a device id.
                return engine.PrintCashoutByShift(configPrinter, PrintEngine.PrintManagement.Data.Cashout.CashoutType.HouseCashSummary, Guid.Empty, businessDate, MapCashout(cashout));
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///     Print Server cashout summary
        /// </summary>
        /// <param name="deviceId"></param>
        /// <param name="userId"> </param>
        /// <param name="businessDate"></param>
        /// <returns></returns>
        public bool PrintServerCashoutByBusinessDate(Guid deviceId, Guid userId, DateTime businessDate)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            var cashout = new DailyManagement.Cashout(_dailyManager, _sessionManager, _configuration);
            // userId selects which server's figures go into the cashout.
            cashout.CreateCashout(businessDate, DailyManagement.Cashout.CashoutType.Server, userId, WorkShift.All);

            var engine = PrintEngineManager.Instance;
            return engine.PrintCashoutByShift(deviceId, PrintEngine.PrintManagement.Data.Cashout.CashoutType.Server, userId, businessDate, MapCashout(cashout));
        }

        /// <summary>
        /// Print Cashout Summary  separated by area.
        /// </summary>
        /// <param name="deviceId">DeviceId thats requesting the cash out</param>
        /// <param name="businessDate">Business date prepent period</param>
        /// <param name="coType">Either house cashout or server cashout</param>
        /// <param name="workShift">Work shift filter</param>
        /// <returns>true if successfull</returns>
        public bool PrintCashoutByWorkShift(Guid deviceId, DateTime businessDate, CashoutType coType, WorkShift workShift)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            #region Print Area cashout for all
            // Area cashouts for every area are printed before the house cashout. A null area list
            // skips this step. Each area print's result is ignored, so the return value reflects
            // only the final print.
            var areaDal = new AreaDal();
            var areaList = areaDal.SelectRecordAll();
            if (areaList != null)
            {
                foreach (var areaItem in areaList)
                {
                    PrintAreaCashoutByBusinessDate(deviceId, areaItem.AreaId, businessDate, workShift);
                }
            }
            #endregion

            #region Print house cashout by area.
            var cashout = new DailyManagement.Cashout(_dailyManager, _sessionManager, _configuration);
            // coType is cast by its numeric value into the daily-management enum, and below into
            // the print-engine enum, so the value chosen here drives both the data gathering and
            // the print layout.
            cashout.CreateCashout(businessDate, (DailyManagement.Cashout.CashoutType)coType, Guid.Empty, workShift);

            var engine = PrintEngineManager.Instance;
            // Convert.ToInt32 yields the enum's underlying number, which is then cast to the print
            // engine's CashoutType.
            var cashoutType = (PrintEngine.PrintManagement.Data.Cashout.CashoutType)Convert.ToInt32(coType);
            return engine.PrintCashoutByShift(deviceId, cashoutType, Guid.Empty, businessDate, MapCashout(cashout));
            #endregion
        }

        /// <summary>
        ///     Print Area cashout
        /// </summary>
        /// <param name="deviceId">DeviceId thats requesting the cash out</param>
        /// <param name="areaId">Area to be cashed out</param>
        /// <param name="businessDate">Business date prepent period</param>
        /// <param name="workShift">Work shift filter</param>
        /// <returns>true if successfull</returns>
        public bool PrintAreaCashoutByBusinessDate(Guid deviceId, Guid areaId, DateTime businessDate, WorkShift workShift)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);

            var cashout = new DailyManagement.Cashout(_dailyManager, _sessionManager, _configuration);
            // For an area cashout, the area id fills the slot that holds the user id for server
            // cashouts.
            cashout.CreateCashout(businessDate, DailyManagement.Cashout.CashoutType.Area, areaId, workShift);

            var engine = PrintEngineManager.Instance;
            return engine.PrintCashoutByShift(deviceId, PrintEngine.PrintManagement.Data.Cashout.CashoutType.Area, areaId, businessDate, MapCashout(cashout));
        }

        /// <summary>
        ///     Print current day server cashout
        /// </summary>
        /// <param name="deviceId"></param>
        /// <returns></returns>
        public bool PrintCurrentDayServerCashout(Guid deviceId, Guid userId)
        {
            // The device is checked here and again inside PrintServerCashoutByBusinessDate.
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            return PrintServerCashoutByBusinessDate(deviceId, userId, ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis());
        }


        #endregion Cashout

        public void ProcessEndOfDay(bool forceClose)
        {
            // The Metrics timer and the Stopwatch both measure the whole method. The Stopwatch
            // value goes to the performance counter at the end.
            using (_processEndOfDay.NewContext(null))
            {
                var sw = new Stopwatch();
                sw.Restart();

                Log.DebugFormat("Closing the business date. Force = {0}", forceClose);
                // forceClose skips the open-check validation, so the day can close even if checks
                // are still open.
                if (!forceClose) Validators.ValidateAnyOpenChecks();

                // The house cash summary is printed for the business date being closed, before the
                // date advances. Its boolean result is ignored, so a missing SDS printer does not
                // stop end of day.
                _printCashoutTimer.Time(() => PrintHouseCashSummaryByBusinessDate(ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(), WorkShift.All));

                // The target date is the day after the current business date, taken before
                // housekeeping changes it.
                var advanceTo = ApplicationSettings.GetCurrentBusinessDate().PlusDays(1);

                // The time clock factory is resolved from the Unity container on each call.
                var factory = UnityDependencyResolver.Resolve<ITimeClockFactory>(UnityDependencyResolver.Container);
                ITimeClockManager manager;
                // Advancing the business date and closing the site status both depend on obtaining
                // a time clock manager, and the date advance runs first. The manager obtained here
                // is not used further.
                if (factory.TryGetTimeClockManager(out manager))
                {
                    _housekeepingTimer.Time(() => _houseKeeping.AdvanceToBusinessDate(advanceTo));

                    _updateStatusTimer.Time(() => _adminManager.UpdateSiteStatusCloseStateCache(OverrideState.Closed));
                }
                else
                {
                    // Without a time clock only this log line runs; the cashout above has already
                    // printed and the business date stays where it was.
                    Log.Debug("Skipping End Of Day (MS) because no time clock is available");
                }

                sw.Stop();
                // Recorded under this metric name whether or not the time clock branch ran.
                PerformanceCounterFactory.TrackMetric("Process End Of Day (MS)", sw.ElapsedMilliseconds);
            }
        }

        public void ProcessOpenSite()
        {
            using (_processOpenSite.NewContext(null))
            {
                Log.Debug("ProcessSiteOpen");
                // All site-open work is left to the admin manager.
                _adminManager.OpenSite();
            }
        }

        public void SyncToCloud()
        {
            // The timer is fetched from the Metric registry by name on each call instead of being
            // held in a static field like the others.
            var processSyncToCloud = Metric.Timer("AdminService.SyncToCloud", Unit.Calls);
            using (processSyncToCloud.NewContext())
            {
                _houseKeeping.SyncToCloud();
            }
        }

        [Obsolete("Use SessionService")]
        public List<Common.Session.UserSession> GetUserSessions(Guid deviceId, Guid userId, bool includeClosed)
        {
            Validators.ValidateDeviceWithThrowExceptionOption(deviceId);
            // userId is not used to filter. All sessions come from the static
            // RenrotecServices.SessionMgr, not the injected _sessionManager.
            return RenrotecServices.SessionMgr.GetAllSessions(includeClosed);
        }

        #region Location Lock/Unlock

        /// <summary>
        /// Session and device are validated before the table manager is asked for the lock.
        /// </summary>
        public bool RequestLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                return _tableManager.RequestLocationLock(sessionId, deviceId, locationId);

            }
            catch (Exception x)
            {
                // Failures are logged here and then rethrown with throw; so the caller still sees
                // the original exception and stack trace.
                Log.Error(x);
                throw;
            }
        }

        /// <summary>
        /// Mirrors RequestLocationLock: validate, delegate, and log then rethrow on failure.
        /// </summary>
        public bool ReleaseLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            try
            {
                Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
                return _tableManager.ReleaseLocationLock(sessionId, deviceId, locationId);
            }
            catch (Exception x)
            {
                Log.Error(x);
                throw;
            }
        }

        /// <summary>
        /// Unlike request and release, errors here are not logged in this method before they reach
        /// the caller.
        /// </summary>
        public bool ForceLocationLock(Guid sessionId, Guid deviceId, Guid locationId)
        {
            Validators.ValidateSessionAndDeviceWithThrowExceptionOption(sessionId, deviceId);
            return _tableManager.ForceLocationLock(sessionId, deviceId, locationId);
        }

        #endregion

        #region Private Method
        /// <summary>
        /// Copies each figure field by field into the print engine's type. Payment lists, locations
        /// and users are assigned as they are, not rebuilt.
        /// </summary>
        private static PrintEngine.PrintManagement.Data.Cashout MapCashout(DailyManagement.Cashout c)
        {
            var result = new PrintEngine.PrintManagement.Data.Cashout();

            result.Shift = c.Shift;

            result.OpenUnpaidBalance = c.OpenUnpaidBalance;
            result.OpenTotalCash = c.OpenTotalCash;
            result.OpenTotalCreditCard = c.OpenTotalCreditCard;
            result.OpenTotalCreditCardTips = c.OpenTotalCreditCardTips;
            result.OpenTotalGiftCard = c.OpenTotalGiftCard;

            result.ClosedTotalCash = c.ClosedTotalCash;
            result.ClosedTotalCreditCard = c.ClosedTotalCreditCard;
            result.ClosedTotalCreditCardTips = c.ClosedTotalCreditCardTips;
            result.ClosedTotalGiftCard = c.ClosedTotalGiftCard;

            result.OpenTotalVoids = c.OpenTotalVoids;
            result.OpenTotalComps = c.OpenTotalComps;
            result.OpenTotalDiscounts = c.OpenTotalDiscounts;

            result.ClosedTotalVoids = c.ClosedTotalVoids;
            result.ClosedTotalComps = c.ClosedTotalComps;
            result.ClosedTotalDiscounts = c.ClosedTotalDiscounts;

            result.Locations = c.Locations;
            result.Users = c.Users;

            result.OpenIncompletePaidChecks = c.OpenIncompletePaidChecks;
            result.OpenCashPaymentList = c.OpenCashPaymentList;
            result.OpenCreditCardPaymentList = c.OpenCreditCardPaymentList;
            result.ClosedCashPaymentList = c.ClosedCashPaymentList;
            result.ClosedCreditCardPaymentList = c.ClosedCreditCardPaymentList;
            result.OpenGiftCardPaymentList = c.OpenGiftCardPaymentList;
            result.ClosedGiftCardPaymentList = c.ClosedGiftCardPaymentList;
            result.NoSaleCount = c.NoSaleCount;

            // ChitType is converted by its underlying integer, the same numeric mapping used for
            // coType.
            result.ChitType = (PrintEngine.PrintManagement.Data.Cashout.CashoutType)(Convert.ToInt32(c.ChitType));
            return result;
        }
        #endregion Private Method

        /// <summary>
        /// Blocks the calling thread for waitSeconds * 1000 milliseconds, so 3 waits 3000 ms. Zero
        /// returns at once, and a negative value gives a negative delay, which Thread.Sleep rejects
        /// with an exception.
        /// </summary>
        public DateTime Ping(int waitSeconds)
        {
            System.Threading.Thread.Sleep(waitSeconds * 1000);
            // Returns local server time after the wait, letting a caller see both that the service
            // is reachable and how long the call took.
            return DateTime.Now;
        }
    }
}
