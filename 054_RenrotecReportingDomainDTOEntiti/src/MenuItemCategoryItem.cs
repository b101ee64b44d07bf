/*
 * Join row linking a menu item to a category, with both keys nullable and an IsActive flag; only
 * MenuItem is exposed.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemCategoryItem
    {
		public System.Guid MenuItemCategoryItemId { get; set; }
		public Nullable<System.Guid> MenuItemCategoryId { get; set; }
		public Nullable<System.Guid> MenuItemId { get; set; }
		public bool IsActive { get; set; }

        public virtual MenuItem MenuItem { get; set; }
    }
}
