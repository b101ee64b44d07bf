/*
 * Per-item outcome of applying adjustments. It reports the item's price at several stages (base,
 * price, adjusted, taxable, extended), its tax amount and tax flags, and the adjustments now on
 * the item.
 */
using Renrotec.DAL.DTO;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddOrderItemAdjustmentResponse
    {
        public AddOrderItemAdjustmentResponse()
        {
            // Only Adjustments is initialized; OrderItemTaxes stays null until it is assigned.
            Adjustments = new List<OrderAdjustment>();
        }

        [DataMember]
        public Guid OrderItemId { get; set; }

        [DataMember]
        public Guid MenuItemId { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public List<OrderItemTax> OrderItemTaxes { get; set; }

        [DataMember]
        public bool IsTaxable { get; set; }

        [DataMember]
        public bool TaxExempt { get; set; }

        [DataMember]
        public decimal BasePrice { get; set; }

        [DataMember]
        public decimal Price { get; set; }

        [DataMember]
        public decimal AdjustedPrice { get; set; }

        [DataMember]
        public decimal TaxablePrice { get; set; }

        [DataMember]
        public decimal ExtendedPrice { get; set; }

        [DataMember]
        public List<OrderAdjustment> Adjustments { get; set; }

        /// <summary>
        /// This property is not nullable, so when it is left unset it holds Guid.Empty rather than
        /// null.
        /// </summary>
        [DataMember]
        public Guid CompCardTransactionId { get; set; }
    }
}
