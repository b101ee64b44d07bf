/*
 * Entity linking a serving option category to a media item by raw Guid keys alone, with an
 * optional order and an optional presentation type id.
 */
using System;

namespace Renrotec.DAL
{
    public partial class ServingOptionCategoryMediaItem
    {
        public ServingOptionCategoryMediaItem() { ;}
        public System.Guid ServingOptionCategoryMediaItemId { get; set; }
        public System.Guid ServingOptionCategoryId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public Nullable<int> DiaplayOrder { get; set; }
        public Nullable<System.Guid> MediaItemPresentationTypeId { get; set; }
    }
}
