/*
 * Join row tying one component to one media item, with a display type id and an order among that
 * component's media.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ComponentMediaItem : Entity
    {
        public Guid ComponentMediaItemId { get; set; }
        public Guid ComponentId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
        public int DisplayOrder { get; set; }
    }
}
