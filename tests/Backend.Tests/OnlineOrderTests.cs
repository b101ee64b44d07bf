/*
 * Runs OnlineOrderManager against a WCF service hosted inside the test. The manager fetches a
 * transaction number from the ordering site and forwards a session's order, which the site accepts
 * only once. OrderingSite is a single service instance, so its counter and Received list persist
 * across calls. The host is opened before the manager makes any call and is closed in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Renrotec.Common.Session;
using Renrotec.OnlineOrderManagement;
using Renrotec.OnlineOrderManagement.Messages;
using Xunit;

namespace Backend.Tests
{
    public class OnlineOrderTests
    {
        [ServiceContract(Name = "IOrderService")]
        public interface IOrderService
        {
            [OperationContract] int GetLocalTransactionNumber_Online(Guid remoteSessionId, Guid remoteSiteId);
            [OperationContract] StatusTypes ReceiveOrder_Online(OnlineOrderMessage msg);
        }

        /// <summary>The ordering site's OrderService: numbers from its own sequence, takes each session once.</summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class OrderingSite : IOrderService
        {
            /// <summary>
            /// The counter starts at 1000, so the first number handed out is 1001.
            /// </summary>
            private int _lastTransactionNumber = 1000;
            public readonly List<OnlineOrderMessage> Received = new List<OnlineOrderMessage>();

            public int GetLocalTransactionNumber_Online(Guid remoteSessionId, Guid remoteSiteId)
            {
                return ++_lastTransactionNumber;
            }

            public StatusTypes ReceiveOrder_Online(OnlineOrderMessage msg)
            {
                // Duplicates are matched by session id. A second send of the same session, whether
                // as an order or a pre-order, gets DuplicateSession.
                if (Received.Any(m => m.UserSession.SessionId == msg.UserSession.SessionId))
                    return StatusTypes.DuplicateSession;
                Received.Add(msg);
                return StatusTypes.Successful;
            }
        }

        [Fact]
        public void Order_ForwardedToTheOrderingSite_CarriesItsTransactionNumber_AndGoesOnlyOnce()
        {
            var site = new OrderingSite();
            // The address is the OrderServices.IOrderService client endpoint of App.config.
            var host = new ServiceHost(site, new Uri("http://localhost:8099/OrderService"));
            // An empty relative address puts the endpoint at the base URI itself.
            host.AddServiceEndpoint(typeof(IOrderService), new BasicHttpBinding(), "");
            // Mono's ServiceHost.Open leaves a TransactionScope current on the opening thread: open it on a thread of its own.
            var opener = new System.Threading.Thread(host.Open);
            opener.Start();
            opener.Join();
            try
            {
                var manager = new OnlineOrderManager();
                var session = new UserSession { SessionId = Guid.NewGuid() };

                session.TransactionId = manager.GetRemoteTransactionNumber(session.SessionId, Guid.NewGuid());

                Assert.Equal(1001, session.TransactionId);
                // The status values here come from the client-side OrderServices enum, not from
                // this file's StatusTypes.
                Assert.Equal(Renrotec.OnlineOrderManagement.OrderServices.StatusTypes.Successful, manager.SendOnlineOrderSync(session));
                Assert.Equal(1001, Assert.Single(site.Received).UserSession.TransactionId);
                Assert.Equal(Renrotec.OnlineOrderManagement.OrderServices.StatusTypes.DuplicateSession, manager.SendOnlinePreOrderSync(session));
            }
            finally
            {
                // Closing in finally frees the port even when an assert fails.
                host.Close();
            }
        }
    }
}
