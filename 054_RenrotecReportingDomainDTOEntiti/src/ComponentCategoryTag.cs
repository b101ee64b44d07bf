/*
 * Account-scoped tag that a ComponentCategory can reference through ComponentCategoryTagId.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class ComponentCategoryTag
    {
		public System.Guid ComponentCategoryTagId { get; set; }
		public string TagName { get; set; }
		public System.Guid AccountId { get; set; }
	}
}
