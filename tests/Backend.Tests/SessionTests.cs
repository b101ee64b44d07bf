/*
 * Exercises the session manager in-process. Sessions are put straight into its private
 * _sessionStore by reflection, and then the tests cover saving and loading through the internal
 * PersistenceStrategy type, closing, payments, teams, stock checks, and reading posted payments of
 * a past day back from the local database. Each test builds its own manager with
 * CreateEmptySessionManagerForTesting, so no session is shared between tests. The stock test sets
 * levels on the cache manager singleton. The last test sets the application-wide business-date
 * storage and needs a Redis server at localhost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using Renrotec.Common.Exceptions;
using Renrotec.Common.Session;
using Renrotec.Common.Utilities;
using Renrotec.Common.Utils;
using Renrotec.DAL.DTO.Management;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.UnavailableItems;
using Renrotec.SessionManagement;
using Xunit;

namespace Backend.Tests
{
    public class SessionTests : IClassFixture<StartedCache>
    {
        /// <summary>
        /// These flags let reflection reach non-public instance members: the strategy's constructor
        /// and the _sessionStore field.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        [Fact]
        public void SessionWithOrderIsSavedByThePersistenceStrategyAndLoadedBack()
        {
            // The type is found by name in SessionManager's assembly. GetType returns null if the
            // name is not found, and the test then fails when the instance is created.
            var strategyType = typeof(SessionManager).Assembly.GetType("PersistentData.PersistenceStrategy");
            var folder = Path.Combine(Path.GetTempPath(), "sessions-" + Guid.NewGuid());
            // The Guid, the folder and the count are passed positionally to whichever constructor
            // matches them. The folder name is new each run.
            var strategy = Activator.CreateInstance(strategyType, Any, null, new object[] { Guid.NewGuid(), folder, 3 }, null);

            var manager = SessionManager.CreateEmptySessionManagerForTesting(null);
            var deviceId = Guid.NewGuid();
            var session = UserSession.Create(deviceId, Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 1);
            var store = typeof(SessionManager).GetField("_sessionStore", Any).GetValue(manager);
            // Add returns a bool, which must be true for the session to be in the store before any
            // item is added.
            Assert.True((bool)store.GetType().GetMethod("Add").Invoke(store, new object[] { session }));

            // The returned items carry the ids the manager gave them, and those ids are compared
            // after loading.
            var added = manager.AddSuspenseListItem(session.SessionId, deviceId,
                new[] { new OrderItem { DisplayName = "Burger", MenuItemId = Guid.NewGuid() } }, false).ToList();
            strategyType.GetMethod("SavePeriodicFile").Invoke(strategy, new object[] { manager });

            // TryLoad has an out parameter. Invoke writes its value back into args[1], so the
            // loaded manager is read from the array.
            var args = new object[] { Guid.NewGuid(), null };
            Assert.True((bool)strategyType.GetMethod("TryLoad").Invoke(strategy, args));
            var loaded = ((SessionManager)args[1]).GetUserSession(session.SessionId);
            Assert.NotNull(loaded);
            Assert.Equal(added.Single().OrderItemId, loaded.Order.GetOrderItemList().Single().OrderItemId);
        }

        [Fact]
        public void ParkedSessionComesBackParkedFromTheNewestFile()
        {
            var strategyType = typeof(SessionManager).Assembly.GetType("PersistentData.PersistenceStrategy");
            var folder = Path.Combine(Path.GetTempPath(), "sessions-" + Guid.NewGuid());
            var strategy = Activator.CreateInstance(strategyType, Any, null, new object[] { Guid.NewGuid(), folder, 2 }, null);

            var manager = SessionManager.CreateEmptySessionManagerForTesting(null);
            var session = UserSession.Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 2);
            var store = typeof(SessionManager).GetField("_sessionStore", Any).GetValue(manager);
            store.GetType().GetMethod("Add").Invoke(store, new object[] { session });
            strategyType.GetMethod("SavePeriodicFile").Invoke(strategy, new object[] { manager });
            // The first save holds the session active. Parking comes after it, and the 1.1-second
            // pause separates the two saves in time. The loaded state must match the second save:
            // the session is gone from the active ones and is present among the parked.
            manager.ParkUserSession(session.SessionId);
            System.Threading.Thread.Sleep(1100);
            strategyType.GetMethod("SavePeriodicFile").Invoke(strategy, new object[] { manager });

            var args = new object[] { Guid.NewGuid(), null };
            Assert.True((bool)strategyType.GetMethod("TryLoad").Invoke(strategy, args));
            var loaded = (SessionManager)args[1];
            Assert.Null(loaded.GetUserSession(session.SessionId));
            Assert.NotNull(loaded.GetParkedUserSession(session.SessionId));
        }

        [Fact]
        public void ClosedSessionGivesACheckOfUnknownOrderTypeTheSessionsDestinationType()
        {
            var manager = SessionManager.CreateEmptySessionManagerForTesting(null);
            var session = UserSession.Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 3);
            // The session's destination is Takeout while the check says UNKNOWN. Closing must copy
            // Takeout onto the check.
            session.ActiveDestinationType = (int)Renrotec.DAL.DTO.OrderType.Takeout;
            var check = new Renrotec.DAL.DTO.Payments.Check(session.SessionId) { CheckNumber = 3, BusinessDate = new DateTime(2026, 12, 13), OrderType = Renrotec.DAL.DTO.OrderType.UNKNOWN };
            session.AddCheck(check);
            var store = typeof(SessionManager).GetField("_sessionStore", Any).GetValue(manager);
            store.GetType().GetMethod("Add").Invoke(store, new object[] { session });

            Assert.True(manager.CloseSession(session.SessionId, true));

            Assert.Equal(Renrotec.DAL.DTO.OrderType.Takeout, check.OrderType);
        }

        [Fact]
        public void OnlineCashPaymentIsRefusedAndLeftOffTheCheck()
        {
            var manager = SessionManager.CreateEmptySessionManagerForTesting(null);
            var session = UserSession.Create(Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid(), new NodaTime.LocalDate(2026, 12, 13), 4);
            var check = new Check(session.SessionId) { CheckNumber = 4, BusinessDate = new DateTime(2026, 12, 13) };
            session.AddCheck(check);
            var store = typeof(SessionManager).GetField("_sessionStore", Any).GetValue(manager);
            store.GetType().GetMethod("Add").Invoke(store, new object[] { session });

            // A cash payment through the online path must throw the invalid-payment fault. The
            // empty AppliedPayments afterwards shows it was refused before it was applied.
            Assert.Throws<FaultException<RenrotecInvalidPaymentException>>(() => manager.AddPayment_Online(session.SessionId,
                new Payment { PaymentId = Guid.NewGuid(), CheckId = check.CheckId, PaymentType = PaymentType.Cash, Amount = 5m }));

            Assert.Empty(check.AppliedPayments);
        }

        [Fact]
        public void SessionsGivenATeamThatDoesNotExistAreRefusedWithTheInvalidTeamFault()
        {
            var manager = SessionManager.CreateEmptySessionManagerForTesting(null);

            var fault = Assert.Throws<FaultException<RenrotecInvalidSessionException>>(() =>
                manager.SetSessionsTeam(Guid.NewGuid(), Guid.NewGuid(), new[] { Guid.NewGuid() }, 987654));

            Assert.Equal(Renrotec.Common.Exceptions.Resources.CommonResource.faultreason_InvalidTeam, fault.Reason.ToString());
        }

        [Fact]
        public void StockOfAComponentCoversEachLineOfTheItemByItsOwnQuantity()
        {
            var menuItemId = Guid.NewGuid();
            var componentId = Guid.NewGuid();
            // Sets 10 in stock for the item and 3 for its component. Lines of 1 and 2 use one
            // component each, so the demand sums to 3 and fits. The test has no assertion after
            // this and fails only if CheckStockLevel throws.
            Assert.True(Renrotec.CacheManagement.CacheManager.Instance.SetStockLevels(null, null, false,
                new List<StockLevel> { new StockLevel { StockLevelId = menuItemId, StockCount = 10 } },
                new List<StockLevel> { new StockLevel { StockLevelId = componentId, StockCount = 3 } }, true));
            Func<decimal, OrderItem> line = quantity => new OrderItem { MenuItemId = menuItemId, DisplayName = "Burger", Quantity = quantity,
                Components = new List<OrderItemComponent> { new OrderItemComponent { ComponentId = componentId } } };

            SessionManager.CreateEmptySessionManagerForTesting(null).CheckStockLevel(new List<OrderItem> { line(1), line(2) });
        }

        [Fact]
        public void PaymentsOfAPastDayAreTakenFromTheShiftAskedFor()
        {
            // The object mappings are created before the data layer is used.
            Renrotec.DAL.ObjectRelationalMapper.AutoMapperFactory.CreateMaps();
            // Any storage already set is kept. Otherwise a Redis connection to localhost is
            // opened.
            ApplicationSettings.BusinessDateStorage = ApplicationSettings.BusinessDateStorage ?? new RedisBusinessDateStorage(StackExchange.Redis.ConnectionMultiplexer.Connect("localhost").GetDatabase());
            // The day is 400 days before the current business date.
            var day = ApplicationSettings.GetCurrentBusinessDateAsDateTimeLocalPleaseDoNotUseThis().AddDays(-400);
            // paidAt builds a session modified at the given hour, holding one check whose number
            // and cash amount equal that hour. For example, paidAt(12) is modified at 12:00 on
            // that day and paid 12.
            Func<int, UserSession> paidAt = hour =>
            {
                var session = new UserSession { SessionId = Guid.NewGuid(), ModifiedDate = day.AddHours(hour) };
                var check = new Check { CheckId = Guid.NewGuid(), CheckNumber = hour };
                check.AppliedPayments.Add(new Payment { PaymentId = Guid.NewGuid(), PaymentType = PaymentType.Cash, Amount = hour });
                session.Checks.Add(check);
                return session;
            };
            var lunch = paidAt(12);
            var dinner = paidAt(19);
            using (var dal = new Renrotec.DAL.EntityFramework.LocalDatabase.DailySessionDal())
            {
                // Both sessions go into one Hashtable keyed by session id. It is serialized into a
                // single DailySession row for the day.
                dal.InsertRecord(new Renrotec.DAL.EntityFramework.DailySession { DailySessionId = Guid.NewGuid(), BusinessDate = day,
                    SessionData = ObjUtils.Serialize(new System.Collections.Hashtable { { lunch.SessionId, lunch }, { dinner.SessionId, dinner } }) }, Guid.Empty);
            }
            // Only the two sessions made here are kept, so other payments posted for that day do
            // not affect the comparison.
            Func<WorkShift, Guid[]> paidIn = shift => PostedPayments.GetPostedPayments(day, day, shift)
                .Where(p => p.SessionId == lunch.SessionId || p.SessionId == dinner.SessionId).Select(p => p.SessionId).ToArray();

            // The 12:00 session must fall only in FirstShift and the 19:00 session only in
            // SecondShift.
            Assert.Equal(new[] { lunch.SessionId }, paidIn(WorkShift.FirstShift));
            Assert.Equal(new[] { dinner.SessionId }, paidIn(WorkShift.SecondShift));
        }
    }
}
