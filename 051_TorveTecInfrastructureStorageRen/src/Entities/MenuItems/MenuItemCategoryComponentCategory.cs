/*
 * Join row linking a menu item category to a component category, each by a required Guid.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemCategoryComponentCategory : Entity
    {
        public Guid MenuItemCategoryComponentCategoryId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public Guid ComponentCategoryId { get; set; }
    }
}
