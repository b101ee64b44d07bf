using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Taxes;

namespace Renrotec.DAL.DTO.OrderItems
{
    /// <summary>
    /// Tax applied to one order item.
    /// </summary>
    [DataContract]
    [Serializable]
    public class OrderItemTax : TaxBase
    {
        [DataMember]
        public Guid OrderItemTaxId { get; set; }
    }
}
