/*
 * Drives the time clock, money and end-of-day managers in process against the local database and
 * the started cache. The constructor seeds a job, three users with rates for it and the site on
 * first use. It then rebuilds the maps and has settings re-read so the site's pay period is known.
 * Time clock tests resolve their manager from a freshly configured Unity container, each with a
 * user of its own so that punches do not collide. The paid-out and end-of-day tests keep the
 * business date in Redis and number transactions with a local counter.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Job = Renrotec.DAL.Job;
using User = Renrotec.DAL.User;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.DailyManagement;
using Renrotec.DailyManagement.ScheduledProcesses;
using Renrotec.DrawerManagement;
using Renrotec.MoneyManagement;
using Renrotec.SessionManagement;
using Renrotec.Reporting.Application.Interface;
using Renrotec.Reporting.DistributedServices.ServiceHost;
using Renrotec.TimeClockManagement;
using Unity;
using Xunit;

namespace Backend.Tests
{
    public class TimeClockTests : IClassFixture<StartedCache>
    {
        /// <summary>
        /// Static, so every test instance seeds and checks the same job within one run.
        /// </summary>
        private static readonly Guid JobId = Guid.NewGuid();
        private static readonly Guid BreakUserId = Guid.NewGuid();
        private static readonly Guid ShiftUserId = Guid.NewGuid();

        public TimeClockTests()
        {
            using (var db = new RenrotecModelContainer())
            {
                // The constructor runs before every test; once the job exists, the seed rows are
                // already there and are not added again.
                if (db.Jobs.Find(JobId) == null)
                {
                    db.Jobs.Add(new Job { JobId = JobId, Name = "Server", Description = "Server" });
                    db.Users.Add(new User { UserId = CacheTests.UserId, UserName = "ann", FullName = "Ann Server", KeyCode = "4321" });
                    db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = CacheTests.UserId, JobId = JobId, ActivationDate = DateTime.Today });
                    db.Users.Add(new User { UserId = BreakUserId, UserName = "bob", FullName = "Bob Server", KeyCode = "5432" });
                    db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = BreakUserId, JobId = JobId, ActivationDate = DateTime.Today });
                    db.Users.Add(new User { UserId = ShiftUserId, UserName = "cy", FullName = "Cy Server", KeyCode = "6543" });
                    db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = ShiftUserId, JobId = JobId, ActivationDate = DateTime.Today });
                    // The server's site: two-week pay periods counted from Sunday 4 January 2026.
                    db.Sites.Add(new Site
                    {
                        SiteId = ApplicationSettings.SiteServerId, Name = "Main St", Address1 = "1 Main St", City = "Springfield", State = "IL", Zip = "62701",
                        StartOfBusinessTime = new DateTime(2000, 1, 1), StartOfBusinessWeek = "Sunday", PayPeriodStartDate = new DateTime(2026, 1, 4)
                    });
                    // One SaveChanges writes all the seed rows together.
                    db.SaveChanges();
                }
            }
            // As 070 starts: the maps first; then a settings change makes the server re-read its site record.
            Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
            // Reads the private dto of the settings singleton and passes it back through the
            // non-public SetSystemSettingForTest, which triggers the re-read without supplying new
            // values.
            var settings = typeof(SystemSettings).GetField("dto", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SystemSettings.Instance);
            typeof(SystemSettings).GetMethod("SetSystemSettingForTest", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(SystemSettings.Instance, new[] { settings });
        }

        /// <summary>As 070 configures its container: the modules' Unity configurations.</summary>
        private static UnityContainer Modules()
        {
            // A new container on each call, so one test's resolved objects are not reused by the
            // next.
            var container = new UnityContainer();
            Renrotec.DAL.UnityConfiguration.Configure(container);
            Renrotec.SessionManagement.UnityConfiguration.Configure(container);
            Renrotec.TeamManagement.UnityConfiguration.Configure(container);
            Renrotec.DrawerManagement.UnityConfiguration.Configure(container);
            Renrotec.TransactionManagement.UnityConfiguration.Configure(container);
            Renrotec.TimeClockManagement.UnityConfiguration.Configure(container);
            // 070 registers the reporting service the cashout manager reports through; the DAL
            // registers its types on the first container only (an earlier test's), so again here.
            container.RegisterType<IReportHandlerService, ReportHandlerService>()
                .RegisterType<IJobDal, JobDal>()
                .RegisterType<ICashoutRepository, CashoutRepository>()
                .RegisterType<IDataStoreUnitOfWork, SqlDataStoreUnitOfWork>()
                .RegisterType<Renrotec.TransactionManagement.ITransactionManager, Renrotec.TransactionManagement.TransactionManager>()
                .RegisterInstance<ICacheManager>(CacheManager.Instance);
            return container;
        }

        /// <summary>As 070 gets its manager: 067's factory from the configured container.</summary>
        private static ITimeClockManager TimeClock()
        {
            var container = Modules();
            // 070's AppState starts the break checker with its managers before any punch.
            TimeCardManager.StartBreakChecker(null, null, null, CacheManager.Instance);
            ITimeClockManager manager;
            // The factory comes from the container, so the manager is built from what Modules
            // registered.
            container.Resolve<ITimeClockFactory>().TryGetTimeClockManager(out manager);
            return manager;
        }

        [Fact]
        public void ClockInThenClockOut_AndASecondClockOutIsRefused()
        {
            var timeClock = TimeClock();
            var user = CacheTests.UserId;
            // Two hours back, so this clock-in and the clock-out an hour later both lie in the
            // past.
            var start = DateTime.Now.AddHours(-2);

            var clockIn = timeClock.ClockInAtTime(user, JobId, user, Guid.Empty, start, true, user);
            Assert.False(clockIn.Error);
            Assert.True(timeClock.IsUserClockedIn(user));

            var clockOut = timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, start.AddHours(1), JobId, true, user, 0m, false);
            Assert.False(clockOut.Error);
            Assert.False(timeClock.IsUserClockedIn(user));

            // A clock-out half an hour after the user is already out is refused with this typed
            // FaultException.
            Assert.Throws<FaultException<RenrotecTimeClockUserAlreadyClockedOutException>>(
                () => timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, start.AddHours(1.5), JobId, true, user, 0m, false));
        }

        [Fact]
        public void ShiftWithAnUnpaidBreak_IsOnTheTimeCardOfItsPayPeriod_WithTheBreakHours()
        {
            var timeClock = TimeClock();
            var user = BreakUserId;
            // A fixed day keeps the pay period known. It is 65 days after the site's
            // PayPeriodStartDate, four two-week periods (56 days) reach the start of its period,
            // and the card ends 14 days after that start.
            var start = new DateTime(2026, 3, 10, 9, 0, 0);

            Assert.False(timeClock.ClockInAtTime(user, JobId, user, Guid.Empty, start, true, user).Error);
            // Clocking out with UnPaidBreak after three hours starts the break.
            timeClock.ClockOutAtTime(user, BreakType.UnPaidBreak, user, Guid.Empty, start.AddHours(3), JobId, true, user, 0m, false);
            Assert.False(timeClock.IsUserClockedIn(user));

            // Back half an hour later, the punch carries the break type and the user counts as
            // returning from a break.
            var back = timeClock.ClockInAtTime(user, JobId, user, Guid.Empty, start.AddHours(3.5), true, user);
            Assert.Equal(BreakType.UnPaidBreak, back.Punch.BreakType);
            Assert.True(timeClock.IsUserClockedInFromBreak(user));
            timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, start.AddHours(8), JobId, true, user, 0m, false);

            // Break hours are the gap between the break's clock-out at hour 3 and the return at
            // hour 3.5, so 0.5.
            Assert.Equal(0.5, TimeCardManager.Instance.GetBreakHoursBetweenShiftPunches(user, start, start.AddHours(8)));
            var card = timeClock.GetTimeCardByUserByPeriodEndDateTime(user, start);
            Assert.Equal(new DateTime(2026, 3, 1), card.PeriodStartDateTime);
            Assert.Equal(new DateTime(2026, 3, 15), card.PeriodEndDateTime);
            // All four punches, sorted by time, must be the card's active punches.
            Assert.Equal(new[] { start, start.AddHours(3), start.AddHours(3.5), start.AddHours(8) }, card.ActivePunches.Select(p => p.PunchDateTime).OrderBy(t => t));
            Assert.True(card.IsClockedOut);
        }

        [Fact]
        public void BreakStatus_NamesTheBreakDueTwoHoursIntoTheShift_AndNoBreakOnceClockedOut()
        {
            var timeClock = TimeClock();
            var user = ShiftUserId;
            // The stored punch time, 140 minutes ago, anchors the expected times below.
            var clockIn = timeClock.ClockInAtTime(user, JobId, user, Guid.Empty, DateTime.Now.AddMinutes(-140), true, user).Punch.PunchDateTime;
            // These are the cache's shared settings, changed in place, so Break1 is turned off
            // again in finally for the other tests.
            var breaks = CacheManager.Instance.BreakSettings;
            breaks.Break1IsActive = true;
            breaks.Break1RepeatTime = new DateTime(1, 1, 1, 2, 0, 0);
            breaks.Break1AlertTime = new DateTime(1, 1, 1, 0, 15, 0);
            try
            {
                // With a two-hour repeat, the next break falls at clock-in plus 120 minutes, 20
                // minutes before now, compared to within a second.
                Assert.Equal(clockIn.AddHours(2), timeClock.GetBreakStatus(user, Guid.Empty).UserBreaks.Single().NextBreakSchedule, TimeSpan.FromSeconds(1));
                // The clock-out at 130 minutes comes after the break was due, and after it no
                // break is listed.
                timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, clockIn.AddMinutes(130), JobId, true, user, 0m, false);
                Assert.Empty(timeClock.GetBreakStatus(user, Guid.Empty).UserBreaks);
            }
            finally
            {
                breaks.Break1IsActive = false;
            }
        }

        /// <summary>
        /// Static, so Redis is connected and the business date storage is set once per process.
        /// </summary>
        private static StackExchange.Redis.IDatabase _redis;

        /// <summary>As 070 starts: the business date lives in Redis (a database of the tests' own here).</summary>
        private static StackExchange.Redis.IDatabase BusinessDateInRedis()
        {
            if (_redis == null)
            {
                // From here on, ApplicationSettings keeps the business date through this database
                // for the rest of the process.
                _redis = StackExchange.Redis.ConnectionMultiplexer.Connect("localhost").GetDatabase(9);
                ApplicationSettings.BusinessDateStorage = new RedisBusinessDateStorage(_redis);
            }
            return _redis;
        }

        /// <summary>Transaction numbers: 068's come from a SQL Server stored procedure, which SQLite lacks.</summary>
        private sealed class CountingTransactions : Renrotec.TransactionManagement.ITransactionManager
        {
            /// <summary>
            /// Counts from 1 within one instance; each test builds its own, so its first paid-out
            /// gets number 1.
            /// </summary>
            private int _last;
            public int GenerateTransactionNumber() => ++_last;
            /// <summary>
            /// Deletion is not exercised here, and it reports zero.
            /// </summary>
            public int DeleteTransactions(int daysBack) => 0;
        }

        [Fact]
        public void PaidOut_IsCapturedWithANumberAndTheBusinessDate_AndZeroIsRefused()
        {
            // The business date must be stored before a paid-out is stamped with it.
            BusinessDateInRedis();
            var sessions = SessionManager.CreateEmptySessionManagerForTesting(new CountingTransactions());
            var money = new MoneyManager(sessions);
            var device = Guid.NewGuid();

            // A cash paid-out of 12.50 from a new device id.
            var paidOut = money.CapturePaidOut(device, Guid.Empty, new PaidOut { UserId = CacheTests.UserId, Amount = 12.50m, PaymentType = PaymentType.Cash });

            var stored = Assert.Single(sessions.GetPaidOuts());
            Assert.Equal(paidOut.PaymentId, stored.PaymentId);
            Assert.Equal(device, stored.DeviceId);
            Assert.Equal(12.50m, stored.Amount);
            // The counter's first number.
            Assert.Equal(1, stored.PaymentNumber);
            Assert.Equal(ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis(), stored.BusinessDate);
            // No Amount means zero, which is refused.
            Assert.Throws<InvalidOperationException>(() => money.CapturePaidOut(device, Guid.Empty, new PaidOut { UserId = CacheTests.UserId }));
        }

        [Fact]
        public void SessionsEndOfDayJob_AdvancesYesterdaysBusinessDate_AndFilesItsPaidOuts()
        {
            // The business date only moves forward: start the tests' own store over at yesterday.
            BusinessDateInRedis().KeyDelete(new[] { Renrotec.Common.RedisKeys.CurrentBusinessDate(), Renrotec.Common.RedisKeys.CurrentBusinessDateStartTime() });
            // Yesterday's date, with its configured start of business in the system zone, becomes
            // the current business date.
            var yesterday = NodaTime.LocalDate.FromDateTime(DateTime.Today.AddDays(-1));
            ApplicationSettings.SetCurrentBusinessDate(yesterday, ApplicationSettings.GetConfiguredStartOfBusinessDateTime(yesterday).InZoneLeniently(ApplicationSettings.GetSystemDateTimeZone()).ToOffsetDateTime());
            var sessions = SessionManager.CreateEmptySessionManagerForTesting(new CountingTransactions());
            // Captured on yesterday's business date, for the job to file.
            var paidOut = new MoneyManager(sessions).CapturePaidOut(Guid.NewGuid(), Guid.Empty, new PaidOut { UserId = CacheTests.UserId, Amount = 5m, PaymentType = PaymentType.Cash });
            var container = Modules();
            // The drawer, cashout and time clock parts come from the configured container.
            var houseKeeping = new HouseKeeping(new SqlDataStoreUnitOfWork(), sessions, container.Resolve<IDrawerManager>(), container.Resolve<ICashoutManager>(), container.Resolve<ITimeClockFactory>(), null);

            // Quartz runs the job on a worker thread of its own.
            var worker = new System.Threading.Thread(() => new SessionsEndOfDay(houseKeeping).Execute(null).Wait());
            worker.Start();
            // Execute's task is waited on in the worker, so after Join the job has finished.
            worker.Join();

            // One day on from yesterday, which is today.
            Assert.Equal(yesterday.PlusDays(1), ApplicationSettings.GetCurrentBusinessDate());
            Assert.Empty(sessions.GetPaidOuts());
            // Yesterday's filed records are deserialized into Hashtables keyed by payment id; one
            // of them must hold this paid-out, while the session's list is now empty.
            var filed = new DailyPaidOutDal().SelectRecordsByBusinessDate(DateTime.Today.AddDays(-1)).Select(d => (Hashtable)ObjUtils.Deserialize(d.PaidOutData));
            Assert.Contains(filed, paidOuts => paidOuts.ContainsKey(paidOut.PaymentId));
        }
    }
}
