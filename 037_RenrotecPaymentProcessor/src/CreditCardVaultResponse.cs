/*
 * Extends the credit card response with vault data, a payer id, Span and a managed-until time, all
 * serialized as data members.
 */
using System;
using System.Runtime.Serialization;
using Renrotec.PaymentManagement.Objects;

namespace Renrotec.PaymentProcessor
{
    [Serializable]
    [DataContract]
    public class CreditCardVaultResponse : CreditCardResponse
    {
        [DataMember]
        public String PayerId { get; set; }

        [DataMember]
        public String Span { get; set; }

        [DataMember]
        public DateTime ManagedUntil { get; set; }
    }
}
