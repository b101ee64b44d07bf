/*
 * One price at a given layer, identified by Guid. The price is a decimal, so a value such as 4.99
 * stays exact, and Layer is a plain int with no range enforced here.
 */
namespace Melvavel.RenrotecAdapter_v_1_0.Renrotec.Integration.DTO.WebOrdering
{
    using System;
    using System.Runtime.Serialization;
    

    [SerializableAttribute()]
    [DataContractAttribute()]
    public class PricingLevel {
        
        [DataMemberAttribute()]
        public System.Guid PricingLevelId { get; set; }
        
        [DataMemberAttribute()]
        public int Layer { get; set; }
        
        [DataMemberAttribute()]
        public decimal Price { get; set; }
    }
    
}
