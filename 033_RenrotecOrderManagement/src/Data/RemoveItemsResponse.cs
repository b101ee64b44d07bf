/*
 * Result of removing items from a check: the order items, plus owed, forgiven and overall tax with
 * per-tax lines.
 */
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class RemoveItemsResponse
    {
        /// <summary>
        /// Both lists start empty, so a response with nothing in it still serializes lists rather
        /// than nulls.
        /// </summary>
        public RemoveItemsResponse()
        {
            OrderItems = new List<OrderItem>();
            Taxes = new List<CheckTax>();
        }

        [DataMember]
        public List<OrderItem> OrderItems { get; set; }

        [DataMember]
        public decimal TaxOwed { get; set; }

        [DataMember]
        public decimal TaxForgiven { get; set; }

        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public List<CheckTax> Taxes { get; set; }
    }
}
