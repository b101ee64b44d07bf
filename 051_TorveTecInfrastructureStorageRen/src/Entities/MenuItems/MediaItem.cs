/*
 * Describes a media item by name and description, and points to its MediaType through MediaTypeId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MediaItem : Entity
    {
        public MediaItem()
        {
        }

        public Guid MediaItemId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public Guid MediaTypeId { get; set; }
    }
}
