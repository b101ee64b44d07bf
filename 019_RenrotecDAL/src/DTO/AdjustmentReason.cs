/*
 * Data-contract types for adjustment reasons. A container groups reasons into four arrays by
 * category. Each reason carries its amounts, where it applies, a validity window and optional
 * limits. Both types are marked for binary and data-contract serialization. Some reason members
 * have no DataMember, so they travel only in the binary form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO
{
    /// <summary>
    /// No constructor creates the four arrays, so each stays null until assigned. Callers should
    /// not assume an empty array.
    /// </summary>
    [Serializable]
    [DataContract()]
    public class AdjustmentReasons
    {
        [DataMember()]
        public AdjustmentReason[] Comps { get; set; }

        [DataMember()]
        public AdjustmentReason[] Discounts { get; set; }

        [DataMember()]
        public AdjustmentReason[] TaxExempt { get; set; }

        [DataMember()]
        public AdjustmentReason[] Voids { get; set; }
    }

    [Serializable]
    [DataContract()]
    public class AdjustmentReason
    {
        public AdjustmentReason()
        {
        }

        [DataMember()]
        public Guid AdjustmentReasonId { get; set; }

        [DataMember()]
        public string Description { get; set; }

        [DataMember()]
        public Guid AdjustmentTypeId { get; set; }

        /// <summary>
        /// Holds the type object next to AdjustmentTypeId; nothing here keeps the two in step.
        /// </summary>
        [DataMember()]
        public AdjustmentType AdjustmentType { get; set; }

        [DataMember()]
        public decimal DefaultAmount { get; set; }

        [DataMember()]
        public bool AllowUserDefinableAmount { get; set; }

        [DataMember()]
        public bool IsPercentage { get; set; }

        [DataMember()]
        public bool ItemApplicable { get; set; }

        [DataMember()]
        public bool CheckApplicable { get; set; }

        [DataMember()]
        public bool IncludeItemsInGrossSales { get; set; }

        [DataMember()]
        public bool IsProgramAdjustment { get; set; }

        [DataMember()]
        public bool IsSystemGenerated { get; set; }

        [DataMember()]
        public string Barcode { get; set; }

        [DataMember()]
        public int? ExternalCode { get; set; }

        [DataMember()]
        public DateTime? StartDateTime { get; set; }

        [DataMember()]
        public DateTime? EndDateTime { get; set; }

        /// <summary>
        /// IsTaxable and several members below it have no DataMember. DataContractSerializer drops
        /// them, so the receiving side sees false or null.
        /// </summary>
        public bool IsTaxable { get; set; }

        /// <summary>
        /// Neither id list is created here, so both stay null unless set.
        /// </summary>
        public List<Guid> ExcludedMenuItemIds { get; set; }

        [DataMember()]
        public bool AllowDiscountUsedMultipleTimes { get; set; }

        [DataMember()]
        public AdjustmentReasonMemoType MemoType { get; set; }

        public List<Guid> IncludedMenuItemCategoryIds { get; set; }

        public bool Alert { get; set; }

        public decimal? DollarThreshold { get; set; }

        public decimal? PercentageThreshold { get; set; }

        [DataMember()]
        public bool IsExclusive { get; set; }
        
        public decimal? MinSpend { get; set; }

        [DataMember()]
        public bool AlwaysApplyToAllEligibleItems { get; set; }
    }
}
