using System.Collections.Generic;
using System.Linq;

namespace Renrotec.DAL.DTO.OrderItems
{
    public static class OrderItemListExtensions
    {
        /// <summary>
        /// The items whose parent is the given combo item.
        /// </summary>
        public static IEnumerable<OrderItem> GetChildrenOfComboItem(this IEnumerable<OrderItem> orderItems, OrderItem comboItem)
        {
            return orderItems.Where(oi => oi.ParentOrderItemId == comboItem.OrderItemId);
        }
    }
}
