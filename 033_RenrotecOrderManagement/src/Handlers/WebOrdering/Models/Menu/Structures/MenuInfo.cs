/*
 * A menu's id and text, with media items and menu categories each reached through a wrapper
 * object.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuInfo
    {
        public string Description { get; set; }
        public Guid MenuId { get; set; }
        public MenuMediaItems MenuMediaItems { get; set; }
        public string Name { get; set; }
        public MenuMenuCategories MenuMenuCategories { get; set; }
    }
}
