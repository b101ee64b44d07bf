/*
 * Join row linking a menu item to a component, with an IsDefault flag and an integer
 * ComponentCount.
 */
using System;

namespace TorveTec.Infrastructure.Storage.Renrotec.Entities.MenuItems
{
    public class MenuItemComponent : Entity
    {
        public MenuItemComponent()
        {
        }

        public Guid MenuItemComponentId { get; set; }
        public bool IsDefault { get; set; }
        public Guid MenuItemId { get; set; }
        public Guid ComponentId { get; set; }
        public int ComponentCount { get; set; }
    }
}
