/*
 * Result of redeeming a program adjustment. It returns the per-item adjustment results, the
 * affected program enrollments, and per-check tax results.
 */
using Renrotec.DAL.DTO.Customer;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data
{
    [DataContract]
    public class RedeemProgramAdjustmentResponse
    {
        /// <summary>
        /// CheckTaxResponses is not initialized here, unlike the other two lists, so it stays null
        /// until it is assigned.
        /// </summary>
        public RedeemProgramAdjustmentResponse()
        {
            AddOrderItemAdjustmentResponses = new List<AddOrderItemAdjustmentResponse>();
            ProgramEnrollments = new List<ProgramEnrollment>();
        }

        [DataMember]
        public List<AddOrderItemAdjustmentResponse> AddOrderItemAdjustmentResponses { get; set; }

        [DataMember]
        public List<ProgramEnrollment> ProgramEnrollments { get; set; }

        [DataMember]
        public List<CheckTaxResponse> CheckTaxResponses { get; set; }
    }
}
