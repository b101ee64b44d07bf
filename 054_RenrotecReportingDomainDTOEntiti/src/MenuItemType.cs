/*
 * Lookup row for a menu item type, with an EnumName string and nullable ExternalCode and
 * DisplayOrder; MenuItem requires one.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class MenuItemType
    {
		public System.Guid MenuItemTypeId { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string EnumName { get; set; }
		public Nullable<int> ExternalCode { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
	}
}
