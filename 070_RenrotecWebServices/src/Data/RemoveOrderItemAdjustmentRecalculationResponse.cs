using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Renrotec.OrderManagement.Data;

namespace Renrotec.WebServices.Data
{
    /// <summary>
    /// Response contains recalculation of checks, taxes and gratuity with respect to the removed or adjusted order adjustment
    /// </summary>
   [Serializable]
   [DataContract]
    public class RemoveOrderItemAdjustmentRecalculationResponse
    {
       /// <summary>
       /// Sets up defaults for this class
       /// </summary>
        public RemoveOrderItemAdjustmentRecalculationResponse()
        {
            // Each list starts empty, so a response with nothing to recalculate serializes as
            // empty collections rather than null.
            RemoveOrderItemAdjustmentResponses = new List<RemoveOrderItemAdjustmentResponse>();
            GratuityResponses = new List<CheckGratuityResponse>();
            CheckTaxResponses = new List<CheckTaxResponse>();
            // OrderTaxResponse is a single object, unlike the per-check lists above, and starts as
            // a new default instance.
            OrderTaxResponse = new OrderTaxResponse();
        }

        /// <summary>
        /// Gratuity Response
        /// </summary>
        [DataMember]
        public List<CheckGratuityResponse> GratuityResponses { get; set; }

        /// <summary>
        /// Removed or adjusted Order Item Adjustment
        /// </summary>
        [DataMember]
        public List<RemoveOrderItemAdjustmentResponse> RemoveOrderItemAdjustmentResponses { get; set; }

        /// <summary>
        /// Tax Check Response
        /// </summary>
        [DataMember]
        public List<CheckTaxResponse> CheckTaxResponses { get; set; }

        /// <summary>
        /// Order Tax Response
        /// </summary>
        [DataMember]
        public OrderTaxResponse OrderTaxResponse { get; set; }
    }
}
