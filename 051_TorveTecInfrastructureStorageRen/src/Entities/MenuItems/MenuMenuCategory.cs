/*
 * Join row recording which menu item categories a menu contains.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuMenuCategory : Entity
    {
        public Guid MenuMenuCategoryId { get; set; }
        public Guid MenuId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
    }
}
