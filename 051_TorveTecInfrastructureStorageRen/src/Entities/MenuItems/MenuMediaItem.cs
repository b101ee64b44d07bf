/*
 * Join row tying a menu to a media item. Unlike the component join rows, its display order and
 * display type are optional.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuMediaItem : Entity
    {
        public Guid MenuMediaItemId { get; set; }
        public Guid MenuId { get; set; }
        public Guid MediaItemId { get; set; }
        public int? DisplayOrder { get; set; }
        public Guid? MediaDisplayTypeId { get; set; }
    }
}
