/*
 * Decides which order items and adjustments count toward sales, using the not-in-sales and
 * tax-exempt reason ids held in one AdjustmentReasons instance. Subclasses reach those ids through
 * the protected properties and filters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.OrderItems;

namespace CyvoFen.Reporting.BI.Classes
{
    public class VoidFilter : TaxFilter
    {
        private readonly AdjustmentReasons _adjustmentReasons;

        public VoidFilter()
        {
            _adjustmentReasons = new AdjustmentReasons();
        }

        public VoidFilter(IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales,
            IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
        {
            _adjustmentReasons = new AdjustmentReasons(adjustmentReasonIdsNotInSales, adjustmentReasonIdsTaxExempt);
        }

        protected IReadOnlyCollection<Guid> AdjustmentReasonIdsNotInSales
        {
            get { return _adjustmentReasons.NotInSalesIds; }
        }

        protected IReadOnlyCollection<Guid> AdjustmentReasonIdsTaxExempt
        {
            get { return _adjustmentReasons.TaxExemptIds; }
        }

        protected List<OrderItem> InSales(List<OrderItem> orderItems)
        {
            return orderItems.Where(InSale).ToList();
        }

        /// <summary>
        /// An item counts toward sales when it has no adjustment list, or when none of its
        /// adjustments uses a not-in-sales reason. An empty list therefore counts as in sales.
        /// </summary>
        private bool InSale(OrderItem orderItem)
        {
            return orderItem.OrderItemAdjustments == null ||
                   orderItem.OrderItemAdjustments.All(oa => !_adjustmentReasons.NotInSalesIds.Contains(oa.AdjustmentReasonId));
        }

        /// <summary>
        /// Unlike InSale, this also removes adjustments with tax-exempt reasons, keeping only
        /// adjustments whose reason is in neither set.
        /// </summary>
        protected List<OrderAdjustment> AdjustmentsInSales(List<OrderAdjustment> adjustments)
        {
            return adjustments
                .Where(oa => !_adjustmentReasons.NotInSalesIds.Contains(oa.AdjustmentReasonId))
                .Where(oa => !_adjustmentReasons.TaxExemptIds.Contains(oa.AdjustmentReasonId))
                .ToList();
        }
    }
}
