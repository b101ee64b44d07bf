/*
 * Describes a reason for a price adjustment, of the type named by AdjustmentTypeID. It carries a
 * default amount and boolean flags for item or check use, taxability and repeated use.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Pricing
{
    public class AdjustmentReason : Entity
    {
        public Guid AdjustmentReasonID { get; set; }
        public string Description { get; set; }
        public Guid AdjustmentTypeID { get; set; }
        public decimal DefaultAmount { get; set; }
        public bool IsPercentage { get; set; }
        public bool ItemApplicable { get; set; }
        public bool CheckApplicable { get; set; }
        public bool AllowUserDefinableAmount { get; set; }
        public bool IsTaxable { get; set; }
        public bool? IncludeItemsInGrossSales { get; set; }
        /// <summary>
        /// An optional validity window; either end may be null.
        /// </summary>
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public bool AllowDiscountUsedMultipleTimes { get; set; }
    }
}
