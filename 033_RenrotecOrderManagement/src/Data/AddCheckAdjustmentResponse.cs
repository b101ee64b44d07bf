/*
 * Serializable data contract returned when an adjustment is applied to a check. It pairs the check
 * id and the adjustment with the per-item adjustment results.
 */
using Renrotec.DAL.DTO;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [Serializable]
    [DataContract]
    public class AddCheckAdjustmentResponse
    {
        public AddCheckAdjustmentResponse()
        {
            // The list starts empty rather than null, so callers can add item results to it
            // directly.
            AddOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();
        }

        [DataMember]
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustmentResponses { get; set; }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public OrderAdjustment Adjustment { get; set; }
    }
}
