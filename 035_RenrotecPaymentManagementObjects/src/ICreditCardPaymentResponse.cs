/*
 * Contract for a card payment result, which CreditCardPaymentResponse meets through its inherited
 * properties plus OriginalPaymentStatus. DataMember attributes on interface members do not decide
 * what gets serialized; the attributes on the implementing class's properties do.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;

namespace Renrotec.PaymentManagement.Objects
{
    public interface ICreditCardPaymentResponse
    {
        [DataMember]
        AuthorizationStatus OriginalPaymentStatus { get; set; }

        [DataMember]
        CreditCardTransactionType Type { get; set; }

        [DataMember]
        Payment PaymentInfo { get; set; }

        [DataMember]
        decimal RequestedAmount { get; set; }

        [DataMember]
        decimal ApprovedAmount { get; set; }

        [DataMember]
        decimal Balance { get; set; }

        [DataMember]
        bool Succeeded { get; set; }

        [DataMember]
        string Message { get; set; }

        [DataMember]
        DateTime Timestamp { get; set; }

        [DataMember]
        bool HasValidCVV { get; set; }

        [DataMember]
        string ApprovalCode { get; set; }

        [DataMember]
        string ReferenceCode { get; set; }

        [DataMember]
        string StatusCode { get; set; }

        [DataMember]
        string StatusMsg { get; set; }

        /// <summary>
        /// Unlike the other members it has no DataMember here, but the implementation in
        /// CreditCardResponse is marked, so it is still serialized.
        /// </summary>
        bool IsPrepaidCreditCard { get; set; }
    }
}
