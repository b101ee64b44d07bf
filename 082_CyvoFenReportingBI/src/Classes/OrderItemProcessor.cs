/*
 * Collects order items for reporting and totals them by menu item type, taxability and transaction
 * type. Each added item goes into a flat list and into a bucket keyed by its MenuItemType.
 * Sales-type items are also indexed by MenuItemId. Most totals are read back through
 * SalesOrderItemsByType, which passes each requested bucket through InSales from the base class
 * before prices, quantities, cover counts or taxes are summed. Separately, the adjustments
 * attached to items are sorted into gross-sale and non-revenue lists, and
 * RevenueSalesLessAdjustments uses the gross-sale list to net them out of a price total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;
using CyvoFen.Reporting.BI.Interfaces;
using CyvoFen.Reporting.BI.Mappings;

namespace CyvoFen.Reporting.BI.Classes
{
    /// <summary>
    /// Inherits InSales, Taxable, NotTaxable and IsTaxExempt from VoidFilter; the filtering methods
    /// below depend on them.
    /// </summary>
    public class OrderItemProcessor : VoidFilter, IOrderItemProcessor
    {
        /// <summary>
        /// Used only to report items whose sales classification fits no known category in
        /// UpdateOrderItemAdjustments.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private MenuItemTypeMapping _menuItemTypeMapping;
        /// <summary>
        /// Keys are added on first use and never removed, so a type whose items were all removed
        /// keeps an empty list.
        /// </summary>
        private Dictionary<MenuItemType, List<OrderItem>> _orderItemsByMenuItemType;
        private OrderTransactionTypeMapping _orderTransactionTypeMapping;

        /// <summary>
        /// Both constructors must run Initiliaze, because every Add and every total reads the
        /// collections it creates.
        /// </summary>
        public OrderItemProcessor()
        {
            Initiliaze();
        }

        /// <summary>
        /// Passes the given adjustment reason ids to the base along with an empty second list.
        /// </summary>
        public OrderItemProcessor(IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales)
            : base(adjustmentReasonIdsNotInSales, new List<Guid>())
        {
            Initiliaze();
        }

        private void Initiliaze()
        {
            _menuItemTypeMapping = new MenuItemTypeMapping();
            _orderTransactionTypeMapping = new OrderTransactionTypeMapping();
            OrderItems = new List<OrderItem>();
            _orderItemsByMenuItemType = new Dictionary<MenuItemType, List<OrderItem>>();
            OrderItemsInSalesByMenuItemId = new Dictionary<Guid, List<OrderItem>>();
        }

        /// <summary>
        /// Nothing checks for duplicates, so adding the same item twice counts it twice in every
        /// total until RemoveOrderItems drops it by id.
        /// </summary>
        public void AddOrderItem(OrderItem orderItem)
        {
            OrderItems.Add(orderItem);

            if (!_orderItemsByMenuItemType.ContainsKey(orderItem.MenuItemType))
            {
                _orderItemsByMenuItemType.Add(orderItem.MenuItemType, new List<OrderItem>());
            }
            _orderItemsByMenuItemType[orderItem.MenuItemType].Add(orderItem);

            // Only items whose type is in SalesMenuItemTypes enter the MenuItemId index; other
            // types appear only in OrderItems and their type bucket.
            if (OrderItemIsSalesMenuItemType(orderItem))
            {
                if (!OrderItemsInSalesByMenuItemId.ContainsKey(orderItem.MenuItemId))
                {
                    OrderItemsInSalesByMenuItemId.Add(orderItem.MenuItemId, new List<OrderItem>());
                }
                OrderItemsInSalesByMenuItemId[orderItem.MenuItemId].Add(orderItem);
            }
        }

        private bool OrderItemIsSalesMenuItemType(OrderItem orderItem)
        {
            if (_menuItemTypeMapping.SalesMenuItemTypes.Contains(orderItem.MenuItemType))
                return true;
            return false;
        }

        public void AddOrderItems(List<OrderItem> orderItems)
        {
            foreach (var orderItem in orderItems)
                AddOrderItem(orderItem);
        }

        /// <summary>
        /// Takes the items out of OrderItems, their MenuItemType bucket and the sales index.
        /// </summary>
        public void RemoveOrderItems(List<OrderItem> orderItems)
        {
            foreach (var orderItem in orderItems)
            {
                // Matching is by OrderItemId, not by reference, so every copy with that id is
                // removed. The bucket is found from the passed item's current MenuItemType and
                // MenuItemId, so an entry stored under other values stays where it is.
                OrderItems.RemoveAll(o => o.OrderItemId == orderItem.OrderItemId);

                if (_orderItemsByMenuItemType.ContainsKey(orderItem.MenuItemType))
                {
                    _orderItemsByMenuItemType[orderItem.MenuItemType].RemoveAll(o => o.OrderItemId == orderItem.OrderItemId);
                }

                if (OrderItemsInSalesByMenuItemId.ContainsKey(orderItem.MenuItemId))
                {
                    OrderItemsInSalesByMenuItemId[orderItem.MenuItemId].RemoveAll(o => o.OrderItemId == orderItem.OrderItemId);
                }
            }
        }

        /// <summary>
        /// The returned adjustments cover only the item just added, not everything the processor
        /// already holds.
        /// </summary>
        public OrderItemAdjustments AddOrderItemReturnOrderAdjustments(OrderItem orderItem)
        {
            AddOrderItem(orderItem);
            return GetOrderItemAdjustments(orderItem);
        }

        /// <summary>
        /// As with the single-item form, only the adjustments of the items in this call are
        /// returned.
        /// </summary>
        public OrderItemAdjustments AddOrderItemsReturnOrderAdjustments(List<OrderItem> orderItems)
        {
            AddOrderItems(orderItems);
            return GetOrderItemAdjustments(orderItems);
        }

        private static OrderItemAdjustments GetOrderItemAdjustments(List<OrderItem> orderItems)
        {
            var orderItemAdjustments = new OrderItemAdjustments();
            foreach (var orderItem in orderItems)
            {
                UpdateOrderItemAdjustments(orderItemAdjustments, orderItem);
            }
            return orderItemAdjustments;
        }

        private static OrderItemAdjustments GetOrderItemAdjustments(OrderItem orderItem)
        {
            var orderItemAdjustments = new OrderItemAdjustments();
            UpdateOrderItemAdjustments(orderItemAdjustments, orderItem);
            return orderItemAdjustments;
        }

        /// <summary>
        /// Items with null OrderItemAdjustments contribute nothing. Gross sale is tested first. A
        /// non-revenue item goes into NonRevenueOrderItemAdjustments and, in addition, into at most
        /// one subcategory list, so those lists overlap. For example, a non-revenue gift-card item
        /// with two adjustments adds two entries to each of the non-revenue and gift-cards-issued
        /// lists. An item that matches neither branch is logged and counted as gross sale.
        /// </summary>
        public static void UpdateOrderItemAdjustments(OrderItemAdjustments orderItemAdjustments, OrderItem orderItem)
        {
            if (orderItem.OrderItemAdjustments != null)
            {
                if (OrderItemFilter.IsGrossSaleOrderItem(orderItem))
                {
                    orderItemAdjustments.GrossSaleOrderItemAdjustments.AddRange(orderItem.OrderItemAdjustments);
                }
                else if (OrderItemFilter.IsNonRevenueOrderItem(orderItem))
                {
                    orderItemAdjustments.NonRevenueOrderItemAdjustments.AddRange(orderItem.OrderItemAdjustments);

                    if (OrderItemFilter.IsNonRevenueSalesOrderItem(orderItem))
                    {
                        orderItemAdjustments.NonRevenueSalesOrderItemAdjustments.AddRange(orderItem.OrderItemAdjustments);
                    }
                    else if (OrderItemFilter.IsNonRevenueGiftCardIssuedOrderItem(orderItem))
                    {
                        orderItemAdjustments.NonRevenueGiftCardsIssuedOrderItemAdjustments.AddRange(orderItem.OrderItemAdjustments);
                    }
                    else if (OrderItemFilter.IsNonRevenueDepositOrderItem(orderItem))
                    {
                        orderItemAdjustments.NonRevenueDepositsOrderItemOrderAdjustments.AddRange(orderItem.OrderItemAdjustments);
                    }
                }
                else
                {
                    Log.ErrorFormat(
                        "An OrderItem's Sales Classification could not be detected. The orderItem has been considered a GrossSale by the code OrderItemId={0}, MenuItemType={1}",
                        orderItem.OrderItemId, orderItem.MenuItemType);
                    orderItemAdjustments.GrossSaleOrderItemAdjustments.AddRange(orderItem.OrderItemAdjustments);
                }
            }
        }

        /// <summary>
        /// Priced over SalesMenuItemTypes after the InSales filter, with each line rounded as in
        /// OrderItemsPrice.
        /// </summary>
        public decimal Sales
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.SalesMenuItemTypes); }
        }

        public decimal Quantity
        {
            get { return QuantityOrderItems(_menuItemTypeMapping.SalesMenuItemTypes); }
        }

        public decimal CoverCount
        {
            get { return SalesOrderItemsCoverCount(_menuItemTypeMapping.SalesMenuItemTypes); }
        }

        public decimal ComponentCoverCount
        {
            get { return SalesOrderItemsComponentsCoverCount(_menuItemTypeMapping.SalesMenuItemTypes); }
        }

        /// <summary>
        /// Reads NonRevenueSalesMenuItemTypes, a different mapping list from the
        /// NonRevenueSaleMenuItemTypes used by NonRevenueQuantity and NonRevenueSales.
        /// </summary>
        public decimal QuantityNonRevenue
        {
            get { return QuantityOrderItems(_menuItemTypeMapping.NonRevenueSalesMenuItemTypes); }
        }

        /// <summary>
        /// Works on the passed list rather than the stored items, and does not apply InSales. Only
        /// GrossSaleOrderItemAdjustments are subtracted, and tax-exempt ones are skipped. For
        /// example, lines of 10×2 and 5×1 give 25; a taxable gross-sale adjustment of 3 leaves 22,
        /// while a tax-exempt one of 3 would leave 25.
        /// </summary>
        public decimal RevenueSalesLessAdjustments(List<OrderItem> orderItems)
        {
            var orderItemsFiltered = new List<OrderItem>();
            foreach (var oi in orderItems)
            {
                if (_menuItemTypeMapping.SalesMenuItemTypes.Contains(oi.MenuItemType))
                {
                    orderItemsFiltered.Add(oi);
                }
            }

            decimal retVal = 0;
            // An input with no sales-type items returns 0 without building adjustments.
            if (orderItemsFiltered.Any())
            {
                retVal = OrderItemsPrice(orderItemsFiltered);
                foreach (var orderAdjustment in GetOrderItemAdjustments(orderItemsFiltered).GrossSaleOrderItemAdjustments)
                {
                    if(!orderAdjustment.TaxExempt)
                        retVal -= orderAdjustment.ExtendedAppliedAdjustmentAmount;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Same sales-type filter as RevenueSalesLessAdjustments, but the price total is returned
        /// with no adjustments netted out.
        /// </summary>
        public decimal RevenueSales(List<OrderItem> orderItems)
        {
            var orderItemsFiltered = new List<OrderItem>();
            foreach (var oi in orderItems)
            {
                if (_menuItemTypeMapping.SalesMenuItemTypes.Contains(oi.MenuItemType))
                {
                    orderItemsFiltered.Add(oi);
                }
            }
            decimal retVal = 0;
            if (orderItemsFiltered.Any())
                retVal = OrderItemsPrice(orderItemsFiltered);

            return retVal;
        }

        public decimal SalesNonRevenue
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.NonRevenueSalesMenuItemTypes); }
        }

        public decimal SalesTaxable
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.SalesMenuItemTypes, TaxFilter.Taxability.Taxable); }
        }

        public decimal SalesNonTaxable
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.SalesMenuItemTypes, TaxFilter.Taxability.NotTaxable); }
        }

        public decimal SalesTaxExempt
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.SalesMenuItemTypes, TaxFilter.Taxability.TaxExempt); }
        }

        public decimal SalesNonRevenueTaxable
        {
            get
            {
                return SalesOrderItemsPrice(_menuItemTypeMapping.NonRevenueSalesMenuItemTypes,
                                            TaxFilter.Taxability.Taxable);
            }
        }

        public decimal SalesNonRevenueNonTaxable
        {
            get
            {
                return SalesOrderItemsPrice(_menuItemTypeMapping.NonRevenueSalesMenuItemTypes,
                                            TaxFilter.Taxability.NotTaxable);
            }
        }

        /// <summary>
        /// Only items whose transaction type is in the mapping's Refunds list count, after the
        /// menu-type and InSales filters.
        /// </summary>
        public decimal Refunds
        {
            get
            {
                return SalesOrderItemsPrice(_menuItemTypeMapping.RefundableMenuItemTypes,
                                            _orderTransactionTypeMapping.Refunds);
            }
        }

        public decimal Deposits
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.DepositMenuItemTypes); }
        }

        public decimal DepositsQuantity
        {
            get { return QuantityOrderItems(_menuItemTypeMapping.DepositMenuItemTypes); }
        }

        /// <summary>
        /// Returns the same value as NonRevenueSales.
        /// </summary>
        [Obsolete("Use NonRevenueSales instead")]
        public decimal Donations
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.NonRevenueSaleMenuItemTypes); }
        }

        public decimal NonRevenueSales
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.NonRevenueSaleMenuItemTypes); }
        }

        public decimal NonRevenueQuantity
        {
            get { return QuantityOrderItems(_menuItemTypeMapping.NonRevenueSaleMenuItemTypes); }
        }

        public decimal GiftCardsIssued
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.GiftCardsIssuedMenuItemTypes); }
        }

        public decimal GiftCardsIssuedQuantity
        {
            get { return QuantityOrderItems(_menuItemTypeMapping.GiftCardsIssuedMenuItemTypes); }
        }

        public decimal GiftCardsCashout
        {
            get { return SalesOrderItemsPrice(_menuItemTypeMapping.GiftCardCashoutMenuItemTypes); }
        }

        /// <summary>
        /// Sums each item's Tax field over TaxableMenuItemTypes; SalesTaxByType breaks the taxes
        /// down per tax id from each item's Taxes list.
        /// </summary>
        public decimal SalesTax
        {
            get { return SalesOrderItemsTax(_menuItemTypeMapping.TaxableMenuItemTypes); }
        }

        public Dictionary<Guid, TaxTypeTaxes> SalesTaxByType
        {
            get { return SalesOrderItemsTaxByType(_menuItemTypeMapping.TaxableMenuItemTypes); }
        }

        public decimal SalesNonRevenueTax
        {
            get { return SalesOrderItemsTax(_menuItemTypeMapping.NonRevenueSalesMenuItemTypes); }
        }

        /// <summary>
        /// Covers every stored item, with no menu-type or InSales filtering.
        /// </summary>
        public decimal OrderItemsTotal
        {
            get { return OrderItemsPrice(OrderItems); }
        }

        /// <summary>
        /// Holds only sales-type items, filled by AddOrderItem and pruned by RemoveOrderItems.
        /// </summary>
        public Dictionary<Guid, List<OrderItem>> OrderItemsInSalesByMenuItemId { get; private set; }

        public List<OrderItem> OrderItems { get; private set; }

        #region Filtered Order Item Info

        /// <summary>
        /// Every method in this region that takes menu item types starts from
        /// SalesOrderItemsByType, so the InSales filter always applies first.
        /// </summary>
        public decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes)
        {
            return OrderItemsPrice(SalesOrderItemsByType(menuItemTypes));
        }

        public decimal SalesOrderItemsCoverCount(List<MenuItemType> menuItemTypes)
        {
            return OrderItemsCoverCount(SalesOrderItemsByType(menuItemTypes));
        }

        public decimal SalesOrderItemsComponentsCoverCount(List<MenuItemType> menuItemTypes)
        {
            return OrderItemsComponentsCoverCount(SalesOrderItemsByType(menuItemTypes));
        }

        public decimal QuantityOrderItems(List<MenuItemType> menuItemTypes)
        {
            return QuantityOrderItems(SalesOrderItemsByType(menuItemTypes));
        }

        /// <summary>
        /// Any Taxability value other than the three handled yields zero.
        /// </summary>
        public decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes, TaxFilter.Taxability taxability)
        {
            switch (taxability)
            {
                case TaxFilter.Taxability.Taxable:
                    return OrderItemsPrice(TaxableOrderItems(SalesOrderItemsByType(menuItemTypes)));
                case TaxFilter.Taxability.NotTaxable:
                    return OrderItemsPrice(NotTaxableOrderItems(SalesOrderItemsByType(menuItemTypes)));
                case TaxFilter.Taxability.TaxExempt:
                    return OrderItemsPrice(TaxExemptOrderItems(SalesOrderItemsByType(menuItemTypes)));
                default:
                    return decimal.Zero;
            }
        }

        public List<OrderItem> TaxableOrderItems(List<OrderItem> orderItems)
        {
            return orderItems.Where(Taxable).ToList();
        }

        public List<OrderItem> NotTaxableOrderItems(List<OrderItem> orderItems)
        {
            return orderItems.Where(NotTaxable).ToList();
        }

        public List<OrderItem> TaxExemptOrderItems(List<OrderItem> orderItems)
        {
            return orderItems.Where(IsTaxExempt).ToList();
        }

        public decimal SalesOrderItemsPrice(List<MenuItemType> menuItemTypes, List<OrderTransactionType> orderItemTransactionTypes)
        {
            return OrderItemsPrice(SalesOrderItemsByType(menuItemTypes, orderItemTransactionTypes));
        }

        /// <summary>
        /// Each line is rounded to two places before summing, and Math.Round on decimals rounds
        /// halves to even by default. For example, two lines of price 0.125 and quantity 1 give
        /// 0.12 each and total 0.24, not 0.25.
        /// </summary>
        public decimal OrderItemsPrice(List<OrderItem> orderItems)
        {
            if (orderItems.Count == 0)
                return decimal.Zero;

            return orderItems.Sum(o => Math.Round(o.Price * o.Quantity, 2));
        }

        /// <summary>
        /// A line with a negative price contributes -(CoverCount × Quantity). For example, a line
        /// with price 10, cover 2 and quantity 1 plus a line with price -10, cover 2 and quantity 1
        /// sum to 0.
        /// </summary>
        public decimal OrderItemsCoverCount(List<OrderItem> orderItems)
        {
            if (orderItems.Count == 0)
                return decimal.Zero;
            //Do not allow a negative cover count based on a negative price
            return orderItems.Sum(oi => oi.Price >= decimal.Zero ? (oi.CoverCount * oi.Quantity) : (-oi.CoverCount * oi.Quantity));
        }

        /// <summary>
        /// Each component uses its own CoverCount and price sign but the parent item's Quantity;
        /// items without components add 0.
        /// </summary>
        public decimal OrderItemsComponentsCoverCount(List<OrderItem> orderItems)
        {
            decimal total = 0;
            //Do not allow a negative cover count based on a negative price
            foreach (var oi in orderItems)
                total += (oi.Components.Count != 0) ? 
                    oi.Components.Sum(oic => oic.Price >= decimal.Zero ? (oic.CoverCount * oi.Quantity) : (-oic.CoverCount * oi.Quantity)) : 0;

            return total;
        }

        /// <summary>
        /// Non-refund quantities minus refund quantities, each rounded to two places. For example,
        /// a sale of 3 and a refund of 1 give 2. The Count checks only return the same 0 an empty
        /// Sum would.
        /// </summary>
        public decimal QuantityOrderItems(List<OrderItem> orderItems)
        {
            return 0 +
                (orderItems.Count == 0 ? 0 : orderItems.Where(o => o.TransactionType != OrderTransactionType.Refund)
                                                       .Sum(o => Math.Round(o.Quantity, 2))) -
                (orderItems.Count == 0
                     ? 0
                     : orderItems.Where(o => o.TransactionType == OrderTransactionType.Refund)
                                 .Sum(o => Math.Round(o.Quantity, 2)));
        }

        public decimal SalesOrderItemsTax(List<MenuItemType> menuItemTypes)
        {
            return SalesOrderItemsByType(menuItemTypes).Sum(o => o.Tax);
        }

        /// <summary>
        /// Groups by TaxId, starting each entry with only TaxId set and then adding Tax, Owed and
        /// Forgiven. For example, two items each carrying tax id A with Tax 1.50 give one entry A
        /// with Tax 3.00. Items whose Taxes list is null or empty are skipped.
        /// </summary>
        public Dictionary<Guid, TaxTypeTaxes> SalesOrderItemsTaxByType(List<MenuItemType> menuItemTypes)
        {
            var retVal = new Dictionary<Guid, TaxTypeTaxes>();

            foreach (var orderItem in SalesOrderItemsByType(menuItemTypes))
            {
                if (orderItem.Taxes != null && orderItem.Taxes.Any())
                {
                    foreach (var orderItemTax in orderItem.Taxes)
                    {
                        if (!retVal.ContainsKey(orderItemTax.TaxId))
                            retVal.Add(orderItemTax.TaxId, new TaxTypeTaxes { TaxId = orderItemTax.TaxId });

                        retVal[orderItemTax.TaxId].Tax += orderItemTax.Tax;
                        retVal[orderItemTax.TaxId].Owed += orderItemTax.Owed;
                        retVal[orderItemTax.TaxId].Forgiven += orderItemTax.Forgiven;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Types are visited in the order given, and types with no bucket are skipped. A type
        /// listed twice adds its bucket twice. InSales is called twice per bucket, once for the
        /// null check and once for the items added.
        /// </summary>
        public List<OrderItem> SalesOrderItemsByType(List<MenuItemType> menuItemTypes)
        {
            var retVal = new List<OrderItem>();

            foreach (var mit in menuItemTypes)
            {
                if (_orderItemsByMenuItemType.ContainsKey(mit))
                {
                    if (InSales(_orderItemsByMenuItemType[mit]) != null)
                        retVal.AddRange(InSales(_orderItemsByMenuItemType[mit]));
                }
            }

            return retVal;
        }

        /// <summary>
        /// The transaction-type filter runs after the menu-type and InSales filtering, and the
        /// result is a new list.
        /// </summary>
        public List<OrderItem> SalesOrderItemsByType(List<MenuItemType> menuItemTypes,
                                                     List<OrderTransactionType> orderItemTransactionTypes)
        {
            return SalesOrderItemsByType(menuItemTypes).Where(oi => orderItemTransactionTypes.Contains(oi.TransactionType)).ToList();
        }

        #endregion
    }
}
