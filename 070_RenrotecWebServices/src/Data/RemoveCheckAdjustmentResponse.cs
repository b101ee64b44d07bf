/*
 * Carries the result of removing an adjustment from a check: the check and adjustment IDs, the
 * per-item adjustment removals, and the recalculated check and order tax, all serialized through
 * the data contract.
 */
using Renrotec.OrderManagement.Data;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.WebServices.Data
{
    [DataContract]
    public class RemoveCheckAdjustmentResponse
    {
        /// <summary>
        /// Starts the list and both tax responses as empty objects, so a response filled only in
        /// part still serializes with non-null members.
        /// </summary>
        public RemoveCheckAdjustmentResponse()
        {
            this.RemoveOrderItemAdjustmentResponses = new List<RemoveOrderItemAdjustmentResponse>();

            this.CheckTaxResponse = new CheckTaxResponse();

            this.OrderTaxResponse = new OrderTaxResponse();
        }

        [DataMember]
        public Guid CheckId { get; set; }

        [DataMember]
        public Guid AdjustmentId { get; set; }

        /// <summary>
        /// RemoveOrderItemAdjustmentResponse
        /// </summary>
        [DataMember]
        public List<RemoveOrderItemAdjustmentResponse> RemoveOrderItemAdjustmentResponses { get; set; }
        
        [DataMember]
        public CheckTaxResponse CheckTaxResponse { get; set; }

        [DataMember]
        public OrderTaxResponse OrderTaxResponse { get; set; }

    }
}
