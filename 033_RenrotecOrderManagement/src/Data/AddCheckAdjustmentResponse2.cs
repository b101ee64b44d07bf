/*
 * Data contract for a check adjustment result. It carries several adjustments, per-item results,
 * and the tax recomputed at both check and order level.
 */
using Renrotec.DAL.DTO;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckAdjustmentResponse2
    {
        [DataMember]
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustmentResponses { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }
        [DataMember]
        public List<OrderAdjustment> Adjustments { get; set; }
        [DataMember]
        public List<CheckTaxResponse> CheckTaxResponses { get; set; }

        [DataMember]
        public OrderTaxResponse OrderTaxResponse { get; set; }

        /// <summary>
        /// Every collection and the order tax object are created here. A fresh response therefore
        /// serializes empty lists and zero totals rather than nulls.
        /// </summary>
        public AddCheckAdjustmentResponse2()
        {
            AddOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();
            Adjustments = new List<OrderAdjustment>();
            CheckTaxResponses = new List<CheckTaxResponse>();
            OrderTaxResponse = new OrderTaxResponse();
        }
        
    }
}
