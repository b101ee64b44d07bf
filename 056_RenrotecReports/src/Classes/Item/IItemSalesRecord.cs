/*
 * Contract for a dated item sales row with item and sales categories, name, price, and sold and
 * refunded counts.
 */
using System;

namespace Renrotec.Reports.Classes.Item
{
    public interface IItemSalesRecord
    {
        DateTime BusinessDate { get; set; }
        string ItemCategory { get; set; }
        string SalesCategory { get; set; }
        string Name { get; set; }
        decimal Price { get; set; }
        decimal Count { get; set; }
        decimal RefundCount { get; set; }
        /// <summary>
        /// Integer keys for item and menu item category display order.
        /// </summary>
        int ItemDisplayOrder { get; set; }
        int MenuItemCategoryDisplayOrder { get; set; }
    }
}
