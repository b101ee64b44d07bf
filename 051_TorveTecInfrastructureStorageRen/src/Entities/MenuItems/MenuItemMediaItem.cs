/*
 * Join row attaching a media item to a menu item, with a display type key and a DisplayOrder
 * position.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemMediaItem : Entity
    {
        public Guid MenuItemMediaItemId { get; set; }
        public Guid MenuItemId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
        public int DisplayOrder { get; set; }
    }
}
