/*
 * Join row attaching a media item to a menu, with a nullable display order, a presentation type
 * key and the presentation type object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class MenuMediaItem
    {
		public System.Guid MenuMediaItemId { get; set; }
		public System.Guid MenuId { get; set; }
		public System.Guid MediaItemId { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
		public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }

        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
