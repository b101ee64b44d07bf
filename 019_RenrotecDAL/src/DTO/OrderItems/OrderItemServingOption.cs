using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Serving option chosen for an order item or one of its components, with its price and tax.
    /// </summary>
    [DataContract]
    [Serializable]
    public class OrderItemServingOption
    {
        [DataMember]
        public Guid OrderItemServingOptionId { get; set; }

        [DataMember]
        public Guid ServingOptionId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public Guid? PricingOverrideId { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        /// <summary>
        /// Copied from the menu serving option by the kitchen sorters.
        /// </summary>
        public int ExternalCode { get; set; }

        public int DisplayOrder { get; set; }

        public string CategoryTagName { get; set; }
    }
}
