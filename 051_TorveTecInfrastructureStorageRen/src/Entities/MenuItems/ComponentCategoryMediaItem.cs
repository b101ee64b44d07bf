/*
 * Join row tying one component category to one media item, with the display type used and an order
 * among that category's media.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class ComponentCategoryMediaItem : Entity
    {
        public Guid ComponentCategoryMediaItemId { get; set; }
        public Guid ComponentCategoryId { get; set; }
        public Guid MediaItemId { get; set; }
        public Guid MediaDisplayTypeId { get; set; }
        public int DisplayOrder { get; set; }
    }
}
