/*
 * Joins a job to a payment option by Guid. Name and Description have no DataMember, so
 * DataContractSerializer drops them and they arrive null.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Roles
{
    [DataContract]
    public class JobPaymentOption
    {
        [DataMember]
        public Guid PaymentOptionId { get; set; }

        [DataMember]
        public Guid JobPaymentOptionId { get; set; }

        [DataMember]
        public Guid JobId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}
