/*
 * One item row of a combo qualifier upcharge, linked to its parent by ComboQualifierUpchargeId and
 * naming one menu item by id.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class ComboQualifierUpchargeItem
    {
        [DataMember]
        public Guid ComboQualifierUpchargeItemId { get; set; }

        [DataMember]
        public Guid ComboQualifierUpchargeId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }
    }
}
