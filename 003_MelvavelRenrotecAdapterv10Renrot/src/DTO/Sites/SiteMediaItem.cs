/*
 * Plain data placing a media item on a site, with display and presentation type ids, a
 * DisplayOrder and a back reference to the owning Site.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.Sites
{
    using System;

    public class SiteMediaItem
    {
        public Guid SiteMediaItemId { get; set; }
        public Guid SiteId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
        public Guid MediaItemPresentationTypeId { get; set; }
        public int DisplayOrder { get; set; }
        public virtual Site Site { get; set; }

    }
}
