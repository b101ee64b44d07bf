/*
 * Holds the full pricing override records in a list. The constructor starts the list empty, and
 * SetList stores the caller's list itself rather than a copy, so null is accepted.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.MenuCache.Composite
{
    [Serializable]
    [DataContract]
    public class PricingOverrides :
        ICompositeEntity<PricingOverride>
    {
        public PricingOverrides()
        {
            PricingOverride = new List<PricingOverride>();
        }

        public void SetList(List<PricingOverride> list)
        {
            PricingOverride = list;
        }
         [DataMember]
        public List<PricingOverride> PricingOverride { get; set; }
    }
}
