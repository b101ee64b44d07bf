/*
 * Groups menu items into a category with an optional display order and tag, upsell and
 * pre-authorization flags, guest and staff visibility, and a background color. It joins to menus
 * through MenuMenuCategories and to items through MenuItemCategoryItems. The constructor creates
 * those two lists empty, while MediaItems stays null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemCategory
    {

        public MenuItemCategory()
        {
            this.MenuItems = new List<MenuItem>();
            Menus = new List<Menu>();
        }

        [Key]
        public Guid MenuItemCategoryId { get; set; }  //MenuItemCategory_Id
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable, unlike the DisplayOrder of menus, menu items and components, so a category may
        /// carry no order at all.
        /// </summary>
        public int? DisplayOrder { get; set; }
        public bool ShouldUpSell { get; set; }
        public Guid? MenuItemCategoryTagId { get; set; } // MenuItemCategoryTag_Id
        public bool IsPaymentPreAuthRequired { get; set; }
        public bool DisplayInGuestUI { get; set; }
        public bool DisplayInStaffUI { get; set; }
        public string BackgroundColor { get; set; }

        public virtual MenuItemCategoryTag MenuItemCategoryTag { get; set; }
        public virtual ICollection<MediaItem> MediaItems { get; set; }
        [JoinTable("MenuMenuCategories")]
        public virtual ICollection<Menu> Menus { get; set; }
        [JoinTable("MenuItemCategoryItems")]
        public virtual ICollection<MenuItem> MenuItems { get; set; }
    }
}
