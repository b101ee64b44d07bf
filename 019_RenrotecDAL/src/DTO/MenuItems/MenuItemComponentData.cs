/*
 * Plain data record tying a component to a menu item, with a default flag and a component count.
 */
using System;

namespace Renrotec.DAL.DTO.MenuItems
{
    public class MenuItemComponentData
    {
        public Guid MenuItemComponentId { get; set; }
        public Guid MenuItemId { get; set; }
        public Guid ComponentId { get; set; }
        public bool IsDefault { get; set; }
        public int ComponentCount { get; set; }
    }
}
