/*
 * Contract for a dated component sales row: category, name, price, and sold and refunded counts.
 */
using System;

namespace Renrotec.Reports.Classes.Component
{
    public interface IComponentSalesRecord
    {
        DateTime BusinessDate { get; set; }
        string ComponentCategory { get; set; }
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
