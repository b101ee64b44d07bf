/*
 * Join row attaching a media item to a menu item category, with a display type key and a
 * DisplayOrder position.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemCategoryMediaItem : Entity
    {
        public Guid MenuItemCategoryMediaItemId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
        public int DisplayOrder { get; set; }
    }
}
