/*
 * Payment subtype that adds the online payment method and vendor name, both as data members.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract()]
    public class OnlinePayment : Payment
    {
        [DataMember()]
        public OnlinePaymentMethod PaymentMethod { get; set; }

        [DataMember()]
        public string VendorName { get; set; }
    }
}
