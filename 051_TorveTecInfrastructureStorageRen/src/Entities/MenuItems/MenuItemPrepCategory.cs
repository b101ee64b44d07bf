/*
 * Assigns a menu item to a prep category with a prep time in whole seconds; for example, 90 means
 * a minute and a half.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemPrepCategory : Entity
    {
        public Guid MenuItemPrepCategoryId { get; set; }
        public Guid MenuItemId { get; set; }
        public Guid PrepCategoryId { get; set; }
        public int PrepTimeInSeconds { get; set; }
    }
}
