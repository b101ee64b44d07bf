/*
 * Places one media item in a sequence by MediaItemId and navigation, with how many seconds it is
 * shown and its position in the order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MediaShowMediaItem
    {
        public Guid MediaShowMediaItemId { get; set; }
        public Guid MediaItemId { get; set; }
        public int DisplaySeconds { get; set; }
        public int DisplayOrder { get; set; }
        public MediaItem MediaItem { get; set; }
    }
}
