using System.Collections.Generic;
using System.Linq;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.SessionManagement
{
    internal static class OrderItemExtensions
    {
        /// <summary>
        /// Keeps items not yet sent for prep, dropping comment orders and credit transactions.
        /// </summary>
        public static List<OrderItem> GetItemsEligibleForStockLevelmaintenance(this List<OrderItem> items)
        {
            return items.Where(oi => oi.SentForPrepOn == null &&
                                     oi.OrderType != DAL.DTO.OrderType.CommentOrder &&
                                     oi.TransactionType != DAL.DTO.OrderTransactionType.Credit).ToList();
        }
    }
}
