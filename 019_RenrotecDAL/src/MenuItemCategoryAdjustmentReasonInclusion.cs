using System;

namespace Renrotec.DAL
{
    /// <summary>
    /// Links an adjustment reason to a menu item category. Neither id is checked here, so duplicate
    /// pairs are not prevented by this type.
    /// </summary>
    public class MenuItemCategoryAdjustmentReasonInclusion
    {
        public Guid AdjustmentReasonId { get; set; }
        public Guid MenuItemCategoryId { get; set; }
    }
}
