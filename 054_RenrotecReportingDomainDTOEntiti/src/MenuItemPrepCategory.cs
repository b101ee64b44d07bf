/*
 * Join row giving a menu item a prep category and a PrepTimeInSeconds, exposing the PrepCategory
 * object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemPrepCategory
    {
		public System.Guid MenuItemPrepCategoryId { get; set; }
		public System.Guid MenuItemId { get; set; }
		public System.Guid PrepCategoryId { get; set; }
		public int PrepTimeInSeconds { get; set; }

        public virtual PrepCategory PrepCategory { get; set; }
    }
}
