/*
 * Describes a combo: the menu item, category and menu it belongs to, its type, the adjustment
 * reason it uses and its qualifiers. The constructor creates an empty qualifier list so callers
 * can add to it at once. MenuItem and AdjustmentReason stay null until set.
 */
using System;
using System.Collections.Generic;
using Renrotec.DAL.DTO.MenuItems;

namespace Renrotec.DAL.DTO
{
    using MenuItem = Renrotec.DAL.DTO.MenuItems.MenuItem;
    using Tax = Renrotec.DAL.DTO.MenuItems.Tax;
    [Serializable]
    public class Combo 
    {
        public Combo()
        {
            ComboQualifiers = new List<ComboQualifier>();
        }

        public Guid ComboId { get; set; }
        public MenuItem MenuItem { get; set; }
        public Guid MenuItemCategoryId { get; set; }
        public Guid MenuId { get; set; }
        public ComboType ComboType { get; set; }
        public bool ApplyAsMenuItemDiscounts { get; set; }
        public AdjustmentReason AdjustmentReason { get; set; }
        public List<ComboQualifier> ComboQualifiers { get; set; }
        /// <summary>
        /// Nullable flags here keep an unset state apart from false.
        /// </summary>
        public bool? BypassComboLast { get; set; }

        public int? QualifierPriceEnforcement { get; set; }
        public bool IsAutoComboEnabled { get; set; }
        public bool IsAutoComboInStaffUI { get; set; }
    }
}
