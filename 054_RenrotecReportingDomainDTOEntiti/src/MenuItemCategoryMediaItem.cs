/*
 * Join row attaching a media item to a menu item category, with an optional display order and
 * presentation type key and no object properties.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemCategoryMediaItem
    {
		public System.Guid MenuItemCategoryMediaItemId { get; set; }
		public System.Guid MenuItemCategoryId { get; set; }
		public System.Guid MediaItemId { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
		public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }
	}
}
