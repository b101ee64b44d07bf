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

        public static OrderItemTax Create(Guid taxId, decimal tax, decimal taxRate, bool taxExempt)
        {
            // TaxId and TaxRate are set in the initializer; the amount and exemption are set only
            // through TaxBase.UpdateTaxAmount.
            var orderItemTax = new OrderItemTax { OrderItemTaxId = Guid.NewGuid(), TaxId = taxId, TaxRate = taxRate };
            orderItemTax.UpdateTaxAmount(tax, taxExempt);
            return orderItemTax;
        }
    }
}
