/*
 * Builds a menu-item category grouping by passing its category map and adjustment reason sets
 * straight to the ItemCategories base class.
 */
using System;
using System.Collections.Generic;
using CyvoFen.Reporting.BI.Classes.Base;
using CyvoFen.Reporting.BI.DTO;
using CyvoFen.Reporting.BI.DTO.Sales.Adjustments;
using CyvoFen.Reporting.BI.DTO.Sales.MenuItems;

namespace CyvoFen.Reporting.BI.Classes
{
    /// <summary>
    /// Adds no members of its own; all behaviour comes from ItemCategories.
    /// </summary>
    internal class MenuItemCategories : ItemCategories
    {
        public MenuItemCategories(IReadOnlyDictionary<Guid, List<Guid>> menuItemIdsByMenuItemCategoryId, IReadOnlyCollection<Guid> adjustmentReasonIdsNotInSales, IReadOnlyDictionary<AdjustmentType, List<Guid>> adjustmentReasonIdsByAdjustmentType, IReadOnlyCollection<Guid> adjustmentReasonIdsTaxExempt)
            : base(menuItemIdsByMenuItemCategoryId, adjustmentReasonIdsNotInSales, adjustmentReasonIdsByAdjustmentType, adjustmentReasonIdsTaxExempt)
        {
        }
    }
}
