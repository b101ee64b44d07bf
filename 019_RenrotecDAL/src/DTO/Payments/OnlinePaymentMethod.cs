/*
 * Whether an order is paid at the store (0, the default) or online.
 */
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [DataContract]
    public enum OnlinePaymentMethod
    {
        [EnumMember]
        PayAtStore = 0,
        [EnumMember]
        PaidOnline = 1
    }
}
