/*
 * Join row attaching a MediaItem to a MenuItemCategory at a required integer display position,
 * with a required presentation type; each of the three keys has a matching navigation property.
 */
using System;
namespace Renrotec.DAL
{
    public class MenuItemCategoryMediaItem
    {
        public MenuItemCategoryMediaItem()
        {
        }
        public System.Guid MenuItemCategoryMediaItemId { get; set; }
        public System.Guid MenuItemCategoryId { get; set; }
        public System.Guid MediaItemId { get; set; }
        public int DisplayOrder { get; set; }
        public System.Guid MediaItemPresentationTypeId { get; set; }
        public virtual MediaItemPresentationType MediaItemPresentationType { get; set; }
        public virtual MediaItem MediaItem { get; set; }
        public virtual MenuItemCategory MenuItemCategory { get; set; }
    }
}
