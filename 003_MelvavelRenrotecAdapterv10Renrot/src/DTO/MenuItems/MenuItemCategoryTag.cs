/*
 * Names a tag shared by menu item categories, which point to it through MenuItemCategoryTagId; the
 * constructor starts MenuItemCategories as an empty list so items can be added without a null
 * check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Renrotec.Integration.Attributes;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuItems
{
    public class MenuItemCategoryTag
    {

        public MenuItemCategoryTag()
        {
            MenuItemCategories = new List<MenuItemCategory>();
        }
        [Key]
        public Guid MenuItemCategoryTagId { get; set; }  //MenuItemCategoryTag_Id
        public string TagName { get; set; }

        public virtual ICollection<MenuItemCategory> MenuItemCategories { get; set; }
    }
}
