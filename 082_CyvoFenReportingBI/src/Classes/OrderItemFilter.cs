/*
 * Selects order items by menu item type and tests one item against the type sets of
 * MenuItemTypeMapping. OrderItemsByType flattens a type-keyed dictionary into one list for the
 * requested types. Each Is method builds its own mapping instance on every call and checks whether
 * the item's MenuItemType is in one named set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.Mappings;

namespace CyvoFen.Reporting.BI.Classes
{
    internal static class OrderItemFilter
    {
        /// <summary>
        /// Types absent from the dictionary or mapped to null are skipped; results follow the order
        /// of menuItemTypes, and a type listed twice adds its items twice. With no matches the
        /// result is an empty list.
        /// </summary>
        public static List<OrderItem> OrderItemsByType(List<MenuItemType> menuItemTypes, Dictionary<MenuItemType, List<OrderItem>> orderItemsByMenuItemType)
        {
            var orderItems = new List<OrderItem>();
            foreach (var menuItemType in menuItemTypes.Where(orderItemsByMenuItemType.ContainsKey).Where(menuitemtype => orderItemsByMenuItemType[menuitemtype] != null))
            {
                orderItems.AddRange(orderItemsByMenuItemType[menuItemType]);
            }

            return orderItems;
        }

        /// <summary>
        /// A new mapping is built on every call, so nothing is cached between checks.
        /// </summary>
        public static bool IsGrossSaleOrderItem(OrderItem orderItem)
        {
            var grossSaleMenuItemTypeMapping = new MenuItemTypeMapping();
            return grossSaleMenuItemTypeMapping.SalesMenuItemTypes.Contains(orderItem.MenuItemType);
        }

        /// <summary>
        /// Reads NonRevenueSalesMenuItemTypes, while IsNonRevenueSalesOrderItem reads
        /// NonRevenueSaleMenuItemTypes; the two property names differ by one letter.
        /// </summary>
        public static bool IsNonRevenueOrderItem(OrderItem orderItem)
        {
            var nonRevenueMenuItemTypeMapping = new MenuItemTypeMapping();
            return nonRevenueMenuItemTypeMapping.NonRevenueSalesMenuItemTypes.Contains(orderItem.MenuItemType);
        }

        public static bool IsNonRevenueSalesOrderItem(OrderItem orderItem)
        {
            var nonRevenueSalesMenuItemTypeMapping = new MenuItemTypeMapping();
            return nonRevenueSalesMenuItemTypeMapping.NonRevenueSaleMenuItemTypes.Contains(orderItem.MenuItemType);
        }

        public static bool IsNonRevenueGiftCardIssuedOrderItem(OrderItem orderItem)
        {
            var nonRevenueGiftCardsIssuedMenuItemTypeMapping = new MenuItemTypeMapping();
            return nonRevenueGiftCardsIssuedMenuItemTypeMapping.GiftCardsIssuedMenuItemTypes.Contains(orderItem.MenuItemType);
        }

        public static bool IsNonRevenueDepositOrderItem(OrderItem orderItem)
        {
            var nonRevenueDepositsMenuItemTypeMapping = new MenuItemTypeMapping();
            return nonRevenueDepositsMenuItemTypeMapping.DepositMenuItemTypes.Contains(orderItem.MenuItemType);
        }
    }
}
