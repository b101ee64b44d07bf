/*
 * Join row attaching a media item to a component; unlike the category version, its display order
 * and presentation type key are required, not nullable.
 */
namespace Renrotec.Reporting.Domain.DTO.Entities
{
    using System;
    
    public class ComponentMediaItem
    {
		public System.Guid ComponentMediaItemId { get; set; }
		public System.Guid ComponentId { get; set; }
		public System.Guid MediaItemId { get; set; }
		public System.Guid MediaDisplayTypeId { get; set; }
		public int DisplayOrder { get; set; }
		public System.Guid MediaItemPresentationTypeId { get; set; }

        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }
}
