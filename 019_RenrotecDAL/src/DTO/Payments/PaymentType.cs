/*
 * Payment kinds serialized by member name; members from Cash to Unknown also carry a DisplayName
 * with a readable label, while later members carry none.
 */
using System;
using System.Runtime.Serialization;

namespace Renrotec.DAL.DTO.Payments
{
    [Serializable]
    [DataContract]
    public enum PaymentType
    {
        [DisplayName(Name = "Cash")]
        [EnumMember]
        Cash = 0,
        [DisplayName(Name = "Credit Card")]
        [EnumMember]
        CreditCard = 1,
        [DisplayName(Name = "Debit Card")]
        [EnumMember]
        DebitCard = 2,
        [DisplayName(Name = "Gift Card")]
        [EnumMember]
        GiftCard = 3,
        [DisplayName(Name = "Deposit")]
        [EnumMember]
        DepositApplied = 4,
        [DisplayName(Name = "Alternate")]
        [EnumMember]
        Alternate = 5,
        [DisplayName(Name = "Comp Card")]
        [EnumMember]
        CompCard = 6,
        /// <summary>
        /// Unknown is 255, well above the rest, so the later members numbered 8 to 18 never collide
        /// with it.
        /// </summary>
        [DisplayName(Name = "Unknown")]
        [EnumMember]
        Unknown = 255,
        /// <summary>
        /// Credit is an alias of CreditCard and equals 1.
        /// </summary>
        [EnumMember]
        Credit = CreditCard,
        [EnumMember]
        Deposit = 8,
        [EnumMember]
        AlternatePayment = 9,
        [EnumMember]
        CardManagerGiftCard = 10,
        [EnumMember]
        CashChange = 11,
        [EnumMember]
        Check = 12,
        [EnumMember]
        Gift = 13,
        [EnumMember]
        Gratuity = 14,
        [EnumMember]
        PaidOut = 15,
        [EnumMember]
        Pre_Authorization = 16,
        /// <summary>
        /// CashEquivelent is 18; no member takes 7 or 17.
        /// </summary>
        [EnumMember]
        CashEquivelent = 18
    }
}
