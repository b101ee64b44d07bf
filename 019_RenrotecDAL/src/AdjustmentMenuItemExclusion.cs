using System;

namespace Renrotec.DAL
{
    /// <summary>
    /// Excludes one menu item from one adjustment reason.
    /// </summary>
    public class AdjustmentMenuItemExclusion
    {
        public Guid AdjustmentReasonId { get; set; }
        public Guid MenuItemId { get; set; }
    }
}
