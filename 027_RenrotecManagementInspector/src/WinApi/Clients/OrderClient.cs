using System;
using Renrotec.DAL.DTO.Payments;
using Renrotec.OnlineOrderManagement.OrderServices;

namespace Renrotec.WinApi.Clients
{
    /// <summary>
    /// Checks from the server's OrderService.
    /// </summary>
    public class OrderClient : BaseClient
    {
        /// <summary>
        /// The check with the given check (transaction) number on the given business date.
        /// </summary>
        public Check GetCheck(int transactionId, DateTime businessDate)
        {
            var service = new OrderServiceClient(ServiceBinding(), ServiceAddress("OrderService"));
            return Call(() => service.GetCheck(transactionId, businessDate));
        }
    }
}
