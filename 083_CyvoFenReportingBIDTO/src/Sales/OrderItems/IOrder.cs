/*
 * Describes an order as a list of concrete OrderItem lines with its day part, total tax and
 * whether it is a sale or refund.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.Orders;

namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    public interface IOrder
    {
        [DataMember]
        Guid Id { get; set; }

        [DataMember]
        List<OrderItem> OrderItems { get; set; }

        [DataMember]
        Guid DayPartId { get; set; }

        [DataMember]
        decimal TotalTax { get; set; }

        [DataMember]
        OrderTransactionType TransactionType { get; set; }
    }
}
