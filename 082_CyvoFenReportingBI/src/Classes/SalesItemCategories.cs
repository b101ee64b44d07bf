/*
 * Specialises ItemCategories for sales reporting without adding any behaviour: its constructor
 * passes all four lookup collections straight to the base, so grouping, processors and in-sales
 * filtering work exactly as they do there.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.Classes.Base;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace CyvoFen.Reporting.BI.Classes
{
    internal class SalesItemCategories : ItemCategories
    {
        public SalesItemCategories(IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsByCategoryId,
            IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales,
            IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType,
            IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
            : base(menuItemIdsByCategoryId,
                adjustmentReasonIdsNotInSales,
                adjustmentReasonIdsByAdjustmentType,
                adjustmentReasonIdsTaxExempt)
        {
        }
    }
}
