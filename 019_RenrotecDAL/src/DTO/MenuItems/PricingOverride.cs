/*
 * Describes a named price override with a percent adjustment, a dollar adjustment and a fixed
 * price, serialized both as a data contract and through XmlSerializer. Each value member has an
 * XmlIgnore'd Specified flag backed by a private field. Equality and hashing rest only on
 * PricingOverrideId.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.MenuItems
{
    [Serializable]
    [DataContract]
    public class PricingOverride : XMLSerializationBase
    {
        [DataMember]
        public virtual Guid PricingOverrideId { get; set; }

        [DataMember]
        public virtual string Name { get; set; }
        /// <summary>
        /// XmlSerializer writes a member only when its public bool Specified companion is true, and
        /// XmlIgnore keeps the flag itself out of the XML.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]        
        public bool NameSpecified { get { return nameSpecified; } set { nameSpecified = value; } }
        
        [DataMember]
        public virtual string Description { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool DescriptionSpecified { get { return descriptionSpecified; } set { descriptionSpecified = value; } }

        [DataMember]
        public virtual float PercentAdjustment { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool PercentAdjustmentSpecified { get { return percentAdjustmentSpecified; } set { percentAdjustmentSpecified = value; } }
        
        [DataMember]
        public virtual float DollarAmountAdjustment { get; set; }
        [System.Xml.Serialization.XmlIgnore]        
        public bool DollarAmountAdjustmentSpecified { get { return dollarAmountAdjustmentSpecified; } set { dollarAmountAdjustmentSpecified = value; } }
        
        [DataMember]
        public virtual float FixedPrice { get; set; }
        [System.Xml.Serialization.XmlIgnore]
        public bool FixedPriceSpecified { get { return fixedPriceSpecified; } set { fixedPriceSpecified = value; } }

        /// <summary>
        /// Every flag here starts true, so all members are written unless a caller clears one.
        /// </summary>
        private bool nameSpecified = true;
        private bool descriptionSpecified = true;
        private bool percentAdjustmentSpecified = true;
        private bool dollarAmountAdjustmentSpecified = true;
        private bool fixedPriceSpecified = true;


        public override int GetHashCode()
        {
            return PricingOverrideId.GetHashCode();
        }

        /// <summary>
        /// Equal ids mean equal overrides regardless of the other members. This matches
        /// GetHashCode, so sets and dictionaries keep one entry per id. A null argument or one of
        /// another type yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pricingOverride = obj as PricingOverride;

            if (pricingOverride == null)
                return false;
                                    
            return this.PricingOverrideId == pricingOverride.PricingOverrideId;
        }
    }

}
