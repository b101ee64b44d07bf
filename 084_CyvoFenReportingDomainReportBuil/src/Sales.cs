/*
 * Builds sales-report breakdowns by category and by item, working both from pre-aggregated
 * processor data and from raw checks. GetCategorySales turns each sales category in a
 * SalesProcessor into a CategorySalesData with its per-menu-item ItemSale rows. GetItemSales
 * flattens that same result into one list. GetComponentCategorySales works straight from checks:
 * it totals each menu item component and groups the components by component category. Order items
 * carrying any of the given void adjustment reasons are left out; missing sales category, menu
 * item and component names become Resource.UNKNOWN; exceptions are logged before being rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using log4net;
using CyvoFen.Core.DTO.Reporting.Sales;
using CyvoFen.Reporting.BI;

namespace CyvoFen.Reporting.Domain.ReportBuilder
{
    /// <summary>
    /// The sales.
    /// </summary>
    public class Sales
    {
        #region Static Fields

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The get category sales.
        /// </summary>
        /// <param name="salesProcessor">
        /// The sales processor.
        /// </param>
        /// <param name="voidAdjustmentReasonIds">
        /// The void adjustment reason ids.
        /// </param>
        /// <param name="salesCategoryNamesById">
        /// The sales category names by id.
        /// </param>
        /// <param name="menuItemNamesById">
        /// The menu item names by id.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<CategorySalesData> GetCategorySales(
            SalesProcessor salesProcessor, 
            IReadOnlyCollection<Guid> voidAdjustmentReasonIds, 
            IReadOnlyDictionary<Guid, string> salesCategoryNamesById, 
            IReadOnlyDictionary<Guid, string> menuItemNamesById)
        {
            Log.DebugFormat("method called");
            try
            {
                var resultList = new List<CategorySalesData>();
                // One CategorySalesData is made per key of OrderItemProcessorBySalesCategoryId, in
                // the dictionary's enumeration order. The category Percentage is a fraction of
                // GrossSales rounded to two places, not multiplied by 100. For example, 50 of a
                // 200 gross gives 0.25, and a zero gross gives 0.
                foreach (var categoryId in salesProcessor.OrderItemProcessorBySalesCategoryId.Keys)
                {
                    resultList.Add(
                        Shared.GenerateCategorySaleData(
                            categoryId, 
                            salesCategoryNamesById.ContainsKey(categoryId) ? salesCategoryNamesById[categoryId] : Resource.UNKNOWN, 
                            salesProcessor.OrderItemProcessorBySalesCategoryId[categoryId].Sales, 
                            Shared.CalculatePercentage(
                                salesProcessor.GrossSales, 
                                salesProcessor.OrderItemProcessorBySalesCategoryId[categoryId].Sales)));
                }

                // This second pass looks each category back up by CategoryId in the same processor
                // dictionary, so every entry in resultList must still match a key there.
                foreach (var categorySalesData in resultList)
                {
                    foreach (var menuItemId in
                        salesProcessor.OrderItemProcessorBySalesCategoryId[categorySalesData.CategoryId]
                            .OrderItemsInSalesByMenuItemId.Keys)
                    {
                        // The accumulators reset for each menu item. totalPrice is money, while
                        // counter and refundCounter are quantities kept as decimal so fractional
                        // quantities survive.
                        var totalPrice = 0.0m;
                        var refundCounter = 0.0m;
                        var counter = 0.0m;
                        foreach (var oi in salesProcessor.OrderItemProcessorBySalesCategoryId[
                            categorySalesData.CategoryId].OrderItemsInSalesByMenuItemId[menuItemId])
                        {
                            // Order items carrying any adjustment whose reason id is in
                            // voidAdjustmentReasonIds are skipped entirely, for both price and
                            // count. Order items with a null adjustment list are kept.
                            if (!Shared.OrderItemSalesIsNotInGrossSales(voidAdjustmentReasonIds, oi))
                            {
                                // Each line is rounded before summing, using decimal Math.Round's
                                // default round-to-even rule, so 2.345 becomes 2.34. Refund lines
                                // are added here the same way as sales; only the counts below are
                                // split by transaction type.
                                totalPrice +=
                                    Math.Round(oi.Price * oi.Quantity, 2);
                                if (oi.TransactionType == CyvoFen.Reporting.BI.DTO.Sales.Orders.OrderTransactionType.Refund)
                                {
                                    refundCounter += oi.Quantity;
                                }
                                else
                                {
                                    counter += oi.Quantity;
                                }
                            }
                        }

                        // GenerateItemSale stores Count as counter minus refundCounter, so 3 sold
                        // and 1 refunded gives 2. The item Percentage is its totalPrice over the
                        // category Value, so 9 of 36 gives 0.25.
                        var itemSale = Shared.GenerateItemSale(
                            menuItemId, 
                            menuItemNamesById.ContainsKey(menuItemId) ? menuItemNamesById[menuItemId] : Resource.UNKNOWN, 
                            categorySalesData.Title, 
                            totalPrice, 
                            counter, 
                            refundCounter, 
                            Shared.CalculatePercentage(categorySalesData.Value, totalPrice)); 

                        // A row with both a zero total and a zero net count is dropped, for
                        // example a menu item whose every order item was excluded above. A row
                        // with only one of the two at zero is kept.
                        if (itemSale.Price != 0.0m || itemSale.Count != 0.0m)
                        {
                            categorySalesData.ItemSales.Add(itemSale);
                        }
                    }
                }

                // Every category is returned even when none of its item rows survived, so callers
                // can receive categories with an empty ItemSales.
                return resultList;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                // A bare throw rethrows the same exception with its original stack trace;
                // GetItemSales, which calls this method, logs it a second time.
                throw;
            }
        }


        /// <summary>
        /// The get component category sales.
        /// </summary>
        /// <param name="salesRefundAndPaidoutChecks">
        /// The sales refund and paidout checks.
        /// </param>
        /// <param name="voidAdjustmentReasonIds">
        /// The void adjustment reason ids.
        /// </param>
        /// <param name="componentNamesById">
        /// The component names by id.
        /// </param>
        /// <param name="componentCategoryIdByComponentId">
        /// The component category id by component id.
        /// </param>
        /// <param name="componentCategoryNameById">
        /// The component category name by id.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<CategorySalesData> GetComponentCategorySales(
            IReadOnlyCollection<CyvoFen.Reporting.BI.DTO.Sales.Checks.Check> salesRefundAndPaidoutChecks, 
            IReadOnlyCollection<Guid> voidAdjustmentReasonIds, 
            IReadOnlyDictionary<Guid, string> componentNamesById, 
            IReadOnlyDictionary<Guid, Guid> componentCategoryIdByComponentId, 
            IReadOnlyDictionary<Guid, string> componentCategoryNameById)
        {
            Log.DebugFormat("method called");
            try
            {
                var resultList = new List<CategorySalesData>();
                // This is the running net of every counted component and modifier amount, and
                // later serves as the denominator for each category Percentage. It still includes
                // the amounts of components removed further down.
                var grossSalesOfMenuItemComponents = 0.0m;

                // One ItemSale per ComponentId, accumulated across all checks; each is created on
                // first sight with only Name set, before Price and Count are added to.
                var itemSalesByComponentId = new Dictionary<Guid, ItemSale>();

                foreach (var check in salesRefundAndPaidoutChecks)
                {
                    foreach (var orderItem in check.OrderItems)
                    {
                        // This is the same void-reason exclusion as in GetCategorySales, applied
                        // per order item, so all of that item's components are skipped together.
                        if (!Shared.OrderItemSalesIsNotInGrossSales(voidAdjustmentReasonIds, orderItem))
                        {
                            foreach (var orderItemComponent in orderItem.Components)
                            {
                                // The portion comes from the placement: 1 for whole or
                                // unrecognized placements, 0.5 for a half, and 0.25 for the listed
                                // quarters. It scales only the count, not the price.
                                var percentOfMenuItemComponent = Shared.GetComponentPortionAmount(orderItemComponent);

                                if (!itemSalesByComponentId.ContainsKey(orderItemComponent.ComponentId))
                                {
                                    itemSalesByComponentId.Add(orderItemComponent.ComponentId, new ItemSale
                                    {
                                        Name = componentNamesById.ContainsKey(orderItemComponent.ComponentId) ? componentNamesById[orderItemComponent.ComponentId] : Resource.UNKNOWN
                                    });
                                }
                                // The modifier total is the sum of the component's serving option
                                // prices for one unit; below, it is multiplied by the order item
                                // quantity just like the component price.
                                var totalModifiersAmount = orderItemComponent.MenuItemComponentServingOptions.Sum(item => item.Price);
                                // The refund branch mirrors the sale branch with subtraction, so a
                                // refund of the same quantity and prices brings a sale's Price and
                                // Count back to zero.
                                if (orderItem.TransactionType == CyvoFen.Reporting.BI.DTO.Sales.Orders.OrderTransactionType.Refund)
                                {
                                    itemSalesByComponentId[orderItemComponent.ComponentId].Price -=
                                        Math.Round((orderItemComponent.Price * orderItem.Quantity), 2);

                                    itemSalesByComponentId[orderItemComponent.ComponentId].Price -=
                                        Math.Round(((totalModifiersAmount) * orderItem.Quantity), 2);

                                    grossSalesOfMenuItemComponents -= Math.Round((orderItemComponent.Price * orderItem.Quantity), 2);
                                    grossSalesOfMenuItemComponents -= Math.Round(((totalModifiersAmount) * orderItem.Quantity), 2);
                                    itemSalesByComponentId[orderItemComponent.ComponentId].Count -=
                                        Math.Round((percentOfMenuItemComponent) * orderItem.Quantity, 2);
                                }
                                else
                                {
                                    // The component price and the modifier total are rounded
                                    // separately before adding. For example, price 2.00, modifiers
                                    // 0.50 and 0.25, quantity 3 adds 6.00 plus 2.25, so Price
                                    // grows by 8.25; a half placement adds round(0.5 × 3, 2) = 1.5
                                    // to Count.
                                    itemSalesByComponentId[orderItemComponent.ComponentId].Price +=
                                        Math.Round((orderItemComponent.Price * orderItem.Quantity), 2);
                                    itemSalesByComponentId[orderItemComponent.ComponentId].Price +=
                                        Math.Round(((totalModifiersAmount) * orderItem.Quantity), 2);
                                    grossSalesOfMenuItemComponents += Math.Round((orderItemComponent.Price * orderItem.Quantity), 2);
                                    grossSalesOfMenuItemComponents += Math.Round(((totalModifiersAmount) * orderItem.Quantity), 2);
                                    itemSalesByComponentId[orderItemComponent.ComponentId].Count +=
                                        Math.Round(((percentOfMenuItemComponent) * orderItem.Quantity), 2);
                                }
                            }
                        }
                    }
                }

                // Components with a zero or negative net count are removed, including refund-only
                // ones. ToList snapshots the matches first, because removing from a Dictionary
                // while enumerating it throws InvalidOperationException.
                foreach (var componentId in itemSalesByComponentId.Where(i => i.Value.Count <= 0).ToList())
                {
                    itemSalesByComponentId.Remove(componentId.Key);
                }

                var itemSalesByComponentCategoryId = new Dictionary<Guid, CategorySalesData>();

                foreach (var componentId in itemSalesByComponentId.Keys)
                {                    
                    // Both this lookup and the category-name lookup use the indexer, so every
                    // remaining component id must map to a category, and that category must have a
                    // name. A missing key throws KeyNotFoundException, which is logged and
                    // rethrown below.
                    var componentCategoryId = componentCategoryIdByComponentId[componentId];
                    if(!itemSalesByComponentCategoryId.ContainsKey(componentCategoryId))
                    {
                        itemSalesByComponentCategoryId.Add(componentCategoryId, new CategorySalesData
                                                                           {
                                                                               CategoryId = componentCategoryId,
                                                                               Title = componentCategoryNameById[componentCategoryId]
                                                                           });
                    }

                    // The ItemSale object is added by reference, so the percentage and category
                    // title set in the next loop land on these same instances in the result.
                    itemSalesByComponentCategoryId[componentCategoryId].ItemSales.Add(itemSalesByComponentId[componentId]);
                    // A category's Value is the sum of its surviving components' Price. Removed
                    // components still count toward the gross total, so category percentages need
                    // not add up to 1.
                    itemSalesByComponentCategoryId[componentCategoryId].Value += itemSalesByComponentId[componentId].Price;
                }

                foreach(var categorySalesData in itemSalesByComponentCategoryId.Values)
                {
                    // Percentages are fractions rounded to two places, so a category of 30 in a
                    // gross of 120 gives 0.25. Each item is measured against its own category's
                    // Value, so items in a zero-valued category get 0.
                    categorySalesData.Percentage = Shared.CalculatePercentage(grossSalesOfMenuItemComponents, categorySalesData.Value);
                    foreach(var itemSale in categorySalesData.ItemSales)
                    {
                        itemSale.Percentage = Shared.CalculatePercentage(categorySalesData.Value, itemSale.Price);
                        itemSale.ItemCategory = categorySalesData.Title;
                    }
                }

                // Categories come out in the dictionary's enumeration order, with no sorting.
                resultList.AddRange(itemSalesByComponentCategoryId.Values);

                return resultList;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// The get item sales.
        /// </summary>
        /// <param name="salesProcessor">
        /// The sales processor.
        /// </param>
        /// <param name="voidAdjustmentReasonIds">
        /// The void adjustment reason ids.
        /// </param>
        /// <param name="salesCategoryNamesById">
        /// The sales category names by id.
        /// </param>
        /// <param name="menuItemNamesById">
        /// The menu item names by id.
        /// </param>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        public List<ItemSale> GetItemSales(
            SalesProcessor salesProcessor, 
            IReadOnlyCollection<Guid> voidAdjustmentReasonIds, 
            IReadOnlyDictionary<Guid, string> salesCategoryNamesById, 
            IReadOnlyDictionary<Guid, string> menuItemNamesById)
        {
            Log.Debug("method called");
            try
            {
                var itemSalesList = new List<ItemSale>();
                // Because this reuses GetCategorySales, exclusion, rounding and zero-row filtering
                // work exactly as they do there, and any exception raised there is logged in both
                // methods.
                var categorySaleList = GetCategorySales(
                    salesProcessor, voidAdjustmentReasonIds, salesCategoryNamesById, menuItemNamesById);
                foreach (var categorySalesData in categorySaleList)
                {
                    // This skip is only a shortcut; AddRange with an empty list would add nothing
                    // anyway.
                    if (categorySalesData.ItemSales.Count == 0)
                    {
                        continue;
                    }

                    // Items keep category order, and within each category the menu-item order;
                    // each ItemSale already carries its category title.
                    itemSalesList.AddRange(categorySalesData.ItemSales);
                }

                // Input with no categories or no surviving items yields an empty list, not null.
                return itemSalesList;
            }
            catch (Exception ex)
            {
                Log.Error(ex);
                throw;
            }
        }

        #endregion
    }
}
