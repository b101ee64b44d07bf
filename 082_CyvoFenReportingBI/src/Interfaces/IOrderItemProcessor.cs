/*
 * Declares the order-item accumulator. Items are added one at a time or in lists, optionally
 * returning the resulting OrderItemAdjustments, and are removed as a list. Running totals split
 * sales into revenue and non-revenue and into taxable and non-taxable, alongside refunds,
 * deposits, gift cards and tax. The remaining methods are query helpers that filter or price items
 * by menu item type, taxability and order transaction type. Those that take only filter arguments,
 * such as SalesOrderItemsPrice, have no item-list parameter and so must work from the items the
 * processor already holds.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.Classes;
using CyvoFen.Reporting.BI.DTO.Interface;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;

namespace CyvoFen.Reporting.BI.Interfaces
{
    public interface IOrderItemProcessor
    {
        void AddOrderItem(OrderItem orderItem);
        void AddOrderItems(List<OrderItem> orderItems);

        /// <summary>
        /// Adds OrderItems and returns OrderItemAdjustments
        /// </summary>
        /// <param name="orderItems"></param>
        /// <returns>OrderItemAdjustments containing the order item adjustment information</returns>
        OrderItemAdjustments AddOrderItemsReturnOrderAdjustments(List<OrderItem> orderItems);
        /// <summary>
        /// The single-item form of AddOrderItemsReturnOrderAdjustments, returning the adjustment
        /// information for that one item only.
        /// </summary>
        OrderItemAdjustments AddOrderItemReturnOrderAdjustments(OrderItem orderItem);

        /// <summary>
        /// Removes order items. Will reverse out the calcs that were made with the original order item.
        /// </summary>
        /// <param name="orderItems"></param>
        void RemoveOrderItems(List<OrderItem> orderItems);

        decimal Sales { get; }
        decimal SalesNonRevenue { get; }
        decimal SalesTaxable { get; }
        decimal SalesNonTaxable { get; }
        decimal SalesNonRevenueTaxable { get; }
        decimal SalesNonRevenueNonTaxable { get; }
        decimal Refunds { get; }
        decimal Deposits { get; }
        /// <summary>
        /// Obsolete is set without the error flag, so callers that use it still compile and get a
        /// warning pointing them to NonRevenueSales.
        /// </summary>
        [Obsolete("Use NonRevenueSales instead, donations are being retired.")]
        decimal Donations { get; }

        decimal NonRevenueSales { get; }

        decimal GiftCardsIssued { get; }
        decimal GiftCardsCashout { get; }

        decimal SalesTax { get; }

        Dictionary<Guid, TaxTypeTaxes> SalesTaxByType { get; }

        decimal SalesNonRevenueTax { get; }

        decimal OrderItemsTotal { get; }

        Dictionary<Guid, List<OrderItem>> OrderItemsInSalesByMenuItemId { get; }

        List<OrderItem> OrderItems { get; }

        /// <summary>
        /// The three SalesOrderItemsPrice overloads narrow by menu item type alone, by type plus
        /// TaxFilter.Taxability, or by type plus order transaction types.
        /// </summary>
        decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes);

        decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes, TaxFilter.Taxability taxability);

        /// <summary>
        /// These three filters work on a list the caller passes in, not on the processor's own
        /// items.
        /// </summary>
        List<OrderItem> TaxableOrderItems(List<OrderItem> orderItems);

        List<OrderItem> NotTaxableOrderItems(List<OrderItem> orderItems);

        List<OrderItem> TaxExemptOrderItems(List<OrderItem> orderItems);

        decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes, List<OrderTransactionType> orderItemTransactionTypes);

        decimal OrderItemsPrice(List<OrderItem> orderItems);

        decimal SalesOrderItemsTax(List<MenuItemType> menuItemTypes);

        List<OrderItem> SalesOrderItemsByType(List<MenuItemType> menuItemTypes);

        List<OrderItem> SalesOrderItemsByType(List<MenuItemType> menuItemTypes, List<OrderTransactionType> orderItemTransactionTypes);

        bool Taxable(ITaxable taxableItem);

        bool NotTaxable(ITaxable taxableItem);

        decimal RevenueSalesLessAdjustments(List<OrderItem> orderItems);

        decimal RevenueSales(List<OrderItem> orderItems);
    }
}
