/*
 * Pricing level contracts. CollapsedPricingLevel carries only the id. PricingLevel inherits that
 * id and adds a layer and a price. CollapsedPricingLevels keeps a list of the collapsed form.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    /// <summary>
    /// Derives from the collapsed form, so a PricingLevel can be stored wherever a
    /// CollapsedPricingLevel is expected, for example in the list inside CollapsedPricingLevels.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PricingLevel : CollapsedPricingLevel
    {
        [DataMember]
        public short Layer { get; set; }

        [DataMember]
        public double Price { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedPricingLevels : ICompositeEntity<CollapsedPricingLevel>
    {
        public CollapsedPricingLevels()
        {
            PricingLevel = new List<CollapsedPricingLevel>();
        }

        public void SetList(List<CollapsedPricingLevel> l)
        {
            PricingLevel = l;
        }
        [DataMember]
        public List<CollapsedPricingLevel> PricingLevel { get; set; }
    }

    [Serializable]
    [DataContract]
    public class CollapsedPricingLevel
    {
        [DataMember]
        public Guid PricingLevelId { get; set; }
    }
}
