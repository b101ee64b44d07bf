/*
 * Account-scoped tag that a MenuItemCategory can reference through MenuItemCategoryTagId.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
    public class MenuItemCategoryTag
    {
		public System.Guid MenuItemCategoryTagId { get; set; }
		public string TagName { get; set; }
		public System.Guid AccountId { get; set; }
	}
}
