/*
 * Static filters that pick order items out of a list by their MenuItemType, each returning a new
 * list built with ToList, so a result does not change when the input list is changed later. A null
 * list makes Where throw ArgumentNullException, and an empty list gives an empty result. The seven
 * types matched by GetNonRevenueSalesItems are exactly the union of those matched by
 * GetDepositItems, GetNonRevenueSaleItems and GetGiftCardSalesItems, while PaidItem is matched
 * only by GetPaidoutItems.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;

namespace Renrotec.Reports
{
    public static class OrderItemQuery
    {
        /// <summary>
        /// Condition markers count as sales items too, so an item typed ConditionContinue or
        /// ConditionEnd lands in this list next to menus and menu items.
        /// </summary>
        public static IEnumerable<OrderItem> GetSalesItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.ConditionContinue ||
                o.MenuItemType == MenuItemType.Menu ||
                o.MenuItemType == MenuItemType.MenuItem ||
                o.MenuItemType == MenuItemType.ConditionEnd)).ToList();
        }

        public static IEnumerable<OrderItem> GetNonRevenueSalesItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.Deposit ||
                o.MenuItemType == MenuItemType.GiftCertificate ||
                o.MenuItemType == MenuItemType.PayoutItem ||
                o.MenuItemType == MenuItemType.StoreValueCardCharge ||
                o.MenuItemType == MenuItemType.GiftCardSale ||
                o.MenuItemType == MenuItemType.StoreValueCharge ||
                o.MenuItemType == MenuItemType.GiftCardReload)).ToList();
        }

        public static IEnumerable<OrderItem> GetDepositItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.Deposit ||
                o.MenuItemType == MenuItemType.GiftCertificate)).ToList();
        }

        /// <summary>
        /// Despite the name close to GetNonRevenueSalesItems, this returns only payout and
        /// stored-value-card-charge items, a subset of that method's result.
        /// </summary>
        public static IEnumerable<OrderItem> GetNonRevenueSaleItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.PayoutItem ||
                o.MenuItemType == MenuItemType.StoreValueCardCharge)).ToList();
        }

        public static IEnumerable<OrderItem> GetGiftCardSalesItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.GiftCardSale |
                o.MenuItemType == MenuItemType.StoreValueCharge |
                o.MenuItemType == MenuItemType.GiftCardReload)).ToList();
        }

        public static IEnumerable<OrderItem> GetPaidoutItems(List<OrderItem> list)
        {
            return list.Where(o => (
                o.MenuItemType == MenuItemType.PaidItem)).ToList();
        }
    }
}
