/*
 * Lists the kinds of payment card, numbered from Undefined as 0 up to AlternateCard as 6.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards
{
    [Serializable]
    [DataContract]
    public enum CardType
    {
        [EnumMember()]
        Undefined,
        [EnumMember()]
        CreditCard,
        [EnumMember()]
        DebitCard,
        [EnumMember()]
        GiftCard,
        [EnumMember()]
        LoyaltyCard,
        [EnumMember()]
        CompCard,
        [EnumMember()]
        AlternateCard,
        /// <summary>
        /// Alias with the same value 1 as CreditCard, carrying no EnumMember of its own.
        /// </summary>
        Credit = CreditCard
    }
}
