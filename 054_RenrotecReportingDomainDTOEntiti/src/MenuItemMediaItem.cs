/*
 * Join row attaching a media item to a menu item, with a required display type and order and an
 * optional presentation type that is also exposed as an object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuItemMediaItem
    {
		public System.Guid MenuItemMediaItemId { get; set; }
		public System.Guid MenuItemId { get; set; }
		public System.Guid MediaItemId { get; set; }
		public System.Guid MediaDisplayTypeId { get; set; }
		public int DisplayOrder { get; set; }
		public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }

        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
