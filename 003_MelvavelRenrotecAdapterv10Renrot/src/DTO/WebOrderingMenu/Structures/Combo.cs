/*
 * Data contract for one combo as listed in DataDefinitions.Combos: Guid keys to a menu item and an
 * adjustment reason, a numeric combo type id, and on/off flags.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class Combo
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComboId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid MenuItemId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int ComboTypeId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid AdjustmentReasonId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool Active { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool ApplyAsMenuItemDiscounts { get; set; }
        /// <summary>
        /// These two members are nullable, unlike the plain bool and int members, so they can
        /// arrive as null when the sender leaves them out, and readers must handle the missing
        /// case.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public bool? BypassComboLast { get; set; }
        [System.Runtime.Serialization.DataMember]
        public int? QualifierPriceEnforcement { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsAutoComboEnabled { get; set; }
        [System.Runtime.Serialization.DataMember]
        public bool IsWalkThroughComboEnabled { get; set; }
    }
}
