/*
 * Translated name and description of a menu item for one language; the item id is text.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemLocalization
    {
        public Guid AccountLanguageId { get; set; }
        public string Description { get; set; }
        public string MenuItemId { get; set; }
        public string Name { get; set; }
    }
}
