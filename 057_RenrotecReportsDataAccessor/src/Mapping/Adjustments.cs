/*
 * Converts domain adjustment-reason entities into the reporting DTO type, copying each field
 * one-to-one by name, with one nullable flag turned into a plain bool.
 */
using System.Collections.Generic;
using System.Linq;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;

namespace Renrotec.Reports.DataAccessor.Mapping
{
    public static class Adjustments
    {
        public static List<AdjustmentReason> MapAdjustmentReasons(
            List<Renrotec.Reporting.Domain.DTO.Entities.AdjustmentReason> adjustmentReasons)
        {
            // Produces a new list in the same order as the input; an empty input gives an empty
            // list, and a null input makes Select throw ArgumentNullException.
            return adjustmentReasons.Select(adjustmentReason => new AdjustmentReason
            {
                AdjustmentReasonId = adjustmentReason.AdjustmentReasonID,
                AdjustmentTypeId = adjustmentReason.AdjustmentTypeID,
                AllowUserDefinableAmount = adjustmentReason.AllowUserDefinableAmount,
                CheckApplicable = adjustmentReason.CheckApplicable,
                DefaultAmount = adjustmentReason.DefaultAmount,
                Description = adjustmentReason.Description,
                IncludeItemsInGrossSales = adjustmentReason.IncludeItemsInGrossSales ?? false,
                IsPercentage = adjustmentReason.IsPercentage,
                ItemApplicable = adjustmentReason.ItemApplicable
            }).ToList();
        }
    }
}
