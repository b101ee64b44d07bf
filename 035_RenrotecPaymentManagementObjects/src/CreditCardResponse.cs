/*
 * Abstract base holding the fields shared by card transaction results: transaction type, payment
 * record, requested, approved and tip amounts, balance, outcome, timestamp, codes and a prepaid
 * flag. Every property is a DataMember, so DataContractSerializer sends all of them as part of a
 * derived response such as CreditCardPaymentResponse.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;

namespace Renrotec.PaymentManagement.Objects
{
    [Serializable]
    [DataContract]
    public abstract class CreditCardResponse
    {
        [DataMember]
        public CreditCardTransactionType Type { get; set; }

        [DataMember]
        public Payment PaymentInfo { get; set; }

        [DataMember]
        public decimal RequestedAmount { get; set; }

        [DataMember]
        public decimal ApprovedAmount { get; set; }

        /// <summary>
        /// ICreditCardPaymentResponse has no member for this property, so code that holds only that
        /// interface cannot read it.
        /// </summary>
        [DataMember]
        public decimal ApprovedTipAmount { get; set; }

        [DataMember]
        public decimal Balance { get; set; }

        [DataMember]
        public bool Succeeded { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public DateTime Timestamp { get; set; }

        [DataMember]
        public bool HasValidCVV { get; set; }

        [DataMember]
        public string ApprovalCode { get; set; }

        [DataMember]
        public string ReferenceCode { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public string StatusMsg { get; set; }

        /// <summary>
        /// Marked DataMember, so DataContractSerializer carries it across the contract.
        /// </summary>
        [DataMember]
        public bool IsPrepaidCreditCard { get; set; }
    }
}
