/*
 * Carries the result of updating order items: a list of item responses, three tax totals (owed,
 * forgiven and overall) and a list of tax entries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class UpdateOrderItemsResponse
    {
        /// <summary>
        /// The lists start empty. DataContractSerializer skips constructors, so after
        /// deserialization a list missing from the data stays null.
        /// </summary>
        public UpdateOrderItemsResponse()
        {
            this.UpdateOrderItemResponses = new System.Collections.Generic.List<UpdateOrderItemResponse>();
            this.Taxes = new List<CheckTax>();
        }

        [DataMember]
        public List<UpdateOrderItemResponse> UpdateOrderItemResponses { get; set; }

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
