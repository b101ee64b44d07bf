/*
 * A menu item category with per-interface display flags, ordering, media, a tag, and its items
 * nested two wrapper levels deep.
 */
using System;

namespace Renrotec.OrderManagement.Handlers.WebOrdering.Models.Menu.Structures
{
    public class MenuItemCategory
    {
        public string BackgroundColor { get; set; }
        public string Description { get; set; }
        public bool DisplayInConvenienceCenter { get; set; }
        public bool DisplayInGuestUI { get; set; }
        public bool DisplayInStaffUI { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsPaymentPreAuthRequired { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public MenuItemCategoryMediaItems MenuItemCategoryMediaItems { get; set; }
        public MenuItemCategoryTag MenuItemCategoryTag { get; set; }
        public string Name { get; set; }
        public bool ShouldUpSell { get; set; }
        /// <summary>
        /// Items sit at MenuItemCategoryItems.MenuItemCategoryItem[i].MenuItem, and any of those
        /// levels may be null.
        /// </summary>
        public MenuItemCategoryItems MenuItemCategoryItems { get; set; }
    }
}
