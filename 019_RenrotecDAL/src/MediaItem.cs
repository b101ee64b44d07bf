/*
 * Describes one media item by a required ntext name and description and a MediaTypeId. It gathers
 * every row that attaches the item elsewhere: to component categories, components, menu item
 * categories, menu items and menus, plus its free-text tags. The constructor creates all six
 * collections empty, so callers can add links to a new item before saving it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    public class MediaItem
    {
        public MediaItem()
        {
            this.ComponentCategoryMediaItems = new HashSet<ComponentCategoryMediaItem>();
            this.ComponentMediaItems = new HashSet<ComponentMediaItem>();
            this.MediaItemTags = new HashSet<MediaItemTag>();
            this.MenuItemCategoryMediaItems = new HashSet<MenuItemCategoryMediaItem>();
            this.MenuItemMediaItems = new HashSet<MenuItemMediaItem>();
            this.MenuMediaItems = new HashSet<MenuMediaItem>();
        }
    
        public System.Guid MediaItemId { get; set; }        
        [Column(TypeName = "ntext")]
        [Required]
        public string Name { get; set; }
        [Column(TypeName = "ntext")]
        [Required]
        public string Description { get; set; }
        /// <summary>
        /// Only the key is stored; this class has no MediaType navigation, so reading the type
        /// takes a separate lookup by this Guid.
        /// </summary>
        public System.Guid MediaTypeId { get; set; }
    
        public virtual ICollection<ComponentCategoryMediaItem> ComponentCategoryMediaItems { get; set; }
        public virtual ICollection<ComponentMediaItem> ComponentMediaItems { get; set; }
        public virtual ICollection<MediaItemTag> MediaItemTags { get; set; }
        public virtual ICollection<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }
        public virtual ICollection<MenuItemMediaItem> MenuItemMediaItems { get; set; }
        public virtual ICollection<MenuMediaItem> MenuMediaItems { get; set; }
    }
}
