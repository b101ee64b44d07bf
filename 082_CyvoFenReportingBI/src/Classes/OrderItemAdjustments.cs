/*
 * Groups an order item's adjustments into five lists, one per sales or non-revenue class. The
 * constructor creates all five empty, so readers can enumerate or add to any list without null
 * checks. HourlySales reads only GrossSaleOrderItemAdjustments from the instance its processor
 * returns.
 */
using System.Collections.Generic;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace CyvoFen.Reporting.BI.Classes
{
    public class OrderItemAdjustments
    {
        /// <summary>
        /// Public mutable fields, so any holder of the instance can replace or change a list.
        /// </summary>
        public List<OrderAdjustment> GrossSaleOrderItemAdjustments;
        public List<OrderAdjustment> NonRevenueOrderItemAdjustments;
        public List<OrderAdjustment> NonRevenueSalesOrderItemAdjustments;
        public List<OrderAdjustment> NonRevenueGiftCardsIssuedOrderItemAdjustments;
        public List<OrderAdjustment> NonRevenueDepositsOrderItemOrderAdjustments;

        public OrderItemAdjustments()
        {
            GrossSaleOrderItemAdjustments = new List<OrderAdjustment>();
            NonRevenueOrderItemAdjustments = new List<OrderAdjustment>();
            NonRevenueSalesOrderItemAdjustments = new List<OrderAdjustment>();
            NonRevenueGiftCardsIssuedOrderItemAdjustments = new List<OrderAdjustment>();
            NonRevenueDepositsOrderItemOrderAdjustments = new List<OrderAdjustment>();
        }
    }
}
