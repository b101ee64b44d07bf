/*
 * Every member of this order type contract is IsRequired, so data contract deserialization fails
 * when any of the three elements is missing. Serializable also permits binary formatting.
 */
namespace Renrotec.DAL.DTO.Configuration
{
    using System;


    using System.Runtime.Serialization;
    
    [DataContract,Serializable]
    public class OrderType
    {
        [DataMember(Name = "OrderTypeId", IsRequired = true)]
        public virtual System.Guid OrderTypeId { get; set; }

        [DataMember(Name = "Name", IsRequired = true)]
        public virtual string Name { get; set; }

        [DataMember(Name = "Description", IsRequired = true)]
        public virtual string Description { get; set; }

    }
}
