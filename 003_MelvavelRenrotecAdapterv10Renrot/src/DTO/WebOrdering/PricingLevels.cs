/*
 * Wraps an array of PricingLevel and is used by DataDefinition and MenuItem; the array is null
 * until assigned.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class PricingLevels {
        [DataMemberAttribute()]
        public PricingLevel[] PricingLevel { get; set; }
    }
    
}
