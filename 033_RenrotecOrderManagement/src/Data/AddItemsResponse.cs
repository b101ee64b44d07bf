/*
 * Result of adding items to an order. It carries a status and error text, the resulting order
 * items, tax totals with per-tax lines, and the items that lacked stock.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.OrderItems;
using Renrotec.DAL.DTO.Payments;
using Renrotec.DAL.DTO.UnavailableItems;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddItemsResponse
    {
        /// <summary>
        /// The lists and the insufficient-stock holder are created up front, so consumers can read
        /// them without null checks. Status keeps its default of false and ErrorMessage stays null.
        /// </summary>
        public AddItemsResponse()
        {
            OrderItems = new List<OrderItem>();
            Taxes = new List<CheckTax>();
            ItemsWithInsufficientStocks = new ItemsWithInsufficientStocks();
        }

        [DataMember]
        public bool Status { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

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

        [DataMember]
        public ItemsWithInsufficientStocks ItemsWithInsufficientStocks { get; set; }
    }
}
