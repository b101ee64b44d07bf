/*
 * Holds a qualifier's required item quantity, optional required dollar amount, combo flag and
 * lists of menu items, exclusions and combo upcharges.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Configuration
{
    [Serializable]
    [DataContract]
    public class Qualifier
    {
        public Qualifier()
        {
            ComboQualifierUpcharges = new List<ComboQualifierUpcharge>();
            QualifierMenuItems = new List<QualifierMenuItem>();
            QualifierMenuItemExclusions = new List<QualifierMenuItemExclusion>();
        }

        /// <summary>
        /// QualifierId, Name, QualifierMenuItemExclusions and ComboQualifierUpcharges have no
        /// DataMember, so data-contract serialization omits them; among the lists only
        /// QualifierMenuItems is sent.
        /// </summary>
        public Guid QualifierId { get; set; }

        public string Name { get; set; }
        
        [DataMember]
        public int OrderItemQuantityRequired { get; set; }

        [DataMember]
        public bool HasCombo { get; set; }
        
        [DataMember]
        public List<QualifierMenuItem> QualifierMenuItems { get; set; }

        public List<QualifierMenuItemExclusion> QualifierMenuItemExclusions { get; set; }

        public List<ComboQualifierUpcharge> ComboQualifierUpcharges { get; set; }

        /// <summary>
        /// Nullable, so a missing dollar amount is told apart from zero.
        /// </summary>
        [DataMember]
        public decimal? OrderItemDollarAmountRequired { get; set; }
    }
}
