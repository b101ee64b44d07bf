/*
 * Attaches one free-text tag to a media item, one row per tag.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MediaItemTag : Entity
    {
        public Guid MediaItemTagId { get; set; }
        public Guid MediaItemId { get; set; }
        public string Tag { get; set; }
    }
}
