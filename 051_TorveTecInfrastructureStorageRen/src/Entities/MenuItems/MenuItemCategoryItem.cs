/*
 * Join row placing a menu item in a menu item category. Both ids are nullable here.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemCategoryItem : Entity
    {
        public Guid MenuItemCategoryItemId { get; set; }
        public Guid? MenuItemCategoryId { get; set; }
        public Guid? MenuItemId { get; set; }
    }
}
