using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.TimeClock;
using Renrotec.WinApi.Clients;
using Renrotec.WinApi.Objects;
using Xunit;

namespace Backend.Tests
{
    public class InspectorTests
    {
        /// <summary>The two operations of 070's TimeClockService that the inspector reads time cards with.</summary>
        [ServiceContract(Name = "ITimeClockService", Namespace = "http://tempuri.org/")]
        public interface ITimeClockServer
        {
            [OperationContract]
            DateTime GetCurrentPayPeriodEndDateTime();

            [OperationContract]
            Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime, bool includeDeleted);
        }

        /// <summary>The operation of 070's OrderService that the inspector reads a check with.</summary>
        [ServiceContract(Name = "IOrderService", Namespace = "http://tempuri.org/")]
        public interface IOrderServer
        {
            [OperationContract]
            Check GetCheck(int transactionId, DateTime businessDate);
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class Server : ITimeClockServer, IOrderServer
        {
            public static readonly DateTime PeriodEnd = new DateTime(2026, 3, 8);
            public readonly TimeCard Card = new TimeCard { UserId = Guid.NewGuid(), UserName = "Bea" };
            public readonly Check Check = new Check { CheckId = Guid.NewGuid() };

            public DateTime GetCurrentPayPeriodEndDateTime()
            {
                return PeriodEnd;
            }

            public Dictionary<Guid, TimeCard> GetTimeCardsByPeriodEndDateTime(DateTime periodEndDateTime, bool includeDeleted)
            {
                return periodEndDateTime == PeriodEnd && !includeDeleted ? new Dictionary<Guid, TimeCard> { { Card.UserId, Card } } : null;
            }

            public Check GetCheck(int transactionId, DateTime businessDate)
            {
                return transactionId == 12 && businessDate == PeriodEnd ? Check : null;
            }

            /// <summary>Serves both contracts at 070's paths under http://localhost:8087.</summary>
            public ServiceHost Open()
            {
                var host = new ServiceHost(this);
                host.AddServiceEndpoint(typeof(ITimeClockServer), new BasicHttpBinding(), "http://localhost:8087/TimeClockService");
                host.AddServiceEndpoint(typeof(IOrderServer), new BasicHttpBinding(), "http://localhost:8087/OrderService");
                // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread.
                var opener = new System.Threading.Thread(host.Open);
                opener.Start();
                opener.Join();
                return host;
            }
        }

        [Fact]
        public void TimeClockClient_ReadsTheCurrentPayPeriodsTimeCardsFromTheServer()
        {
            var server = new Server();
            var host = server.Open();
            try
            {
                var client = new TimeClockClient { Server = new RenrotecServer { Url = "http://localhost:8087/" } };
                client.Connect();

                var card = Assert.Single(client.GetAllTimeCards());

                Assert.Equal((server.Card.UserId, "Bea"), (card.UserId, card.UserName));
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void OrderClient_ReadsTheItemsOfACheckByNumberAndBusinessDate()
        {
            var server = new Server();
            server.Check.Add(new OrderItem { OrderItemId = Guid.NewGuid(), MenuItemId = Guid.NewGuid(), Price = 9.5m, Quantity = 1 });
            var host = server.Open();
            try
            {
                var check = new OrderClient { Server = new RenrotecServer { Url = "http://localhost:8087" } }.GetCheck(12, Server.PeriodEnd);

                Assert.Equal(server.Check.OrderItems.Single().OrderItemId, check.OrderItems.Single().OrderItemId);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void TimeClockClient_ReadsTheTimeCardsOfASnapShotFile()
        {
            var cards = new List<TimeCard>
            {
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Bea" },
                new TimeCard { UserId = Guid.NewGuid(), UserName = "Al" }
            };
            var path = Path.GetTempFileName();
            try
            {
                using (var stream = File.Create(path))
                {
                    new DataContractSerializer(typeof(List<TimeCard>)).WriteObject(stream, cards);
                }

                var client = new TimeClockClient { DataSource = BaseClient.ClientDataSource.SnapShotFile, SnapShotFilePath = path };
                var read = client.GetAllTimeCards();

                Assert.Equal(cards.Select(c => c.UserId), read.Select(c => c.UserId));
                Assert.Equal(new[] { "Bea", "Al" }, read.Select(c => c.UserName));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
