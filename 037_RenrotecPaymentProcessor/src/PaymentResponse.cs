/*
 * Abstract base for serializable payment results, carrying the payment record, approved amount,
 * success flag, message and timestamp. DataContractSerializer writes only the members marked
 * [DataMember], and a concrete subclass is needed to create one.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    [DataContract]
    public abstract class PaymentResponse
    {
        [DataMember]
        public Payment PaymentInfo
        {
            get; set;
        }
        [DataMember]
        public decimal ApprovedAmount
        {
            get; set;
        }

        [DataMember]
        public bool Succeeded
        {
            get; set;
        }

        [DataMember]
        public string Message
        {
            get; set;
        }

        [DataMember]
        public DateTime Timestamp
        {
            get; set;
        }
    }
}
