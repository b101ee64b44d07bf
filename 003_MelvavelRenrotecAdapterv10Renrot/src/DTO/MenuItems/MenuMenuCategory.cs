/*
 * Holds one menu-to-category link by id plus both navigations; the same pairing is tagged
 * MenuMenuCategories on Menu.MenuItemCategories and MenuItemCategory.Menus.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Renrotec.Integration.Attributes;
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuMenuCategory
    {
        public Guid MenuMenuCategoryId { get; set; }
        public Guid MenuId { get; set; }
        public Guid MenuItemCategoryId { get; set; }

        public virtual Menu Menu { get; set; }
        public virtual MenuItemCategory MenuItemCategory { get; set; }    
    }
}
