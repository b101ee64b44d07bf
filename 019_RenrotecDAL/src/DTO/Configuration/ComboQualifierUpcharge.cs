/*
 * Names an upcharge that ties a qualifier to a menu item, with item rows that point back to it
 * through ComboQualifierUpchargeId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class ComboQualifierUpcharge
    {
        public ComboQualifierUpcharge()
        {
            // Starts the item list empty so rows can be added without a null check.
            ComboQualifierUpchargeItems = new List<ComboQualifierUpchargeItem>();
        }

        [DataMember]
        public Guid ComboQualifierUpchargeId { get; set; }

        [DataMember]
        public Guid QualifierId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Not a data member, so data-contract serialization leaves this list out of the sent data.
        /// </summary>
        public List<ComboQualifierUpchargeItem> ComboQualifierUpchargeItems { get; set; }
    }
}
