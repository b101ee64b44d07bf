/*
 * Buckets order items by clock hour and keeps, per hour, a processor for item sales and one for
 * the related gross-sale adjustments. Items without a prep time fall back to the kitchen-submit
 * time and are also counted in a second, parallel set of "advanced" buckets. NetSales reads one
 * hour from the main buckets; TotalNetAdvanced combines all advanced buckets. Both pass sales and
 * in-sales adjustments to BusinessRules.NetSales.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;

namespace CyvoFen.Reporting.BI.Classes
{
    public class HourlySales
    {
        /// <summary>
        /// Keyed 0 to 24; every key is filled in the constructor, so lookups by a valid hour never
        /// miss.
        /// </summary>
        private readonly Dictionary<int, OrderItemProcessor> _orderItemProcessorByHour;
        private readonly Dictionary<int, AdjustmentProcessor> _salesAdjustmentsByHour;
        
        private readonly Dictionary<int, OrderItemProcessor> _advancedOrderItemProcessorByHour;
        private readonly Dictionary<int, AdjustmentProcessor> _advancedSalesAdjustmentsByHour;

        public HourlySales(IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales, IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType, IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
        {
            _orderItemProcessorByHour = new Dictionary<int, OrderItemProcessor>();
            _salesAdjustmentsByHour = new Dictionary<int, AdjustmentProcessor>();
            
            _advancedOrderItemProcessorByHour = new Dictionary<int, OrderItemProcessor>();
            _advancedSalesAdjustmentsByHour = new Dictionary<int, AdjustmentProcessor>();

            // Creates 25 slots so that hours 0 through 24 all have processors; every processor
            // gets the same adjustment reason sets.
            for (int i = 0; i < 25; i++)
            {
                _orderItemProcessorByHour.Add(i, new OrderItemProcessor(adjustmentReasonIdsNotInSales));
                _salesAdjustmentsByHour.Add(i, new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt));
                
                _advancedOrderItemProcessorByHour.Add(i, new OrderItemProcessor(adjustmentReasonIdsNotInSales));
                _advancedSalesAdjustmentsByHour.Add(i, new AdjustmentProcessor(adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt));
            }
        }

        
        /// <summary>
        /// An item with neither a prep time nor a submit time is dropped silently.
        /// </summary>
        public void AddOrderItem(OrderItem orderItem, OrderItemAdjustments orderAdjustment, DateTimeOffset? submitToKitchenTime)
        {
            DateTimeOffset? salesDateTimeOffset;
            var isAdvancedOrderItem = false;
            if (orderItem.SentForPrepOn.HasValue)
            {
                // The hour comes from the wall-clock time in the timestamp's own offset, not UTC:
                // 14:30 at -05:00 lands in slot 14.
                salesDateTimeOffset = orderItem.SentForPrepOn.Value.DateTime;
            }
            else
            {
                salesDateTimeOffset = submitToKitchenTime;
                isAdvancedOrderItem = true;
            }

            if (!salesDateTimeOffset.HasValue)
            {
                return;
            }
            var hour = GetSalesHour(salesDateTimeOffset.Value.DateTime);
            // The adjustments returned for this item go to the adjustment processor of the same
            // hour, so sales and their adjustments stay paired per bucket.
            var retRev = _orderItemProcessorByHour[hour].AddOrderItemReturnOrderAdjustments(orderItem);
            _salesAdjustmentsByHour[hour].AddOrderAdjustments(retRev.GrossSaleOrderItemAdjustments);

            // Advanced items are counted twice: once in the main hour buckets, so NetSales
            // includes them, and again here for TotalNetAdvanced.
            if (isAdvancedOrderItem)
            {
                var adrRev = _advancedOrderItemProcessorByHour[hour].AddOrderItemReturnOrderAdjustments(orderItem);
                _advancedSalesAdjustmentsByHour[hour].AddOrderAdjustments(adrRev.GrossSaleOrderItemAdjustments);
            }
        }

        /// <summary>
        /// AddOrderItem checks HasValue before calling, so the exception is only reachable from
        /// other callers.
        /// </summary>
        private int GetSalesHour(DateTime? sentForPrepOn)
        {
            if (!sentForPrepOn.HasValue)
            {
                throw new Exception("parameter sentForPrepOn is null");
            }
            return sentForPrepOn.Value.Hour;
        }

        public decimal NetSales(int hour)
        {
            if (hour < 0 || hour > 24)
            {
                throw new Exception("hour must be between 0 and 24");
            }
            return BusinessRules.NetSales(_orderItemProcessorByHour[hour].Sales, _salesAdjustmentsByHour[hour].AdjustmentAmountInSales);
        }

        /// <summary>
        /// Sums sales and in-sales adjustments across all 25 advanced slots first, then applies
        /// NetSales once to the totals.
        /// </summary>
        public decimal TotalNetAdvanced()
        {
            var advancedOrderSalesItemsSales = _advancedOrderItemProcessorByHour.Sum(o => o.Value.Sales);
            var advancedOrderSalesItemsAdjustments = _advancedSalesAdjustmentsByHour.Sum(a => a.Value.AdjustmentAmountInSales);
            return BusinessRules.NetSales(advancedOrderSalesItemsSales, advancedOrderSalesItemsAdjustments);
        }
    }
}
