using System;
using System.ServiceModel;
using Renrotec.CacheManagement;
using Renrotec.Common.Exceptions;
using Renrotec.DAL;
using Renrotec.DAL.EntityFramework.LocalDatabase;
using Job = Renrotec.DAL.Job;
using User = Renrotec.DAL.User;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.Reporting.Application.Interface;
using Renrotec.Reporting.DistributedServices.ServiceHost;
using Renrotec.TimeClockManagement;
using Unity;
using Xunit;

namespace Backend.Tests
{
    public class TimeClockTests : IClassFixture<StartedCache>
    {
        private static readonly Guid JobId = Guid.NewGuid();

        public TimeClockTests()
        {
            using (var db = new RenrotecModelContainer())
            {
                if (db.Jobs.Find(JobId) == null)
                {
                    db.Jobs.Add(new Job { JobId = JobId, Name = "Server", Description = "Server" });
                    db.Users.Add(new User { UserId = CacheTests.UserId, UserName = "ann", FullName = "Ann Server", KeyCode = "4321" });
                    db.UserJobRates.Add(new UserJobRate { UserJobRateId = Guid.NewGuid(), UserId = CacheTests.UserId, JobId = JobId, ActivationDate = DateTime.Today });
                    db.SaveChanges();
                }
            }
        }

        /// <summary>As 070 gets its manager: the modules' Unity configurations, then 067's factory.</summary>
        private static ITimeClockManager TimeClock()
        {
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
                .RegisterInstance<ICacheManager>(CacheManager.Instance);
            // 070's AppState starts the break checker with its managers before any punch.
            TimeCardManager.StartBreakChecker(null, null, null, CacheManager.Instance);
            ITimeClockManager manager;
            container.Resolve<ITimeClockFactory>().TryGetTimeClockManager(out manager);
            return manager;
        }

        [Fact]
        public void ClockInThenClockOut_AndASecondClockOutIsRefused()
        {
            var timeClock = TimeClock();
            var user = CacheTests.UserId;
            var start = DateTime.Now.AddHours(-2);

            var clockIn = timeClock.ClockInAtTime(user, JobId, user, Guid.Empty, start, true, user);
            Assert.False(clockIn.Error);
            Assert.True(timeClock.IsUserClockedIn(user));

            var clockOut = timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, start.AddHours(1), JobId, true, user, 0m, false);
            Assert.False(clockOut.Error);
            Assert.False(timeClock.IsUserClockedIn(user));

            Assert.Throws<FaultException<RenrotecTimeClockUserAlreadyClockedOutException>>(
                () => timeClock.ClockOutAtTime(user, BreakType.None, user, Guid.Empty, start.AddHours(1.5), JobId, true, user, 0m, false));
        }
    }
}
