/*
 * Models a menu's category layout: MenuMenuCategories holds containers, each wrapping a collapsed
 * category id with its item list. The container constructor guarantees a non-null category object,
 * but that object's MenuItemCategoryItems stays null until assigned. SetList replaces the whole
 * container list.
 */
using System;
using System.Collections.Generic;

namespace Renrotec.WinApi.DTO.MenuCache.Composite
{
    public class MenuMenuCategories : ICompositeEntity<MenuMenuCategoryContainer>
    {
        public MenuMenuCategories()
        {
            MenuMenuCategory = new List<MenuMenuCategoryContainer>();
        }

        #region ICompositeEntity<MenuMenuCategoryContainer> Members

        public void SetList(List<MenuMenuCategoryContainer> l)
        {
            MenuMenuCategory = l;
        }

        public List<MenuMenuCategoryContainer> MenuMenuCategory { get; set; }

        #endregion
    }

    public class MenuMenuCategoryContainer
    {
        public MenuMenuCategoryContainer() 
        {
            this.MenuItemCategory = new CollapsedMenuItemCategory();
        }

        public CollapsedMenuItemCategory MenuItemCategory { get; set; }
    }

    public class CollapsedMenuItemCategory
    {
        public System.Guid MenuItemCategoryId { get; set; }
        public MenuItemCategoryItems MenuItemCategoryItems { get; set; }
    }
}
