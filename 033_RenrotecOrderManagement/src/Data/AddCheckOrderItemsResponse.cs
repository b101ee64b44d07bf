/*
 * Aggregate result of adding several items to a check. It holds one entry per item, plus the
 * check's TaxOwed, TaxForgiven and Tax totals and the per-tax lines.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckOrderItemsResponse
    {
        /// <summary>
        /// Both lists start empty, so serialization yields empty arrays rather than nulls.
        /// </summary>
        public AddCheckOrderItemsResponse()
        {
            AddCheckOrderItemResponses = new List<AddCheckOrderItemResponse>();
            Taxes = new List<CheckTax>();
        }

        [DataMember]
        public List<AddCheckOrderItemResponse> AddCheckOrderItemResponses { get; set; }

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
