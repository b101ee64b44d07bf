/*
 * Extension methods that recalculate order item subtotals by wrapping each item in a new Check and
 * calling its UpdateSubtotal; the list overload runs the single-item overload on each item in
 * turn.
 */
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using CyvoFen.OrderEntry.CalculationEngine;
using System.Collections.Generic;

namespace Renrotec.OrderManagement.Handlers
{
    public static class TerribleWayOfRecalculatingItems
    {
        public static void UpdateSubtotal(this List<OrderItem> orderItems)
        {
            foreach (var item in orderItems)
            {
                UpdateSubtotal(item);
            }
        }

        public static void UpdateSubtotal(this OrderItem orderItem)
        {
            // A fresh Check per item keeps each recalculation separate from other items; an empty
            // list makes no calls.
            var chk = new Check();
            chk.Add(orderItem);
           
            chk.UpdateSubtotal();
        }
    }
}
