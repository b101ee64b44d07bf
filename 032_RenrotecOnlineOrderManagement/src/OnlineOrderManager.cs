using System;
using Renrotec.Common.Session;
using Renrotec.Common.Utils;
using Renrotec.OnlineOrderManagement.Messages;
using Renrotec.OnlineOrderManagement.OrderServices;
using log4net;

namespace Renrotec.OnlineOrderManagement
{
    /// <summary>
    /// Forwards online orders to the ordering site's OrderService (the OrderServices.IOrderService
    /// client endpoint of the application configuration). Each call opens its own client.
    /// </summary>
    public class OnlineOrderManager
    {
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// A transaction number taken from the remote site's own sequence for this session.
        /// </summary>
        public int GetRemoteTransactionNumber(Guid sessionId, Guid siteId)
        {
            return Call(client => client.GetLocalTransactionNumber_Online(sessionId, siteId));
        }

        public OrderServices.StatusTypes SendOnlinePreOrderSync(UserSession userSession)
        {
            return Send(userSession);
        }

        public OrderServices.StatusTypes SendOnlineOrderSync(UserSession userSession)
        {
            return Send(userSession);
        }

        /// <summary>
        /// The session goes to the remote site in an online order message from this site; its
        /// answer is returned as the OrderServices status of the same name (Unknown when it has none).
        /// </summary>
        private static OrderServices.StatusTypes Send(UserSession userSession)
        {
            var message = new OnlineOrderMessage { UserSession = userSession, Originator = ApplicationSettings.SiteServerId };
            var status = Call(client => client.ReceiveOrder_Online(message));
            Log.DebugFormat("ReceiveOrder_Online: sessionId = {0}, status = {1}", userSession.SessionId, status);

            OrderServices.StatusTypes result;
            return Enum.TryParse(status.ToString(), out result) ? result : OrderServices.StatusTypes.Unknown;
        }

        private static T Call<T>(Func<OrderServiceClient, T> call)
        {
            var client = new OrderServiceClient();
            try
            {
                var result = call(client);
                client.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                client.Abort();
                throw;
            }
        }
    }
}
