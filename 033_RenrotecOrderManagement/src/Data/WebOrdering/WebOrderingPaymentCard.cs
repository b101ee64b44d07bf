/*
 * Card details for a payment, holding only the card number.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.OrderManagement.Data.WebOrdering
{
    [Serializable]
    [DataContract]
    public class WebOrderingPaymentCard
    {
        [DataMember]
        public string CardNumber { get; set; }        
    }
}
