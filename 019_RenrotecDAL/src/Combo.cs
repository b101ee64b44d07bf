/*
 * Entity row for a combo: keys to its menu item, combo type and adjustment reason, flags for how
 * the combo is applied, and the set of combo qualifiers that belong to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Renrotec.DAL
{
    /// <summary>
    /// Combo meal built on a menu item, with the qualifiers that fill it.
    /// </summary>
    public class Combo
    {
        public Combo()
        {
            // The qualifier set starts empty rather than null, so callers can add to
            // ComboQualifiers on a new combo without creating the set first.
            this.ComboQualifiers = new HashSet<ComboQualifier>();
        }

        public System.Guid ComboId { get; set; }
        public System.Guid MenuItemId { get; set; }
        public int ComboTypeId { get; set; }
        public System.Guid AdjustmentReasonId { get; set; }
        public bool Active { get; set; }
        public bool ApplyAsMenuItemDiscounts { get; set; }
        public Nullable<bool> BypassComboLast { get; set; }
        public Nullable<int> QualifierPriceEnforcement { get; set; }
        public bool IsAutoComboEnabled { get; set; }
        public bool IsWalkThroughComboEnabled { get; set; }
        public bool IsAutoComboInStaffUI { get; set; }
        public virtual MenuItem MenuItem { get; set; }
        public virtual ICollection<ComboQualifier> ComboQualifiers { get; set; }
    }
}
