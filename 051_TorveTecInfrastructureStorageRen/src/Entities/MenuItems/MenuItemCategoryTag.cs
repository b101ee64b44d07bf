/*
 * Holds one tag name under its own id for menu item categories.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemCategoryTag : Entity
    {
        public MenuItemCategoryTag()
        {
        }

        public Guid MenuItemCategoryTagId { get; set; }
        public string TagName { get; set; }
    }
}
