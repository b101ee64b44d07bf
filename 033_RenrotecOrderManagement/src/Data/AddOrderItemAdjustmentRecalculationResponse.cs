/*
 * Result of recalculating a check after item adjustments. It returns the per-item adjustment
 * results along with the gratuities and taxes recomputed at check and order level.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
     [Serializable]
     [DataContract ]
    public class AddOrderItemAdjustmentRecalculationResponse
    {
         /// <summary>
         /// Every member is initialized here. That includes a nested OrderTaxResponse whose own
         /// constructor creates its tax list, so no part of a fresh response is null.
         /// </summary>
         public  AddOrderItemAdjustmentRecalculationResponse()
         {
             AddOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();             
             GratuityResponses = new List<CheckGratuityResponse>();
             CheckTaxResponses = new List<CheckTaxResponse>();
             OrderTaxResponse = new OrderTaxResponse();
         }
         [DataMember]
         public List<CheckGratuityResponse> GratuityResponses { get; set; }

         [DataMember]
         public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustmentResponses { get; set; }

         [DataMember]
         public List<CheckTaxResponse> CheckTaxResponses { get; set; }

         [DataMember]
         public OrderTaxResponse OrderTaxResponse { get; set; }
    }
}
