/*
 * Describes a gift card: its type, payment option, CardState status, balance, number, expiry and
 * how its data was entered, with swipe details in a concrete PaymentCardSwipe.
 */
using System;
using System.Runtime.Serialization;
using CyvoFen.Reporting.BI.DTO.Sales.DataCards;

namespace CyvoFen.Reporting.BI.DTO.Sales.DataCards.GiftCards
{
    public interface IGiftCard
    {
        [DataMember]
        Guid GiftCardId { get; set; }

        [DataMember]
        GiftCardType Type { get; set; }

        [DataMember]
        Guid PaymentOptionId { get; set; }

        [DataMember]
        CardState CardStatus { get; set; }

        [DataMember]
        decimal Balance { get; set; }

        [DataMember]
        string CardNumber { get; set; }

        /// <summary>
        /// An int, unlike the string PinCode in IPaymentCard, so leading zeros are not kept: 0123
        /// is held as 123.
        /// </summary>
        [DataMember]
        int? PinCode { get; set; }

        [DataMember]
        string ExpirationMonth { get; set; }

        [DataMember]
        string ExpirationYear { get; set; }

        [DataMember]
        EntryType EnteredHow { get; set; }

        [DataMember]
        PaymentCardSwipe CardSwipeInfo { get; set; }
        int ProgramExternalCode { get; set; }

    }
}
