/*
 * Carries one adjustment type's key and text fields; AdjustmentReason points at it through
 * AdjustmentTypeID.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class AdjustmentType
    {

		public System.Guid AdjustmentTypeID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
	}
}
