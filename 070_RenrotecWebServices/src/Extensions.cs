using Renrotec.DAL.DTO.OrderItems;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Renrotec.WebServices
{
    public static class Extensions
    {
        /// <summary>
        /// Keeps items not yet sent for prep, dropping comment orders and credit transactions. This
        /// is the same rule as the single-item check below, so keep the two in step.
        /// </summary>
        public static List<OrderItem> GetItemsEligibleForStockLevelmaintenance(this List<OrderItem> items)
        {
            return items.Where(oi => oi.SentForPrepOn == null &&
                                     oi.OrderType != DAL.DTO.OrderType.CommentOrder &&
                                     oi.TransactionType != DAL.DTO.OrderTransactionType.Credit).ToList();
        }

        public static bool CheckIfItemIsEligibleForStockLevelmaintenance(this OrderItem item)
        {
            return item.SentForPrepOn == null &&
                   item.OrderType != DAL.DTO.OrderType.CommentOrder &&
                   item.TransactionType != DAL.DTO.OrderTransactionType.Credit;
        }
    }
}
