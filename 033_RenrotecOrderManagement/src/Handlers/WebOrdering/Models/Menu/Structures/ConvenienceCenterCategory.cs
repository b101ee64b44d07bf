/*
 * Convenience-center categories that list menu items by id, each with its own ordering.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class ConvenienceCenterCategory
    {
        public Guid ConvenienceCenterCategoryId { get; set; }
        public ConvenienceCenterCategoryMenuItem[] ConvenienceCenterCategoryMenuItems { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// Holds only the item's Guid, not the MenuItem object itself.
    /// </summary>
    public class ConvenienceCenterCategoryMenuItem
    {
        public int DisplayOrder { get; set; }
        public Guid MenuItemId { get; set; }
    }
}
