/*
 * Ties one menu item to a qualifier by ids, with three flags marking it as an upcharge component,
 * an upcharge serving option or a combo.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class QualifierMenuItem
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public Guid QualifierId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public bool IsUpchargeComponent { get; set; }

        [DataMember]
        public bool IsUpchargeServingOption { get; set; }

        [DataMember]
        public bool IsCombo { get; set; }
    }
}
