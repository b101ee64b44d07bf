/*
 * Links a PromoItem to a media item by Guid. An optional presentation type is held both as
 * MediaItemPresentationTypeId and as a navigation property.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class PromoMediaItem
    {
        public System.Guid PromoMediaItemId { get; set; }
        public System.Guid PromoItemId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }
    
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

}
