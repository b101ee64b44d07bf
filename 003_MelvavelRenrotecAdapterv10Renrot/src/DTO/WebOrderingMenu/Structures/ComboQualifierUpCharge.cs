/*
 * Data contract for an upcharge tied to a menu item and a qualifier by Guid, with a name and a
 * list of item ids.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrderingMenu.Structures
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    [System.Runtime.Serialization.DataContract]
    public class ComboQualifierUpCharge
    {
        [System.Runtime.Serialization.DataMember]
        public Guid ComboQualifierUpchargeId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid MenuItemId { get; set; }
        [System.Runtime.Serialization.DataMember]
        public Guid QualifierId { get; set; }
        /// <summary>
        /// Only Guid ids travel here, not item objects; the list stays null when the element is
        /// absent, so check it before enumerating.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public List<Guid> ComboQualifierUpchargeItems { get; set; }
    }
}
