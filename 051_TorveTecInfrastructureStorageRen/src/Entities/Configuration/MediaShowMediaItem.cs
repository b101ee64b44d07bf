/*
 * Stores a media item key with its display time in seconds and its position, given by
 * DisplayOrder.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.Configuration
{
    public class MediaShowMediaItem : Entity
    {
        public Guid MediaShowMediaItemId { get; set; }
        public Guid MediaItemId { get; set; }
        public int DisplaySeconds { get; set; }
        public int DisplayOrder { get; set; }
    }
}
