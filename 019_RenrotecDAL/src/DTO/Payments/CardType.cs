/*
 * Card categories for payments. Undefined (0) is the value of an unset field, while Unknown (7) is
 * a separate member that only an explicit assignment gives.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum CardType
    {
        [EnumMember]
        Undefined = 0,
        [EnumMember]
        CreditCard = 1,
        [EnumMember]
        DebitCard = 2,
        [EnumMember]
        GiftCard = 3,
        [EnumMember]
        CompCard = 4,
        [EnumMember]
        LoyaltyCard = 5,
        [EnumMember]
        AlternateCard = 6,
        [EnumMember]
        Unknown = 7
    }
}
