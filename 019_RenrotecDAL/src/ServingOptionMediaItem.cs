/*
 * Entity linking a serving option to a media item by raw Guid keys alone; here
 * MediaItemPresentationTypeId is required, not nullable.
 */
using System;

namespace Renrotec.DAL
{
    public partial class ServingOptionMediaItem
    {
        public ServingOptionMediaItem() { ;}
        public System.Guid ServingOptionMediaItemId { get; set; }
        public System.Guid ServingOptionId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public Nullable<int> DisplayOrder { get; set; }
        public System.Guid MediaItemPresentationTypeId { get; set; }
    }
}
