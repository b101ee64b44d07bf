/*
 * Keeps the list of full pricing levels, each with an id, a layer and a price. The list starts
 * empty, and SetList puts the caller's list in place without copying it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PricingLevels : ICompositeEntity<PricingLevel>
    {
        public PricingLevels()
        {
            PricingLevel = new List<PricingLevel>();
        }

        public void SetList(List<PricingLevel> list)
        {
            PricingLevel = list;
        }
        [DataMember]
        public List<PricingLevel> PricingLevel { get; set; }
    }
}
