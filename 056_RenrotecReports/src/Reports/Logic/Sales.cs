/*
 * Decides whether an order item is left out of gross sales based on its adjustment reasons.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;

namespace Renrotec.Reports.Reports.Logic
{
    public class Sales
    {
        public static bool OrderItemIsNotInGrossSales(IEnumerable<AdjustmentReason> adjustmentsNotInGross, OrderItem oi)
        {
            // A null or empty adjustment list gives false. Any single matching reason id gives
            // true.
            return oi.OrderItemAdjustments != null &&
                   oi.OrderItemAdjustments.Any(
                       oia => adjustmentsNotInGross.Count(ar => ar.AdjustmentReasonId == oia.AdjustmentReasonId) > 0);
        }
    }
}
