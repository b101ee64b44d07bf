/*
 * Holds one adjustment reason as plain data: an amount, several applicability and tax flags, and
 * the AdjustmentType object that AdjustmentTypeID keys. No property validates its value.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class AdjustmentReason
    {
		public System.Guid AdjustmentReasonID { get; set; }
		public string Description { get; set; }
		public System.Guid AdjustmentTypeID { get; set; }
		public decimal DefaultAmount { get; set; }
		public bool IsPercentage { get; set; }
		public bool ItemApplicable { get; set; }
		public bool CheckApplicable { get; set; }
		public bool AllowUserDefinableAmount { get; set; }
		public bool IsTaxable { get; set; }
		public Nullable<bool> IncludeItemsInGrossSales { get; set; }
		public Nullable<System.Guid> AccountId { get; set; }
		public int ExternalCode { get; set; }
	
        /// <summary>
        /// Set separately from AdjustmentTypeID, and nothing here keeps the two in step.
        /// </summary>
        public virtual AdjustmentType AdjustmentType { get; set; }
    }
}
