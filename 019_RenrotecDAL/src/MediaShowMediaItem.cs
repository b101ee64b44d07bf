/*
 * Records a media item id with a display duration in seconds and an integer display position; it
 * declares no navigation properties.
 */
using System;
namespace Renrotec.DAL
{
    public class MediaShowMediaItem
    {
        public MediaShowMediaItem()
        {
        }
        public System.Guid MediaShowMediaItemId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public int DisplaySeconds { get; set; }
        public int DisplayOrder { get; set; }
    }
}
