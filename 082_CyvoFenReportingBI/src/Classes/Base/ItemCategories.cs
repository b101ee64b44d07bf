/*
 * Groups order items by menu category, keeping one list of every item and another of only the
 * items that count toward sales, and feeds each item and its adjustments to per-category
 * processors. AddOrderItems resolves each item's category through GetCategoryId, creates lists and
 * processors the first time a category appears, and appends to them. Repeated calls keep
 * accumulating into the same dictionaries. The not-in-sales and tax-exempt reason ids come from
 * the VoidFilter base and are passed to every processor this class creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;
using CyvoFen.Reporting.BI.Mappings;

namespace CyvoFen.Reporting.BI.Classes.Base
{
    public class ItemCategories : VoidFilter
    {
        /// <summary>
        /// The two reason-id sets go to the base class; the category map and the per-type reason
        /// map are kept here for category lookups and for new adjustment processors.
        /// </summary>
        public ItemCategories(IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsByCategoryId,
            IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales,
            IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType,
            IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
            : base(adjustmentReasonIdsNotInSales, adjustmentReasonIdsTaxExempt)
        {
            OrderItems = new Dictionary<Guid, List<OrderItem>>();
            OrderItemsInSales = new Dictionary<Guid, List<OrderItem>>();
            OrderItemProcessorsByCategoryId = new Dictionary<Guid, OrderItemProcessor>();
            AdjustmentProcessorsByCategoryId = new Dictionary<Guid, AdjustmentProcessor>();

            MenuItemIdsByCategoryId = menuItemIdsByCategoryId;
            AdjustmentReasonIdsByAdjustmentType = adjustmentReasonIdsByAdjustmentType;
        }

        public IReadOnlyDictionary<Guid, List<Guid>> MenuItemIdsByCategoryId { get; private set; }
        public IReadOnlyDictionary<AdjustmentType, List<Guid>> AdjustmentReasonIdsByAdjustmentType { get; private set; }
        public IDictionary<Guid, List<OrderItem>> OrderItemsInSales { get; private set; }
        public IDictionary<Guid, List<OrderItem>> OrderItems { get; private set; }
        public IDictionary<Guid, OrderItemProcessor> OrderItemProcessorsByCategoryId { get; private set; }
        public IDictionary<Guid, AdjustmentProcessor> AdjustmentProcessorsByCategoryId { get; private set; }

        public void AddOrderItems(List<OrderItem> orderItems)
        {
            // Include all transactions
            foreach (var orderItem in orderItems)
            {
                // An item whose menu item is listed under no category is filed under Guid.Empty,
                // so that key collects uncategorised items.
                var categoryId = GetCategoryId(orderItem.MenuItemId);

                if (!OrderItems.Keys.Contains(categoryId))
                {
                    OrderItems.Add(categoryId, new List<OrderItem>());
                }

                OrderItems[categoryId].Add(orderItem);

                // Each category gets one processor, built with the base's not-in-sales reason ids,
                // and it receives every item of that category whether or not the item is in sales.
                if (!OrderItemProcessorsByCategoryId.ContainsKey(categoryId))
                {
                    OrderItemProcessorsByCategoryId.Add(categoryId, new OrderItemProcessor(AdjustmentReasonIdsNotInSales));
                }
                OrderItemProcessorsByCategoryId[categoryId].AddOrderItem(orderItem);

                var menuItemMappings = new MenuItemTypeMapping();

                if (orderItem.OrderItemAdjustments.Any())
                {
                    if (!AdjustmentProcessorsByCategoryId.ContainsKey(categoryId))
                    {
                        AdjustmentProcessorsByCategoryId.Add(categoryId, new AdjustmentProcessor(AdjustmentReasonIdsNotInSales, AdjustmentReasonIdsByAdjustmentType, AdjustmentReasonIdsTaxExempt));
                    }

                    // Adjustments on items whose type is in NonRevenueSalesMenuItemTypes are
                    // passed twice, first with true and then with false; all other items pass them
                    // once, with false.
                    if (menuItemMappings.NonRevenueSalesMenuItemTypes.Contains(orderItem.MenuItemType))
                    {
                        AdjustmentProcessorsByCategoryId[categoryId].AddOrderAdjustments(orderItem.OrderItemAdjustments, true);
                    }

                    AdjustmentProcessorsByCategoryId[categoryId].AddOrderAdjustments(orderItem.OrderItemAdjustments, false);
                }
            }

            // Exclude void transactions
            foreach (var orderItem in InSales(orderItems))
            {
                // InSales drops any item that has an adjustment with a not-in-sales reason, so a
                // voided item appears in OrderItems but not here. The category is looked up again
                // in the same way as in the first loop.
                var categoryId = GetCategoryId(orderItem.MenuItemId);

                if (!OrderItemsInSales.Keys.Contains(categoryId))
                {
                    OrderItemsInSales.Add(categoryId, new List<OrderItem>());
                }

                OrderItemsInSales[categoryId].Add(orderItem);
            }
        }

        /// <summary>
        /// Returns the key of the first category, in the dictionary's enumeration order, whose list
        /// contains menuItemId, or Guid.Empty when none does. The search is linear over every list.
        /// </summary>
        public Guid GetCategoryId(Guid menuItemId)
        {
            var ret = Guid.Empty;

            foreach (var menuItemIdsForCategoryId in MenuItemIdsByCategoryId.Where(
                menuItemIdsForCategoryId => menuItemIdsForCategoryId.Value.Contains(menuItemId)))
            {
                return menuItemIdsForCategoryId.Key;
            }

            return ret;
        }
    }
}
