/*
 * Lookup row for how a media item is presented, used by component, menu item category and menu
 * media links; the constructor creates each of those three collections empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Renrotec.DAL
{
    public class MediaItemPresentationType
    {
        public MediaItemPresentationType()
        {
            this.ComponentMediaItems = new HashSet<ComponentMediaItem>();
            this.MenuItemCategoryMediaItems = new HashSet<MenuItemCategoryMediaItem>();
            this.MenuMediaItems = new HashSet<MenuMediaItem>();
        }        
        public System.Guid MediaItemPresentationTypeId { get; set; }
        [Required]
        [StringLength(250)]
        public string Name { get; set; }
        /// <summary>
        /// Unlike most ExternalCode fields in this data layer, this one is a string of up to 250
        /// characters, not an int.
        /// </summary>
        [StringLength(250)]
        public string ExternalCode { get; set; }
        /// <summary>
        /// The two optional scoping keys and MediaDisplayTypeId are stored as bare Guids with no
        /// navigation properties in this class.
        /// </summary>
        public Nullable<System.Guid> AccountId { get; set; }
        public Nullable<System.Guid> ApplicationId { get; set; }
        public Nullable<short> Assignments { get; set; }
        public Nullable<System.Guid> MediaDisplayTypeId { get; set; }
        public virtual ICollection<ComponentMediaItem> ComponentMediaItems { get; set; }
        public virtual ICollection<MenuItemCategoryMediaItem> MenuItemCategoryMediaItems { get; set; }
        public virtual ICollection<MenuMediaItem> MenuMediaItems { get; set; }
    }
}
