/*
 * Names a kind of media. MediaItem refers to it through MediaTypeId.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MediaType : Entity
    {
        public Guid MediaTypeId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }
}
