/*
 * Serializable payment result that reuses every CreditCardResponse field and adds
 * OriginalPaymentStatus, together meeting the ICreditCardPaymentResponse contract.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.DAL.DTO.Payments;
using Renrotec.PaymentManagement.Enum;

namespace Renrotec.PaymentManagement.Objects
{
    [Serializable]
    [DataContract]
    public class CreditCardPaymentResponse : CreditCardResponse, ICreditCardPaymentResponse
    {
        [DataMember]
        public AuthorizationStatus OriginalPaymentStatus { get; set; }
    }
}
