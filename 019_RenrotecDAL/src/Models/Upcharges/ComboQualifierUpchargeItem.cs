/*
 * Entity linking one ComboQualifierUpcharge to one menu item through the two foreign keys, with
 * navigation properties for each side.
 */
using System;

namespace Renrotec.DAL.Models.Upcharges
{
    public class ComboQualifierUpchargeItem
    {
        public ComboQualifierUpchargeItem()
        {
        }

        public Guid ComboQualifierUpchargeItemId { get; set; }

        public Guid ComboQualifierUpchargeId { get; set; }

        public Guid MenuItemId { get; set; }

        public virtual ComboQualifierUpcharge ComboQualifierUpcharge { get; set; }

        public virtual MenuItem MenuItem { get; set; }
    }
}
