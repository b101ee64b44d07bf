/*
 * Join row attaching a media item to a component category, with an optional display order and
 * presentation type; only the presentation type is exposed as an object.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    
	public class ComponentCategoryMediaItem
    {
		public System.Guid ComponentCategoryMediaItemId { get; set; }
		public System.Guid ComponentCategoryId { get; set; }
		public System.Guid MediaItemId { get; set; }
		public Nullable<int> DisplayOrder { get; set; }
		public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }

        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
