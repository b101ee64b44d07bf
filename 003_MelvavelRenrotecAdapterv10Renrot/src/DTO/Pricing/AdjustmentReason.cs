/*
 * Holds a pricing adjustment reason as plain data, tied to its AdjustmentType both by
 * AdjustmentTypeId and by a virtual navigation property.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Pricing
{
    using System;

    public class AdjustmentReason
    {
        public Guid AdjustmentReasonId { get; set; }
        public string Description { get; set; }
        public Guid AdjustmentTypeId { get; set; }
        public decimal DefaultAmount { get; set; }
        public bool IsPercentage { get; set; }
        public bool ItemApplicable { get; set; }
        public bool CheckApplicable { get; set; }
        public bool AllowUserDefinableAmount { get; set; }
        public bool IsTaxable { get; set; }
        /// <summary>
        /// Nullable, unlike the other flags, so unset stays distinct from false.
        /// </summary>
        public bool? IncludeItemsInGrossSales { get; set; }

        public virtual AdjustmentType AdjustmentType { get; set; }
    }
}
