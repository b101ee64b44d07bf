/*
 * Adds an order-item tax id to the members inherited from ITaxBase.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Taxes;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IOrderItemTax : ITaxBase
    {
        [DataMember]
        Guid OrderItemTaxId { get; set; }

    }
}
