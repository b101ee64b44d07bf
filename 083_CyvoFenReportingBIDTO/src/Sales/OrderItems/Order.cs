namespace CyvoFen.Reporting.BI.DTO.Sales.OrderItems
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using CyvoFen.Reporting.BI.DTO.Sales.Orders;

    /// <summary>
    /// Implementation of the IOrder interface.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Order : IOrder
    {
        /// <summary>
        /// Gets or sets the order id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the order item.
        /// </summary>
        [DataMember]
        public List<OrderItem> OrderItems { get; set; }

        /// <summary>
        /// Gets or sets the day part id.
        /// </summary>
        [DataMember]
        public Guid DayPartId { get; set; }

        /// <summary>
        /// Nothing in this class derives this total from the taxes of OrderItems. It is carried
        /// exactly as set, so changing the item list or item taxes does not update it. Callers that
        /// need both values to agree must keep them in step themselves.
        /// </summary>
        [DataMember]
        public decimal TotalTax { get; set; }

        /// <summary>
        /// Gets or sets the Transaction Type of an order
        /// </summary>
        [DataMember]
        public OrderTransactionType TransactionType { get; set; }
    }
}
