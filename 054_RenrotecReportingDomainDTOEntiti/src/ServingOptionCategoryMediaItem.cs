/*
 * Links a serving option category to a media item by Guid. It has an optional display order in
 * DiaplayOrder and an optional presentation type held both as an id and as a navigation property.
 */
using System;

namespace Renrotec.Reporting.Domain.DTO.Entities
{
    public partial class ServingOptionCategoryMediaItem
    {
        public System.Guid ServingOptionCategoryMediaItemId { get; set; }
        public System.Guid ServingOptionCategoryId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public Nullable<int> DiaplayOrder { get; set; }
        public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }
    
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
    }

}
